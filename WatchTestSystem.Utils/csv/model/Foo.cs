/*
 * CsvHelper record mapping: each property binds to a named column in comma-separated text, IsBool
 * reads yes and no as true and false, the Optional column may be absent from a file, and Ignored
 * is never read or written.
 */
using CsvHelper;
using CsvHelper.Configuration.Attributes;
using CsvHelper.Configuration;

namespace WatchTestSystem.Utils.csv.model
{
    [Delimiter(",")] //指定分割符
    public class Foo
    {
        [Name("Identifier")]  //指定列标题名称
        public int Id { get; set; }

        [Name("name")]
        public string Name { get; set; }

        //boolean格式转换
        [BooleanTrueValues("yes")]
        [BooleanFalseValues("no")]
        [Name("IsBool")]
        public bool Isbool { get; set; }

        [Name("Constant")]
        public string Constant1 { get; set; }

        [Optional] //格式允许空值
        public string Optional { get; set; }

        [Ignore] //格式不存在
        public string Ignored { get; set; }
    }
}
