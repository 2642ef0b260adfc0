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
        public range_function() : base("区间") { }
        /// <summary>
        /// CompareValue is the lower bound and CompareValue2 is the upper bound. If lower ≥ upper,
        /// every value fails.
        /// </summary>
        public override bool CompareValue(object current, object CompareValue, object CompareValue2, TestItemValueType type)
        {
            try
            {
                switch (type)
                {
                    case TestItemValueType.STRING_TYPE:
                        {
                            String temp = (String)current;
                            String temp2 = (String)CompareValue;
                            String temp3 = (String)CompareValue2;
                            // The string range uses culture-sensitive ordering. A value equal to
                            // either bound fails.
                            if (!(temp.CompareTo(temp2) > 0 && temp.CompareTo(temp3) < 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.MACADDR_TYPE:
                        {
                            String temp = (String)current;
                            String temp2 = (String)CompareValue;
                            String temp3 = (String)CompareValue2;
                            if (!(temp.CompareTo(temp2) > 0 && temp.CompareTo(temp3) < 0))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.UINT_TYPE:
                        {
                            int temp = (int)current;
                            long temp2 = (long)CompareValue;
                            long temp3 = (long)CompareValue2;
                            // The int is widened to long before the comparison, so no overflow can
                            // occur.
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.DOUBLE_TYPE:
                        {
                            double temp = (double)current;
                            long temp2 = (long)CompareValue;
                            long temp3 = (long)CompareValue2;
                            // With whole-number bounds 0 and 1, only doubles strictly between them
                            // pass. For example, 0.5 passes.
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.CHAR:
                        {
                            byte temp = (byte)current;
                            long temp2 = (long)CompareValue;
                            long temp3 = (long)CompareValue2;
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.int16:
                        {
                            Int16 temp = (Int16)current;
                            long temp2 = (long)CompareValue;
                            long temp3 = (long)CompareValue2;
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.uint16:
                        {
                            UInt16 temp = (UInt16)current;
                            long temp2 = (long)CompareValue;
                            long temp3 = (long)CompareValue2;
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.TP_VALUE_TYPE:
                        {
                            UInt16 temp = (UInt16)current;
                            // The bounds here are boxed doubles, unlike the long bounds in the
                            // integer cases.
                            double temp2 = (double)CompareValue;
                            double temp3 = (double)CompareValue2;
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.POWER:
                        {
                            // The measured power is expected as a boxed long in this rule.
                            long temp = (long)current;
                            long temp2 = (long)CompareValue;
                            long temp3 = (long)CompareValue2;
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.GRAY_VALUE:
                        {
                            long temp = (long)current;
                            // The bounds can be fractional. For example, with limits 9.5 and 10.5,
                            // a measured 10 passes.
                            double temp2 = (double)CompareValue;
                            double temp3 = (double)CompareValue2;
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.LIGHTLEAK_VALUE:
                        {
                            long temp = (long)current;
                            double temp2 = (double)CompareValue;
                            double temp3 = (double)CompareValue2;
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.INT64_VALUE:
                        {
                            long temp = (long)current;
                            long temp2 = (long)CompareValue;
                            long temp3 = (long)CompareValue2;
                            if (!(temp > temp2 && temp < temp3))
                            {
                                return true;
                            }
                            return false;
                        }
                    // An unlisted value type always counts as failed.
                    default:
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
