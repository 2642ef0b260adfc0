/*
 * Holds one configurable test item: its command, interface, value type, compare kind and limits,
 * plus runtime buffers for up to 15 units. Configuration arrives as strings through public
 * properties. initTestItem turns the type, compare and interface strings into private enums and
 * builds the per-unit buffers, and this must happen before any judging, statistics or per-unit
 * access. CompareValue picks a judge class from the compare kind, the value type and the channel
 * count, while getVaildString, getCompareValue and the label properties render the same choice as
 * text. The statistics methods run per unit from start to stop, and EndValueStatics then combines
 * the unit averages into avgValueStatics, which the reference-average compare kinds read.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace WatchTestSystem.Utils.param.JSON
{
    /// <summary>
    /// Every public property is plain configuration data or a display label; runtime state lives in
    /// privateValue and is reached only through methods that take a unit index.
    /// </summary>
    [Serializable]
    public class TestItem
    {
        public String name { get; set; }
        /// <summary>
        /// This label property and the ones below are for the settings table. They are excluded
        /// from JSON, and the real state lives in the bool or string fields.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public String enableProp
        {
            // The label is derived from enable on every read, so it stays in step with the boolean
            // after JSON loading or direct assignment.
            get
            {
                if (enable == false)
                {
                    return "不使能";
                }
                return "使能";
            }
            set
            {
                // Only the exact enabled label sets enable to true. Any other text, including
                // different spacing, disables the item. A null value throws.
                if (value.CompareTo("使能") == 0)
                {
                    enable = true;
                }
                else
                {
                    enable = false;
                }
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public String displayProp
        {
            // Same scheme as enableProp: display holds the state and this getter derives the label
            // from it each time.
            get
            {
                if (display == false)
                {
                    return "不显示";
                }
                return "显示";
            }
            set
            {
                // Only the exact shown label sets display to true. Any other text hides the item.
                if (value.CompareTo("显示") == 0)
                {
                    display = true;
                }
                else
                {
                    display = false;
                }
            }
        }

        /// <summary>
        /// Maps the converted _valueType to the label behind valueTypeProp. It reads the enum, not
        /// the valueType string, so before convertValueType runs it labels the enum's default, and
        /// an edit to valueType shows only after conversion runs again.
        /// </summary>
        private String getValueTypeName()
        {

            switch (_valueType)
            {
                case TestItemValueType.NONE_TYPE:
                    return "无类型";


                case TestItemValueType.UINT_TYPE:
                    return "32位整数";


                case TestItemValueType.DOUBLE_TYPE:
                    return "double类型";


                case TestItemValueType.STRING_TYPE:
                    return "字符串";

                case TestItemValueType.MACADDR_TYPE:
                    return "mac地址";


                case TestItemValueType.FIRMWARE_A_B:
                    return "版本信息";


                case TestItemValueType.CHAR:
                    return "字符";


                case TestItemValueType.BOOL:
                    return "BOOL类型";


                case TestItemValueType.int16:
                    return "有符号16位整数";


                case TestItemValueType.POWER:
                    return "电源类型";

                case TestItemValueType.GRAY_VALUE:
                    return "灰卡类型";

                case TestItemValueType.INT64_VALUE:
                    return "有符号64位整数";

                case TestItemValueType.TP_VALUE_TYPE:
                    return "TP类型";

                case TestItemValueType.LIGHTLEAK_VALUE:
                    return "漏光类型";

                case TestItemValueType.BOOL2:
                    return "BOOL2类型";

                case TestItemValueType.uint16:
                    return "无符号16位整数";

                // Any enum value not listed above gets the unknown label.
                default:
                    return "未知";
            }
        }
        /// <summary>
        /// Maps _compareType to the label behind compareTypeProp; like getValueTypeName, it depends
        /// on convertCompareType having run.
        /// </summary>
        private String getCompareTypeName()
        {
            switch (_compareType)
            {
                case CompareType.NONE_TYPE:
                    return "不比较";


                case CompareType.EQUAL_TYPE:
                    return "等于";


                case CompareType.MIN_TYPE:
                    return "小于";


                case CompareType.MAX_TYPE:
                    return "大于";


                case CompareType.RANGE_TYPE:
                    return "规定范围内";


                case CompareType.NOT_EQUAL_TYPE:
                    return "不等于";


                case CompareType.GRAY_COMPARE:
                    return "比对灰卡";


                case CompareType.LIGHTLEAK_COMPARE:
                    return "比对漏光";


                case CompareType.TP_COMPARE:
                    return "TP比对";

                default:
                    return "未知";
            }
        }
        /// <summary>
        /// The settings-table summary of all limits. With more than one numeric channel, the
        /// per-channel limits are joined with a trailing '-', for example "1-2-3-" for three
        /// channels.
        /// </summary>
        private String getCompareTypeValue()
        {
            switch (_compareType)
            {
                // Nothing is compared, so there is no limit to show.
                case CompareType.NONE_TYPE:
                    return "";


                // String items show their string bound, numeric items with several channels show
                // every channel's limit, and all other items show the single minValue.
                case CompareType.EQUAL_TYPE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return this.equalTypeValueMin;
                    }
                    else
                    if (valueCount > 1)
                    {
                        // Reference-average value types skip the per-channel list even with
                        // several channels and fall through to minValue, which is the same branch
                        // CompareValue takes for them.
                        if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            String str = "";
                            for (int i = 0; i < valueCount; i++)
                            {
                                // minValueStatics must hold at least valueCount entries here, or
                                // the indexer throws ArgumentOutOfRangeException.
                                str += String.Format("{0}-", minValueStatics[i]);
                            }
                            return str;
                        }

                    }

                    // Formats the long directly, e.g. minValue 42 gives "42".
                    return String.Format("{0}", this.minValue);


                case CompareType.MIN_TYPE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return this.equalTypeValueMin;
                    }
                    else if (valueCount > 1)
                    {
                        if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            String str = "";
                            for (int i = 0; i < valueCount; i++)
                            {
                                str += String.Format("{0}-", minValueStatics[i]);
                            }
                            return str;
                        }

                    }
                    return String.Format("{0}", this.minValue);


                // MAX shows the upper bounds instead of the lower ones, the same bound that
                // CompareValue and getCompareValue use for MAX.
                case CompareType.MAX_TYPE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return this.equalTypeValueMax;
                    }
                    else if (valueCount > 1)
                    {
                        if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            String str = "";
                            for (int i = 0; i < valueCount; i++)
                            {
                                str += String.Format("{0}-", maxValueStatics[i]);
                            }
                            return str;
                        }
                    }
                    return String.Format("{0}", this.maxValue);


                case CompareType.RANGE_TYPE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        // Both string bounds go inside brackets with a space between them, e.g.
                        // "A" and "Z" give "[A Z]".
                        return "[" + this.equalTypeValueMin + " " + this.equalTypeValueMax + "]";
                    }
                    else if (valueCount > 1)
                    {
                        if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            String str = "";
                            for (int i = 0; i < valueCount; i++)
                            {
                                // Each channel becomes a bracketed pair, so mins 1, 2 and maxes 5,
                                // 6 give "[1 5]-[2 6]-".
                                str += String.Format("[{0} {1}]-", minValueStatics[i], maxValueStatics[i]);
                            }
                            return str;
                        }

                    }

                    // For example, minValue 0 and maxValue 100 give "[0 100]".
                    return String.Format("[{0} {1}]", this.minValue, this.maxValue);


                case CompareType.NOT_EQUAL_TYPE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        // NOT_EQUAL shows the same single bound as EQUAL, since both keep their
                        // limit in the min fields.
                        return this.equalTypeValueMin;
                    }
                    else if (valueCount > 1)
                    {
                        if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            String str = "";
                            for (int i = 0; i < valueCount; i++)
                            {
                                str += String.Format("{0}-", minValueStatics[i]);
                            }
                            return str;
                        }

                    }
                    return String.Format("{0}", this.minValue);


                // Reference-average kinds judge against avgValueStatics rather than a stored
                // limit, so the summary repeats the compare label instead.
                case CompareType.GRAY_COMPARE:
                    return "比对灰卡";


                case CompareType.LIGHTLEAK_COMPARE:
                    return "比对漏光";


                case CompareType.TP_COMPARE:
                    return "TP比对";

                default:
                    return "未知";
            }
        }
        /// <summary>
        /// Setters on read-only labels do nothing, so edits in the settings table are discarded.
        /// Labels are always derived from the converted enum fields.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public String compareTypeProp
        {
            get
            {
                return getCompareTypeName();

            }
            set { }
        }
        [Newtonsoft.Json.JsonIgnore]
        public String CompareValueProp
        {
            get
            {

                return getCompareTypeValue();
            }
            set { }
        }
        [Newtonsoft.Json.JsonIgnore]
        public String valueTypeProp
        {
            get { return getValueTypeName(); }
            set { }
        }
        [Newtonsoft.Json.JsonIgnore]
        public String valueCountProp
        {
            // Shows the raw channel count, e.g. 3 gives "3".
            get { return String.Format("{0}", valueCount); }
            set { }
        }
        [Newtonsoft.Json.JsonIgnore]
        public String haveReturnProp
        {
            get
            {
                // Derived from haveReturn on each read.
                if (haveReturn == false)
                {
                    return "无返回值";
                }
                else
                    return "有返回值";
            }
            set
            {

            }
        }
        /// <summary>
        /// Only three interface names have labels here. SCANBAR is accepted by convertInterfaceType
        /// but is shown as an unknown module. A null InterfaceType throws.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public String moduleNameProp
        {
            get
            {
                // Matching is exact and case-sensitive, so "blue" falls through to the
                // unknown-module label.
                if (InterfaceType.CompareTo("BLUE") == 0)
                {
                    return "蓝牙模块";
                }
                else if (InterfaceType.CompareTo("WATCHTEST") == 0)
                {
                    return "测试模块";
                }
                else if (InterfaceType.CompareTo("BLUEHOST") == 0)
                {
                    return "蓝牙主机";
                }
                else return "未知模块";

            }
            set
            {

            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public String delayProp
        {
            // delay is printed as is with an "ms" suffix, e.g. 500 gives "500ms"; no unit
            // conversion happens.
            get { return String.Format("{0}ms", delay); }
            set { }
        }


        /// <summary>
        /// String bound used by EQUAL, NOT_EQUAL, MIN and the lower end of RANGE when the value
        /// type is the string kind.
        /// </summary>
        public System.String equalTypeValueMin { get; set; }
        /// <summary>
        /// String bound used by MAX and by the upper end of RANGE for string items.
        /// </summary>
        public System.String equalTypeValueMax { get; set; }
        /// <summary>
        /// Whole-number limit used when the item has a single channel or a reference-average value
        /// type. setCompareValue parses it with Convert.ToInt64, so text such as "2.5" is rejected
        /// there.
        /// </summary>
        public long minValue { get; set; }
        /// <summary>
        /// Upper whole-number counterpart of minValue, read by MAX and RANGE.
        /// </summary>
        public long maxValue { get; set; }
        /// <summary>
        /// Per-channel lower limits indexed by channel, read only when valueCount is above 1 for a
        /// numeric value type that is not a reference-average type.
        /// </summary>
        public List<double> minValueStatics { get; set; }
        /// <summary>
        /// Per-channel upper limits, read by MAX and RANGE under the same condition as
        /// minValueStatics.
        /// </summary>
        public List<double> maxValueStatics { get; set; }
        /// <summary>
        /// Reference averages per channel, written by EndValueStatics and read by the gray,
        /// light-leak and TP compare paths and their descriptions.
        /// </summary>
        public List<double> avgValueStatics { get; set; }
        /// <summary>
        /// The human-readable pass condition for one channel. The wording "less than" goes with MIN
        /// and "greater than" with MAX, and these texts describe the limit itself.
        /// Reference-average kinds read avgValueStatics[index], so that list must be filled.
        /// </summary>
        public string getVaildString(int uintIndex, int index)
        {
            // The branches mirror CompareValue, so the text names the same bound that judging uses
            // for the same compare kind, value type and channel count.
            switch (getCompareType())
            {
                case CompareType.NONE_TYPE:
                    return "";


                case CompareType.EQUAL_TYPE:
                    {
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            // StrUint is appended as a unit suffix; a null StrUint concatenates as
                            // empty text.
                            return "等于" + equalTypeValueMin + StrUint;
                        }
                        else
                        if (valueCount > 1)
                        {
                            if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                // The per-channel limit prints as the stored double, e.g. 3.5 with
                                // StrUint "V" gives the equals label followed by "3.5V".
                                return String.Format("等于{0}{1}", minValueStatics[index], StrUint);
                            }

                        }

                        // Single-channel items print minValue, e.g. 10 with StrUint "mA" makes the
                        // text end in "10mA".
                        return String.Format("等于{0}{1}", minValue, StrUint);
                    }

                case CompareType.NOT_EQUAL_TYPE:
                    {
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            return "不等于" + equalTypeValueMin + StrUint;
                        }
                        else if (valueCount > 1)
                        {
                            if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                return String.Format("不等于{0}{1}", minValueStatics[index], StrUint);
                            }

                        }

                        return String.Format("不等于{0}{1}", minValue, StrUint);
                    }

                case CompareType.GRAY_COMPARE:
                    // String items get no description under any reference-average compare kind.
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return "";
                    }
                    else if (TestItemValueType.GRAY_VALUE == getValueType())
                    {
                        // The {0:0.00} format shows the average with two decimals, for example
                        // 12.345 becomes 12.35.
                        return String.Format("大于参考平均值{0:0.00}{1}的{2}%", avgValueStatics[index], StrUint, compareTypePrecent);
                    }
                    // A gray compare on any value type other than GRAY_VALUE has no description,
                    // in line with CompareValue returning false for that case.
                    return "";


                case CompareType.LIGHTLEAK_COMPARE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return "";
                    }
                    else if (TestItemValueType.LIGHTLEAK_VALUE == getValueType())
                    {
                        // The light-leak text shows only the average, since no percentage takes
                        // part in that comparison.
                        return String.Format("小于参考平均值{0:0.00}{1}", avgValueStatics[index], StrUint);
                    }

                    return "";


                case CompareType.TP_COMPARE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return "";
                    }
                    else if (TestItemValueType.TP_VALUE_TYPE == getValueType())
                    {
                        // For example, an average of 100, an empty StrUint and a
                        // compareTypePrecent of 10 give a text naming 100.00 and 10%.
                        return String.Format("在参考平均值{0:0.00}{1},正负{2}%", avgValueStatics[index], StrUint, compareTypePrecent);
                    }

                    return "";


                case CompareType.MIN_TYPE:
                    {
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            return "小于" + equalTypeValueMin + StrUint;
                        }
                        else if (valueCount > 1)
                        {
                            if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                return String.Format("小于{0}{1}", minValueStatics[index], StrUint);
                            }

                        }
                        return String.Format("小于{0}{1}", minValue, StrUint);
                    }


                case CompareType.MAX_TYPE:
                    {
                        DataProcess.JudgeInterface.max_function max_Function = new DataProcess.JudgeInterface.max_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            // For string items, MAX describes equalTypeValueMax, which is the
                            // bound that setCompareValue writes for MAX.
                            return "大于" + equalTypeValueMax + StrUint;
                        }
                        else if (valueCount > 1)
                        {
                            if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                return String.Format("大于{0}{1}", maxValueStatics[index], StrUint);
                            }
                        }

                        return String.Format("大于{0}{1}", maxValue, StrUint);
                    }

                case CompareType.RANGE_TYPE:
                    {
                        DataProcess.range_function range_Function = new DataProcess.range_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            // The string range is described as above the min bound and below the
                            // max bound, each followed by StrUint.
                            return "大于" + equalTypeValueMin + StrUint + "，并且小于" + equalTypeValueMax + StrUint;
                        }
                        else if (valueCount > 1)
                        {
                            if (TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                // The per-channel range reads index in both lists, so both need an
                                // entry at that position.
                                return String.Format("大于{0}{1}，并且小于{2}{3}",
                                   minValueStatics[index], StrUint, maxValueStatics[index], StrUint);
                            }

                        }

                        return String.Format("大于{0}{1}，并且小于{2}{3}",
                            minValue, StrUint, maxValue, StrUint);
                    }

                default:
                    // Compare kinds without a case get an empty description.
                    return "";
            }
        }
        public String TRUE_VALUE { get; set; }
        /// <summary>
        /// Percentage passed to the gray and TP judges and printed in their descriptions; it is a
        /// whole number, e.g. 10 for ten percent.
        /// </summary>
        public int compareTypePrecent { get; set; }

        public String FALSE_VALUE { get; set; }
        /// <summary>
        /// Channel count for the item. It sizes every per-unit list, decides whether per-channel
        /// limits are used (when above 1) and bounds every index argument; it must be loaded before
        /// initTestItem runs.
        /// </summary>
        public int valueCount { get; set; }


        /// <summary>
        /// Real enable state behind enableProp, and the value written to JSON.
        /// </summary>
        public bool enable { get; set; }

        /// <summary>
        /// Real display state behind displayProp.
        /// </summary>
        public bool display { get; set; }

        public bool parambit { get; set; }
        public string defaultParam { get; set; }

        public string cmd { get; set; }
        /// <summary>
        /// Module name as text. convertInterfaceType turns it into _InterfaceType, and
        /// moduleNameProp shows it directly; a null value throws in both.
        /// </summary>
        public string InterfaceType { get; set; }
        /// <summary>
        /// Delay in milliseconds, as shown by delayProp.
        /// </summary>
        public int delay { get; set; }
        /// <summary>
        /// Unit suffix appended after each number in getVaildString.
        /// </summary>
        public string StrUint { get; set; }
        /// <summary>
        /// Channel names separated by '#', split per unit in prepareStaticsValue; a null value
        /// makes that split throw.
        /// </summary>
        public string itemName { get; set; }

        public string groupName { get; set; }

        /// <summary>
        /// These enum fields are not public, so Json.NET does not write them. After loading, they
        /// stay at their defaults until the convert* methods run in initTestItem.
        /// </summary>
        interfaceType _InterfaceType { get; set; }
        /// <summary>
        /// When true, CompareValue returns forceResult without looking at the reading, the limits
        /// or the compare kind.
        /// </summary>
        public bool force { get; set; }
        public bool forceResult { get; set; }
        /// <summary>
        /// Returns the converted enum, which reflects InterfaceType only after convertInterfaceType
        /// has run.
        /// </summary>
        public interfaceType getInterfaceType()
        {
            return _InterfaceType;
        }

        /// <summary>
        /// Compare kind as text, such as "RANGE". Judging reads _compareType, so changing this
        /// string has no effect until convertCompareType runs again.
        /// </summary>
        public String compareType { get; set; }

        /// <summary>
        /// Value type as text, such as "Uint". convertValueType turns it into _valueType, and the
        /// conversion must run again after an edit.
        /// </summary>
        public String valueType { get; set; }

        /// <summary>
        /// Return flag shown by haveReturnProp.
        /// </summary>
        public bool haveReturn { get; set; }


        /// <summary>
        /// Holds the runtime buffers for each of the 15 units. Being non-public, it is not written
        /// to JSON and must be rebuilt by initTestItem after loading.
        /// </summary>
        List<PrivateValue> privateValue { get; set; }
        /// <summary>
        /// 测试参数逻辑运算类型
        /// </summary>
        TestItemValueType _valueType { get; set; }

        /// <summary>
        /// 测试参数比较类型
        /// </summary>
        CompareType _compareType { get; set; }

        /// <summary>
        /// 初始化私有成员
        /// </summary>
        public void init_PrivateValue()
        {
            // The 15 here must match the fixed 15 used in initTestItem, EndValueStatics and
            // RealValueStatics, which loop over units 0..14 without checking the list size.
            privateValue = new List<PrivateValue>(15);
            for (int i = 0; i < 15; i++)
            {
                // Each unit gets its own PrivateValue instance; prepareStaticsValue later assigns
                // fresh lists to the members it manages.
                PrivateValue val = new PrivateValue(this.valueCount);
                privateValue.Add(val);

            }
        }
        /// <summary>
        /// Returns how many set_valueStatais calls reached this channel since the last start or
        /// stop. uintIndex must be 0 to 14, and index must be below valueCount.
        /// </summary>
        public int get_valueStataisCount(int uintIndex, int index)
        {
            return privateValue[uintIndex]._valueStataisCount[index];
        }
        /// <summary>
        /// 设置统计数值
        /// </summary>
        /// <param name="uintIndex"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void set_valueStatais(int uintIndex, int index, double value)
        {
            // The slot is overwritten, not added to, and the count goes up by one, so after three
            // calls ending with 6.0 the slot holds 6.0 and the count is 3.
            privateValue[uintIndex]._valueStatais[index] = value;
            privateValue[uintIndex]._valueStataisCount[index]++;
        }
        /// <summary>
        /// 获取统计数值
        /// </summary>
        /// <param name="uintIndex"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public double get_valueStatais(int uintIndex, int index)
        {
            // Reads the current slot value, which stopValueStatais resets to 0.
            return privateValue[uintIndex]._valueStatais[index];
        }
        /// <summary>
        /// 开始测试统计
        /// </summary>
        /// <param name="uintIndex"></param>
        /// <param name="value"></param>
        public void startValueStatais(int uintIndex, double value)
        {
            // Loops over the size of the unit's own list, which prepareStaticsValue set to
            // valueCount.
            foreach (int index in Enumerable.Range(0, privateValue[uintIndex]._valueStatais.Count))
            {
                // The slot is seeded with value, the count and the average are cleared, and the
                // flag marks the channel as collecting.
                privateValue[uintIndex]._valueStatais[index] = value;
                privateValue[uintIndex]._avgvalueStatais[index] = 0;
                privateValue[uintIndex]._valueStataisCount[index] = 0;
                privateValue[uintIndex]._valueStataisFlag[index] = true;
            }
            // The unit's state is recorded as started; get_enableStatais reads it back.
            this.control_enableStatais(uintIndex, StaticsType.START_STATICS_TYPE);
        }

        /// <summary>
        /// 结束测试统计
        /// </summary>
        /// <param name="uintIndex"></param>
        public void stopValueStatais(int uintIndex)
        {
            foreach (int index in Enumerable.Range(0, privateValue[uintIndex]._valueStatais.Count))
            {
                // A channel with no samples gets an average of 0 instead of dividing by zero.
                if (privateValue[uintIndex]._valueStataisCount[index] == 0)
                {
                    privateValue[uintIndex]._avgvalueStatais[index] = 0;
                }
                else
                {
                    // Slot value over sample count, e.g. 6.0 with a count of 3 gives 2.0. The int
                    // count is widened to double, so the division is not truncated.
                    privateValue[uintIndex]._avgvalueStatais[index] = privateValue[uintIndex]._valueStatais[index] / privateValue[uintIndex]._valueStataisCount[index];
                }
                // The slot, count and flag are cleared only after the average is taken, so the
                // average survives while the run state resets.
                privateValue[uintIndex]._valueStatais[index] = 0;
                privateValue[uintIndex]._valueStataisCount[index] = 0;
                privateValue[uintIndex]._valueStataisFlag[index] = false;
            }
            // The unit's state is recorded as stopped for get_enableStatais.
            this.control_enableStatais(uintIndex, StaticsType.STOP_STATICS_TYPE);
        }

        /// <summary>
        /// Like stopValueStatais but leaves sum, count and flag untouched, giving a running average
        /// while the run continues.
        /// </summary>
        public void realValueStatais(int uintIndex)
        {
            foreach (int index in Enumerable.Range(0, privateValue[uintIndex]._valueStatais.Count))
            {
                if (privateValue[uintIndex]._valueStataisCount[index] == 0)
                {
                    privateValue[uintIndex]._avgvalueStatais[index] = 0;
                }
                else
                {
                    privateValue[uintIndex]._avgvalueStatais[index] = privateValue[uintIndex]._valueStatais[index] / privateValue[uintIndex]._valueStataisCount[index];
                }

            }

        }

        /// <summary>
        /// Sums each channel's closed-run average over all 15 units and divides by testEndCount
        /// rather than by 15. With averages 2.0 and 4.0 on two units and testEndCount 2, the
        /// reference becomes 3.0. A testEndCount of 0 gives 0 instead of dividing by zero.
        /// </summary>
        public void EndValueStatics(int testEndCount)
        {
            // Holds one channel's total across all units.
            double sum = 0;
            // avgValueStatics must already hold valueCount entries, because this loop assigns
            // avgValueStatics[i] by index and never adds.
            foreach (int i in Enumerable.Range(0, valueCount))
            {
                foreach (int uintIndex in Enumerable.Range(0, 15))
                {
                    // Units that never ran keep the average 0 set by prepareStaticsValue or
                    // stopValueStatais, so they add nothing to the total.
                    sum += privateValue[uintIndex]._avgvalueStatais[i];
                }
                if (testEndCount == 0)
                {
                    avgValueStatics[i] = 0;
                }
                else
                    avgValueStatics[i] = sum / testEndCount;
                // sum is reset per channel so that one channel's total does not carry into the
                // next.
                sum = 0;
            }
        }
        /// <summary>
        /// Same averaging as EndValueStatics, but the results are appended to the caller's list.
        /// The list grows by valueCount entries on every call, so the caller must clear it if only
        /// current values are wanted.
        /// </summary>
        public void RealValueStatics(int testEndCount, List<double> tongjiValue)
        {
            double sum = 0;
            double val = 0;
            foreach (int i in Enumerable.Range(0, valueCount))
            {
                foreach (int uintIndex in Enumerable.Range(0, 15))
                {
                    sum += privateValue[uintIndex]._avgvalueStatais[i];
                }
                if (testEndCount == 0)
                {
                    val = 0;
                }
                else
                    val = sum / testEndCount;
                // Appends one value per channel, in channel order; a null tongjiValue throws here.
                tongjiValue.Add(val);
                sum = 0;
            }
        }
        /// <summary>
        /// Only records the state; no buffers change here.
        /// </summary>
        public void control_enableStatais(int uintIndex, StaticsType state)
        {
            privateValue[uintIndex].ifStatais = state;
        }
        /// <summary>
        /// Returns the state last set through control_enableStatais, either start or stop.
        /// </summary>
        public StaticsType get_enableStatais(int uintIndex)
        {
            return privateValue[uintIndex].ifStatais;
        }
        /// <summary>
        /// 开辟私有空间
        /// </summary>
        public void prepareStaticsValue(int uintIndex)
        {

            // This assignment changes nothing. valueCount is left exactly as configured.
            if (valueCount > 1)
            {
                valueCount = valueCount;
            }

            // Every per-unit list is rebuilt with exactly valueCount entries, so a later index
            // must stay below valueCount. Calling this again discards earlier values, results and
            // statistics for that unit.
            privateValue[uintIndex].itemName = new List<string>(valueCount);

            // itemName holds one name per channel separated by '#'. With valueCount 3 and "A#B",
            // the names are "A", "B", "--". Extra names beyond valueCount are ignored.
            String[] item_strs = this.itemName.Split(new Char[] { '#' });
            // realLengh is the smaller of valueCount and the number of split names, so the copy
            // loop below never reads past either array.
            int realLengh = valueCount > item_strs.Length ? item_strs.Length : valueCount;
            // Placeholders are added first because the copy loop below assigns by index, which
            // needs existing entries.
            foreach (int item in Enumerable.Range(0, valueCount))
            {
                privateValue[uintIndex].itemName.Add("--");
            }
            foreach (int item in Enumerable.Range(0, realLengh))
            {
                privateValue[uintIndex].itemName[item] = item_strs[item];
            }


            // Results start as "--", so getAllTestResult reports WAIT until a channel is set to OK
            // or NOT.
            privateValue[uintIndex].TestResult = new List<string>(valueCount);
            foreach (int item in Enumerable.Range(0, valueCount))
            {
                privateValue[uintIndex].TestResult.Add("--");
            }

            // Reported values start as "--" until setvalue writes a channel.
            privateValue[uintIndex].value = new List<string>(valueCount);
            foreach (int item in Enumerable.Range(0, valueCount))
            {
                privateValue[uintIndex].value.Add("--");
            }

            // Statistic slots start at 0 for each channel.
            privateValue[uintIndex]._valueStatais = new List<double>(valueCount);
            foreach (int item in Enumerable.Range(0, valueCount))
            {
                privateValue[uintIndex]._valueStatais.Add(0);
            }


            privateValue[uintIndex]._avgvalueStatais = new List<double>(valueCount);
            foreach (int item in Enumerable.Range(0, valueCount))
            {
                privateValue[uintIndex]._avgvalueStatais.Add(0);
            }

            privateValue[uintIndex]._valueStataisCount = new List<int>(valueCount);
            foreach (int item in Enumerable.Range(0, valueCount))
            {
                privateValue[uintIndex]._valueStataisCount.Add(0);
            }

            // Flags start false and turn true only in startValueStatais.
            privateValue[uintIndex]._valueStataisFlag = new List<bool>(valueCount);
            foreach (int item in Enumerable.Range(0, valueCount))
            {
                privateValue[uintIndex]._valueStataisFlag.Add(false);
            }
        }


        /// <summary>
        /// A forced item skips all comparison and returns forceResult. NONE and unknown compare
        /// kinds return false. A numeric item with more than one channel uses the per-channel
        /// limits at index, converted to long; otherwise it uses minValue and maxValue.
        /// </summary>
        public bool CompareValue(int uintIndex, Object current, int index)
        {
            // force takes precedence over every compare kind, including NONE.
            if (force)
            {
                return forceResult;
            }
            switch (getCompareType())
            {
                case CompareType.NONE_TYPE:
                    return false;


                case CompareType.EQUAL_TYPE:
                    DataProcess.equal_function equal_Function = new DataProcess.equal_function();
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        // String items pass both string bounds; the equal judge class decides
                        // which one it reads.
                        return equal_Function.CompareValue(current, this.equalTypeValueMin, this.equalTypeValueMax, this.getValueType());
                    }
                    else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                        TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                        )
                    {
                        // Convert.ToInt64 rounds the double limit to the nearest whole number,
                        // with halves going to even, so 2.5 becomes 2 and 3.5 becomes 4.
                        return equal_Function.CompareValue(current, Convert.ToInt64(this.minValueStatics[index]), Convert.ToInt64(this.maxValueStatics[index]), this.getValueType());
                    }

                    // Single-channel items and reference-average numeric items use the
                    // whole-number limits.
                    return equal_Function.CompareValue(current, this.minValue, this.maxValue, this.getValueType());

                case CompareType.NOT_EQUAL_TYPE:
                    DataProcess.not_equal_function not_Equal_Function = new DataProcess.not_equal_function();
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return not_Equal_Function.CompareValue(current, this.equalTypeValueMin, this.equalTypeValueMax, this.getValueType());
                    }
                    else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                        TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                        )
                    {
                        return not_Equal_Function.CompareValue(current, Convert.ToInt64(this.minValueStatics[index]), Convert.ToInt64(this.maxValueStatics[index]), this.getValueType());
                    }

                    return not_Equal_Function.CompareValue(current, this.minValue, this.maxValue, this.getValueType());

                case CompareType.GRAY_COMPARE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        // String items fail every reference-average compare.
                        return false;
                    }
                    else if (TestItemValueType.GRAY_VALUE == getValueType())
                    {
                        WatchTestSystem.Utils.DataProcess.JudgeInterface.PrecentJudgeDef precent_Function = new WatchTestSystem.Utils.DataProcess.JudgeInterface.PrecentJudgeDef();
                        // The gray check compares against the learned reference average for this
                        // channel, so EndValueStatics must have filled avgValueStatics first, or
                        // the index lookup throws.
                        return precent_Function._50_compare_signal(current, avgValueStatics[index], compareTypePrecent);
                    }

                    // A gray compare configured on any value type other than GRAY_VALUE fails.
                    return false;


                case CompareType.LIGHTLEAK_COMPARE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return false;
                    }
                    else if (TestItemValueType.LIGHTLEAK_VALUE == getValueType())
                    {
                        WatchTestSystem.Utils.DataProcess.JudgeInterface.min_function min_Function = new WatchTestSystem.Utils.DataProcess.JudgeInterface.min_function();
                        // The reference average is passed as both bounds, matching the label "less
                        // than the reference average".
                        return min_Function.CompareValue(current, avgValueStatics[index], avgValueStatics[index], this.getValueType());
                    }

                    // A light-leak compare configured on any value type other than LIGHTLEAK_VALUE
                    // fails.
                    return false;


                case CompareType.TP_COMPARE:
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return false;
                    }
                    else if (TestItemValueType.TP_VALUE_TYPE == getValueType())
                    {
                        WatchTestSystem.Utils.DataProcess.JudgeInterface.PrecentJudgeDef precent_Function = new WatchTestSystem.Utils.DataProcess.JudgeInterface.PrecentJudgeDef();
                        // TP passes with the value within plus or minus compareTypePrecent percent
                        // of the reference average, as the label in getVaildString states.
                        return precent_Function._upDonwPre_compare_signal_ushort(current, avgValueStatics[index], compareTypePrecent);
                    }

                    // A TP compare configured on any value type other than TP_VALUE_TYPE fails.
                    return false;


                case CompareType.MIN_TYPE:
                    {
                        WatchTestSystem.Utils.DataProcess.JudgeInterface.min_function min_Function = new WatchTestSystem.Utils.DataProcess.JudgeInterface.min_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            return min_Function.CompareValue(current, this.equalTypeValueMin, this.equalTypeValueMax, this.getValueType());
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            // Per-channel limits are rounded to long before the min judge sees
                            // them, as in EQUAL.
                            return min_Function.CompareValue(current, Convert.ToInt64(this.minValueStatics[index]), Convert.ToInt64(this.maxValueStatics[index]), this.getValueType());
                        }

                        return min_Function.CompareValue(current, this.minValue, this.maxValue, this.getValueType());
                    }


                case CompareType.MAX_TYPE:
                    {
                        DataProcess.JudgeInterface.max_function max_Function = new DataProcess.JudgeInterface.max_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            // For MAX, the max bound is passed first and the min bound second, the
                            // reverse of the order used by EQUAL, MIN and RANGE. Keep this order
                            // when changing the judge call.
                            return max_Function.CompareValue(current, this.equalTypeValueMax, this.equalTypeValueMin, this.getValueType());
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            return max_Function.CompareValue(current, Convert.ToInt64(this.maxValueStatics[index]), Convert.ToInt64(this.minValueStatics[index]), this.getValueType());
                        }

                        return max_Function.CompareValue(current, this.maxValue, this.minValue, this.getValueType());
                    }

                case CompareType.RANGE_TYPE:
                    {
                        DataProcess.range_function range_Function = new DataProcess.range_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            return range_Function.CompareValue(current, this.equalTypeValueMin, this.equalTypeValueMax, this.getValueType());
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            // Both per-channel bounds are rounded to long, so a range stored as
                            // 1.5 to 4.5 is judged as 2 to 4.
                            return range_Function.CompareValue(current, Convert.ToInt64(this.minValueStatics[index]), Convert.ToInt64(this.maxValueStatics[index]), this.getValueType());
                        }
                        return range_Function.CompareValue(current, this.minValue, this.maxValue, this.getValueType());
                    }

                default:
                    // Compare kinds without a case fail.
                    return false;
            }
        }

        /// <summary>
        /// The string form of the limit used at index. It follows the same branch rules as
        /// CompareValue, so the shown value matches the value judged.
        /// </summary>
        public string getCompareValue(int index)
        {
            switch (getCompareType())
            {
                case CompareType.NONE_TYPE:
                    return "";


                case CompareType.EQUAL_TYPE:
                    DataProcess.equal_function equal_Function = new DataProcess.equal_function();
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return equalTypeValueMin;
                    }
                    else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                        TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                        )
                    {
                        // The limit is shown after the same Convert.ToInt64 rounding that
                        // CompareValue applies, e.g. 7.6 shows as "8".
                        return String.Format("{0}", Convert.ToInt64(this.minValueStatics[index]));
                    }

                    return String.Format("{0}", this.minValue);

                case CompareType.NOT_EQUAL_TYPE:
                    DataProcess.not_equal_function not_Equal_Function = new DataProcess.not_equal_function();
                    if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                    {
                        return equalTypeValueMin;
                    }
                    else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                        TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                        )
                    {
                        return String.Format("{0}", Convert.ToInt64(this.minValueStatics[index]));
                    }

                    return String.Format("{0}", this.minValue);

                case CompareType.GRAY_COMPARE:
                    // Reference-average kinds have no stored limit to show.
                    return "";


                case CompareType.LIGHTLEAK_COMPARE:
                    return "";


                case CompareType.TP_COMPARE:
                    return "";


                case CompareType.MIN_TYPE:
                    {
                        WatchTestSystem.Utils.DataProcess.JudgeInterface.min_function min_Function = new WatchTestSystem.Utils.DataProcess.JudgeInterface.min_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            return equalTypeValueMin;
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            return String.Format("{0}", Convert.ToInt64(this.minValueStatics[index]));
                        }
                        return String.Format("{0}", this.minValue);
                    }


                case CompareType.MAX_TYPE:
                    {
                        DataProcess.JudgeInterface.max_function max_Function = new DataProcess.JudgeInterface.max_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            // String MAX items show the upper bound, the one that CompareValue
                            // passes first to the max judge.
                            return equalTypeValueMax;
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            return String.Format("{0}", Convert.ToInt64(this.maxValueStatics[index]));
                        }

                        return String.Format("{0}", this.maxValue);
                    }

                case CompareType.RANGE_TYPE:
                    {
                        DataProcess.range_function range_Function = new DataProcess.range_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            // String bounds are joined with '-', e.g. "A" and "Z" give "A-Z".
                            return equalTypeValueMin + "-" + equalTypeValueMax;
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            // Numeric bounds are joined with '-', e.g. 10 and 20 give "10-20", and
                            // a negative min such as -5 gives "-5-20".
                            return String.Format("{0}-{1}", Convert.ToInt64(this.minValueStatics[index]), Convert.ToInt64(this.maxValueStatics[index]));
                        }

                        return String.Format("{0}-{1}", this.minValue, this.maxValue);
                    }

                default:
                    return "";
            }
        }
        /// <summary>
        /// Returns an empty string for every compare kind except RANGE. A null string bound also
        /// gives an empty string.
        /// </summary>
        public string getCompareValue_min(int index)
        {
            switch (getCompareType())
            {
                case CompareType.RANGE_TYPE:
                    {
                        DataProcess.range_function range_Function = new DataProcess.range_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            // A null min bound is shown as empty text.
                            return equalTypeValueMin == null ? "" : equalTypeValueMin;
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            // Rounded like getCompareValue, e.g. 2.5 shows as "2".
                            return String.Format("{0}", Convert.ToInt64(this.minValueStatics[index]));
                        }
                        return String.Format("{0}", this.minValue);
                    }

                default:
                    return "";
            }

        }
        /// <summary>
        /// Returns an empty string for every compare kind except RANGE. A null string bound also
        /// gives an empty string.
        /// </summary>
        public string getCompareValue_max(int index)
        {
            switch (getCompareType())
            {
                case CompareType.RANGE_TYPE:
                    {
                        DataProcess.range_function range_Function = new DataProcess.range_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            return (equalTypeValueMax == null ? "" : equalTypeValueMax);
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            // Rounded like getCompareValue, e.g. 3.5 shows as "4".
                            return String.Format("{0}", Convert.ToInt64(this.maxValueStatics[index]));
                        }
                        return String.Format("{0}", this.maxValue);
                    }

                default:
                    return "";
            }

        }
        /// <summary>
        /// Returns false when min or max cannot be converted, because the exception is caught. A
        /// field assigned before the failing conversion keeps its new value: in RANGE, a valid min
        /// with a bad max still updates the min.
        /// </summary>
        public bool setCompareValue(int index, String min, String max)
        {
            // Every conversion or index error inside the switch lands in the catch below and turns
            // into false.
            try
            {
                switch (getCompareType())
                {
                    // EQUAL stores only min; the max argument is ignored.
                    case CompareType.EQUAL_TYPE:
                        DataProcess.equal_function equal_Function = new DataProcess.equal_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            equalTypeValueMin = min;
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            // The per-channel limits are stored as double, so fractional input is
                            // kept here but rounded when CompareValue converts it to long.
                            minValueStatics[index] = Convert.ToDouble(min);
                        }
                        else
                            minValue = Convert.ToInt64(min);

                        break;

                    // NOT_EQUAL, like EQUAL, stores only min.
                    case CompareType.NOT_EQUAL_TYPE:
                        DataProcess.not_equal_function not_Equal_Function = new DataProcess.not_equal_function();
                        if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                        {
                            equalTypeValueMin = min;
                        }
                        else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                        {
                            minValueStatics[index] = Convert.ToDouble(min);
                        }
                        else
                            minValue = Convert.ToInt64(min);

                        break;

                    // Compare kinds that use a reference average have no editable limit, so
                    // editing them is reported as a failure.
                    case CompareType.GRAY_COMPARE:
                        return false;


                    case CompareType.LIGHTLEAK_COMPARE:
                        return false;


                    case CompareType.TP_COMPARE:
                        return false;


                    case CompareType.MIN_TYPE:
                        {
                            WatchTestSystem.Utils.DataProcess.JudgeInterface.min_function min_Function = new WatchTestSystem.Utils.DataProcess.JudgeInterface.min_function();
                            if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                            {
                                equalTypeValueMin = min;
                            }
                            else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                minValueStatics[index] = Convert.ToDouble(min);
                            }
                            else
                                minValue = Convert.ToInt64(min);
                        }
                        break;

                    // MAX stores only max; the min argument is ignored.
                    case CompareType.MAX_TYPE:
                        {
                            DataProcess.JudgeInterface.max_function max_Function = new DataProcess.JudgeInterface.max_function();
                            if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                            {
                                equalTypeValueMax = max;
                            }
                            else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                maxValueStatics[index] = Convert.ToDouble(max);
                            }
                            else
                                maxValue = Convert.ToInt64(max);
                        }
                        break;

                    case CompareType.RANGE_TYPE:
                        {
                            DataProcess.range_function range_Function = new DataProcess.range_function();
                            if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                            {
                                equalTypeValueMin = min;
                                equalTypeValueMax = max;
                            }
                            else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                minValueStatics[index] = Convert.ToDouble(min);
                                maxValueStatics[index] = Convert.ToDouble(max);
                            }
                            else
                            {
                                minValue = Convert.ToInt64(min);
                                maxValue = Convert.ToInt64(max);
                            }
                        }
                        break;
                    // NONE, and any compare kind without a case, changes nothing and returns true.
                    case CompareType.NONE_TYPE:
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Only RANGE stores anything. Any other compare kind leaves the item unchanged and still
        /// returns true.
        /// </summary>
        public bool setCompareValue_min(int index, String min)
        {
            try
            {
                switch (getCompareType())
                {
                    case CompareType.RANGE_TYPE:
                        {
                            DataProcess.range_function range_Function = new DataProcess.range_function();
                            if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                            {
                                equalTypeValueMin = min;
                            }
                            else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                // A per-channel write needs an existing entry at index; an index
                                // at or beyond the list's count throws and is reported as false.
                                minValueStatics[index] = Convert.ToDouble(min);
                            }
                            else
                            {
                                minValue = Convert.ToInt64(min);
                            }
                        }
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Only RANGE stores anything. Any other compare kind leaves the item unchanged and still
        /// returns true.
        /// </summary>
        public bool setCompareValue_max(int index, String max)
        {
            try
            {
                switch (getCompareType())
                {


                    case CompareType.RANGE_TYPE:
                        {
                            DataProcess.range_function range_Function = new DataProcess.range_function();
                            if (getValueType() == TestItemValueType.STRING_TYPE || getValueType() == TestItemValueType.STRING_TYPE)
                            {
                                equalTypeValueMax = max;
                            }
                            else if (valueCount > 1 && TestItemValueType.TP_VALUE_TYPE != getValueType() && TestItemValueType.GRAY_VALUE != getValueType() &&
                            TestItemValueType.LIGHTLEAK_VALUE != getValueType()
                            )
                            {
                                maxValueStatics[index] = Convert.ToDouble(max);
                            }
                            else
                            {
                                maxValue = Convert.ToInt64(max);
                            }
                        }
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public void converCmd()
        {
        }
        /// <summary>
        /// 获取当前测试参数值逻辑类型
        /// </summary>
        /// <returns></returns>
        public TestItemValueType getValueType()
        {
            // Returns the enum set by convertValueType; every branch in the compare and text
            // methods reads the value type through this getter.
            return _valueType;
        }

        /// <summary>
        /// 获取当前测试参数比较类型
        /// </summary>
        /// <returns></returns>
        public CompareType getCompareType()
        {
            // Returns the enum set by convertCompareType, which every compare and text method
            // switches on.
            return _compareType;
        }

        /// <summary>
        /// Any unrecognized text falls back to the string kind instead of failing. A null valueType
        /// throws NullReferenceException, because CompareTo is called on it.
        /// </summary>
        public void convertValueType()
        {
            // Comparison is exact and case-sensitive, so "UINT" does not match "Uint" and falls
            // back to the string kind.
            if (valueType.CompareTo("string") == 0)
            {
                _valueType = TestItemValueType.STRING_TYPE;
            }
            else if (valueType.CompareTo("MacAddr") == 0)
            {
                _valueType = TestItemValueType.MACADDR_TYPE;

            }
            else if (valueType.CompareTo("Uint") == 0)
            {
                _valueType = TestItemValueType.UINT_TYPE;

            }
            else if (valueType.CompareTo("Double") == 0)
            {
                _valueType = TestItemValueType.DOUBLE_TYPE;

            }
            else if (valueType.CompareTo("FIRMWARE_A_B") == 0)
            {
                _valueType = TestItemValueType.FIRMWARE_A_B;

            }
            else if (valueType.CompareTo("CHAR") == 0)
            {
                _valueType = TestItemValueType.CHAR;

            }
            else if (valueType.CompareTo("BOOL") == 0)
            {
                _valueType = TestItemValueType.BOOL;

            }
            else if (valueType.CompareTo("BOOL2") == 0)
            {
                _valueType = TestItemValueType.BOOL2;

            }
            else if (valueType.CompareTo("int16") == 0)
            {
                _valueType = TestItemValueType.int16;

            }
            else if (valueType.CompareTo("uint16") == 0)
            {
                _valueType = TestItemValueType.uint16;

            }
            else if (valueType.CompareTo("TP_VALUE") == 0)
            {
                _valueType = TestItemValueType.TP_VALUE_TYPE;

            }
            else if (valueType.CompareTo("POWER") == 0)
            {
                _valueType = TestItemValueType.POWER;

            }
            else if (valueType.CompareTo("GRAY_VALUE") == 0)
            {
                _valueType = TestItemValueType.GRAY_VALUE;

            }
            else if (valueType.CompareTo("LIGHTLEAK_VALUE") == 0)
            {
                _valueType = TestItemValueType.LIGHTLEAK_VALUE;

            }
            else if (valueType.CompareTo("INT64_VALUE") == 0)
            {
                _valueType = TestItemValueType.INT64_VALUE;

            }
            else
            {
                _valueType = TestItemValueType.STRING_TYPE;
            }

        }

        /// <summary>
        /// 转换比较类型
        /// </summary>
        public void convertCompareType()
        {
            // Unknown text, including differently cased text such as "Range", maps to NONE, so
            // CompareValue returns false for that item. A null compareType throws.
            if (compareType.CompareTo("NONE") == 0)
            {
                _compareType = CompareType.NONE_TYPE;

            }
            else if (compareType.CompareTo("EQUAL") == 0)
            {
                _compareType = CompareType.EQUAL_TYPE;

            }
            else if (compareType.CompareTo("NOT_EQUAL") == 0)
            {
                _compareType = CompareType.NOT_EQUAL_TYPE;

            }
            else if (compareType.CompareTo("GRAY_COMPARE") == 0)
            {
                _compareType = CompareType.GRAY_COMPARE;

            }
            else if (compareType.CompareTo("LIGHTLEAK_COMPARE") == 0)
            {
                _compareType = CompareType.LIGHTLEAK_COMPARE;

            }
            else if (compareType.CompareTo("TP_COMPARE") == 0)
            {
                _compareType = CompareType.TP_COMPARE;

            }
            else if (compareType.CompareTo("MAX") == 0)
            {
                _compareType = CompareType.MAX_TYPE;

            }
            else if (compareType.CompareTo("MIN") == 0)
            {
                _compareType = CompareType.MIN_TYPE;

            }
            else if (compareType.CompareTo("RANGE") == 0)
            {
                _compareType = CompareType.RANGE_TYPE;

            }
            else
            {
                _compareType = CompareType.NONE_TYPE;
            }

        }

        /// <summary>
        /// An unmatched name leaves _InterfaceType at its previous value, or the enum default if it
        /// was never set.
        /// </summary>
        public void convertInterfaceType()
        {
            // A null InterfaceType throws here, as it does in moduleNameProp.
            if (InterfaceType.CompareTo("BLUE") == 0)
            {
                _InterfaceType = interfaceType.BLUE;

            }
            else if (InterfaceType.CompareTo("WATCHTEST") == 0)
            {
                _InterfaceType = interfaceType.WATCHTEST;

            }
            else if (InterfaceType.CompareTo("SCANBAR") == 0)
            {
                _InterfaceType = interfaceType.SCANBAR;

            }
            else if (InterfaceType.CompareTo("BLUEHOST") == 0)
            {
                _InterfaceType = interfaceType.BLUEHOST;

            }

        }
        /// <summary>
        /// Returns the stored text for the channel, which is "--" until setvalue writes it.
        /// </summary>
        public string getvalue(int uintIndex, int index)
        {
            return privateValue[uintIndex].value[index];
        }
        /// <summary>
        /// Returns the name split from itemName, or "--" for channels without one.
        /// </summary>
        public string getItemName(int uintIndex, int index)
        {
            return privateValue[uintIndex].itemName[index];
        }
        /// <summary>
        /// Overwrites the text for one channel; the index must be below valueCount.
        /// </summary>
        public void setvalue(int uintIndex, String valueset, int index)
        {
            privateValue[uintIndex].value[index] = valueset;
        }

        public String getTestResult(int uintIndex, int index)
        {
            return privateValue[uintIndex].TestResult[index];
        }

        /// <summary>
        /// A "NOT" on any channel decides the overall result. Otherwise a single "OK" gives OK, and
        /// if neither is present the result is WAIT. The comparison is exact and case-sensitive.
        /// </summary>
        public String getAllTestResult(int uintIndex)
        {
            // Find returns the first matching entry or null. For example, ["OK","NOT","--"] gives
            // "NOT", ["OK","--"] gives "OK", and ["--","--"] gives "WAIT".
            String find = privateValue[uintIndex].TestResult.Find(x => x.CompareTo("NOT") == 0);
            if (find == null)
            {
                find = privateValue[uintIndex].TestResult.Find(x => x.CompareTo("OK") == 0);
                if (find == null)
                {
                    return "WAIT";
                }
                else
                {
                    return "OK";
                }
            }
            // find holds "NOT" here, so the overall result is that failure text itself.
            return find;

        }
        /// <summary>
        /// Writes only the first valueCount entries, which matches the list size set by
        /// prepareStaticsValue.
        /// </summary>
        public void setAllTestResult(int uintIndex, String setResult)
        {
            // Every channel gets the same text, e.g. "--" to clear results before a new test.
            for (int i = 0; i < valueCount; i++)
            {
                privateValue[uintIndex].TestResult[i] = setResult;
            }
        }
        /// <summary>
        /// Sets one channel's result; the values that getAllTestResult recognizes are "OK" and
        /// "NOT".
        /// </summary>
        public void setTestResult(int uintIndex, String setResult, int index)
        {
            privateValue[uintIndex].TestResult[index] = setResult;
        }
        /// <summary>
        /// 初始化测试参数
        /// </summary>
        public void initTestItem()
        {
            // Order matters: init_PrivateValue must come before prepareStaticsValue, and the
            // converted enums must exist before CompareValue or the labels are used. valueCount
            // and itemName must already be loaded. Running this again discards all per-unit
            // values, results and statistics.
            converCmd();
            // Replaces any earlier per-unit list with 15 new PrivateValue instances.
            init_PrivateValue();
            convertValueType();
            convertInterfaceType();

            // Unknown compare text becomes NONE here rather than failing initialization.
            convertCompareType();
            // Prepares buffers for the fixed 15 units, so any uintIndex from 0 to 14 is valid in
            // the per-unit getters and setters.
            foreach (int item in Enumerable.Range(0, 15))
            {
                prepareStaticsValue(item);
            }


        }


        /// <summary>
        /// The lists are created with a capacity from valueCount, which is still 0 inside the
        /// constructor, so they start empty. Entries must be added (for example by deserialization)
        /// before any indexed read or write such as minValueStatics[index] or avgValueStatics[i].
        /// </summary>
        public TestItem()
        {

            // Capacity is not length: reading or assigning minValueStatics[index] on an empty list
            // throws ArgumentOutOfRangeException, so these lists need at least valueCount entries
            // before per-channel limits are used.
            minValueStatics = new List<double>(valueCount);
            maxValueStatics = new List<double>(valueCount);
            avgValueStatics = new List<double>(valueCount);
        }


    }
}
