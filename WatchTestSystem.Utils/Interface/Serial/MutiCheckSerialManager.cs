/*
 * Tracks the serial ports that AutoGetCOM reports for the DEVICE_VID/DEVICE_PID pair and reacts to
 * USB insertion and removal events. Insertion adds raw BasicSerialInfo entries and starts a
 * background thread (process) that classifies each unbound entry. In "MANUAL" mode the type comes
 * from the configured port lists; otherwise each registered check interface's probe is sent. A
 * classified raw entry is replaced by a typed entry and reported to the monitor interface. Removal
 * returns the interface ID to the matching check interface and tells the monitor to drop the test
 * unit. BasicSerialInfo wraps a SerialPort with lock-guarded write-then-read exchanges whose
 * stopping point a callback decides.
 */
using System;
using System.IO.Ports;
using System.Reflection.Emit;
using System.Threading;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Utils;
using System.Windows.Threading;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using System.Collections.Generic;
using System.Management;
using WatchTestSystem.Utils.Interface.checkType.MutiCheckDevInt;
using System.Linq;
using WatchTestSystem.Utils.Interface.checkType.BlueAdapterInt;
using WatchTestSystem.Utils.param.JSON;
using System.Windows.Media.Media3D;
using System.Collections.Concurrent;
using System.Windows.Documents;
using System.Diagnostics.Eventing.Reader;



namespace WatchTestSystem.Utils.Interface.Serial
{
    //重构 SerialManager码管理器 
    public class MutiCheckSerialManager : SingletonBase<MutiCheckSerialManager>
    {
        /// <summary>
        /// Vendor and product IDs passed to AutoGetCOM on every enumeration, so only ports matching
        /// both are ever added to the tracked list.
        /// </summary>
        private const string DEVICE_VID = "0483";
        private const string DEVICE_PID = "5740";
        /// <summary>
        /// Tracked ports: raw BasicSerialInfo entries until process swaps them for typed ones.
        /// Written under serialNotifyLock by the USB handlers and process, and under _object by
        /// DoSerialChange.
        /// </summary>
        List<SerialBase> ListOfSerialInfo;
        List<string> listInsert;
        List<string> listOut;

        private BlockingCollection<checkTypeResult> _checkTypeResultQueue;
        /// <summary>
        /// Holds the most recently started classification thread; each invokeCheckTypeThread call
        /// overwrites it.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Receives USB logs, test-unit add/remove calls and signal-change notices; every use is
        /// null-checked, so the manager also runs with no monitor set.
        /// </summary>
        public MonitorInterface monitorInter;
        private BlueAdapter blueInter;
        /// <summary>
        /// Lock taken only by DoSerialChange.
        /// </summary>
        private static object _object = new object();
        /// <summary>
        /// Maps a SerialType to a Chinese display label; any value not listed falls through to the
        /// same label that NONE_TYPE gets.
        /// </summary>
        public string getSerialTypeName(SerialType type)
        {
            switch (type)
            {
                case SerialType.NONE_TYPE:
                    return "未知类型";
                case SerialType.SCAN_DEV:
                    return "扫描头类型";
                case SerialType.BLUETOOTH_ADAPTER:
                    return "蓝牙类型";
                case SerialType.WATCH_TEST_DEV:
                    return "测试设备类型";
                case SerialType.CURRENT_TEST_DEV:
                    return "电流测试设备类型";
            }
            return "未知类型";
        }

        /// <summary>
        /// Port settings given to every raw entry and, in automatic mode, to the typed entry that
        /// replaces it: 115200 baud, 8 data bits, 1 stop bit, no parity.
        /// </summary>
        private serialParam_list_item _defaultParam;
        public serialParam_list_item DefaultParam
        {
            get => _defaultParam;
            set => _defaultParam = value;
        }
        /// <summary>
        /// Closes every non-null tracked port but leaves the entries in the list; the result is
        /// false in every case.
        /// </summary>
        public bool StopAllSerial()
        {
            foreach(var item in ListOfSerialInfo)
            {
                if(item != null)
                    item.CloseDevice();

            }
            return false;
        }
        /// <summary>
        /// A null argument is ignored, so this method cannot clear a monitor that is already set.
        /// </summary>
        public void setMonitorInterface(MonitorInterface inter)
        {
            if(inter != null)
            {
                monitorInter = inter;
            }
        }

        public MutiCheckSerialManager()
        {
            monitorInter = null;
            m_serial = new USBSerial();
            // USBEventHandler is passed for both watcher callbacks, so that one method tells
            // insertion from removal by the event's class name; the TimeSpan is one second.
            m_serial.AddUSBEventWatcher(USBEventHandler, USBEventHandler, new TimeSpan(0, 0, 1));
            ListOfSerialInfo = new List<SerialBase>();

            // Field initializers run before this body, so allCheckInter already exists here;
            // mutiCheckSerial is the only check interface added, so automatic classification tries
            // just this one.
            allCheckInter.Add(new mutiCheckSerial());
            _defaultParam = new serialParam_list_item()
            {
                id = 0,
                name = "COM1",
                baudrate = 115200,
                DataBits = 8,
                stopBit = 1,
                parity = "None",

            };
            _defaultParam.initSerialItem();
        }
        private USBSerial m_serial = new USBSerial();
        private List<ICheckSerialTypeInterface> allCheckInter = new List<ICheckSerialTypeInterface>();
        private DispatcherTimer m_Timer = new DispatcherTimer();
        private readonly object serialNotifyLock = new object();

