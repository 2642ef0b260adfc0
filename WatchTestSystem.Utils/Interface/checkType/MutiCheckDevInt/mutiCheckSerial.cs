/*
 * Identifies a serial port as the current test device. buildCheckBuffer supplies a fixed hex
 * frame, and handleBufferLow returns false once 64 bytes have been read or the text EMK850
 * appears. handleTypeBuffer then scans the reply in 64-byte frames for one that starts FE EA and
 * carries that marker. The interface ID is a single counter rather than a slot pool: it starts at
 * 0, installInterfaceID raises it by one, and nothing lowers it.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Linq;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Utils.genum;
using System.Windows.Threading;
using static WatchTestSystem.Utils.utils.UtilsTools;
using WatchTestSystem.Utils.param;
using System.Threading;
using WatchTestSystem.Utils.Interface.checkType.myCDCSerialInt;

namespace WatchTestSystem.Utils.Interface.checkType.MutiCheckDevInt
{
    public class mutiCheckSerial : ICheckSerialTypeInterface
    {
        public const int CMD_CMD_INDEX = 0x04;
        public const int CMD_CMD_LEN = 0x06;
        public const int CMD_CMD_LEN_INDEX = 0x03;

        private int getBufferCount
        {
            set; get;
        }

        private int interfaceID
        {
            set;
            get;
        }

        private string ver
        {
            set; get;
        }

        private ArrayList arrayModuleID = new ArrayList();

        public mutiCheckSerial()
        {
            interfaceID = 0;
        }

        /// <summary>
        /// Reports the counter without claiming anything, so e.g. after two installInterfaceID
        /// calls every caller gets 2, and uninstallInterfaceID leaves it unchanged.
        /// </summary>
        public int getInterfaceID()
        {
            return interfaceID;
        }
        public void interfaceIDInc()
        {
            // do nothing
        }
        /// <summary>
        /// Dispatches a parsed frame on cmd. A version reply stores in ver the text built from
        /// getArrayPart(payload, 6, len − 6) and gives true. A real-time data frame is only logged
        /// and gives true. Any other command gives false.
        /// </summary>
        private bool HandleProtocol(Protocol_recv prot)
        {
            switch(prot.cmd)
            {
                case Protocol_recv.CMD_RES_VERSION:
                    {
                        ver = byteToString(getArrayPart(prot.payload, 6, prot.len - 6));
                        InfoLogs("version=" + ver);
                        return true;
                    }
                case Protocol_recv.CMD_RES_REALVALUE:
                    {
                        InfoLogs("实时数据上传");
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Accepts the first 64-byte frame that starts with FE EA and carries the EMK850 marker, and
        /// then blocks the calling thread for 500 ms before returning.
        /// </summary>
        public bool handleTypeBuffer(byte[] buffer, int bufferCount)
        {
            //处理数据
            int count = bufferCount / 64;
            // Only whole 64-byte frames are examined; e.g. bufferCount 130 gives 2 frames and the
            // last 2 bytes are skipped.
            for (int i = 0; i < count; i++)
            {
                Protocol_recv prot = new Protocol_recv();
                // Each frame goes into a fresh Protocol_recv, whose 64-byte payload is exactly one
                // frame long.
                Array.Copy(buffer, i * 64, prot.payload, 0, 64);
                if(prot.payload[0]== 0xFE&&prot.payload[1]== 0xEA&&byteToString(prot.payload).Contains("EMK850"))
                {
                    InfoLogs("find vaild Device");
                    Thread.Sleep(500);
                    return true;
                }
                
            }
            return false;
        }
        /// <summary>
        /// Resets getBufferCount before each check frame is handed out; the frame is the same hex
        /// string myCDCSerial sends.
        /// </summary>
        public byte[] buildCheckBuffer()
        {
            getBufferCount = 0;
            return ConvertHexStringToBytes("FEEA2106000100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
        }
        public bool handleBufferLow(byte[] buffer, int readCount)
        {

            // The text test covers the whole array, not just readCount bytes. E.g. readCount 40
            // with no EMK850 gives true, while readCount 64 gives false whatever the content.
            string str = byteToString(buffer);
            if (readCount >= 64 || str.Contains("EMK850"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public SerialType getCheckType()
        {
            return SerialType.CURRENT_TEST_DEV;
        }
        /// <summary>
        /// Each call raises the shared counter; the constructor's 0 is what getInterfaceID returns
        /// before any install.
        /// </summary>
        public void installInterfaceID()
        {
            interfaceID++;
        }
        public void uninstallInterfaceID(int interfaceID)
        {
            // do nothing
        }
        public void HandleProtocol(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count)
        {
        }
    }
}
