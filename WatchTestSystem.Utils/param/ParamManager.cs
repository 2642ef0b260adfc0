/*
 * Keeps three parameter sets in memory (the test item list, the serial and general settings, and
 * the command list) and persists each one as its own JSON file through UtilsTools.ReadLoaclFile
 * and WriteLoaclFile. Each read method treats a null read as a missing file and writes the current
 * in-memory object out as the new file. Otherwise it deserializes the text, replaces the held
 * object and runs the per-item init calls. Read and write methods return true or throw, so their
 * bool never reports failure. The timing properties pass straight through to the held settings
 * object, so changes made through them reach disk only via writeSerialParam or writeParam.
 */
using System;
using System.Management;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;
using Newtonsoft.Json;


namespace WatchTestSystem.Utils.param
{
    public class ParamManager : SingletonBase<ParamManager>, paramBase
    {
        private param.JSON.TestItemList _testItemConfig;
        private param.JSON.SettingParam _settingConfig;
        private param.JSON.blueConfig _blueConfig;

        public ParamManager()
        {
            
        // These empty objects are what the read methods write to disk when a file is missing, so
        // the first run creates files holding them.
        TestItemConfig = new param.JSON.TestItemList();
            SettingConfig = new param.JSON.SettingParam();
            BlueConfig = new param.JSON.blueConfig();
        }
       /// <summary>
       /// Reads and writes SettingConfig at call time, so after readSerialParam replaces
       /// SettingConfig the value comes from the loaded file. A set value is lost if a later read
       /// replaces the object before writeSerialParam runs.
       /// </summary>
       public int ScanBarReconnectTime {
            get { return SettingConfig.config.paramTest.scanReconectTime; }
            set { SettingConfig.config.paramTest.scanReconectTime=value; }
        }
        public int BlueReconnectTime {
            get { return SettingConfig.config.paramTest.blueReconectTime; }
            set { SettingConfig.config.paramTest.blueReconectTime = value; }
        }
        public int BlueResendTime {
            get { return SettingConfig.config.paramTest.blueResendTime; }
            set { SettingConfig.config.paramTest.blueResendTime = value; }
        }
        public int ConnectDelayTime {
            get { return SettingConfig.config.paramTest.scanDelay; }
            set { SettingConfig.config.paramTest.scanDelay = value; }
        }
       
        
        /// <summary>
        /// paramBase: the three files in turn (TestParam.json, blueConfig.json, SerialParam.json).
        /// </summary>
        public bool readParam()
        {
            // Each reader returns true or throws, so the && never stops on false. An exception
            // from one reader leaves the later files unread, while the earlier objects have
            // already been replaced in memory.
            return readTestParam() && readBlueConfigParam() && readSerialParam();
        }

        public bool writeParam()
        {
            // Writes the held TestItemConfig, BlueConfig and SettingConfig in that order; as with
            // reading, a failure throws and skips the remaining files.
            return writeTestParam(TestItemConfig) && writeBlueConfigParam(BlueConfig) && writeSerialParam();
        }

        public void initSerial()
        {
            SettingConfig.init();
        }
       
        /// <summary>
        /// Appends two identical entries after whatever BlueConfig already holds and saves
        /// blueConfig.json. Each call adds two more, so calling it twice leaves four entries.
        /// </summary>
        private void CreateBlueConfigItem() {
            //创建蓝牙配置列表
            param.JSON.blueConfiItem bItem = new param.JSON.blueConfiItem()
            {
                delay = 1000,
                cmd = "FEEA20065A05",
            };
            param.JSON.blueConfiItem bItem1 = new param.JSON.blueConfiItem()
            {
                delay=1000,
                cmd = "FEEA20065A05",
            };
            BlueConfig.itemList.Add(bItem);
            BlueConfig.itemList.Add(bItem1);
            writeBlueConfigParam(BlueConfig);
        }

        /// <summary>
        /// 创建测试参数
        /// </summary>
        private void CreateTestItem()
        {
           //创建蓝牙配置列表
            param.JSON.blueConfiItem bItem = new param.JSON.blueConfiItem()
            {
                delay = 1000,
                cmd = "FEEA20065A05",
            };
            param.JSON.blueConfiItem bItem1 = new param.JSON.blueConfiItem()
            {
                delay=1000,
                cmd = "FEEA20065A05",
            };
            BlueConfig.itemList.Add(bItem);
            BlueConfig.itemList.Add(bItem1);
            writeTestParam(TestItemConfig);
        }