        /// <summary>
        /// Runs the first enumeration on its own thread so the caller is not blocked by AutoGetCOM
        /// or by the classification it may start.
        /// </summary>
        public void doFirstUsbCheck()
        {
            // IsBackground is left at its default of false, so this thread keeps the process alive
            // until DoSerialChange returns.
            Thread m_thread = new Thread(CheckUSB);//创建线程
            m_thread.Start();
        }
        public void CheckUSB()
        {
            DoSerialChange();
        }

        /// <summary>
        /// Logs each tracked port name and sends the names, joined with "、", to the monitor's USB
        /// log as an insertion report.
        /// </summary>
        void debug_info_insert()
        {
            string nameMsg = "";
            foreach (SerialBase item in ListOfSerialInfo)
            {
                UtilsTools.DebugLogs("serialName" + item.m_comName);
                nameMsg = nameMsg + item.m_comName + "、";
            }
            if(monitorInter != null)
            {
                monitorInter.add_usb_log("USB检测到插入事件 目前存在串口:" + nameMsg);
            }
       }

        /// <summary>
        /// Same listing as debug_info_insert, reported as a removal event.
        /// </summary>
        void debug_info_outsert()
        {
            string nameMsg = "";
            foreach (SerialBase item in ListOfSerialInfo)
            {
                nameMsg = nameMsg + item.m_comName + "、";
                UtilsTools.DebugLogs("serialName" + item.m_comName);
            }
            if (monitorInter != null)
            {
                monitorInter.add_usb_log("USB检测到拔掉事件 目前存在串口:" + nameMsg);
            }
        }

        /// <summary>
        /// Same listing, reported as a manually triggered check.
        /// </summary>
        void debug_info_ForceCheck()
        {
            string nameMsg = "";
            foreach (SerialBase item in ListOfSerialInfo)
            {
                nameMsg = nameMsg + item.m_comName + "、";
                UtilsTools.DebugLogs("serialName" + item.m_comName);
            }
            if (monitorInter != null)
            {
                monitorInter.add_usb_log("USB检测到手动事件 目前存在串口:" + nameMsg);
            }
        }

        private bool checkSerialIsOk(string portName)
        {
            return false;
        }


