/*
 * One CSV row per test item, read or written through CsvHelper. Every header except the group
 * column includes trailing spaces, and CsvHelper matches header text exactly by default, so
 * editing those spaces changes which files map.
 */
using CsvHelper.Configuration.Attributes;

namespace WatchTestSystem.Utils.csv.model
{
    public class ItemTestResult
    {
        [Name("组名")]  //指定列标题名称
        public string groupName { get; set; }

        [Name("测试项目         ")]  //指定列标题名称
        public string TestName { get; set; }
        [Name("测试值           ")]  //指定列标题名称
        public string TestValue { get; set; }
        [Name("测试结果        ")]  //指定列标题名称
        public string TestResult { get; set; }
        [Name("测试命令        ")]  //指定列标题名称
        public string testCmd { get; set; }
        [Name("判定条件        ")]  //指定列标题名称
        public string vaildString { get; set; }
        [Name("单位        ")]  //指定列标题名称
        public string uintName { get; set; }
        [Name("其他        ")]  //指定列标题名称
        public string remark { get; set; }
    }
}