        /// <summary>
        /// 创建串口参数
        /// </summary>
        private void CreateSerialItem()
        {
            //创建串口参数
            SettingConfig.config.initDefault();
            SettingConfig.mode= "AUTO";
            //创建主机串口参数
            param.JSON.serialParam_list_item sItem = new param.JSON.serialParam_list_item()
            {
                id=0,
                name = "COM1",
                baudrate = 115200,
                DataBits = 8,
                stopBit = 1,
                parity = "None",
            };
            // The host port is appended after any existing cdc_list entries, with id 0 on COM1.
            SettingConfig.cdc_list.Add(sItem);

            //创建蓝牙串口参数
            for (int i = 0; i < 15; i++)
            {
                //从COM2开始
                 int start = 2 + i;
            

                // Port names run from COM2 (i = 0) to COM16 (i = 14) while ids run 0 to 14, so
                // each port number is its id plus two.
                param.JSON.serialParam_list_item sItem1 = new param.JSON.serialParam_list_item()
                {
                    id=i,
                    name = "COM" + start.ToString(),
                    baudrate = 115200,
                    DataBits = 8,
                    stopBit = 1,
                    parity = "None",
                };

                SettingConfig.ble_list.Add(sItem1);
            }

            //创建扫码枪串口参数 COM8~COM22
            for (int i = 0; i < 15; i++)
            {
                //从COM8开始
                int start = 8 + i;


                // Here start is 8 + i, which gives COM8 for id 0 through COM22 for id 14.
                param.JSON.serialParam_list_item sItem2 = new param.JSON.serialParam_list_item()
                {
                    id = i,
                    name = "COM" + start.ToString(),
                    baudrate = 115200,
                    DataBits = 8,
                    stopBit = 1,
                    parity = "None",
                };

                SettingConfig.scanBar_list.Add(sItem2);
            }
        }

        /// <summary>
        /// Read methods assign new objects to these properties, so a reference taken before a read
        /// keeps pointing at the old data. Setting a property saves nothing.
        /// </summary>
        public param.JSON.TestItemList TestItemConfig { get => _testItemConfig; set => _testItemConfig = value; }
        public param.JSON.SettingParam SettingConfig { get => _settingConfig; set => _settingConfig = value; }
        public param.JSON.blueConfig BlueConfig { get => _blueConfig; set => _blueConfig = value; }

        /// <summary>
        /// 读取测试参数
        /// </summary>
        /// <returns></returns>
        public bool readTestParam() {
            // A null result is handled as a missing file.
            string readJson = utils.UtilsTools.ReadLoaclFile("TestParam.json");
            

            //文件不存在 创建一个
            if (readJson == null)
            {
                // On a missing file the current TestItemConfig is saved as it is, and the method
                // returns without running initTestItem on its items.
                string json = JsonConvert.SerializeObject(TestItemConfig);
                if (json != null)
                {
                    utils.UtilsTools.WriteLoaclFile("TestParam.json", json);
                }

            }
            else
            {
                //转换为对象才能使用
                try
                {
                    // Any exception in this block, from parsing, writing or initTestItem, is
                    // logged in full and rethrown as READ_PARAM_ERROR. TestItemConfig may already
                    // hold the parsed object by then.
                    TestItemConfig = JsonConvert.DeserializeObject<param.JSON.TestItemList>(readJson);
                    if (TestItemConfig == null)
                    {
                        // A file holding only "null" is rewritten with the empty defaults, as a
                        // missing file is.
                        TestItemConfig = new param.JSON.TestItemList();
                        string json = JsonConvert.SerializeObject(TestItemConfig);
                        if (json != null)
                        {
                            utils.UtilsTools.WriteLoaclFile("TestParam.json", json);
                        }

                    }
                    else
                    {
                        //TestItemConfig列表对象转参数
                        foreach (param.JSON.TestItem item in TestItemConfig.itemList)
                        {
                            item.initTestItem();
                        }
                    }
                }
                catch (Exception ex)
                {
                    utils.UtilsTools.ErrorLogs((ex.ToString()));
                    throw new BaseException(ERROR_CODE.READ_PARAM_ERROR, null, null, "读取参数错误");
                }
                
            }
            
            return true;

        }
        public bool readBlueConfigParam()
        {
            // Follows the same pattern as readTestParam, except that failures are not logged and
            // there is no null check. A file holding only null sets BlueConfig to null, the loop
            // then throws, and the caller gets READ_PARAM_ERROR with BlueConfig left null.
            string readJson = utils.UtilsTools.ReadLoaclFile("blueConfig.json");


            //文件不存在 创建一个
            if (readJson == null)
            {
                string json = JsonConvert.SerializeObject(BlueConfig);
                if (json != null)
                {
                    utils.UtilsTools.WriteLoaclFile("blueConfig.json", json);
                }

            }
            else
            {
                //转换为对象才能使用
                try
                {
                    BlueConfig = JsonConvert.DeserializeObject<param.JSON.blueConfig>(readJson);

                    //BlueConfig列表对象转参数
                    foreach (param.JSON.blueConfiItem item in BlueConfig.itemList)
                    {
                        item.initBlueItem();
                    }
                }
                catch (Exception)
                {
                    throw new BaseException(ERROR_CODE.READ_PARAM_ERROR, null, null, "读取参数错误");
                }
                
            }

            return true;

        }
        /// <summary>
        /// 写入测试参数
        /// </summary>
        /// <param name="storeConfig"></param>
        /// <returns></returns>
        public bool writeTestParam(param.JSON.TestItemList storeConfig) {
            try
            {
                // Saves the object passed in, which need not be TestItemConfig, and leaves the
                // held one unchanged. SerializeObject(null) returns the text null, so a null
                // argument writes a file that readTestParam later replaces with empty defaults.
                string json = JsonConvert.SerializeObject(storeConfig);
                if (json != null)
                {
                    utils.UtilsTools.WriteLoaclFile("TestParam.json", json);
                }
            }
            catch (Exception)
            {
                throw new BaseException(ERROR_CODE.WRITE_PARAM_ERROR, null, null, "写入参数错误");

            }
            
            return true;

        }
        public bool writeBlueConfigParam(param.JSON.blueConfig storeConfig)
        {
            try
            {
                // A serialization or file error surfaces as WRITE_PARAM_ERROR and the original
                // exception is discarded. CreateBlueConfigItem relies on this method to save the
                // entries it has just appended.
                string json = JsonConvert.SerializeObject(storeConfig);
                if (json != null)
                {
                    utils.UtilsTools.WriteLoaclFile("blueConfig.json", json);
                }
            }
            catch (Exception)
            {
                throw new BaseException(ERROR_CODE.WRITE_PARAM_ERROR, null, null, "写入参数错误");

            }

            return true;

        }
        /// <summary>
        /// 写入测试结果参数
        /// </summary>
        /// <returns></returns>
        public bool writeTestStaticsParam()
        {
            try
            {
                // Equivalent to writeTestParam(TestItemConfig).
                string json = JsonConvert.SerializeObject(TestItemConfig);
                if (json != null)
                {
                    utils.UtilsTools.WriteLoaclFile("TestParam.json", json);
                }
            }
            catch (Exception)
            {
                throw new BaseException(ERROR_CODE.WRITE_PARAM_ERROR, null, null, "写入参数错误");

            }
           
            return true;

        }