        private bool haveInsertEvent = false;
        private bool haveOutInsertEvent = false;
        /// <summary>
        /// Waits one second for the system to settle, re-enumerates, and adds a raw entry for each
        /// port not yet tracked. Classification starts only if at least one entry was added.
        /// Example: COM3 is tracked and enumeration returns COM3 and COM5, so only COM5 is added,
        /// haveBond becomes true and the thread starts.
        /// </summary>
        void insertEvent()
        {
            bool haveBond = false;
            // 休眠一段时间等待系统准备
            Thread.Sleep(1000);
            // A null result means no matching port, so nothing is added and classification is not
            // started.
            string[] serialNames = m_serial.AutoGetCOM(DEVICE_VID, DEVICE_PID);
            if (serialNames != null)
            {
                foreach (string item in serialNames)
                {
                    // Entries match by port name only, so a port that comes back under the same
                    // name keeps its existing entry.
                    if (ListOfSerialInfo.Find(x => x.m_comName == item) == null)
                    {
                        BasicSerialInfo info = new BasicSerialInfo(item, DefaultParam);
                        ListOfSerialInfo.Add(info);
                        haveBond = true;
                    }
                }
            }
            debug_info_insert();
            UtilsTools.DebugLogs("USB 设备插入 \n");
            if (haveBond && ListOfSerialInfo.Count > 0)
            {
                //启动串口设备进行类型检查
                invokeCheckTypeThread();
            }
        }
        /// <summary>
        /// Re-enumerates after one second and removes every tracked entry whose port name is no
        /// longer reported. The interface ID of each removed entry goes back to the check interface
        /// for its type, and the monitor drops the matching test unit.
        /// </summary>
        void outInsertEvent()
        {
            UtilsTools.DebugLogs("USB 设备拔出 \n");
            Thread.Sleep(1000);
            string[] serialNames = m_serial.AutoGetCOM(DEVICE_VID, DEVICE_PID);
            List<SerialBase> outList = new List<SerialBase>();
            //判断已经断开的设备
            if (serialNames == null)
            {
                // No ports reported at all, so every tracked entry counts as removed.
                for (int i = 0; i < ListOfSerialInfo.Count; i++)
                {
                    SerialBase item = ListOfSerialInfo[i];
                    // The check interface is found by the entry's serial_type; if no registered
                    // interface has that type, nothing is uninstalled but the entry is still
                    // removed.
                    var findInter = allCheckInter.Find(x => x.getCheckType() == item.serial_type);
                    if (findInter != null)
                    {
                        findInter.uninstallInterfaceID(item.interfaceID);
                    }
                    outList.Add(item);
                }
            }
            else
            {
                List<string> serialList = serialNames.ToList();
                for (int i = 0; i < ListOfSerialInfo.Count; i++)
                {
                    SerialBase item = ListOfSerialInfo[i];
                    if (serialList.Find(x => x == item.m_comName) == null)
                    {
                        var findInter = allCheckInter.Find(x => x.getCheckType() == item.serial_type);
                        if (findInter != null)
                        {
                            findInter.uninstallInterfaceID(item.interfaceID);
                        }
                        outList.Add(item);
                    }
                }
            }

            //删除所有断开设备

            foreach (SerialBase item in outList)
            {
                // Removal happens after the scan, because removing inside the index loop would
                // shift the list and skip the entry after each one removed.
                ListOfSerialInfo.Remove(item);
            }
            if (outList.Count > 0)
            {

                if (monitorInter != null)
                {
                    foreach (SerialBase item in outList)
                    {
                        // For each removed entry the monitor is told about the signal change
                        // first, then removeTestUint runs between lockDataManager and
                        // unlockDataManager.
                        monitorInter.NotifySerialSignalChange(item.interfaceID);
                        monitorInter.lockDataManager();
                        monitorInter.removeTestUint(item);
                        monitorInter.unlockDataManager();
                    }
                }
            }
            outList.Clear();
            debug_info_outsert();
        }
        /// <summary>
        /// Stops the watcher that raised the event while it is handled and restarts it afterwards,
        /// so its next event is not delivered during the one-second sleep and enumeration. The lock
        /// also keeps this handler from overlapping with process.
        /// </summary>
        private void USBEventHandler(object sender, EventArrivedEventArgs e)
        {
            lock (serialNotifyLock)
            {
                ManagementEventWatcher usbEvent = sender as ManagementEventWatcher;
                usbEvent.Stop();
                // The WMI event class name separates creation (insertion) from deletion (removal);
                // any other class name only restarts the watcher.
                if (e.NewEvent.ClassPath.ClassName == "__InstanceCreationEvent")
                {
                    haveInsertEvent = true;
                    insertEvent();
                }
                else if(e.NewEvent.ClassPath.ClassName == "__InstanceDeletionEvent")
                {
                    haveOutInsertEvent = true;
                    outInsertEvent();
                }
                usbEvent.Start();
            }
        }

        /// <summary>
        /// Each call starts a new background thread running process; concurrent runs wait on
        /// serialNotifyLock, and being background they do not keep the process alive at exit.
        /// </summary>
        private void invokeCheckTypeThread()
        {
            _thread = new Thread(this.process);
            _thread.IsBackground = true;
            _thread.Start();

        }

        // 串口数目变化
        private void DoSerialChange()
        {
            // Unlike insertEvent, this also asks for classification when a tracked entry is still
            // a raw BasicSerialInfo, so ports whose earlier probe failed get another attempt.
            // Example: COM4 was added but never typed, so it stays BasicSerialInfo and sets
            // haveBondInsert.
            bool haveBondInsert = false;

            lock (_object)
            {
                string[] serialNames = m_serial.AutoGetCOM(DEVICE_VID, DEVICE_PID);
                if (serialNames != null)
                {
                    foreach (string item in serialNames)
                    {
                        SerialBase find = ListOfSerialInfo.Find(x => x.m_comName == item);
                        if (find != null)
                        {
                            // The test matches on the runtime type's name text, so a raw entry
                            // counts here while typed entries such as MyCDCSerialInfo or
                            // BlueSerialInfo do not.
                            if (find.GetType().ToString().Contains("BasicSerialInfo"))
                            {
                                haveBondInsert = true;
                            }
                        }
                        else
                        {
                            BasicSerialInfo info = new BasicSerialInfo(item, DefaultParam);
                            ListOfSerialInfo.Add(info);
                            haveBondInsert = true;
                        }
                    }
                }
                debug_info_ForceCheck();
                

                // Classification is requested only when the list is non-empty and at least one raw
                // entry was seen or added.
                if (ListOfSerialInfo.Count > 0)
                {
                    if(haveBondInsert)
                        invokeCheckTypeThread(); //启动枚举串口类型的线程
                }
            }
        }

