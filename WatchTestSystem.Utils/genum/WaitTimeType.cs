/*
 * Selects between a wait given in seconds and one given as a time and date.
 */
namespace WatchTestSystem.Utils.genum
{
    public enum WaitTimeType
    {
        USE_SEC = 0x00000001,
        USE_TIME_DATE = 0x00000002
    }
}
