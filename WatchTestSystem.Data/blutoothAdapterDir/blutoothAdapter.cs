/*
 * Drives a serial-attached Bluetooth module with text AT commands so the station can connect to
 * and disconnect from a watch by MAC address. Every exchange goes through the baseDev wrappers,
 * which return null when no port is bound. Success is judged by searching the reply text for
 * markers such as OK, OK+CONN and OK+Get:1. A connection follows a fixed order: drop any existing
 * link, replay the configured command list, send AT+CON with the MAC, then confirm with AT+STATE?.
 */
using System;
using System.Threading;
using WatchTestSystem.Utils;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Data.baseDir;
using WatchTestSystem.Data.blutoothAdapterDir;
using WatchTestSystem.Data.myCDCSerialInterDir;
using WatchTestSystem.Utils.param.JSON;

namespace WatchTestSystem.Data.blutoothAdapterDir
{
    public class blutoothAdapter : baseDev
    {
        IBlueModuleUpdate updateInterface;

        const string OK = "OK";
        const string OKCONNECT = "OK+CONN";
        const string GOINGCONNECT = "Connecting";
        const string CONNECT_OK = "BLE CONN";
        const string CONNECT_READY = "OK+INIT";
        const string DISCONNECT_OK = "OK+LOST";
        const string CONFIG_UUID = "AT+UUID=FEEA,FEE3,FEE2\r\n";
        const string RESET_BLUE = "AT+RESET";
        const string SEACHE_BLUE4_0 = "AT+SCAN?";
        const string SEACH_END = "Devices Found";
        const string SERVER_UUID = "AT+SERVFEEA";
        const string RX_UUID = "AT+CHRXFEE3";
        const string TX_UUID = "AT+CHTXFEE2";
        const string DIS_SHCH0 = "AT+SHCH0";
        const string SIGNALSET = "AT+FRSSI-80";
        const string RESETCMD = "AT+RESET";

        /// <summary>
        /// Type, ID, listener and protocol handler are stored before installInterface runs, because
        /// that call fires a callback immediately and attaches whatever handler is set at that
        /// moment.
        /// </summary>
        public blutoothAdapter(WatchTestSystem.Utils.genum.SerialType type, int interfaceID, mySerialProtHandle cdcHandle, IBlueModuleUpdate updateInterface)
        {
            this.type = type;
            this.interfaceID = interfaceID;
            this.updateInterface = updateInterface;
            SetInterfaceProtocol(cdcHandle);
            serialOnlineInvoke = new Action(SerialOnline);
            serialOfflineInvoke = new Action(SerialOffline);
            installInterface();
        }

        public void SerialOnline()
        {
            if (updateInterface != null)
            {
                updateInterface.IBlueOnlineNotify();
            }
        }

