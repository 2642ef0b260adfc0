/*
 * Defines command words and frame layouts for a board that talks in fixed 64-byte frames, plus the
 * check that identifies a serial port as the watch test device. ProtocolOld has a four-byte header
 * and a 60-byte payload into which SetPayload serializes the packed parameter classes below.
 * Protocol_recv instead keeps a whole raw 64-byte frame in payload, and its cmd and len are filled
 * in by hand from that frame. myCDCSerial sends a fixed hex frame and waits until 64 bytes or the
 * text WATCHTEST arrive. It then splits the reply into frames and accepts the first version reply.
 */
using System;
using System.IO.Ports;
using System.Linq;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Utils.genum;
using System.Windows.Threading;
using static WatchTestSystem.Utils.utils.UtilsTools;
using System.Runtime.InteropServices;
using WatchTestSystem.Utils.param;

namespace WatchTestSystem.Utils.Interface.checkType.myCDCSerialInt
{
    /// <summary>
    /// Command words, with their decimal values in the trailing comments; row and col are board
    /// limits rather than commands.
    /// </summary>
    public class cmdDef
    {
        public const int CMD_RES_VERSION = 0x11;        //17
        public const int CMD_REQ_VERSION = 0x10;        //16
        public const int CMD_SEND_SETTING_TO_MCU = 0x12;//18
        public const int CMD_SEND_START = 0x13;         //19
        public const int CMD_SEND_STOP = 0x14;          //20
        public const int CMD_SEND_UINTINFO = 0x15;      //21
        public const int CMD_SEND_UINTINFO_RESULT = 0x16;//22
        public const int CMD_CHECK_END = 0x17;        //23
        public const int CMD_UNRECV_SETTING_END = 0x18;  //24

        public const int CMD_ADD_BLUETOOTH_RESULT = 0x19;//25

        public const int CMD_SEND_SETTING_TO_MCU2 = 0x1A;//26
        public const int CMD_SEND_BLUE_ONLINE = 0x1B;    //27
        public const int CMD_SEND_BLUE_OFFLINE = 0x1C;   //28
        public const int CMD_SEND_BLUE_OFFLINE_NOTICE = 0x1D; //29

        public const int CMD_SEND_FORCE_START = 0x1E;    //30

        public const int CMD_SEND_WAIT_BLUE_RESULT = 0x1F;//31
        public const int CMD_SEND_NONE_BLUE = 0x20;//32

        public const int CMD_REQ_POWERON = 0x14;
        public const int row = 3;// 板子最大工位
        public const int col = 5;// 板子最大通道

        public const int CMD_PROGRAM_START_PACKAGE = 0x45;       //69
        public const int CMD_PROGRAM_PROCESS_PACKAGE = 0x46;       //70
        public const int CMD_PROGRAM_ENTER_PROCESS_MODE = 0x4A;		//74
        public const int CMD_PROGRAM_WAIT_RESET = 0x4C;		//76
        public const int CMD_PROGRAM_SEND_FLOATPARAM = 0x4E;		//78
        public const int CMD_PROGRAM_SEND_FLOATPARAM2 = 0x4F;		//79
        public const int CMD_PROGRAM_SEND_outprotection = 0x5E;		//94
        public const int CMD_PROGRAM_SEND_ALARMPARAM = 0x66;		//102
        public const int CMD_PROGRAM_SEND_ALARMPARAM2 = 0x67;		//103

