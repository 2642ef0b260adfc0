/*
 * Holds the application settings: the barcode scanner mode, three serial-port lists (CDC,
 * Bluetooth and scanner), global options and the database settings. The constructor creates empty
 * lists and config objects. initTemplate then fills each list with default entries. init must run
 * after scanBarMode is set, so that getScanBarType returns a derived value. Clone returns a deep
 * copy made by a binary serialization round trip.
 */
namespace WatchTestSystem.Utils.param.JSON
{
    using System;
    using System.Collections.Generic;
    using WatchTestSystem;
    using System.IO;

    [Serializable]
    public class SettingParam : ICloneable
    {
        public string mode { get; set; }

        /// <summary>
        /// 扫码枪 auto / MINDE
        /// </summary>
        public string scanBarMode { get; set; }
        /// <summary>
        /// Set only by init. Before init runs, it holds the enum's default value.
        /// </summary>
        SCANBAR_TYPE scanBarType {
            get;
            set;
        }

        public SCANBAR_TYPE getScanBarType()
        {
            return scanBarType;
        }

        public List<serialParam_list_item> cdc_list;
        public List<serialParam_list_item> ble_list;
        public List<serialParam_list_item> scanBar_list;
        /// <summary>
        /// 全局配置
        /// </summary>
        public globaConfig config { get; set; }
        /// <summary>
        /// 数据库的配置
        /// </summary>
        public mongoDbConfig dbConfig { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public void init()
        {
            // An exact match on "MINDE" gives MINDE. Any other text, such as "auto", gives
            // YOUMING. A null scanBarMode throws NullReferenceException here.
            if (scanBarMode.CompareTo ("MINDE")==0)
            {
                scanBarType = SCANBAR_TYPE.MINDE;
            }
            else
            {
                scanBarType = SCANBAR_TYPE.YOUMING;
            }
        }

        public SettingParam()
        {
            cdc_list = new List<serialParam_list_item>();
            ble_list = new List<serialParam_list_item>();
            scanBar_list = new List<serialParam_list_item>();
            config = new globaConfig();
            dbConfig = new mongoDbConfig();
        }

        /// <summary>
        /// Appends 15 blank entries to each list without clearing it first, so calling this twice
        /// leaves 30 entries in each.
        /// </summary>
        public void initTemplate()
        {
            //CDC 模板
            for (int i = 0; i < 15; i++)
            {
                cdc_list.Add(new serialParam_list_item());
            }
            //蓝牙 模板
            for (int i = 0; i < 15; i++)
            {
                ble_list.Add(new serialParam_list_item());
            }
            //扫码枪 模板
            for (int i = 0; i < 15; i++)
            {
                scanBar_list.Add(new serialParam_list_item());
            }
        }



        /// <summary>
        /// BinaryFormatter throws if any object reachable from this one is not marked Serializable.
        /// Because of the round trip, the lists and config objects in the copy share nothing with
        /// the original.
        /// </summary>
        public object Clone()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(ms, this);
                // Rewinds the stream after writing. Without this, Deserialize would start reading
                // at the end of the stream.
                ms.Seek(0, SeekOrigin.Begin);
                var o = formatter.Deserialize(ms);
                ms.Close();
                return o;
            }
        }
    }
}
