/*
 * Code-behind for the main test screen, which holds ten device slots, uint_0 to uint_9, each with
 * a text box for a device ID. Typing into a slot's box runs a duplicate check through the shared
 * MutiCheckDataManager singleton once the text reaches the configured ID length. The check then
 * either moves keyboard focus to the next slot, wrapping from the tenth back to the first, or
 * shows an error box naming both clashing slots. The remaining handlers forward menu, refresh and
 * device-selection clicks to the singleton managers, and two buttons hand the Enter-key default
 * back to StartBtn.
 */
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.ViewModels;
using System;

using System.Windows.Controls;
using System.Windows.Input;

using WatchTestSystem.Utils.Interface.Serial;
using WatchTestWindControl;
using WatchTestSystemControl;

using WatchTestSystem.CoreNet.ViewModels;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Data.MutiCardCheck;


namespace WatchTestSystem.Views
{

    /// <summary>
    /// MainTestView.xaml 的交互逻辑
    /// </summary>
    [MvxContentPresentation]
    [MvxViewFor(typeof(MainTestViewModel))]
    public partial class MainTestView : MvxWpfView
    {
        private TextBox name_textbox_1;
        /// <summary>
        /// Zero-based slot index read by focusCurrentSlot; 0 selects uint_0 and 9 selects uint_9.
        /// </summary>
        private int currentFocus = 0;

        public MainTestView()
        {
            // InitializeComponent creates the named XAML elements, so it must run before the
            // subscriptions below; until then uint_0 through uint_9 are still null and the first
            // subscription would throw.
            InitializeComponent();

            // Each slot gets its own handler, and each handler hard-codes its slot's index, its
            // successor and its one-based number in the message, so adding or reordering slots
            // means editing both this list and the matching handler.
            uint_0.NameTextItem.TextChanged += NameTextItem0_TextChanged;
            uint_1.NameTextItem.TextChanged += NameTextItem1_TextChanged;
            uint_2.NameTextItem.TextChanged += NameTextItem2_TextChanged;
            uint_3.NameTextItem.TextChanged += NameTextItem3_TextChanged;
            uint_4.NameTextItem.TextChanged += NameTextItem4_TextChanged;
            uint_5.NameTextItem.TextChanged += NameTextItem5_TextChanged;
            uint_6.NameTextItem.TextChanged += NameTextItem6_TextChanged;
            uint_7.NameTextItem.TextChanged += NameTextItem7_TextChanged;
            uint_8.NameTextItem.TextChanged += NameTextItem8_TextChanged;
            uint_9.NameTextItem.TextChanged += NameTextItem9_TextChanged;
        }

        /// <summary>
        /// Handles input in the first slot; the nine handlers after it follow the same steps with
        /// their own zero-based index, next slot and message number.
        /// </summary>
        private void NameTextItem0_TextChanged(object sender, TextChangedEventArgs e)
        {

            // A configured ID length of 0 turns off both the duplicate check and the automatic
            // focus move for every slot.
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }

