/*
 * An empty class with only a parameterless constructor and no data.
 */
namespace WatchTestSystem.Utils.Interface.Serial
{
    public class checkTypeResult
    {
        public checkTypeResult()
        {

        }
    }
}