        /// <summary>
        /// Looks the port name up in the configured lists in a fixed order, starting with cdc_list,
        /// then ble_list, then scanBar_list; the first match supplies the type, its id and the list
        /// item itself. Example: "COM7" listed in ble_list with id 2 gives BLUETOOTH_ADAPTER and
        /// interfaceID 2, unless cdc_list also lists COM7. No match gives NONE_TYPE, ID 0 and a
        /// null item.
        /// </summary>
        SerialType CheckSerialTypeWithParam(SettingParam SettingConfig, string serialName, out int interfaceID
    ,out serialParam_list_item itemParam)
        {
            serialParam_list_item listItem = null;
            listItem = SettingConfig.cdc_list.Find(x => x.name == serialName);
            if (listItem != null)
            {
                interfaceID = listItem.id;
                itemParam = listItem;
                return SerialType.WATCH_TEST_DEV;
            }

            listItem = SettingConfig.ble_list.Find(x => x.name == serialName);
            if (listItem != null)
            {
                interfaceID = listItem.id;
                itemParam = listItem;
                return SerialType.BLUETOOTH_ADAPTER;
            }


            listItem = SettingConfig.scanBar_list.Find(x => x.name == serialName);
            if (listItem != null)
            {
                interfaceID = listItem.id;
                itemParam = listItem;
                return SerialType.SCAN_DEV;
            }

            listItem = SettingConfig.scanBar_list.Find(x => x.name == serialName);
            if (listItem != null)
            {
                interfaceID = listItem.id;
                itemParam = listItem;
                return SerialType.CURRENT_TEST_DEV;
            }


            interfaceID = 0;
            itemParam = null;
            return SerialType.NONE_TYPE;
        }
        // 串口数目变化
        public void process()
        {
            lock (serialNotifyLock)
            {
                List<SerialBase> rmlist = new List<SerialBase>();
                List<SerialBase> addlist = new List<SerialBase>();
                if (monitorInter != null)
                {
                    monitorInter.SleepUintUpdateAll();
                }
                for (int i = 0; i < ListOfSerialInfo.Count; i++)
                {
                    SerialBase item = ListOfSerialInfo[i];
                    if (item.IfBind)
                    { //已经判定过的设备跳过
                        continue;
                    }
                    // The mode is read from the parameter singleton for each entry, so a mode
                    // change during the loop applies to the entries not yet visited.
                    MutiCheckParamManager2 localMgr = SingletonBase<MutiCheckParamManager2>.GetInstance();
                    if (localMgr.SettingConfig.mode == "MANUAL")
                    {
                        //复位串口方式
                        int interfaceID;
                        serialParam_list_item item_param;
                        // In manual mode the type and interface ID come from the configuration. An
                        // entry is changed only if a registered check interface has that type, and
                        // no installInterfaceID call is made here.
                        SerialType find_dev_type = CheckSerialTypeWithParam(localMgr.SettingConfig, item.m_comName, out interfaceID, out item_param);
                        var findInter = allCheckInter.Find(x => x.getCheckType() == find_dev_type);
                        if (findInter != null)
                        {
                            item.interfaceID = interfaceID;
                            item.set_serial_type(findInter.getCheckType());
                            if (findInter.getCheckType() == SerialType.BLUETOOTH_ADAPTER)
                            {
                                // The typed entry is built with the configured item for this port,
                                // copy is called with the raw entry, and the swap is queued until
                                // the loop ends.
                                BlueSerialInfo blueInfo = new BlueSerialInfo(item.m_comName, item_param);
                                blueInfo.copy(item);
                                addlist.Add(blueInfo);
                                rmlist.Add(item);
                            }
                            else if (findInter.getCheckType() == SerialType.SCAN_DEV)
                            {
                                ScanBarSerialInfo barInfo = new ScanBarSerialInfo(item.m_comName, item_param);
                                barInfo.copy(item);
                                addlist.Add(barInfo);
                                rmlist.Add(item);
                            }
                            else if (findInter.getCheckType() == SerialType.WATCH_TEST_DEV)
                            {
                                MyCDCSerialInfo cdcInfo = new MyCDCSerialInfo(item.m_comName, item_param);
                                cdcInfo.copy(item);
                                addlist.Add(cdcInfo);
                                rmlist.Add(item);
                            }
                        }
                    }
                    else
                    {
                        // Automatic mode sets each registered check interface on the entry in turn
                        // and sends its probe; the first interface whose probe succeeds decides
                        // the type.
                        foreach (var inter in allCheckInter)
                        {
                            item.SetCheckInter(inter);
                            // sendCheckMessage leaves the port open when the reply is accepted and
                            // closes it otherwise, so only a matched entry stays open.
                            if (item.sendCheckMessage())
                            {
                                item.interfaceID = inter.getInterfaceID();
                                item.set_serial_type(inter.getCheckType());
                                // The ID is installed only on a successful probe; the removal
                                // paths call uninstallInterfaceID with the entry's interfaceID to
                                // give it back.
                                inter.installInterfaceID();
                                if (inter.getCheckType() == SerialType.BLUETOOTH_ADAPTER)
                                {
                                    BlueSerialInfo blueInfo = new BlueSerialInfo(item.m_comName, DefaultParam);
                                    blueInfo.copy(item);
                                    addlist.Add(blueInfo);
                                    rmlist.Add(item);
                                    break;
                                }
                                else if (inter.getCheckType() == SerialType.SCAN_DEV)
                                {
                                    ScanBarSerialInfo barInfo = new ScanBarSerialInfo(item.m_comName, DefaultParam);
                                    barInfo.copy(item);
                                    addlist.Add(barInfo);
                                    rmlist.Add(item);
                                    break;
                                }
                                else if (inter.getCheckType() == SerialType.WATCH_TEST_DEV)
                                {
                                    MyCDCSerialInfo cdcInfo = new MyCDCSerialInfo(item.m_comName, DefaultParam);
                                    cdcInfo.copy(item);
                                    addlist.Add(cdcInfo);
                                    rmlist.Add(item);
                                    break;
                                }
                                else if (inter.getCheckType() == SerialType.CURRENT_TEST_DEV)
                                {
                                    BasicSerialInfo basicInfo = (BasicSerialInfo)item;
                                    // This typed entry is given the raw entry's SerialPort, which
                                    // the successful probe left open, instead of creating a new
                                    // port.
                                    MutiCheckSerialInfo mutiCheckInfo = new MutiCheckSerialInfo(item.m_comName, DefaultParam, basicInfo.get_SerialPort());
                                    mutiCheckInfo.copy(item);
                                    addlist.Add(mutiCheckInfo);
                                    rmlist.Add(item);
                                    break;
                                }
                                // A probe that succeeds with any other type stops the search
                                // without replacing the entry.
                                break;
                            }
                        }
                    }
                }
                // Swaps are applied after the loop so the index loop above never sees the list
                // change under it.
                foreach (var item in rmlist)
                {
                    ListOfSerialInfo.Remove(item);
                }
                foreach (var item in addlist)
                {
                    if (monitorInter != null)
                    {
                        // The monitor gets the new unit under its data-manager lock before the
                        // entry joins the list, and the signal-change notice uses the new entry's
                        // interface ID.
                        monitorInter.lockDataManager();
                        monitorInter.addTestUint(item);
                        monitorInter.unlockDataManager();
                    }
                    ListOfSerialInfo.Add(item);
                    if (monitorInter != null)
                    {
                        monitorInter.NotifySerialSignalChange(item.interfaceID);
                    }

                }
                rmlist.Clear();
                addlist.Clear();

                if (monitorInter != null)
                {
                    monitorInter.WakeUpUintUpdateAll();
                }
            }
        }

