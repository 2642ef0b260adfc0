/*
 * Declares a class with no state and an empty constructor.
 */
using static WatchTestSystem.Utils.utils.UtilsTools;

namespace WatchTestSystem.Utils.BLE
{
    public class BleCore
    {
        public BleCore()
        {

        }
    }
}