        /// <summary>
        /// 读取串口参数
        /// </summary>
        /// <returns></returns>
        public bool readSerialParam() {
            // Unlike the other readers, both branches run initSerialItem on every port, because
            // getStopBit and getParity return None until it runs.
            string readJson = utils.UtilsTools.ReadLoaclFile("SerialParam.json");

            //文件不存在 创建一个
            if (readJson == null)
            {
                // On first run this saves whatever SettingConfig holds at that moment, which is
                // the constructor's object unless CreateSerialItem or other code filled it
                // earlier. The write and the loops below sit outside any try, so their exceptions
                // propagate unwrapped.
                string json = JsonConvert.SerializeObject(SettingConfig);
                if (json != null)
                {
                    utils.UtilsTools.WriteLoaclFile("SerialParam.json", json);
                }

                //串口参数对象转工具串口参数
                foreach (param.JSON.serialParam_list_item item in SettingConfig.cdc_list)
                {
                    item.initSerialItem();
                }
                foreach (param.JSON.serialParam_list_item item in SettingConfig.ble_list)
                {
                    item.initSerialItem();
                }
                foreach (param.JSON.serialParam_list_item item in SettingConfig.scanBar_list)
                {
                    item.initSerialItem();
                }
            }
            else
            {
                //转换为对象才能使用
                try
                {
                    // Replacing SettingConfig here also changes what ScanBarReconnectTime,
                    // BlueReconnectTime, BlueResendTime and ConnectDelayTime return.
                    SettingConfig = JsonConvert.DeserializeObject<param.JSON.SettingParam>(readJson);

                    //串口参数对象转工具串口参数
                    foreach (param.JSON.serialParam_list_item item in SettingConfig.cdc_list)
                    {
                        item.initSerialItem();
                    }
                    foreach (param.JSON.serialParam_list_item item in SettingConfig.ble_list)
                    {
                        item.initSerialItem();
                    }
                    foreach (param.JSON.serialParam_list_item item in SettingConfig.scanBar_list)
                    {
                        item.initSerialItem();
                    }
                }
                catch (Exception)
                {
                    throw new BaseException(ERROR_CODE.READ_PARAM_ERROR, null, null, "读取串口参数错误");
                }
                
            }

            return true;
        }



        /// <summary>
        /// 写入串口参数
        /// </summary>
        /// <returns></returns>
        public bool writeSerialParam() {


            try
            {
                // Saves the held SettingConfig, including values changed through the timing
                // properties. A failure becomes WRITE_PARAM_ERROR and the original exception is
                // discarded.
                string json = JsonConvert.SerializeObject(SettingConfig);
                if (json != null)
                {
                    utils.UtilsTools.WriteLoaclFile("SerialParam.json", json);
                }
            }
            catch (Exception)
            {
                throw new BaseException(ERROR_CODE.WRITE_PARAM_ERROR, null, null, "写入串口参数错误");

            }
           
            return true;
        }
    }
}
