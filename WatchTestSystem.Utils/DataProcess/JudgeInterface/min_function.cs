/*
 * Registers under the name "小于" and unboxes current and the limit by the value type given. An
 * unknown type fails without throwing, and any failed cast becomes COMPARE_ERROR.
 */
using System;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.DataProcess.JudgeInterface
{
    /// <summary>
    /// The "less than" rule, the mirror of max_function: true (fail) unless current is below
    /// CompareValue, so a value equal to the limit fails. The types unboxed are max_function's.
    /// </summary>
    public class min_function : functionBase
    {
        public min_function() : base("小于") { }

        public override bool CompareValue(object current, object CompareValue, object CompareValue2, TestItemValueType type)
        {
            try
            {
                switch (type)
                {
                    case TestItemValueType.STRING_TYPE:
                    case TestItemValueType.MACADDR_TYPE:
                        // String.CompareTo compares by the current culture, so "abc" against a
                        // limit of "abd" is below and passes.
                        return !(((String)current).CompareTo((String)CompareValue) < 0);
                    case TestItemValueType.UINT_TYPE:
                        // Unboxing needs the exact boxed type, so for UINT_TYPE current must be an
                        // int and the limit a long; any other boxed type throws and ends in
                        // COMPARE_ERROR.
                        return !((int)current < (long)CompareValue);
                    case TestItemValueType.DOUBLE_TYPE:
                        return !((double)current < (long)CompareValue);
                    case TestItemValueType.CHAR:
                        return !((byte)current < (long)CompareValue);
                    case TestItemValueType.int16:
                        return !((Int16)current < (long)CompareValue);
                    case TestItemValueType.uint16:
                        return !((UInt16)current < (long)CompareValue);
                    case TestItemValueType.TP_VALUE_TYPE:
                        // TP limits arrive as a boxed double: a current of 512 against a limit of
                        // 512.0 is not below, so it fails.
                        return !((UInt16)current < (double)CompareValue);
                    case TestItemValueType.POWER:
                    case TestItemValueType.INT64_VALUE:
                        return !((long)current < (long)CompareValue);
                    case TestItemValueType.GRAY_VALUE:
                    case TestItemValueType.LIGHTLEAK_VALUE:
                        return !((long)current < (double)CompareValue);
                    default:
                        // An unlisted type counts as a failure rather than an error.
                        return true;
                }
            }
            catch (Exception)
            {
                throw new BaseException(ERROR_CODE.COMPARE_ERROR, null, null, "比较数据时出现错误");
            }
        }
    }
}
