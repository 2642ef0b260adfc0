/*
 * Holds one set of test values with per-item statistics, flags, results and names, all as separate
 * lists. The constructor stores only a count, so every list stays null until a caller assigns it.
 */
namespace WatchTestSystem.Utils.param.JSON
{
    using System;
    using System.Collections.Generic;
    using WatchTestSystem;

    /// <summary>
    /// 测试数值
    /// </summary>
    [Serializable]
    public class PrivateValue
    {
        public List<String> value { get; set; }
        public StaticsType ifStatais { get;set; }

        /// <summary>
        /// 合格个数
        /// </summary>
        public List<double> _valueStatais { get; set; }

        /// <summary>
        /// 平均值
        /// </summary>
        public List<double> _avgvalueStatais { get; set; }
        /// <summary>
        /// 测试个数统计
        /// </summary>
        public List<int> _valueStataisCount { get; set; }
        /// <summary>
        /// 判断是否TRUE
        /// </summary>
        public List<Boolean> _valueStataisFlag { get; set; }

        private int valueCount { get; set; }

        public PrivateValue(int valueCount)
        {
            this.valueCount = valueCount;
        }

        /// <summary>
        /// 项目值
        /// </summary>
        public List<string> TestResult { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public List<string> itemName { get; set; }

    }
}
