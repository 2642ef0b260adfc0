/*
 * Implements a two-bound judging rule where true means failure. CompareValue switches on the
 * item's value type and unboxes the measured value and both bounds to the types that case reads.
 * It returns true unless lower < value < upper holds strictly. Unlike the single-limit rules,
 * CompareValue2 takes part here as the upper bound, so both bounds must be supplied with the right
 * boxed type. Any unboxing mismatch, or a null where a value type is read, is caught and rethrown
 * as a COMPARE_ERROR BaseException.
 */
using System;
using WatchTestSystem.Utils.DataProcess.JudgeInterface;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.param.DataProcess
{
    /// <summary>
    /// This is the range rule, and both bounds are exclusive. A true result means the value is
    /// outside the open interval. For example, with limits 10 and 20, the values 10 and 20 fail and
    /// 15 passes.
    /// </summary>
    public class range_function : functionBase
    {
        /// <summary>
        /// Passes this rule's fixed label to functionBase.
        /// </summary>
        public range_function() : base("区间") { }
        /// <summary>
        /// CompareValue is the lower bound and CompareValue2 is the upper bound. If lower ≥ upper,
        /// every value fails.
        /// </summary>
        public override bool CompareValue(object current, object CompareValue, object CompareValue2, TestItemValueType type)
        {
            // Everything inside this try, whether a cast or a comparison, can only surface to
            // callers as COMPARE_ERROR.
            try
            {
                // The value type selects both the measured type and the bound type, and the bound
                // type is long in some cases and double in others.
                switch (type)
                {
                    case TestItemValueType.STRING_TYPE:
                        {
                            String value = (String)current;
                            // A null lower bound compares as smaller than any non-null string, so
                            // it accepts every value. A null upper bound also compares as smaller,
                            // so the second test never holds and every value fails.
                            String lower = (String)CompareValue;
                            String upper = (String)CompareValue2;
                            // The string range uses culture-sensitive ordering. A value equal to
                            // either bound fails.
                            if (!(value.CompareTo(lower) > 0 && value.CompareTo(upper) < 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    // MAC addresses use the same text ordering as STRING_TYPE. For example, a
                    // value of "5" lies between "10" and "9", because the text is compared
                    // character by character.
                    case TestItemValueType.MACADDR_TYPE:
                        {
                            String value = (String)current;
                            String lower = (String)CompareValue;
                            String upper = (String)CompareValue2;
                            if (!(value.CompareTo(lower) > 0 && value.CompareTo(upper) < 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.UINT_TYPE:
                        {
                            // The measured value must be a boxed int. A boxed uint or long throws
                            // and becomes COMPARE_ERROR.
                            int value = (int)current;
                            long lower = (long)CompareValue;
                            long upper = (long)CompareValue2;
                            // The int is widened to long before the comparison, so no overflow can
                            // occur.
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.DOUBLE_TYPE:
                        {
                            double value = (double)current;
                            // Even for DOUBLE_TYPE, the bounds must be boxed longs, so a boxed
                            // double bound throws.
                            long lower = (long)CompareValue;
                            long upper = (long)CompareValue2;
                            // With whole-number bounds 0 and 1, only doubles strictly between them
                            // pass. For example, 0.5 passes.
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.CHAR:
                        {
                            // A byte spans 0 to 255. With lower 0 and upper 1, no byte lies
                            // strictly between them, so every value fails.
                            byte value = (byte)current;
                            long lower = (long)CompareValue;
                            long upper = (long)CompareValue2;
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.int16:
                        {
                            // Int16 spans -32768 to 32767, so a value of -32768 can never pass,
                            // because no lower bound lies below it.
                            Int16 value = (Int16)current;
                            long lower = (long)CompareValue;
                            long upper = (long)CompareValue2;
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.uint16:
                        {
                            // With lower 0 and upper 65536, every UInt16 value from 1 to 65535
                            // passes, and only 0 fails.
                            UInt16 value = (UInt16)current;
                            long lower = (long)CompareValue;
                            long upper = (long)CompareValue2;
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.TP_VALUE_TYPE:
                        {
                            UInt16 value = (UInt16)current;
                            // The bounds here are boxed doubles, unlike the long bounds in the
                            // integer cases.
                            double lower = (double)CompareValue;
                            // With bounds 99.5 and 100.5, only a measured value of 100 passes.
                            double upper = (double)CompareValue2;
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.POWER:
                        {
                            // The measured power is expected as a boxed long in this rule.
                            long value = (long)current;
                            // With integer bounds, adjacent bounds leave nothing to pass. For
                            // example, bounds 3 and 5 let only 4 through, and bounds 3 and 4 let
                            // nothing through.
                            long lower = (long)CompareValue;
                            long upper = (long)CompareValue2;
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.GRAY_VALUE:
                        {
                            long value = (long)current;
                            // The bounds can be fractional. For example, with limits 9.5 and 10.5,
                            // a measured 10 passes.
                            double lower = (double)CompareValue;
                            // The long measured value is converted to double before it is compared
                            // with each bound.
                            double upper = (double)CompareValue2;
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    // LIGHTLEAK_VALUE follows the same long-against-double comparison as
                    // GRAY_VALUE.
                    case TestItemValueType.LIGHTLEAK_VALUE:
                        {
                            long value = (long)current;
                            double lower = (double)CompareValue;
                            double upper = (double)CompareValue2;
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.INT64_VALUE:
                        {
                            // Because the test is strict, a value of long.MinValue or
                            // long.MaxValue can never pass, whatever the bounds are.
                            long value = (long)current;
                            long lower = (long)CompareValue;
                            long upper = (long)CompareValue2;
                            if (!(value > lower && value < upper))
                            {
                                return true;
                            }
                            return false;
                        }
                    // An unlisted value type always counts as failed.
                    default:
                        // BOOL has no case in this rule, so a BOOL item ends up here and fails.
                        return true;
                }
            }
            catch (Exception)
            {
                // Cast and null errors are reported only as COMPARE_ERROR.
                throw new BaseException(ERROR_CODE.COMPARE_ERROR, null, null, "比较数据时出现错误");
            }
        }
    }
}
