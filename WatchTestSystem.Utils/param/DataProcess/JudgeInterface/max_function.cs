/*
 * Implements a single-limit judging rule where true means failure. CompareValue switches on the
 * item's value type and unboxes the measured value and the limit to the types that case reads. It
 * returns true unless the measured value is strictly above the limit. Every cast is an unboxing,
 * so the caller must box each argument as the exact type its case expects. Any cast error, or a
 * null where a value type is read, is rethrown as a COMPARE_ERROR BaseException. In every listed
 * case the second limit is unboxed as well, but it never enters the comparison.
 */
using System;
using WatchTestSystem.Utils.DataProcess.JudgeInterface;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.param.DataProcess.JudgeInterface
{
    /// <summary>
    /// This is the "greater than" rule. A true result means failure, so a value equal to the limit
    /// fails. For example, with a limit of 5, 5 fails and 6 passes.
    /// </summary>
    public class max_function : functionBase
    {
        /// <summary>
        /// Passes this rule's fixed label to functionBase.
        /// </summary>
        public max_function() : base("大于") { }
        /// <summary>
        /// Only CompareValue is used for the check. CompareValue2 is still unboxed, so it must be a
        /// boxed long, or a double where the case expects one.
        /// </summary>
        public override bool CompareValue(object current, object CompareValue,object CompareValue2, TestItemValueType type)
        {
            // Everything that can throw sits inside this try, so callers only ever see the
            // COMPARE_ERROR raised by the catch below.
            try
            {
                // The value type chosen here decides which boxed types every argument must have,
                // and those types differ from case to case.
                switch (type)
                {
                    case TestItemValueType.STRING_TYPE:
                        {
                            String value = (String)current;
                            // A reference cast lets a null limit through, and any non-null string
                            // compared with null gives a positive result, so every non-null value
                            // passes against a null limit.
                            String limit = (String)CompareValue;
                            String limit2 = (String)CompareValue2;
                            // Strings are ordered by culture-sensitive comparison. A null measured
                            // value throws and becomes COMPARE_ERROR.
                            if (!(value.CompareTo(limit) > 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    // MAC addresses are ordered as text, just like STRING_TYPE, so digits are
                    // compared character by character. For example, "9" counts as greater than
                    // "10".
                    case TestItemValueType.MACADDR_TYPE:
                        {
                            String value = (String)current;
                            String limit = (String)CompareValue;
                            String limit2 = (String)CompareValue2;
                            if (!(value.CompareTo(limit) > 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.UINT_TYPE:
                        {
                            // The measured value must be a boxed int. A boxed uint or long fails
                            // to unbox and becomes COMPARE_ERROR.
                            int value = (int)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            // The int is widened to long before the comparison, so limits beyond
                            // the int range still compare correctly.
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.DOUBLE_TYPE:
                        {
                            double value = (double)current;
                            // For DOUBLE_TYPE the limit is still read as a boxed long, so a boxed
                            // double limit throws here.
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            // A double is compared with an integral limit. For example, 5.0001
                            // passes a limit of 5.
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.CHAR:
                        {
                            // A byte holds only 0 to 255. With a limit of 255 or more, no byte is
                            // strictly greater, so every value fails.
                            byte value = (byte)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.int16:
                        {
                            // Int16 holds -32768 to 32767, so a limit of 32767 or more fails every
                            // value.
                            Int16 value = (Int16)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.uint16:
                        {
                            // UInt16 tops out at 65535, so a limit of 65535 or more makes every
                            // value fail.
                            UInt16 value = (UInt16)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.TP_VALUE_TYPE:
                        {
                            UInt16 value = (UInt16)current;
                            double limit = (double)CompareValue;
                            double limit2 = (double)CompareValue2;
                            // Here the limit is a boxed double.
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.POWER:
                        {
                            // The measured power is expected as a boxed long in this rule.
                            long value = (long)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.GRAY_VALUE:
                        {
                            // The long measured value is converted to double for the comparison,
                            // so a fractional limit such as 7.5 lets 8 pass and 7 fail.
                            long value = (long)current;
                            double limit = (double)CompareValue;
                            double limit2 = (double)CompareValue2;
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.LIGHTLEAK_VALUE:
                        {
                            // LIGHTLEAK_VALUE follows the same long-against-double comparison as
                            // GRAY_VALUE.
                            long value = (long)current;
                            double limit = (double)CompareValue;
                            double limit2 = (double)CompareValue2;
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.INT64_VALUE:
                        {
                            // Both sides are long, so the result is a plain integer comparison. A
                            // value of long.MaxValue can never exceed any limit.
                            long value = (long)current;
                            long limit = (long)CompareValue;
                            long limit2 = (long)CompareValue2;
                            if (!(value > limit))
                            {
                                return true;
                            }
                            return false;
                        }
                    // An unlisted value type always counts as failed.
                    default:
                        // BOOL, which the two equality rules handle, has no case here, so a BOOL
                        // item ends up here and fails.
                        return true;
                }
            }
            catch (Exception)
            {
                // The original exception is discarded, so a wrong boxed type and a null argument
                // produce the same error.
                throw new BaseException(ERROR_CODE.COMPARE_ERROR, null, null, "比较数据时出现错误");
            }
        }
    }
}