            // The check runs on every change once the length is reached, not only at the exact
            // length: with DeviceIDLenInt 8, the eighth character triggers it and a ninth would
            // trigger it again, while shorter text does nothing.
            if (uint_0.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                // The slot index is passed zero-based; a result of 0 means no clash was found, and
                // any other value is put into the message as the clashing slot's number.
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(0, uint_0.NameTextItem.Text);
                if (ret == 0)
                {
                    // Moving focus on lets the next slot's ID be entered without clicking into it.
                    Keyboard.Focus(uint_1.NameTextItem);
                }
                else
                {
                    // The title means "Error" and the text says device 1's ID is the same as
                    // device {ret}'s ID; the slot's text is left as typed.
                    UMessageBox.Show("错误", $"1号设备ID与{ret}号设备ID相同");
                }
            }
        }
        private void NameTextItem1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_1.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                // Worked case: with the ID length at 8, the eighth character in this second slot
                // calls CheckUintNameIsSame(1, text); a return of 0 moves focus to uint_2, and a
                // return of 4 shows that device 2's ID equals device 4's.
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(1, uint_1.NameTextItem.Text);
                if (ret == 0)
                {
                    Keyboard.Focus(uint_2.NameTextItem);
                }
                else
                {
                    // The message number is the zero-based index plus one, here 2 for index 1.
                    UMessageBox.Show("错误", $"2号设备ID与{ret}号设备ID相同");
                }
            }
        }
        /// <summary>
        /// Third slot: index 2, message number 3, focus moves on to uint_3.
        /// </summary>
        private void NameTextItem2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_2.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(2, uint_2.NameTextItem.Text);
                if (ret == 0)
                {
                    Keyboard.Focus(uint_3.NameTextItem);
                }
                else
                {
                    UMessageBox.Show("错误", $"3号设备ID与{ret}号设备ID相同");
                }
            }
        }
        private void NameTextItem3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_3.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(3, uint_3.NameTextItem.Text);
                if (ret == 0)
                {
                    Keyboard.Focus(uint_4.NameTextItem);
                }
                else
                {
                    UMessageBox.Show("错误", $"4号设备ID与{ret}号设备ID相同");
                }
            }
        }
        /// <summary>
        /// Fifth slot: index 4, message number 5, focus moves on to uint_5.
        /// </summary>
        private void NameTextItem4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_4.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(4, uint_4.NameTextItem.Text);
                if (ret == 0)
                {
                    Keyboard.Focus(uint_5.NameTextItem);
                }
                else
                {
                    UMessageBox.Show("错误", $"5号设备ID与{ret}号设备ID相同");
                }
            }
        }
        private void NameTextItem5_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_5.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(5, uint_5.NameTextItem.Text);
                if (ret == 0)
                {
                    Keyboard.Focus(uint_6.NameTextItem);
                }
                else
                {
                    UMessageBox.Show("错误", $"6号设备ID与{ret}号设备ID相同");
                }
            }
        }
        private void NameTextItem6_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_6.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(6, uint_6.NameTextItem.Text);
                if (ret == 0)
                {
                    Keyboard.Focus(uint_7.NameTextItem);
                }
                else
                {
                    UMessageBox.Show("错误", $"7号设备ID与{ret}号设备ID相同");
                }
            }
        }
        /// <summary>
        /// Eighth slot: index 7, message number 8, focus moves on to uint_8.
        /// </summary>
        private void NameTextItem7_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_7.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(7, uint_7.NameTextItem.Text);
                if (ret == 0)
                {
                    Keyboard.Focus(uint_8.NameTextItem);
                }
                else
                {
                    UMessageBox.Show("错误", $"8号设备ID与{ret}号设备ID相同");
                }
            }
        }
        private void NameTextItem8_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_8.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(8, uint_8.NameTextItem.Text);
                if (ret == 0)
                {
                    Keyboard.Focus(uint_9.NameTextItem);
                }
                else
                {
                    UMessageBox.Show("错误", $"9号设备ID与{ret}号设备ID相同");
                }
            }
        }
        /// <summary>
        /// Tenth and last slot, handled like the others except for where focus goes next.
        /// </summary>
        private void NameTextItem9_TextChanged(object sender, TextChangedEventArgs e)
        {

            if (MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt == 0)
            {
                return;
            }
            if (uint_9.NameTextItem.Text.Length >= MutiCheckDataManager.GetInstance().myExeRunParam.DeviceIDLenInt)
            {
                int ret = MutiCheckDataManager.GetInstance().CheckUintNameIsSame(9, uint_9.NameTextItem.Text);
                if (ret == 0)
                {
                    // The last slot wraps focus back to uint_0 instead of to an eleventh box, so
                    // the slots form a loop.
                    Keyboard.Focus(uint_0.NameTextItem);
                }
                else
                {
                    UMessageBox.Show("错误", $"10号设备ID与{ret}号设备ID相同");
                }
            }
        }

        /// <summary>
        /// Puts keyboard focus on the slot chosen by currentFocus, which counts from 0 to 9. Any
        /// value outside that range leaves focus where it is.
        /// </summary>
        private void focusCurrentSlot()
        {
            if (currentFocus == 0)
            {
                Keyboard.Focus(uint_0.NameTextItem);
            }
            else if (currentFocus == 1)
            {
                Keyboard.Focus(uint_1.NameTextItem);
            }
            else if (currentFocus == 2)
            {
                Keyboard.Focus(uint_2.NameTextItem);
            }
            else if (currentFocus == 3)
            {
                Keyboard.Focus(uint_3.NameTextItem);
            }
            else if (currentFocus == 4)
            {
                Keyboard.Focus(uint_4.NameTextItem);
            }
            else if (currentFocus == 5)
            {
                Keyboard.Focus(uint_5.NameTextItem);
            }
            else if (currentFocus == 6)
            {
                Keyboard.Focus(uint_6.NameTextItem);
            }
            else if (currentFocus == 7)
            {
                Keyboard.Focus(uint_7.NameTextItem);
            }
            else if (currentFocus == 8)
            {
                Keyboard.Focus(uint_8.NameTextItem);
            }
            else if (currentFocus == 9)
            {
                Keyboard.Focus(uint_9.NameTextItem);
            }
        }

        /// <summary>
        /// Navigation to other screens is delegated to the manager's changeAdapter; this view keeps
        /// no navigation state of its own.
        /// </summary>
        private void Menubutton_SettingControlClick(object sender, System.Windows.RoutedEventArgs e)
        {
            MutiCheckDataManager.GetInstance().changeAdapter.gotoSetting();
        }
        private void exit_UserControlClick(object sender, System.Windows.RoutedEventArgs e)
        {
            MutiCheckDataManager.GetInstance().changeAdapter.exitApp();
        }

        private void RefreshDev_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Asks the serial manager singleton to repeat its USB device check.
            MutiCheckSerialManager.GetInstance().doFirstUsbCheck();
        }

        private void Menubutton_TestItemUserControlClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Test items, log and user screens are reached through the same changeAdapter as
            // settings and exit.
            MutiCheckDataManager.GetInstance().changeAdapter.gotoTestItemAsync();
        }

        private void Menubutton_LogUserControlClick(object sender, System.Windows.RoutedEventArgs e)
        {
            MutiCheckDataManager.GetInstance().changeAdapter.gotoLogAsync();
        }

        private void Menubutton_UserItemUserControlClick(object sender, System.Windows.RoutedEventArgs e)
        {
            MutiCheckDataManager.GetInstance().changeAdapter.gotoUserAsync();
        }

        /// <summary>
        /// Gives the Enter-key default back to StartBtn once Stop is clicked, so pressing Enter
        /// starts a run again.
        /// </summary>
        private void StopClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The cast result is used without a null check, so this handler must only be wired to
            // a Button.
            Button button = sender as Button;
            button.IsDefault = false;
            StartBtn.IsDefault = true;
        }

        private void DeviceCurrent_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button button = sender as Button;
            System.Console.WriteLine("DeviceCurrent_Click");
            // The button sits in a templated item whose DataContext is that slot's
            // MutiCheckTestBoard; a different DataContext leaves item null and the log line below
            // would throw.
            MutiCheckTestBoard item = button.DataContext as MutiCheckTestBoard;
            System.Console.WriteLine("------item: " + item.DevName + " id:" + item.DeviceID);

            // The chosen board is handed to the data manager, which owns the notion of the current
            // device.
            MutiCheckDataManager.GetInstance().selectCurrentDev(item);
        }

        /// <summary>
        /// Same hand-back of the Enter-key default to StartBtn as StopClick, for the clear button.
        /// </summary>
        private void clearClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Button button = sender as Button;
            button.IsDefault = false;
            StartBtn.IsDefault = true;
        }

        private void ALLDeviceCurrent_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Passes null instead of a board to selectCurrentDev, unlike DeviceCurrent_Click,
            // which passes the single board behind its button.
            MutiCheckDataManager.GetInstance().selectCurrentDev(null);
        }
    }
}
