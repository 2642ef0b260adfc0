/*
 * Enumerations in the param.JSON namespace for settings: which interface a port serves, how a test
 * item's value is typed and judged, the statistics phases, and the scan bar model.
 */
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.param.JSON
{
    public enum interfaceType
    {
        NONE_TYPE = 0,
        WATCHTEST   = 1,//手表测试机接口
        BLUE        = 2,//蓝牙与设备通信接口
        SCANBAR     = 3,//扫码枪接口
        BLUEHOST    = 4, //电脑蓝牙
    }
    public enum TestItemValueType
    {
        NONE_TYPE    = 0,
        UINT_TYPE    = 1,
        DOUBLE_TYPE  = 2,
        STRING_TYPE  = 3,
        MACADDR_TYPE = 4,
        FIRMWARE_A_B = 5,
        CHAR = 6,
        BOOL = 7,
        int16 = 8,
        POWER = 9,
        GRAY_VALUE = 10,
        INT64_VALUE = 11,
        TP_VALUE_TYPE = 12,
        LIGHTLEAK_VALUE = 13,
        BOOL2 = 14,
        uint16 = 15,
        /// <summary>
        /// Aliases int16, value 8, so parsing either name gives 8, and ToString on 8 may return
        /// either name.
        /// </summary>
        DATA_FORMAT_SHORT = int16
    }
    public enum CompareType
    {
        NONE_TYPE       = 0,
        EQUAL_TYPE      = 1,
        MIN_TYPE        = 2,
        MAX_TYPE        = 3,
        RANGE_TYPE      = 4,    //when  min = max = 0 
        NOT_EQUAL_TYPE  = 5,
        GRAY_COMPARE    = 6,
        TP_COMPARE      = 7,
        LIGHTLEAK_COMPARE   = 8
    }

    public enum StaticsType
    {
        START_STATICS_TYPE = 1,
        STOP_STATICS_TYPE = 2,
        END_STATICS_TYPE = 3
    }
        
    /// <summary>
    /// No member is 0, so an unset value matches none; ScanBar builds a query and recognises
    /// replies only for MINDE and YOUMING.
    /// </summary>
    public enum SCANBAR_TYPE
    {
        YOUMING = 1,
        MINDE = 2,
        IAI = 3,
        PARTNER = 4
    }
}
