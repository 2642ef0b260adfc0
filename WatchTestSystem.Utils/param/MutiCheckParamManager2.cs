using System;
using Newtonsoft.Json;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.param
{
    /// <summary>
    /// Settings of the multi-card station, in ParamManager's pattern: the port settings are
    /// ParamManager's (SerialParam.json, read through readSerialParam) and the 15 slot parameters
    /// are kept in CurrentCheckParam.json. The slots are station-wide: every board reads the same
    /// 15, as getTestUintParam has no board key. A missing file gets the defaults written;
    /// unreadable content raises READ_PARAM_ERROR.
    /// </summary>
    public class MutiCheckParamManager2 : SingletonBase<MutiCheckParamManager2>, paramBase
    {
        public const int UINT_COUNT = 15;
        private const string CHECK_FILE = "CurrentCheckParam.json";

        public SettingParam SettingConfig => ParamManager.GetInstance().SettingConfig;
        public currentCheckConfig CheckConfig { get; set; }

        public MutiCheckParamManager2()
        {
            CheckConfig = new currentCheckConfig();
            CheckConfig.defaultParamItem();
        }

        public bool readParam()
        {
            ParamManager.GetInstance().readSerialParam();
            string checkJson = UtilsTools.ReadLoaclFile(CHECK_FILE);
            if (checkJson == null)
            {
                UtilsTools.WriteLoaclFile(CHECK_FILE, JsonConvert.SerializeObject(CheckConfig));
                return true;
            }
            try
            {
                CheckConfig = JsonConvert.DeserializeObject<currentCheckConfig>(checkJson);
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs(ex.ToString());
                throw new BaseException(ERROR_CODE.READ_PARAM_ERROR, ex, null, "读取参数错误");
            }
            return true;
        }

        /// <summary>
        /// Saves the slot parameters; false when the file cannot be written.
        /// </summary>
        public bool writeParam()
        {
            try
            {
                UtilsTools.WriteLoaclFile(CHECK_FILE, JsonConvert.SerializeObject(CheckConfig));
                return true;
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("写入参数错误:" + ex);
                return false;
            }
        }

        public currentCheckItem getTestUintParam(int uintIndex)
        {
            return CheckConfig.itemList[uintIndex];
        }
    }
}
