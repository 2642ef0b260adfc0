/*
 * Contract for a generic check of a current value against a comparison value.
 */
namespace WatchTestSystem.Utils.DataProcess.JudgeInterface
{
    public interface ICompare
    {
        bool compare<T>(T current, T compareValue);
    }
}
