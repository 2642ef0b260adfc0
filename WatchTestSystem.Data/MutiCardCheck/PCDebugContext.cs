using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace WatchTestSystem.Data.MutiCardCheck
{
    /// <summary>
    /// One row of the debug log window.
    /// </summary>
    public class PCDebugLogItem
    {
        public string Time { get; set; }
        public string Kind { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// The PC-side debug log: board frames (package log) and USB/device notices, each recorded only
    /// while its switch is on. Serial, WMI and probe threads append to LogUIListStore under the
    /// lock; DebugWin copies it into LogUIList on the UI thread.
    /// </summary>
    public class PCDebugContext
    {
        private readonly object logLock = new object();
        private bool packageEnabled;
        private bool usbNoticeEnabled;

        public List<PCDebugLogItem> LogUIListStore { get; } = new List<PCDebugLogItem>();
        public ObservableCollection<PCDebugLogItem> LogUIList { get; } = new ObservableCollection<PCDebugLogItem>();

        public void lockUint()
        {
            Monitor.Enter(logLock);
        }

        public void unlockUint()
        {
            Monitor.Exit(logLock);
        }

        public void process_enable_package()
        {
            packageEnabled = true;
        }

        public void process_enable_usb_notice()
        {
            usbNoticeEnabled = true;
        }

        public void stop_debug_package()
        {
            packageEnabled = false;
        }

        public void PCDebugContext_addPackageLog(string log)
        {
            if (packageEnabled)
            {
                add("数据包", log);
            }
        }

        public void PCDebugContext_addUsePackageLog(string log)
        {
            if (usbNoticeEnabled)
            {
                add("USB", log);
            }
        }

        public void ClearLog()
        {
            lock (logLock)
            {
                LogUIListStore.Clear();
            }
        }

        private void add(string kind, string log)
        {
            lock (logLock)
            {
                LogUIListStore.Add(new PCDebugLogItem { Time = DateTime.Now.ToString("HH:mm:ss.fff"), Kind = kind, Content = log });
            }
        }
    }
}
