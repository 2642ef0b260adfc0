using System;
using Newtonsoft.Json;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.param
{
    /// <summary>
    /// The station's own settings (device-ID length, alarm sound, upload address) in ParamExe.json:
    /// read when created, saved whenever a value changes. Unreadable content keeps the defaults.
    /// </summary>
    public class ParamExe
    {
        private const string FILE_NAME = "ParamExe.json";
        private bool loading;
        private int _deviceIDLenInt;
        private bool _alarmVoiceSwitch;
        private string _serverPostUrl = "";

        /// <summary>
        /// 0 turns the device-ID length check off.
        /// </summary>
        public int DeviceIDLenInt
        {
            get { return _deviceIDLenInt; }
            set { _deviceIDLenInt = value; save(); }
        }
        public bool AlarmVoiceSwitch
        {
            get { return _alarmVoiceSwitch; }
            set { _alarmVoiceSwitch = value; save(); }
        }
        public string ServerPostUrl
        {
            get { return _serverPostUrl; }
            set { _serverPostUrl = value; save(); }
        }

        public ParamExe()
        {
            string json = UtilsTools.ReadLoaclFile(FILE_NAME);
            if (json == null)
            {
                return;
            }
            loading = true;
            try
            {
                JsonConvert.PopulateObject(json, this);
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("读取" + FILE_NAME + "错误:" + ex.Message);
            }
            finally
            {
                loading = false;
            }
        }

        private void save()
        {
            if (!loading)
            {
                UtilsTools.WriteLoaclFile(FILE_NAME, JsonConvert.SerializeObject(this));
            }
        }
    }
}