        /// <summary>
        /// True when the reply arrives within timeout 2 and its text contains OK anywhere, so
        /// replies such as OK+CONN or OK+Get:0 also count. No reply or an unbound port gives false.
        /// It pauses 20 ms before every send.
        /// </summary>
        bool SendCmdWaitOK(string cmd)
        {
            byte[] cmdContent;
            cmdContent = UtilsTools.stringToByte(cmd);
            Thread.Sleep(20);
            byte[] respContent = WriteBufferAsyncNewLine(cmdContent, 0, cmdContent.Length, 2);
            if (respContent != null && UtilsTools.byteToString(respContent).Contains(OK))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The handle decides how the reply is examined. The method waits a further 50 ms after the
        /// exchange before returning the reply, even a null one.
        /// </summary>
        public byte[] sendDirectMsgWaitReturn(byte[] cmd, int count, int timeout, SerialBase.HandlePrivateHandle handle)
        {
            byte[] respContent = SendDirectCmdWaitReturn(cmd, count, timeout, handle);
            Thread.Sleep(50);
            return respContent;
        }

        /// <summary>
        /// Only reads a line, with timeout 20, and sends nothing, so it can see only lines the
        /// module emits after an earlier command.
        /// </summary>
        bool WaitString(string cmd)
        {
            byte[] contentByte;
            contentByte = ReadALineAsync(20);
            if (contentByte != null && UtilsTools.byteToString(contentByte).Contains(cmd))
            {
                return true;
            }
            return false;
        }

        bool _ifPrepare = false;
        public bool IfPrepare
        {
            get
            {
                return _ifPrepare;
            }
            set
            {
                _ifPrepare = value;
            }
        }

        /// <summary>
        /// IfPrepare ends true only when the UUID command is answered and the ready line arrives.
        /// </summary>
        void prepareBlue()
        {
            if (!SendCmdWaitOK(CONFIG_UUID))
            {
                IfPrepare = false;
                return;
            }
            if (!WaitString(CONNECT_READY))
            {
                IfPrepare = false;
                return;
            }
            IfPrepare = true;
        }

        /// <summary>
        /// Must be non-null before a reply longer than nine bytes reaches HandleScanResultHandle,
        /// because string.Contains throws on a null argument.
        /// </summary>
        public string LocalMacAddr
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false only when the reply is longer than nine bytes and its text contains
        /// LocalMacAddr; every other reply returns true.
        /// </summary>
        bool HandleScanResultHandle(byte[] cmd, byte[] returnValue, int length)
        {
            if (length > 9)
            {
                if (UtilsTools.byteToString(returnValue).Contains(LocalMacAddr))
                {
                    return false;
                }
                return true;
            }

            return true;
        }

        /// <summary>
        /// Unlike resetBlue, it does not wait for the ready line after the OK.
        /// </summary>
        public bool resetNewBlue()
        {
            if (!SendCmdWaitOK(RESETCMD))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends BlueConfig.itemList in list order, needing OK for each item and sleeping the
        /// item's delay after a success when that delay is positive. The first failure is logged
        /// and returns false, so later items are not sent. An empty list returns true at once.
        /// </summary>
        bool initUUID(int uintIndex)
        {
            foreach (var itemSub in ParamManager.GetInstance().BlueConfig.itemList)
            {
                if (!SendCmdWaitOK(itemSub.cmd))
                {
                    UtilsTools.BlueLogs(uintIndex, itemSub.cmd + " send fail");
                    return false;
                }
                UtilsTools.BlueLogs(uintIndex, itemSub.cmd + " send success");
                if (itemSub.delay > 0)
                {
                    Thread.Sleep(itemSub.delay);
                }
            }
            UtilsTools.BlueLogs(uintIndex, "initUUID success");
            return true;
        }

        /// <summary>
        /// Set by connectToSwitch before connecting, so it holds the target even when the connect
        /// fails.
        /// </summary>
        public string connectMac { get; set; }

        /// <summary>
        /// Returns true at once when AT+STATE? reports OK+Get:1. Otherwise it tries one reconnect,
        /// which must get a Connecting reply. Within timeout 20 it must then read a line holding
        /// both OK+CONN and macCode, followed by a second state check reporting OK+Get:1. Any
        /// missing or different reply ends in false.
        /// </summary>
        public bool connectCheckInWork(int uintIndex, string macCode)
        {
            //检测是否还连接
            byte[] cmdContent;
            byte[] respContent;
            string tmpResult;
            cmdContent = UtilsTools.stringToByte("AT+STATE?");
            respContent = WriteBufferAsyncNewLine(cmdContent, 0, cmdContent.Length, 5);
            tmpResult = UtilsTools.byteToString(respContent);
            if (tmpResult != null && tmpResult.Contains("OK+Get:1"))
            {
                return true;
            }
            UtilsTools.BlueLogs(uintIndex, "blue not connect when Testing: " + tmpResult);
            //蓝牙没连接，尝试连接下
            cmdContent = UtilsTools.stringToByte("AT+CON" + macCode);
            respContent = WriteBufferAsyncNewLine(cmdContent, 0, cmdContent.Length, 5);
            if (respContent != null)
            {
                tmpResult = UtilsTools.byteToString(respContent);
                if (tmpResult.Contains(GOINGCONNECT))
                {
                    UtilsTools.BlueLogs(uintIndex, "recv Connecting");
                    respContent = ReadALineAsync(20);
                    if (respContent != null)
                    {
                        tmpResult = UtilsTools.byteToString(respContent);
                        if (tmpResult.Contains(OKCONNECT) && tmpResult.Contains(macCode))
                        {
                            cmdContent = UtilsTools.stringToByte("AT+STATE?");
                            respContent = WriteBufferAsyncNewLine(cmdContent, 0, cmdContent.Length, 2);
                            tmpResult = UtilsTools.byteToString(respContent);
                            if (tmpResult != null && tmpResult.Contains("OK+Get:1"))
                            {
                                UtilsTools.BlueLogs(uintIndex, "blue connect ok when Testing");
                                return true;
                            }
                        }
                    }
                }
            }
            UtilsTools.BlueLogs(uintIndex, "blue connect Fail when Testing");
            return false;
        }

        /// <summary>
        /// A null macCode returns false before anything is sent. The old link is dropped first and
        /// that result is ignored; if the command list fails, no connect is attempted.
        /// </summary>
        public bool connectToSwitch(int uintIndex, string macCode)
        {
            if (macCode == null)
            {
                return false;
            }
            disconnectWatchNotWait(uintIndex);
            connectMac = macCode;
            if (!initUUID(uintIndex))
            {
                return false;
            }

            byte[] cmdContent;
            byte[] respContent;
            cmdContent = UtilsTools.stringToByte("AT+CON" + macCode);
            // The reply must contain both OK+CONN and this MAC, so an acknowledgement for another
            // device does not count; after that, the state check must still report OK+Get:1.
            respContent = WriteBufferAsyncNewLineWaitConnect(cmdContent, 0, cmdContent.Length, ParamManager.GetInstance().ConnectDelayTime);
            if (respContent != null)
            {
                string tmpResult = UtilsTools.byteToString(respContent);
                if (tmpResult.Contains(OKCONNECT) && tmpResult.Contains(macCode))
                {
                    cmdContent = UtilsTools.stringToByte("AT+STATE?");
                    respContent = WriteBufferAsyncNewLine(cmdContent, 0, cmdContent.Length, ParamManager.GetInstance().BlueResendTime);
                    string tResult = UtilsTools.byteToString(respContent);
                    if (tResult != null && tResult.Contains("OK+Get:1"))
                    {
                        UtilsTools.BlueLogs(uintIndex, macCode + " connect success");
                        return true;
                    }
                }
                else
                {
                    UtilsTools.InfoLogs("Recv Connect Reponse：" + tmpResult);
                }
            }
            // Both lines are logged on every failure path after the connect attempt, including
            // when a reply arrived but did not match.
            UtilsTools.BlueLogs(uintIndex, "Connect to " + macCode + " have Nothing reponse");
            UtilsTools.BlueLogs(uintIndex, macCode + " connect Fail");
            return false;
        }

        /// <summary>
        /// OK+LOST is seven characters, hence the length floor. The handler returns false only when
        /// at least seven bytes contain it; shorter or other replies return true.
        /// </summary>
        bool HandleDisResultHandle(byte[] cmd, byte[] returnValue, int length)
        {
            //判断断开反映是否正确
            if (length >= 7)
            {
                if (UtilsTools.byteToString(returnValue).Contains(DISCONNECT_OK))
                {
                    return false;
                }
                return true;
            }

            return true;
        }

        public bool disconnectWatch()
        {
            return true;
        }

        /// <summary>
        /// Returns false only when AT+DISCON gets no reply, or when the final write fails. A null
        /// state reply skips the early return and goes on to AT+DISCON.
        /// </summary>
        public bool disconnectWatchNotWait(int uintIndex)
        {
            //发断开连接之前先中断所有发送指令
            byte[] CMD = UtilsTools.stringToByte("AT+CRLF1");
            byte[] temp = WriteBufferAsyncNewLine(CMD, 0, CMD.Length, 2);
            if (UtilsTools.byteToString(temp) == null)
            {
                UtilsTools.BlueLogs(uintIndex, "AT+CRLF1 Send Error");
                return true; //暂时不重置 可以被连接可以接收断开指令
            }

            //发断开连接前检查是否连接
            CMD = UtilsTools.stringToByte("AT+STATE?");
            temp = WriteBufferAsyncNewLine(CMD, 0, CMD.Length, 2);
            if (temp != null && UtilsTools.byteToString(temp).Contains("OK+Get:0"))
            {
                UtilsTools.BlueLogs(uintIndex, "NotConnect");
                return true;
            }
            CMD = UtilsTools.stringToByte("AT+DISCON");
            if(sendDirectMsgWaitReturn(CMD, CMD.Length, 5, HandleDisResultHandle) == null)
            {
                UtilsTools.BlueLogs(uintIndex, "disconnect error");
                return false;
            }
            UtilsTools.BlueLogs(uintIndex, "disconnect OK");

            //断开笔记本蓝牙连接
            CMD = new byte[] { 0xFE, 0xEA, 0x20, 6, 0x51, 1 };
            // This frame is written without waiting for any response.
            return WriteBuffer(CMD, 0, CMD.Length);
        }

        /// <summary>
        /// Needs a reply containing OK and then a separate line containing OK+INIT, each within
        /// timeout 20; if either is missing, the result is false.
        /// </summary>
        public bool resetBlue()
        {
            byte[] CMD = UtilsTools.stringToByte("AT+Z=1\r\n");
            byte[] temp = WriteBufferAsyncNewLine(CMD, 0, CMD.Length, 20);
            if (temp != null && UtilsTools.byteToString(temp).Contains(OK))
            {
                byte[] contentByte;
                contentByte = ReadALineAsync(20);
                if (contentByte != null && UtilsTools.byteToString(contentByte).Contains(CONNECT_READY))
                {
                    return true;
                }
            }
            return false;
        }

        public void SerialOffline()
        {
            if (updateInterface != null)
            {
                updateInterface.IBlueOfflineNotify();
            }
        }

        /// <summary>
        /// When no reply arrives within timeout 10, nothing is logged.
        /// </summary>
        public void sendGetVersion()
        {
            byte[] CMD = UtilsTools.stringToByte("AT+VER?\r\n");
            byte[] temp = WriteBufferAsyncNewLine(CMD, 0, CMD.Length, 10);
            if (temp != null)
            {
                string ver = UtilsTools.byteToString(temp);
                UtilsTools.InfoLogs("Version:" + ver);
            }
        }
    };
}