        /// <summary>
        /// Returns the entry's interface ID to the check interface for its type, if one is
        /// registered, and drops the entry; no lock is taken here.
        /// </summary>
        public void removeSerialInfo(SerialBase info)
        {
            var findInter = allCheckInter.Find(x => x.getCheckType() == info.serial_type);
            if (findInter != null)
            {
                findInter.uninstallInterfaceID(info.interfaceID);
            }
            ListOfSerialInfo.Remove(info);
        }
        /// <summary>
        /// Filters by type, then returns the first entry with the given interface ID; null when no
        /// entry of that type exists or none has that ID.
        /// </summary>
        public SerialBase GetSerialInfo(SerialType serial_type, int interfaceID)
        {
            var tempInfoList = ListOfSerialInfo.FindAll(x => x.serial_type == serial_type);
            if (tempInfoList.Count > 0)
            {
                return tempInfoList.Find(x => x.interfaceID == interfaceID);
            }
            return null;
        }
        private void refreshSerialInChange()
        {

        }
    }


    /// <summary>
    /// Raw entry for a tracked port. It owns a SerialPort configured from Param at each OpenDevice,
    /// and _syncRoot serializes every timed exchange on that port.
    /// </summary>
    public class BasicSerialInfo : SerialBase
    {
        /// <summary>
        /// Upper bound on the bytes collected in one exchange; also the size of the read buffers.
        /// </summary>
        private const int maxSerialLen = 256;
        public SerialPort m_serialPort;