        public const int CMD_SEND_SECURITY_CONFIG = 0x72;		//114

    };
    //数据frame接收命令格式
    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    /// <summary>
    /// 通讯帧的协议数据
    /// </summary>  
    public class ProtocolOld
    {
        /// <summary>
        /// Starts every frame with magic 0x33 and a zeroed header; the payload array is already
        /// zero-filled by its initializer.
        /// </summary>
        public ProtocolOld()
        {
            this.magic = 0x33;
            this.len = 0;
            this.cmd = 0x00;
            this.zero = 0x00;
        }
        /// <summary>
        /// Under Pack = 1 the header fields magic, cmd, len and zero take one byte each, so the
        /// 60-byte payload brings a frame to exactly 64.
        /// </summary>
        public const int PROTO_SIZE = 64;// 协议整个frame固定长度为64
        public const Byte CMD_PROGRAM_REPONSE = 0x48;
        public const Byte CMD_PROGRAM_RESULT_REPONSE = 0x49;   //73
        public const Byte CMD_PROGRAM_ENTER_PROCESS_MODE_REPONSE = 0x4B;   //75
        public const Byte CMD_PROGRAM_WAIT_RESET_RESPONSE = 0x4D;   //77


        public byte magic;     //(协议标志, 0x33) 
        public byte cmd;      // 命令字
        public byte len;       //长度（协议有效数据段的长度
        public byte zero;      //保留字段0
        /// <summary>
        /// SizeConst must stay equal to the payload length, PROTO_SIZE - 4, to keep the marshalled
        /// frame at 64 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
        public byte[] payload = new byte[PROTO_SIZE - 4];//协议有效数据段

