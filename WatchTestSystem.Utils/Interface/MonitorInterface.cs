/*
 * Contract for a monitor that is told of serial port and signal changes, and starts, stops, wakes
 * or sleeps unit updates for one interface ID or for all of them. It also registers and removes
 * test units, locks and unlocks a data manager in pairs, and takes USB log text.
 */
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.utils;
using static WatchTestSystem.Utils.utils.UtilsTools;
using WatchTestSystem.Utils.genum;

namespace WatchTestSystem.Utils.Interface
{
    public interface MonitorInterface
    {
        void NotifySerialChange();

        void NotifySerialSignalChange(int interfaceID);

        void StopUintUpdate(int interfaceID);
        void StartUintUpdate(int interfaceID);

        void StartUintUpdateAll();
        void StopUintUpdateAll();

        void WakeUpUintUpdateAll();
        void SleepUintUpdateAll();
        void addTestUint(SerialBase inter);
        void removeTestUint(SerialBase inter);

        void lockDataManager();
        void unlockDataManager();
        void add_usb_log(string logString);
    }
}
