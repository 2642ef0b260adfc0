/*
 * Indexes of red, green and IR values; red is 0.
 */
namespace WatchTestSystem.Utils.genum
{
    public enum GRAYVALUE_INTDEX
    {
        GREEN_VALUE_INDEX = 1,
        RED_VALUE_INDEX = 0,
        IR_VALUE_INDEX = 2,
    }
}
