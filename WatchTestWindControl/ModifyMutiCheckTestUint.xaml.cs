/*
 * Edit dialog for one multi-card check unit. Text properties read and write the unit's test time,
 * wait time, voltage and mid/low/high current directly, while its paramCheck limits are
 * snapshotted in the constructor so Cancel can restore them. The two confirm buttons validate the
 * limits, both times and the voltage before closing with CLOSE_OK or ALL_SET_OK. Cancel restores
 * the snapshot and closes with CLOSE_CANCLE, and the X button closes with CLOSE_NONE. A separate
 * button computes a dB-scaled result from the same three fields and only displays it. Callers read
 * OperCode after the window closes to learn which path was taken.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestWindControl
{
    /// <summary>
    /// ModifyMutiCheckTestUint.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyMutiCheckTestUint : Window, INotifyPropertyChanged
    {

        /// <summary>
        /// The unit being edited. Property setters write into it immediately, so it already holds
        /// the user's edits before any button is pressed.
        /// </summary>
        WatchTestSystem.Data.MutiCardCheck.CurrentTestUint _testItemIn;
        /// <summary>
        /// Inclusive upper bound for both the test time and the wait time in the confirm checks. It
        /// is set in the constructor and also shown, formatted, in the error message.
        /// </summary>
        long MAX_WAIT_TEST_TIME;

        //标题对象的getter和setter
        public string Title
        {
            // Title is routed to the lblTitle text block rather than the window caption, so it can
            // only be used after InitializeComponent has created that element.
            get
            {
                return lblTitle.Text;
            }
            set
            {
                this.lblTitle.Text = value;
            }
        }

        //显示方法
        public static bool? Show(string title, string msg)
        {
            AddUserWin win = new AddUserWin() { Title = title };
            return win.ShowDialog();
        }
        /// <summary>
        /// Snapshot of the unit's paramCheck values taken at construction; btn_Cancel_Click copies
        /// these back into the unit.
        /// </summary>
        public WatchTestSystem.Utils.param.JSON.currentCheckItem paramCheck { get; set; }
        public WatchTestSystem.Data.MutiCardCheck.CurrentTestUint TestItemIn
        {
            get
            {
                return this._testItemIn;
            }
            set
            {
                this._testItemIn = value;
            }
        }

        /// <summary>
        /// The six paramCheck values are copied field by field into a fresh currentCheckItem before
        /// InitializeComponent, so the snapshot exists before any binding can touch the originals.
        /// </summary>
        public ModifyMutiCheckTestUint(WatchTestSystem.Data.MutiCardCheck.CurrentTestUint testItem)
        {
            this._testItemIn = testItem;
            this._itemName = testItem.uintName;

            paramCheck = new WatchTestSystem.Utils.param.JSON.currentCheckItem();
            paramCheck.maxValue = testItem.paramCheck.maxValue;
            paramCheck.minValue = testItem.paramCheck.minValue;
            paramCheck.midValue = testItem.paramCheck.midValue;
            paramCheck.TimeTest = testItem.paramCheck.TimeTest;
            paramCheck.WaitTime = testItem.paramCheck.WaitTime;
            paramCheck.TimeVolt = testItem.paramCheck.TimeVolt;
            MAX_WAIT_TEST_TIME = 100000000000000L;
            InitializeComponent();
            cancelBtn.Content = "取消";
            confirmBtn.Content = "确认";
        }

        /// <summary>
        /// Bound text for the unit's test time. The getter returns an empty string if reading
        /// fails, for example with a null TestItemIn. The setter reports any failure in a message
        /// box instead of letting it escape, then raises the change for TimeTestString so the
        /// formatted label refreshes.
        /// </summary>
        public string TimeTest
        {
            get
            {
                try
                {
                    return this.TestItemIn.TimeTest;

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    this.TestItemIn.TimeTest = value;
                    OnPropertyChanged("TimeTestString");
                }
                catch (Exception)
                {
                    UMessageBox.Show("错误", "输入的参数有误");
                }
            }
        }

        /// <summary>
        /// Read-only label text derived from the test time. The text must parse as a whole number,
        /// which is passed to FormateCheckTimeSec. Text such as "1.5" or "abc" makes
        /// Convert.ToInt64 throw, and the label shows "Error". Assignments are ignored.
        /// </summary>
        public string TimeTestString
        {
            get
            {
                try
                {
                    try
                    {
                        long tempCheckTime = Convert.ToInt64(this.TestItemIn.TimeTest);
                        return "测试时间:"+UtilsTools.FormateCheckTimeSec(tempCheckTime);
                    }
                    catch (Exception)
                    {
                        return "Error";
                    }

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                
            }
        }



        /// <summary>
        /// Voltage text, passed straight through to the unit with the same empty-string and
        /// message-box fallbacks as TimeTest. Unlike TimeTest, its setter raises no change
        /// notification.
        /// </summary>
        public string TimeVolt
        {
            get
            {
                try
                {
                    return this.TestItemIn.TimeVolt;

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    this.TestItemIn.TimeVolt = value;
                }
                catch (Exception)
                {
                    UMessageBox.Show("错误", "输入电压的参数有误");
                }
            }
        }

        /// <summary>
        /// Wait time text, passed straight through to the unit; failures are handled the same way
        /// as TimeVolt.
        /// </summary>
        public string WaitTime
        {
            get
            {
                try
                {
                    return this.TestItemIn.WaitTime;

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    this.TestItemIn.WaitTime = value;
                }
                catch (Exception)
                {
                    UMessageBox.Show("错误", "输入的参数有误");
                }
            }
        }
        /// <summary>
        /// The three current properties map mid, min and max onto the unit's midCurrent,
        /// downCurrent and upCurrent respectively, with the same empty-string and message-box
        /// fallbacks.
        /// </summary>
        public string EqualString_mid
        {
            get
            {
                try
                {
                    return this.TestItemIn.midCurrent;

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    this.TestItemIn.midCurrent = value;

                }
                catch (Exception)
                {
                    UMessageBox.Show("错误", "输入的参数有误");
                }
            }
        }
        public string EqualString_min
        {
            get
            {
                try
                {
                    return this.TestItemIn.downCurrent;

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    this.TestItemIn.downCurrent = value;

                }
                catch (Exception)
                {
                    UMessageBox.Show("错误", "输入的参数有误");
                }
            }
        }

        public string EqualString_max
        {
            get
            {
                try
                {
                    return this.TestItemIn.upCurrent;

                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    this.TestItemIn.upCurrent = value;

                }
                catch (Exception)
                {
                    UMessageBox.Show("错误", "输入的参数有误");
                }
            }
        }

        /// <summary>
        /// Set from the unit's uintName in the constructor; later assignments only change this
        /// field.
        /// </summary>
        private string _itemName;
        public string ItemName
        {
            get
            {
                return this._itemName;
            }
            set
            {
                this._itemName = value;
            }
        }
        private string _compareString_min;

        public string CompareString_MIN
        {
            get
            {
                return this._compareString_min;
            }
            set
            {
                this._compareString_min = value;
            }
        }
        private string _compareString_max;

        public string CompareString_MAX
        {
            get
            {
                return this._compareString_max;
            }
            set
            {
                this._compareString_max = value;
            }
        }
        public static bool? Show(string msg)
        {
            AddUserWin win = new AddUserWin();
            return win.ShowDialog();
        }

        /// <summary>
        /// Copies the constructor's snapshot back into the unit's paramCheck before closing,
        /// discarding any changes made to those six values while the dialog was open. Nothing else
        /// on the unit is touched here.
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            TestItemIn.paramCheck.maxValue = paramCheck.maxValue;
            TestItemIn.paramCheck.minValue = paramCheck.minValue;
            TestItemIn.paramCheck.midValue = paramCheck.midValue;
            TestItemIn.paramCheck.TimeTest = paramCheck.TimeTest;
            TestItemIn.paramCheck.TimeVolt = paramCheck.TimeVolt;
            TestItemIn.paramCheck.WaitTime = paramCheck.WaitTime;
            operCode = operResult.CLOSE_CANCLE;
            Close();
        }

        /// <summary>
        /// Validation runs in order and stops at the first failure, leaving the dialog open. The
        /// max limit must be strictly above the min, so max 5 with min 5 is rejected. Both times
        /// must lie in 0..MAX_WAIT_TEST_TIME inclusive, and the voltage in 0..80 inclusive.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {

            if (TestItemIn.paramCheck.maxValue <= TestItemIn.paramCheck.minValue)
            {
                UMessageBox.Show("错误", "平均上限必须大于平均下限");
                return;
            }
            try
            {

                // Convert.ToSingle parses with the current culture. Non-numeric text throws and
                // lands in the catch below, which shows one generic message for all three fields.
                double tempTestTime = Convert.ToSingle(TimeTest);
                if ((tempTestTime < 0) || tempTestTime > MAX_WAIT_TEST_TIME)
                {
                    UMessageBox.Show("错误", "时间值需要大于0小于" + UtilsTools.FormateCheckTimeSec(MAX_WAIT_TEST_TIME));
                    return;
                }
                double tempWaitTime = Convert.ToSingle(WaitTime);
                if ((tempWaitTime < 0) || tempWaitTime > MAX_WAIT_TEST_TIME)
                {
                    UMessageBox.Show("错误", "时间值需要大于0小于" + UtilsTools.FormateCheckTimeSec(MAX_WAIT_TEST_TIME));
                    return;
                }
                double tempVolt = Convert.ToSingle(TimeVolt);
                if ((tempVolt < 0) || tempVolt > 80)
                {
                    UMessageBox.Show("错误", "电压需要大于0小于80");
                    return;
                }

            }
            catch (Exception)
            {
                UMessageBox.Show("错误", "时间值设置有误");
                return;
            }

            // Reached only when every check above passed.
            operCode = operResult.CLOSE_OK;
            Close();
        }

        /// <summary>
        /// Runs the same checks as btn_OK_Click, except the voltage must be strictly greater than
        /// 0: 0 is rejected, and 80 is still allowed. On success it closes with ALL_SET_OK, which
        /// callers can tell apart from a plain confirm.
        /// </summary>
        private void btn_All_OK_Click(object sender, RoutedEventArgs e)
        {
            if (TestItemIn.paramCheck.maxValue <= TestItemIn.paramCheck.minValue)
            {
                UMessageBox.Show("错误", "平均上限必须大于平均下限");
                return;
            }

            try
            {

                double tempTestTime = Convert.ToSingle(TimeTest);
                if ((tempTestTime < 0) || tempTestTime > MAX_WAIT_TEST_TIME)
                {
                    UMessageBox.Show("错误", "时间值需要大于0小于" + UtilsTools.FormateCheckTimeSec(MAX_WAIT_TEST_TIME));
                    return;
                }
                double tempWaitTime = Convert.ToSingle(WaitTime);
                if ((tempWaitTime < 0) || tempWaitTime > MAX_WAIT_TEST_TIME)
                {
                    UMessageBox.Show("错误", "时间值需要大于0小于" + UtilsTools.FormateCheckTimeSec(MAX_WAIT_TEST_TIME));
                    return;
                }
                double tempVolt = Convert.ToSingle(TimeVolt);
                if ((tempVolt <= 0) || tempVolt > 80)
                {
                    UMessageBox.Show("错误", "电压需要大于0小于80");
                    return;
                }

            }
            catch (Exception)
            {
                UMessageBox.Show("错误", "时间值设置有误");
                return;
            }

            operCode = operResult.ALL_SET_OK;
            Close();
        }

        /// <summary>
        /// Computes 10^((TimeTest - WaitTime) / 20) * TimeVolt and only shows it together with the
        /// three inputs; nothing is stored. Example: 26 and 6 differ by 20, giving 10^1 = 10, and a
        /// third value of 2 yields 20. Any parse failure shows the generic error.
        /// </summary>
        private void btn_powerCal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double tempTestTime = Convert.ToSingle(TimeTest);
                double tempWaitTime = Convert.ToSingle(WaitTime);
                double tempVolt = Convert.ToSingle(TimeVolt);
                double tempResult = Math.Pow(10, (tempTestTime - tempWaitTime) / 20) * tempVolt;
                UMessageBox.Show("结果", string.Format("目标db值:{0},原始db值:{1},原始db校准值:{2},result:{3}", tempTestTime, tempWaitTime, tempVolt, tempResult));
            }
            catch (Exception)
            {
                UMessageBox.Show("错误", "时间值设置有误");
                return;
            }

        }
        /// <summary>
        /// DragMove is only valid while the left button is held, so the pressed-state check guards
        /// it; this lets the custom title panel move the window.
        /// </summary>
        private void panel_Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// The X button closes with CLOSE_NONE and, unlike Cancel, does not restore the paramCheck
        /// snapshot.
        /// </summary>
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_NONE;
            this.Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property; in this class only the TimeTest setter
        /// calls it.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }

        }


        // 弹出窗体最终操作的状态值
        private operResult operCode;
        // 获得窗体操作状态的属性
        public operResult OperCode
        {
            get
            {
                return operCode;
            }
            set
            {
                this.operCode = value;
            }

        }
    }
}
