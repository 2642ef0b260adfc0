/*
 * Declares updateType, which selects the part of the UI to refresh, and four callback interfaces
 * through which other code asks the UI to update. They cover refreshes of the whole view or of one
 * unit by ID, measurement notifications, a test device going online or offline, and a scanner's
 * online, offline and capture state.
 */
namespace WatchTestSystem.Data
{
    /// <summary>
    /// Members are numbered from 0 in declaration order, so all_btn_ui is 0 and
    /// device_test_globa_result is 5.
    /// </summary>
    public enum updateType
    {
        /// <summary>
        /// 更新全部界面UI
        /// </summary>
        all_btn_ui=0,
        /// <summary>
        /// 更新设备数量
        /// </summary>
        all_device_list,
        /// <summary>
        /// 更新子结果
        /// </summary>

        device_test_result,
        /// <summary>
        /// 更新子item详细结果
        /// </summary>
        device_test_deteil,
        /// <summary>
        /// 更新单个设备接收参数
        /// </summary>
        device_test_param,
        /// <summary>
        /// 更新界面全局测试结果
        /// </summary>
        device_test_globa_result,
        /// <summary>
        /// The view model's names of all_btn_ui, all_device_list and device_test_result.
        /// </summary>
        UI_Measure_State = all_btn_ui,
        /// <summary>
        /// Each alias has the same value as its target, so a switch cannot list both as cases, and
        /// ToString may return either name.
        /// </summary>
        UI_TestShow = all_device_list,
        UI_NumState = device_test_result
    }
    public interface IUpdateUint
    {
        void UpdateUI(updateType type);
        void UpdateUintALL();
        void UpdateUintAll(int uintID);
        void UpdateUintScanBarState(int uintID);
        void UpdateUintBlueModeState(int uintID);
        void UpdateUintCheckResultState(int uintID);
        void IWatchTestNotify();
        void ICurrentNotify();
        void IVoltNotify();
        void IStaticsNotify();
        void IScanTimeNotify();
    }

    /// <summary>
    /// IUpdateUint declares four methods with these same names, so a class implementing both
    /// interfaces fills both with one method unless it implements them explicitly.
    /// </summary>
    public interface IWatchTestInfoUpdate
    {
        void IWatchTestNotify();

        void ICurrentNotify();

        void IScanTimeNotify();
        void IVoltNotify();
    }
    public interface IWatchTestUpdate
    {
        void IWatchTestOnlineNotify();
        void IWatchTestOfflineNotify();
    }

    public interface IScanBarUpdate
    {
        void IScanOnlineNotify();

        void IScanOfflineNotify();
        void CaptureState(bool state);

    }
}