        /// <summary>
        /// Serializes obj with StructToBytes, records the byte count in len and copies that many
        /// bytes in; the result must fit in 60 bytes, or Array.Copy throws.
        /// </summary>
        public void SetPayload(object obj)
        {
            byte[] data = utils.UtilsTools.StructToBytes(obj);
            len = (byte)(data.Length);
            Array.Copy(data, payload, len);
        }
    }

    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    /// <summary>
    /// 通讯帧的协议数据
    /// </summary>  
    public class Protocol_recv
    {
        /// <summary>
        /// Unlike ProtocolOld, payload here is the whole 64-byte frame with its header, and magic
        /// is not set in this class.
        /// </summary>
        public const int PROTO_SIZE = 64;// 协议整个frame固定长度为64
        /// <summary>
        /// The request and reply version codes are both 1, typed UInt16 and byte; cmd is UInt16, so
        /// it compares correctly with either.
        /// </summary>
        public const UInt16 CMD_REQ_VERSION = 0x0001;   //1
        public const Byte CMD_RES_VERSION = 0x01;   //1
        public const Byte CMD_RES_REALVALUE = 0x16;   //22
        public byte magic;     //(协议标志, 0xFE,0xEA ) 
        public UInt16 cmd;      // 命令字
        public byte len;       //长度（协议有效数据段的长度
        public byte zero;      //保留字段0
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = PROTO_SIZE)]
        public byte[] payload = new byte[PROTO_SIZE];//协议有效数据段
        public Protocol_recv()
        {

        }
        /// <summary>
        /// Copies from index 0, so serialized data fills the space where a received frame's header
        /// would sit, up to 64 bytes.
        /// </summary>
        public void SetPayload(object obj)
        {
            byte[] data = utils.UtilsTools.StructToBytes(obj);
            len = (byte)(data.Length);
            Array.Copy(data, payload, len);
        }
    }

    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    class PLPowerOn
    {
        /// <summary>
        /// Packs to 6 bytes: a UInt16 followed directly by a float, with no padding under Pack = 1.
        /// </summary>
        public UInt16 da;
        public float da_value;
    };

    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    class FactoryVoltConfig
    {
       /// <summary>
       /// Packs to 2 bytes.
       /// </summary>
       public UInt16 volt;
    };

    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    struct Sample
    {
        /// <summary>
        /// Packs to 4 bytes; as a struct, its elements sit inline inside PLData's array.
        /// </summary>
        public UInt16 voltage;
        public UInt16 current;
    };

    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    class SampleCurrent
    {
        /// <summary>
        /// Packs to 4 bytes.
        /// </summary>
        public Int32 current;
    };


    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    class PLData
    {
        public UInt32 sequence;
        /// <summary>
        /// SizeConst 14 must match the array length: 4 bytes of sequence plus 14 samples of 4 bytes
        /// give 60, exactly the ProtocolOld payload.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public Sample[] samples = new Sample[14];
    };
    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    class PLStart
    {
        /// <summary>
        /// Packs to 4 bytes, two UInt16 thresholds.
        /// </summary>
        public UInt16 threshold;
        public UInt16 threshold2;
    };

    [Serializable]//可串行
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // C#结构体自动排列
    class PLConfig
    {
        /// <summary>
        /// Six doubles pack to 48 bytes, which fits either payload.
        /// </summary>
        public double o1;
        public double p1;
        public double o2;
        public double p2;
        public double o3;
        public double p3;
    };

    public class myCDCSerial : ICheckSerialTypeInterface
    {
        /// <summary>
        /// The same offsets that handleTypeBuffer uses as literals: cmd read from byte 4, len from
        /// byte 3, and 6 equals the offset where HandleProtocol starts the version text.
        /// </summary>
        public const int CMD_CMD_INDEX = 0x04;
        public const int CMD_CMD_LEN = 0x06;
        public const int CMD_CMD_LEN_INDEX = 0x03;

        private int getBufferCount
        {
            set;get;
        }

        private int interfaceID
        {
            set;
            get;
        }

        private string ver
        {
            set;get;
        }
      
        public myCDCSerial()
        {
            interfaceID = 0;
        }
       
        /// <summary>
        /// interfaceID is set only in the constructor and installInterfaceID does nothing, so every
        /// port of this type gets 0.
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
        /// Only a version reply is handled. Its text, built from getArrayPart(payload, 6, len − 6),
        /// is stored in ver and the method gives true; any other cmd gives false.
        /// </summary>
        private bool HandleProtocol(Protocol_recv prot)
        {
            if (prot.cmd == Protocol_recv.CMD_RES_VERSION)
            {
                ver = byteToString(getArrayPart(prot.payload, 6, prot.len - 6));
                InfoLogs("version="+ver);
                return true;
            }
            return false;
        }

        public bool handleTypeBuffer(byte[] buffer, int bufferCount)
        {
            //处理数据
            int count = bufferCount / 64;
            // Only whole 64-byte frames are examined; e.g. bufferCount 100 checks one frame and
            // ignores the last 36 bytes.
            for (int i = 0; i < count; i++)
            {
                Protocol_recv prot = new Protocol_recv();
                Array.Copy(buffer, i * 64, prot.payload, 0, 64);
                // A frame is parsed only when its first byte is 0xFE. The first frame that
                // HandleProtocol accepts ends the scan with true, and later frames are not looked
                // at.
                if (prot.payload[0] == 0xFE)
                {
                    prot.cmd = bytesToShort(prot.payload, 4);
                    prot.len = prot.payload[3];
                    if(HandleProtocol(prot))
                        return true;
                }
            }
            return false;
        }
        public byte[] buildCheckBuffer()
        {
            getBufferCount = 0;
            return ConvertHexStringToBytes("FEEA2106000100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
        }
        public bool handleBufferLow(byte[] buffer,int readCount)
        {

            // The text test covers the whole array, not only readCount bytes, and reading 64
            // bytes, one full frame, also ends the wait.
            string str = byteToString(buffer);
            if (readCount >= 64 || str.Contains("WATCHTEST"))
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
            return SerialType.WATCH_TEST_DEV;
        }
        /// <summary>
        /// Leaves the ID at 0, unlike mutiCheckSerial, where this call raises a counter.
        /// </summary>
        public void installInterfaceID()
        {
            // do nothing 
        }
        public void uninstallInterfaceID(int interfaceID)
        {
            // do nothing
        }
        public void HandleProtocol(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count)
        {
        }
    }

    /// <summary>
    /// Command words of the FE EA frames.
    /// </summary>
    public enum PROT_CMD_ENUM
    {
        /// <summary>
        /// Takes its value from Protocol_recv.CMD_REQ_VERSION, so the two stay equal at 1.
        /// </summary>
        REQ_CMD_GET_VERSION = Protocol_recv.CMD_REQ_VERSION,
    }
}
