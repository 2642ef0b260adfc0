/*
 * Internal contracts for parameter sets that read and write themselves, and for items that reset
 * to defaults.
 */
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;
using static WatchTestSystem.Utils.utils.UtilsTools;

namespace WatchTestSystem.Utils.param
{
    interface paramBase
    {
        bool readParam();
        bool writeParam();
    }
    interface paramItemBase
    {
        void defaultParamItem();
    }

}
