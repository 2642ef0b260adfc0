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
        public max_function() : base("大于") { }
        /// <summary>
        /// Only CompareValue is used for the check. CompareValue2 is still unboxed, so it must be a
        /// boxed long, or a double where the case expects one.
        /// </summary>
        public override bool CompareValue(object current, object CompareValue,object CompareValue2, TestItemValueType type)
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
                            // Strings are ordered by culture-sensitive comparison. A null measured
                            // value throws and becomes COMPARE_ERROR.
                            if (!(temp.CompareTo(temp2) > 0))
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
                            if (!(temp.CompareTo(temp2) > 0))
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
                            if (!(temp > temp2))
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
                            // A double is compared with an integral limit. For example, 5.0001
                            // passes a limit of 5.
                            if (!(temp > temp2))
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
                            if (!(temp > temp2))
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
                            if (!(temp > temp2))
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
                            if (!(temp > temp2))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.TP_VALUE_TYPE:
                        {
                            UInt16 temp = (UInt16)current;
                            double temp2 = (double)CompareValue;
                            double temp3 = (double)CompareValue2;
                            // Here the limit is a boxed double.
                            if (!(temp > temp2))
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
                            if (!(temp > temp2))
                            {
                                return true;
                            }
                            return false;
                        }
                    case TestItemValueType.GRAY_VALUE:
                        {
                            long temp = (long)current;
                            double temp2 = (double)CompareValue;
                            double temp3 = (double)CompareValue2;
                            if (!(temp > temp2))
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
                            if (!(temp > temp2))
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
                            if (!(temp > temp2))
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
                throw new BaseException(ERROR_CODE.COMPARE_ERROR, null, null, "比较数据时出现错误");
            }
        }
    }
}