        private object _syncRoot = new object();
        public BasicSerialInfo(string comName, serialParam_list_item param) : base(comName, param)
        {
            m_serialPort = new SerialPort();
        }
        public SerialPort get_SerialPort()
        {
            return m_serialPort;
        }
        /// <summary>
        /// Checks that the port can be opened by closing it if open, then opening and closing it
        /// again; the port is left closed whatever the result.
        /// </summary>
        public override bool testVaildPort()  
        {
            if (m_serialPort.IsOpen)
            {
                CloseDevice();
            }
            if (OpenDevice()) {
                CloseDevice();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the message, then reads until waitMaxCount bytes arrive or the check interface's
        /// handleBufferLow returns false. One deadline covers the write and every read, measured
        /// from a stopwatch started before the lock, so time spent waiting for the lock counts too.
        /// Example: timeout 1 s and a write taking 100 ms leave 900 ms for the first read. The
        /// buffer is returned only when the handler stopped the loop; a full buffer, a read timeout
        /// or any exception gives null.
        /// </summary>
        public override byte[] SendMessageByHandle(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            lock (_syncRoot)
            {
                int saveWriteTimeout = m_serialPort.WriteTimeout;
                int saveReadTimeout = m_serialPort.ReadTimeout;
                //设置timeout
                try
                {
                    // The remaining budget is clamped at 0, so an expired deadline gives a zero
                    // timeout rather than a negative value.
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);
                    //内部循环读取数据

                    int inWaitCount = waitMaxCount;
                    // The result is returned at its full waitMaxCount length; the valid length is
                    // bufferCount, which callers use to trim.
                    byte[] resultBuffer = new byte[waitMaxCount];
                    byte[] readBuffer = new byte[waitMaxCount];

                    bool isContinue = true;
                    int comBufferCount = 0;
                    while (inWaitCount > 0 & isContinue)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                        // Read returns as soon as any bytes are available, up to the space still
                        // left in the result.
                        int readCount = m_serialPort.Read(readBuffer, 0, inWaitCount);
                        Array.Copy(readBuffer, 0, resultBuffer, comBufferCount, readCount);
                        comBufferCount = comBufferCount + readCount;
                        inWaitCount = inWaitCount - readCount;
                        if (getICheckSerialTypeInterface() != null)
                        {
                            ICheckSerialTypeInterface itemCheck = getICheckSerialTypeInterface();
                            // bufferCount is added to, not set, so callers must pass 0; with no
                            // check interface set, it stays unchanged and the loop runs until full
                            // or timed out.
                            bufferCount = bufferCount + readCount;
                            isContinue = itemCheck.handleBufferLow(resultBuffer, bufferCount);
                        }
                    }

                    // Timeouts are restored here and again in finally; the finally block is what
                    // covers the exception path.
                    m_serialPort.ReadTimeout = saveReadTimeout;//解锁
                    m_serialPort.WriteTimeout = saveWriteTimeout;
                    if (!isContinue)
                    {
                        return resultBuffer;
                    }

                }
                catch (Exception ex)
                {
                    UtilsTools.ErrorLogs(ex.ToString());
                }
                finally
                {
                    m_serialPort.ReadTimeout = saveReadTimeout;//解锁
                    m_serialPort.WriteTimeout = saveWriteTimeout;
                }
                return null;
            }
        }

        //正常文本
        public bool handleBufferALine(byte[] buffer,int readCount)
        {
            
            if (readCount >= 2)
            {
                if (buffer[readCount - 1] == '\n' && buffer[readCount - 2] == '\r')
                {
                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Decodes the whole buffer, including its unfilled tail, and stops once the text contains
        /// DISCONNECT_OK anywhere.
        /// </summary>
        public bool handleBufferAok(byte[] buffer, int readCount)
        {
            string replyText = UtilsTools.byteToString(buffer);
            if (replyText.Contains(DISCONNECT_OK))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Read-only counterpart that collects bytes until a CR LF ending, with timeout given in
        /// whole seconds. It returns just the bytes received, or null on timeout, on an exception,
        /// or when 256 bytes arrive without a line end.
        /// </summary>
        public override byte[] serialReadALineAsync(int timeout)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            TimeSpan timeoutSpan = new TimeSpan(0, 0, timeout);
            int needWait = maxSerialLen;
            int comBufferCount = 0;
            lock (_syncRoot)
            {
                int saveWriteTimeout = m_serialPort.WriteTimeout;
                int saveReadTimeout = m_serialPort.ReadTimeout;
                try
                {
                    int inWaitCount = needWait;
                    byte[] resultBuffer = new byte[needWait];
                    byte[] readBuffer = new byte[needWait];

                    bool isContinue = true;
                    int resultOffset = 0;
                    while (inWaitCount > 0 & isContinue == true)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeoutSpan - stopwatch.Elapsed).TotalMilliseconds, 0);
                        int readCount = m_serialPort.Read(readBuffer, 0, inWaitCount);
                        Array.Copy(readBuffer, 0, resultBuffer, resultOffset, readCount);
                        resultOffset = resultOffset + readCount;
                        inWaitCount = inWaitCount - readCount;
                        comBufferCount = comBufferCount + readCount;
                        // Logs the whole 256-byte buffer after every chunk, not only the bytes
                        // received.
                        UtilsTools.PrintfByte("ReadNewLine Not Read:", resultBuffer);
                        isContinue = handleBufferALine(resultBuffer, comBufferCount);
                    }
                    m_serialPort.ReadTimeout = saveReadTimeout;
                    m_serialPort.WriteTimeout = saveWriteTimeout;
                    if (!isContinue)
                    {
                        return UtilsTools.getArrayPart(resultBuffer, 0, comBufferCount);
                    }

                }
                catch (Exception ex)
                {
                    UtilsTools.ErrorLogs(ex.ToString());
                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = saveReadTimeout;//解锁
                    m_serialPort.WriteTimeout = saveWriteTimeout;
                }
                return null;
            }
        }


