/*
 * Checks a measured value against one limit for each TestItemValueType, as a functionBase
 * comparison. CompareValue unboxes the current value and both limits to the C# type tied to the
 * value type. It returns true when the value differs from the first limit, false when they match,
 * and true for any type without a case. Each cast must match the boxed type exactly. Any exception
 * from a cast or a comparison is rethrown as a BaseException carrying COMPARE_ERROR.
 */
using System;
using WatchTestSystem.Utils.DataProcess.JudgeInterface;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.param.DataProcess
{
    public class equal_function : functionBase
    {
        /// <summary>
        /// Passes a fixed name string to the functionBase constructor; the comparison logic itself
        /// lives in CompareValue below.
        /// </summary>
        public equal_function() : base("等于") { }
        /// <summary>
        /// Unboxing in C# needs the exact boxed type, so a limit boxed as int in a long case fails
        /// here. The second limit is unboxed in every case, so it must also hold a value of the
        /// expected type.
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
                            // String.CompareTo is ordinal-insensitive culture comparison; a null
                            // limit compares as smaller, giving a nonzero result and true, while a
                            // null current value throws and becomes a BaseException.
                            if ((value.CompareTo(limit) != 0))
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
                            if ((value.CompareTo(limit) != 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.UINT_TYPE:
                        {
                            // The current value must be a boxed int even though the limits are
                            // boxed longs; the int widens to long for the comparison.
                            int value = (int)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value != limit))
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
                            // The long limit converts to double, so 3.0 against 3 returns false
                            // and 3.5 against 3 returns true.
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.CHAR:
                        {
                            // A byte widens to long, so a current value of 65 against a limit of
                            // 65 returns false.
                            byte value = (byte)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.BOOL:
                        {
                            bool value = (bool)current;
                            // Any nonzero limit counts as true and zero as false, so a current
                            // value of false against a limit of 0 returns false.
                            bool limit = ((long)CompareValue != 0);
                            long limit2 = (long)CompareValue2;
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.int16:
                        {
                            // Int16 and UInt16 values both widen to long, so negative limits can
                            // only match the signed case.
                            Int16 value = (Int16)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.uint16:
                        {
                            UInt16 value = (UInt16)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.TP_VALUE_TYPE:
                        {
                            // Here the limits must be boxed doubles, not longs; the UInt16 value
                            // converts to double before the comparison.
                            UInt16 value = (UInt16)current;
                            double limit = (double)CompareValue;
                            double limit2 = (double)CompareValue2;
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.POWER:
                        {
                            // This case needs a boxed long current value and long limits.
                            long value = (long)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.GRAY_VALUE:
                        {
                            // The long value converts to double, so 100 against a limit of 100.0
                            // returns false and against 100.5 returns true.
                            long value = (long)current;
                            double limit = (double)CompareValue;
                            double limit2 = (double)CompareValue2;
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.LIGHTLEAK_VALUE:
                        {
                            long value = (long)current;
                            double limit = (double)CompareValue;
                            double limit2 = (double)CompareValue2;
                            if ((value != limit))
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
                            if ((value != limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    default:
                        // Types with no case return true with no cast, so neither limit is
                        // checked.
                        return true;
                }
            }
            catch (Exception)
            {
                // Only the error code and a fixed message travel with the new exception.
                throw new BaseException(ERROR_CODE.COMPARE_ERROR, null, null, "比较数据时出现错误");
            }
        }
    }
}
