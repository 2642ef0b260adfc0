/*
 * Checks a measured value against one limit for each TestItemValueType, as a functionBase
 * comparison that mirrors the equal comparison with the result inverted. CompareValue unboxes the
 * current value and both limits, then returns true when the value equals the first limit and false
 * when they differ. Types without a case return true. Several cases expect other boxed types than
 * the equal comparison does, so callers must box values to match each class. Any failure becomes a
 * BaseException carrying COMPARE_ERROR.
 */
using System;
using WatchTestSystem.Utils.DataProcess.JudgeInterface;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.param.DataProcess
{
    public class not_equal_function : functionBase
    {
        /// <summary>
        /// Passes a fixed name string to the functionBase constructor; the comparison logic is in
        /// CompareValue.
        /// </summary>
        public not_equal_function() : base("不等于") { }
        /// <summary>
        /// Every cast is an unboxing, so the boxed runtime type must match exactly. The second
        /// limit is unboxed in every case, so it must hold the expected type even though the result
        /// rests only on the first limit.
        /// </summary>
        public override bool CompareValue(object current, object CompareValue, object CompareValue2, TestItemValueType type)
        {
            try
            {
                switch (type)
                {
                    case TestItemValueType.STRING_TYPE:
                        {
                            String value = (String)current;
                            String limit = (String)CompareValue;
                            String limit2 = (String)CompareValue2;
                            // Matching strings give a CompareTo result of zero and so return true;
                            // a null current value throws and turns into a BaseException.
                            if ((value.CompareTo(limit) == 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.MACADDR_TYPE:
                        {
                            String value = (String)current;
                            String limit = (String)CompareValue;
                            String limit2 = (String)CompareValue2;
                            if ((value.CompareTo(limit) == 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.UINT_TYPE:
                        {
                            // The current value must be a boxed int while the limits are boxed
                            // longs; the int widens to long before the comparison.
                            int value = (int)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.DOUBLE_TYPE:
                        {
                            double value = (double)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            // The long limit converts to double, so 3.0 against 3 returns true and
                            // 3.5 against 3 returns false.
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.CHAR:
                        {
                            byte value = (byte)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.BOOL:
                        {
                            bool value = (bool)current;
                            // Any nonzero limit counts as true, so a current value of true against
                            // a limit of 5 returns true.
                            bool limit = ((long)CompareValue != 0);
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.uint16:
                        {
                            // UInt16 and Int16 values widen to long, so the comparison against the
                            // long limit is exact.
                            UInt16 value = (UInt16)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.int16:
                        {
                            Int16 value = (Int16)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.TP_VALUE_TYPE:
                        {
                            UInt16 value = (UInt16)current;
                            // Unlike the equal comparison, this case needs the limits boxed as
                            // long rather than double.
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.POWER:
                        {
                            // This case needs a boxed float current value, unlike the long the
                            // equal comparison expects. The long limit converts to float, so a
                            // limit of 16777217 becomes 16777216 and would match a value of
                            // 16777216.
                            float value = (float)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.GRAY_VALUE:
                        {
                            long value = (long)current;
                            // Gray and light leak values need long limits here, whereas the equal
                            // comparison expects double limits for them.
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.LIGHTLEAK_VALUE:
                        {
                            long value = (long)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.INT64_VALUE:
                        {
                            // Both sides are long, so the comparison is exact across the full
                            // 64-bit range.
                            long value = (long)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value == limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    default:
                        // Types with no case return true without unboxing anything.
                        return true;
                }
            }
            catch (Exception)
            {
                // The original exception is replaced, so only the error code and a fixed message
                // reach the caller.
                throw new BaseException(ERROR_CODE.COMPARE_ERROR, null, null, "比较数据时出现错误");
            }
        }
    }
}
