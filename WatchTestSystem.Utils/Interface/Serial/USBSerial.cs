using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.Interface.Serial
{
    /// <summary>
    /// USB plug events and the COM names of USB serial devices, through WMI. Where WMI is missing
    /// (not Windows), no event arrives and AutoGetCOM finds nothing.
    /// </summary>
    public class USBSerial
    {
        private ManagementEventWatcher insertWatcher;
        private ManagementEventWatcher removeWatcher;

        /// <summary>
        /// Starts two watchers on Win32_USBControllerDevice, polled every withinInterval; each
        /// handler receives its watcher as sender.
        /// </summary>
        public void AddUSBEventWatcher(EventArrivedEventHandler insertHandler, EventArrivedEventHandler removeHandler, TimeSpan withinInterval)
        {
            try
            {
                ManagementScope scope = new ManagementScope("root\\CIMV2");
                insertWatcher = new ManagementEventWatcher(scope, new WqlEventQuery("__InstanceCreationEvent", withinInterval, "TargetInstance ISA 'Win32_USBControllerDevice'"));
                insertWatcher.EventArrived += insertHandler;
                insertWatcher.Start();

                removeWatcher = new ManagementEventWatcher(scope, new WqlEventQuery("__InstanceDeletionEvent", withinInterval, "TargetInstance ISA 'Win32_USBControllerDevice'"));
                removeWatcher.EventArrived += removeHandler;
                removeWatcher.Start();
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("USB事件监听失败:" + ex.Message);
            }
        }

        /// <summary>
        /// "COMn" of every present device whose PnP id holds VID_vid&amp;PID_pid; null when none.
        /// </summary>
        public string[] AutoGetCOM(string vid, string pid)
        {
            List<string> names = new List<string>();
            string key = "VID_" + vid + "&PID_" + pid;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name, DeviceID FROM Win32_PnPEntity WHERE Name LIKE '%(COM%'"))
                {
                    foreach (ManagementBaseObject device in searcher.Get())
                    {
                        string id = device["DeviceID"] as string;
                        Match com = Regex.Match(device["Name"] as string ?? "", @"\((COM\d+)\)");
                        if (id != null && id.ToUpper().Contains(key.ToUpper()) && com.Success)
                        {
                            names.Add(com.Groups[1].Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("获取USB串口失败:" + ex.Message);
            }
            return names.Count > 0 ? names.ToArray() : null;
        }
    }
}
