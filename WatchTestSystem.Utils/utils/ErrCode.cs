/*
 * Defines fixed integer codes for configuration, serial-send, parameter and password failures.
 */
namespace WatchTestSystem.Utils.utils
{
    /// <summary>
    /// 錯誤代碼
    /// </summary>
    public enum ErrCode
    {
        /// <summary>
        /// Zero, so an unset ErrCode defaults to NO_ERROR.
        /// </summary>
        NO_ERROR = 0,
        SETTING_CONFIG_FORMATE_ERROR = 1,
        SERIAL_SEND_ERROR = 2,
        SERIAL_SEND_TIMEOUT = 3,
        SettingParamm_error = 4,
        NO_PASSWORD = 5,
    }
}
