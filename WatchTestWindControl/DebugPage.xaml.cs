/*
 * Debug window for the test board currently selected in the MutiCheckDataManager singleton. On
 * open it copies the alarm-voice switch, server post URL and device ID length into that board's
 * runtime parameters and binds the window to them. Its buttons send power start, stop and re-check
 * commands, set and send device parameter values, restore constant defaults into devParam, and
 * push scan and timing settings to the board. Every button action goes through the selected board.
 * Closing through OK or the title bar records CLOSE_NONE, and cancel records CLOSE_CANCLE.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;

using WatchTestSystem.Utils.param.mutiCheck;


using WatchTestSystem.Utils.utils;
using WatchTestSystem.Data.MutiCardCheck;

namespace WatchTestWindControl
{
    /// <summary>
    /// DebugPage.xaml 的交互逻辑
    /// </summary>
    public partial class DebugPage : Window, INotifyPropertyChanged
    {
        operResult operCode;
        /// <summary>
        /// Supplies the starting voltage for the power commands and holds the paramDev values that
        /// the reset and modify buttons overwrite.
        /// </summary>
        public DevParam devParam { get; set; }
        /// <summary>
        /// The three extra arguments are stored on this window. When a board is selected, they are
        /// also written into that board's runtime parameters before binding.
        /// </summary>
        public DebugPage(DevParam paramIn,bool AlarmVoiceSwitch,string ServerPostUrl,int DeviceIDLen)
        {
            this.devParam = paramIn;
            this.AlarmVoiceSwitch = AlarmVoiceSwitch;
            this.ServerPostUrl = ServerPostUrl;
            this.DeviceIDLen = DeviceIDLen;


            // Must run before any named control such as cancelBtn is used, because it creates
            // those controls from the XAML.
            this.InitializeComponent();
            // With no board selected, the window closes itself during construction and no
            // DataContext is set.
            if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
            {
                System.Console.WriteLine("请先插入设备,并选择一个设备");
                Close();
            }
            else
            {
                SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevRunTimeParam.AlarmVoiceSwitch = AlarmVoiceSwitch;
                SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevRunTimeParam.ServerPostUrl = ServerPostUrl;
                SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevRunTimeParam.DeviceIDLen = DeviceIDLen;

                // Bindings in the XAML resolve against the selected board's DevRunTimeParam
                // object.
                this.DataContext = SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevRunTimeParam;
            }


            this.cancelBtn.Content = "取消";
            this.confirmBtn.Content = "确认";
        }
        public string Title
        {
            set { this.lblTitle.Text = value; }
            get { return this.lblTitle.Text; }
        }
        public static bool? Show(string title, string msg)
        {
            var win = new AddUserWin();
            win.Title = title;
            return win.ShowDialog();
        }
        public static bool? Show(string msg)
        {
            var win = new AddUserWin();
            return win.ShowDialog();
        }



        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_CANCLE;
            Close();
        }



        /// <summary>
        /// Passes devParam._startVolt to the board. The re-check handler below uses the same board
        /// and voltage field.
        /// </summary>
        private void btn_startPower_Click(object sender, RoutedEventArgs e)
        {
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendStartPowerTOUint(devParam._startVolt);
        }
        private void btn_stopPower_Click(object sender, RoutedEventArgs e)
        {
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendStopPowerTOUint();
        }
        private void btn_reCheck_Click(object sender, RoutedEventArgs e)
        {
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendStartClearCorrentTOUint(devParam._startVolt);
        }

        private void btn_modifyDevParam_Click(object sender, RoutedEventArgs e)
        {

            // Sets voltage, offset, the three g values and the channel min/max limits on devParam.
            // It then sends the paramDev held by the manager's DevRunTimeParam to the board.
            devParam.paramDev.voltage = 3.3;
            devParam.paramDev.offset = 0;

            devParam.paramDev.g1 = 20.0;
            devParam.paramDev.g2 = 20.0;
            devParam.paramDev.g3 = 20.0;

            devParam.paramDev.ch2_min = 0.0;
            devParam.paramDev.ch2_max = 0.0;
            devParam.paramDev.ch4_min = 0.0;
            devParam.paramDev.ch4_max = 0.0;
            devParam.paramDev.ch5_min = 0.0;
            devParam.paramDev.ch5_max = 0.0;
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.SendRunTimeParamToDev(SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.paramDev);
        }

        private void btn_resetDevParam_Click(object sender, RoutedEventArgs e)
        {

            // Restores a fixed set of constant values into devParam.paramDev. The handler ends
            // with devParam.notifyAll() once every field is assigned, and it sends nothing to the
            // board itself.
            devParam.paramDev.o1 = -0.237489877;
            devParam.paramDev.p1 = -0.031572986;

            devParam.paramDev.o2 = -41.62970492;
            devParam.paramDev.p2 = 0.622295082;

            devParam.paramDev.o3 = -46.71789152;
            devParam.paramDev.p3 = -0.457708125;

            devParam.paramDev.o4 = 0.00000000;
            devParam.paramDev.p4 = 0.00000000;

            devParam.paramDev.o5 = 0.0000000;
            devParam.paramDev.p5 = 0.0000000;


            devParam.paramDev.ov = -0.810081633;
            devParam.paramDev.pv = -0.000510204;

            devParam.paramDev.ch2_min = 0.0;
            devParam.paramDev.ch2_max = 0.0;
            devParam.paramDev.ch4_min = 0.0;
            devParam.paramDev.ch4_max = 0.0;
            devParam.paramDev.ch5_min = 0.0;
            devParam.paramDev.ch5_max = 0.0;

            devParam.paramDev.om1 = 50.0;
            devParam.paramDev.om2 = 0.05;
            devParam.paramDev.om3 = 0.03;
            devParam.paramDev.voltage = 3.3;//示数
            devParam.paramDev.offset = 0.0;//补偿
            devParam.paramDev.g1 = 20.0;
            devParam.paramDev.g2 = 20.0;
            devParam.paramDev.g3 = 20.0;

            devParam.paramDev.ch2_min = 0.0;
            devParam.paramDev.ch2_max = 0.0;
            devParam.paramDev.ch4_min = 0.0;
            devParam.paramDev.ch4_max = 0.0;
            devParam.paramDev.ch5_min = 0.0;
            devParam.paramDev.ch5_max = 0.0;

            devParam.paramDev.voltJiaoZhun = 0;


            devParam.notifyAll();
        }

        public bool AlarmVoiceSwitch { get; set; }

        public string ServerPostUrl { get; set; }

        public int DeviceIDLen { get; set; }


        /// <summary>
        /// The order matters. Scan, wait, power-up, short-current and check-time values are first
        /// staged on the board and written with writeParam, and a failed write stops everything
        /// after it. After a successful write all units are refreshed. Only then is the board
        /// checked for a non-empty DevID and a true DeviceState before the test-mode parameters and
        /// power-check settings are sent.
        /// </summary>
        private void btn_modifyScan_Click(object sender, RoutedEventArgs e)
        {

            // Read once, so the same value reaches ScanTimeMSINT, setScanTime and
            // SendPowerCheckParam.
            int scanTimeMs = SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.ScanTimeMs;
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.ScanTimeMSINT = scanTimeMs;
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.setScanTime((uint)scanTimeMs);

            // The int settings are cast to uint for the board setters but passed as int to
            // SendPowerCheckParam below.
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.setChangeWaitTime((uint)SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.WaitTimeMs);

            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.setPowerUpTimeDiv((uint)SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.PowerUpTimeDiv);
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.setInShortCurrent((uint)SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.InShortCurrent);
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.setInShortCurrentCheckTime((uint)SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.InShortCurrentCheckTime);
            if (!SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.writeParam())
            {
                UMessageBox.Show("错误", "写入参数错误");
                return;
            }
            SingletonBase<MutiCheckDataManager>.GetInstance().UpdateUintAllUint();

            // This connection check runs after writeParam and UpdateUintAllUint, so it gates only
            // the two sends that follow.
            if (string.IsNullOrEmpty(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevID) || !SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DeviceState)//判断设备是否插入
            {
                UMessageBox.Show("请连接设备以后再配置参数");
                return;
            }

            // Sends the manager's current test-mode selection and wait-time type to the board.
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendParamToBoard(SingletonBase<MutiCheckDataManager>.GetInstance().TestModleSelectValue, SingletonBase<MutiCheckDataManager>.GetInstance().WaitTimeType);//发送参数
            SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.SendPowerCheckParam(scanTimeMs,
                                                                                                    SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.WaitTimeMs,
                                                                                                    SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.InShortCurrent,
                                                                                                    SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.InShortCurrentCheckTime,
                                                                                                    SingletonBase<MutiCheckDataManager>.GetInstance().DevRunTimeParam.PowerUpTimeDiv);
        }



        /// <summary>
        /// Records the same result as the title-bar close button, CLOSE_NONE, rather than a
        /// distinct OK code.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_NONE;
            Close();
        }

        private void btn_All_OK_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btn_powerCal_Click(object sender, RoutedEventArgs e)
        {
        }






        /// <summary>
        /// Lets the window be dragged by its title panel. DragMove is called only while the left
        /// button is pressed, because WPF throws if it is called otherwise.
        /// </summary>
        private void panel_Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();
        }


        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_NONE;
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first means a subscriber that unsubscribes between the null
            // check and the call cannot cause a null reference.
            var h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Read after the window closes to tell cancel (CLOSE_CANCLE) apart from the other exits
        /// (CLOSE_NONE).
        /// </summary>
        public operResult OperCode
        {
            get
            {
                return operCode;
            }

            set
            {
                operCode = value;
            }
        }
    }
}
