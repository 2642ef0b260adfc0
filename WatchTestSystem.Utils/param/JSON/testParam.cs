/*
 * Defines the general station settings. testParam holds the station name, scan and reconnect
 * timings, log switches and one on/off flag per test unit. globaConfig wraps it together with
 * three check-time values. ParamManager's timing properties read and write testParam fields
 * through a config.paramTest path.
 */
using System;

namespace WatchTestSystem.Utils.param.JSON
{
    //读写测试参数部分
    [Serializable]
    public class testParam
    {
        public string devNum
        {//电脑编号
            get; set;
        }
        public string devName
        {//设备名称
            get; set;
        }
       
        /// <summary>
        /// ParamManager exposes this value as ConnectDelayTime.
        /// </summary>
        public int scanDelay
        {
            get; set;
        }
        public string logLocation
        {
            get; set;
        }
        //触控 测试选项
        public bool testUint0
        {
            get; set;
        }
        //亮灭屏测试选项
        public bool testUint1
        {
            get; set;
        }
        //光感选项
        public bool testUint2
        {
            get; set;
        }
        //功耗选项
        public bool testUint3
        {
            get; set;
        }
        //振动选项
        public bool testUint4
        {
            get; set;
        }
        //GPS选项
        public bool testUint5
        {
            get; set;
        }
        public bool logCreate
        {
            get; set;
        }
        public bool dataLogCreate
        {
            get; set;
        }
        //调试用 显示debug口信息打印
        public bool DebugLog
        {
            get; set;
        }
        //扫码枪重连时间
        public int scanReconectTime
        {
            get; set;
        }
        //蓝牙重连时间
        public int blueReconectTime
        {
            get; set;
        }
        //蓝牙重发送时间
        public int blueResendTime
        {
            get; set;
        }
    }

    //读写测试参数部分
    [Serializable]
    public class globaConfig :  System.ICloneable
    {
        public int tpCheckTime
        {
            get; set;
        }
        public int lightLeakCheckTime
        {
            get; set;
        }
        public int grayCheckTime
        {
            get; set;
        }
        public testParam paramTest
        {
            get; set;
        }
        public globaConfig()
        {
            // Creating paramTest here means a globaConfig built by this constructor never has a
            // null paramTest, so paths such as config.paramTest.scanDelay work before any file is
            // read.
            paramTest = new testParam();
           
        }
        /// <summary>
        /// Sets only the three check times, to 30 each. paramTest keeps its current values, which
        /// are all zero, false or null on a fresh instance.
        /// </summary>
        public void initDefault()
        {
            tpCheckTime = 30;
            lightLeakCheckTime = 30;
            grayCheckTime = 30;
        }
        public object Clone()
        {
            object cloneobj;
            // The round trip copies paramTest as well, so the clone's nested settings can be
            // edited without touching the source.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(this);
            cloneobj = Newtonsoft.Json.JsonConvert.DeserializeObject<globaConfig>(json);
            return cloneobj;
        }
    }
}
