/*
 * Holds a list of TestItem entries and makes a deep copy of the whole list by writing it to an
 * in-memory binary stream and reading it back as a new object graph.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Policy;

namespace WatchTestSystem.Utils.param.JSON
{
    //项目配置参数
    [Serializable]
    public class TestItemList : ICloneable
    {
        public System.Collections.Generic.List<TestItem> itemList;
        public TestItemList()
        {
            itemList = new System.Collections.Generic.List<TestItem>();
        }

        public object Clone()
        {
            object o = null;
            using (MemoryStream Stream = new MemoryStream())
            {
                BinaryFormatter Formatter = new BinaryFormatter();
                Formatter.Serialize(Stream, this);
                // Rewind so Deserialize reads from the first serialized byte; left at the end, the
                // stream would have no data to read.
                Stream.Position = 0;
                o = Formatter.Deserialize(Stream);
                Stream.Close();
            }
            return o;
        }
    }
}
