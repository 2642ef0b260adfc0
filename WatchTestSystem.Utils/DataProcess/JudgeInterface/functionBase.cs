using WatchTestSystem.Utils.param.JSON;

namespace WatchTestSystem.Utils.DataProcess.JudgeInterface
{
    /// <summary>
    /// One judging rule. CompareValue returns true when the value FAILS the rule, false when it
    /// passes; a value of the wrong type raises BaseException(COMPARE_ERROR).
    /// </summary>
    public abstract class functionBase
    {
        public string name { get; }

        protected functionBase(string name)
        {
            this.name = name;
        }

        public abstract bool CompareValue(object current, object CompareValue, object CompareValue2, TestItemValueType type);
    }
}
