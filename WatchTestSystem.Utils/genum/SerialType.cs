/*
 * Device kinds a serial port check can report; 0 means none.
 */
namespace WatchTestSystem.Utils.genum
{
    public enum SerialType
    {
        NONE_TYPE = 0,
        SCAN_DEV = 1,
        BLUETOOTH_ADAPTER = 2,
        WATCH_TEST_DEV = 3,
        CURRENT_TEST_DEV = 4,
    }
    
}
