/*
 * Declares Serial1, a class with no members or behavior.
 */
namespace WatchTestSystem.Utils.Interface.Serial
{
    public class Serial1
    {
    }
}