        /// <summary>
        /// Opens the port, sends the current check interface's probe with a one-second budget, and
        /// lets the interface judge the reply. The port stays open only when the reply is accepted;
        /// it is closed on rejection or no reply. Without an interface or probe bytes, the port is
        /// never opened.
        /// </summary>
        public override bool sendCheckMessage()
        {
            isFindType = false;
            var serialInter = getICheckSerialTypeInterface();
            if (serialInter != null)
            {
                byte[] message = serialInter.buildCheckBuffer();
                if (message != null)
                {
                    if (OpenDevice() == false)
                    {
                        return false;
                    }
                    int comBufferCount = 0;
                    byte[] reply = SendMessageByHandle(message, new TimeSpan(0, 0, 1), maxSerialLen, ref comBufferCount);
                    if (reply != null)
                    {
                        bool ret = serialInter.handleTypeBuffer(reply, comBufferCount);
                        if (ret == false)
                        {
                            CloseDevice();
                        }
                        return ret;
                    }
                    CloseDevice();
                }
            }
            return false;

        }

        /// <summary>
        /// Same probe on a port the caller has already opened; this variant never opens or closes
        /// it.
        /// </summary>
        public override bool sendCheckMessageNotOpen()
        {
            isFindType = false;
            var serialInter = getICheckSerialTypeInterface();
            if (serialInter != null)
            {
                byte[] message = serialInter.buildCheckBuffer();
                if (message != null)
                {
                    int comBufferCount = 0;
                    byte[] reply = SendMessageByHandle(message, new TimeSpan(0, 0, 1), maxSerialLen, ref comBufferCount);
                    if (reply != null)
                    {
                        return serialInter.handleTypeBuffer(reply, comBufferCount);
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Write-only exchange under the same lock and deadline scheme; false when the write
        /// throws, including a write timeout.
        /// </summary>
        private bool SendRawMessage(byte[] message, TimeSpan timeout)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            lock (_syncRoot)
            {
                int saveWriteTimeout = m_serialPort.WriteTimeout;
                int saveReadTimeout = m_serialPort.ReadTimeout;
                //设置timeout
                try
                {
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);
                    m_serialPort.ReadTimeout = saveReadTimeout;//解锁
                    m_serialPort.WriteTimeout = saveWriteTimeout;
                }
                catch (Exception ex)
                {
                    UtilsTools.ErrorLogs(ex.ToString());
                    return false;
                }
                finally
                {
                    m_serialPort.ReadTimeout = saveReadTimeout;//解锁
                    m_serialPort.WriteTimeout = saveWriteTimeout;
                }
                return true;
            }
        }

        /// <summary>
        /// Marker text that handleBufferAok and sendCheckBlueConnectMessage look for in replies.
        /// </summary>
        private const string DISCONNECT_OK = "BLE DSIC";
        /// <summary>
        /// Like serialReadALineAsync, but the read stops when DISCONNECT_OK appears anywhere in the
        /// received text rather than at a line end; timeout is in seconds.
        /// </summary>
        public byte[] serialReadAOKAsync(int timeout)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            TimeSpan timeoutSpan = new TimeSpan(0, 0, timeout);
            int needWait = maxSerialLen;
            int comBufferCount = 0;
            lock (_syncRoot)
            {
                int saveWriteTimeout = m_serialPort.WriteTimeout;
                int saveReadTimeout = m_serialPort.ReadTimeout;
                try
                {
                    int inWaitCount = needWait;
                    byte[] resultBuffer = new byte[needWait];
                    byte[] readBuffer = new byte[needWait];

                    bool isContinue = true;
                    int resultOffset = 0;
                    while (inWaitCount > 0 & isContinue == true)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeoutSpan - stopwatch.Elapsed).TotalMilliseconds, 0);
                        int readCount = m_serialPort.Read(readBuffer, 0, inWaitCount);
                        Array.Copy(readBuffer, 0, resultBuffer, resultOffset, readCount);
                        resultOffset = resultOffset + readCount;
                        inWaitCount = inWaitCount - readCount;
                        comBufferCount = comBufferCount + readCount;
                        UtilsTools.PrintfByte("ReadNewLine Not Read:", resultBuffer);
                        isContinue = handleBufferAok(resultBuffer, comBufferCount);
                    }
                    m_serialPort.ReadTimeout = saveReadTimeout;
                    m_serialPort.WriteTimeout = saveWriteTimeout;
                    if (!isContinue)
                    {
                        return UtilsTools.getArrayPart(resultBuffer, 0, comBufferCount);
                    }

                }
                catch (Exception ex)
                {
                    UtilsTools.ErrorLogs(ex.ToString());
                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = saveReadTimeout;//解锁
                    m_serialPort.WriteTimeout = saveWriteTimeout;
                }
                return null;
            }
        }



        /// <summary>
        /// Opens the port, writes a fixed six-byte command, reads one line within three seconds and
        /// closes the port. It returns true only if that line contains DISCONNECT_OK.
        /// </summary>
        public bool sendCheckBlueConnectMessage()
        {
            isFindType = false;
            if (OpenDevice() == false)
            {
                return false;
            }
            byte[] blueCmd = new byte[6]
            {
                    0xFE,
                    0xEA,
                    0x20,
                    0x06,
                    0x51,
                    0x01,
            };
            SendRawMessage(blueCmd, new TimeSpan(0, 0, 1));
            byte[] reply = serialReadALineAsync(3);
            CloseDevice();
            if (reply != null)
            {
                return (UtilsTools.byteToString(reply).Contains(DISCONNECT_OK));
            }
            return false;
        }


        /// <summary>
        /// Acts only after a successful OpenDevice has set isInit; errors from Close or Dispose are
        /// logged with the port name and not rethrown.
        /// </summary>
        public override void CloseDevice()
        {
            if (isInit == true)
            {
                try
                {
                    m_serialPort.Close();
                    m_serialPort.Dispose();
                }
                catch (Exception ex)
                {
                    UtilsTools.ErrorLogs("关闭串口" + m_comName + "时报错");
                }
            }
        }

        /// <summary>
        /// DataReceived handler, run on a SerialPort worker thread. Once isFindType is set it
        /// consumes only whole 64-byte frames and passes each one to HandleProtocol. Example: 150
        /// waiting bytes give two frames, and 22 bytes stay buffered for a later event. Before that
        /// it sleeps one second and leaves the data unread.
        /// </summary>
        private void SysReceiveData(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (isFindType == true)
                {
                    SerialPort sp = (SerialPort)sender;
                    byte[] message = new byte[64];
                    while (sp.BytesToRead >= 64)
                    {
                        sp.Read(message, 0, 64);
                        var interFace = getICheckSerialTypeInterface();
                        if (interFace != null)
                        {
                            interFace.HandleProtocol(interFace, message, 64);
                        }
                    }
                }
                else
                {
                    Thread.Sleep(1000);
                    return;
                }

            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("Exception:" + ex);
            }
        }

        /// <summary>
        /// Applies the settings from Param on every call, with a 64 KiB read buffer set before
        /// Open, and records success in isInit. Any failure, such as the port being in use, is
        /// logged and gives false.
        /// </summary>
        public override bool OpenDevice()
        {
            try
            {
                m_serialPort.ReadBufferSize = 1024 * 64;
                m_serialPort.PortName = m_comName;
                m_serialPort.BaudRate = Param.baudrate;
                m_serialPort.DataBits = Param.DataBits;
                m_serialPort.StopBits = Param.getStopBit();
                m_serialPort.Parity = Param.getParity();
                m_serialPort.Open();
                isInit = true;
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("this have same exception" + ex.ToString());
                isInit = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes directly without the lock and without changing timeouts; any exception gives
        /// false.
        /// </summary>
        public override bool serialWrite(byte[] buffer, int offset, int count)
        {
            try
            {
                UtilsTools.PRINTF_HEX("Serial Sending:", buffer);
                m_serialPort.Write(buffer, offset, count);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Each call adds another subscription, so a second call makes SysReceiveData run twice per
        /// event.
        /// </summary>
        public override void serialRecvOn()
        {
            m_serialPort.DataReceived += new SerialDataReceivedEventHandler(SysReceiveData);
        }

        public override void serialRecvOFF()
        {
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method.
            m_serialPort.DataReceived -= new SerialDataReceivedEventHandler(SysReceiveData);
        }

        public override byte[] SendDirectCmdWaitReturn(byte[] buffer, int count, int timeout, HandlePrivateHandle handle)
        {
            // Uses the same lock and 256-byte cap as the other exchanges, so it cannot overlap
            // with SendMessageByHandle on this port.
            return exchangeWithHandle(m_serialPort, _syncRoot, buffer, timeout, maxSerialLen, handle);
        }

        /// <summary>
        /// Sends and waits up to 5 s for a reply that the check interface accepts.
        /// </summary>
        public override byte[] serialWriteAsync(byte[] buffer, int offset, int count)
        {
            int recvBufferLen = 0;
            // recvBufferLen starts at 0 because SendMessageByHandle adds to it; the reply is
            // trimmed to that count.
            byte[] result = SendMessageByHandle(buffer, new TimeSpan(0, 0, 5), maxSerialLen, ref recvBufferLen);
            return result == null ? null : UtilsTools.getArrayPart(result, 0, recvBufferLen);
        }

        public override byte[] serialWriteAsyncNewLine(byte[] buffer, int offset, int count, int timeout)
        {
            // Same lock and 256-byte cap, with lineNotEnded deciding when the reply is complete.
            return exchangeWithHandle(m_serialPort, _syncRoot, buffer, timeout, maxSerialLen, lineNotEnded);
        }

        public override byte[] serialWriteAsyncNewLineWaitConnect(byte[] buffer, int offset, int count, int timeout)
        {
            // Same exchange, with connectNotSeen deciding when the reply is complete.
            return exchangeWithHandle(m_serialPort, _syncRoot, buffer, timeout, maxSerialLen, connectNotSeen);
        }
    }

}
