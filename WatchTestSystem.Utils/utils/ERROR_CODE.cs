/*
 * Error numbers, starting at 1, for parameter read and write failures and for comparison failures.
 */
using WatchTestSystem.Utils.utils;
using static WatchTestSystem.Utils.utils.UtilsTools;

namespace WatchTestSystem.Utils.utils
{
    public enum ERROR_CODE
    {
        READ_PARAM_ERROR    = 1,
        WRITE_PARAM_ERROR   = 2,
        COMPARE_ERROR       = 3,
    }
}
