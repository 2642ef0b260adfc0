/*
 * Test scheduling modes, polling or time-shared parallel, valued 1 and 2.
 */
namespace WatchTestSystem.Utils.genum
{
    public enum TestModeType
    {
        POLL = 0x00000001,
        TIMESHARE_PARALLEL = 0x00000002//分时并行模式
    }
}
