using WatchTestSystem.Data.MutiCardCheck;
using WatchTestSystem.Utils.utils;
using WatchTestWindControl;

namespace WatchTestSystem.CoreNet
{
    /// <summary>
    /// The windows the page changes open, shared by the view models that implement IChangePage.
    /// </summary>
    internal static class PageWindows
    {
        /// <summary>
        /// The settings window (DebugPage) on the selected board's run-time parameters; what it
        /// changes in the alarm switch, server address and device-ID length goes back to the data
        /// manager, which saves it, unless the window was cancelled.
        /// </summary>
        public static void ShowSetting()
        {
            MutiCheckDataManager dataManager = SingletonBase<MutiCheckDataManager>.GetInstance();
            if (dataManager.CurrentTestBoard == null)
            {
                UMessageBox.Show("请先插入设备,并选择一个设备");
                return;
            }
            DebugPage page = new DebugPage(dataManager.DevRunTimeParam, dataManager.AlarmVoiceSwitch, dataManager.ServerPostUrl, dataManager.DeviceIDLen);
            page.ShowDialog();
            if (page.OperCode == operResult.CLOSE_CANCLE)
            {
                return;
            }
            dataManager.AlarmVoiceSwitch = page.AlarmVoiceSwitch;
            dataManager.ServerPostUrl = page.ServerPostUrl;
            dataManager.DeviceIDLen = page.DeviceIDLen;
        }

        /// <summary>
        /// The log window (DebugWin) on the data manager's debug log.
        /// </summary>
        public static void ShowLog()
        {
            new DebugWin(SingletonBase<MutiCheckDataManager>.GetInstance().get_PCDebugContext()).Show();
        }
    }
}
