/*
 * Defines the fixed 64-byte frame exchanged with the lower-level device and the command codes
 * carried in its second byte. With sequential layout and one-byte packing, the marshalled frame is
 * the four header bytes magic, cmd, len and zero, followed by a 60-byte payload, which matches
 * PROTO_SIZE.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System;

namespace WatchTestSystem.Utils.param.mutiCheck
{
    //windows和下位机通信结构体
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Protocol
    {
        /// <summary>
        /// Frame size that the hand-built buffers in alarmSectionConfig and calibration also use: 4
        /// header bytes plus 60 payload bytes.
        /// </summary>
        public const int PROTO_SIZE = 64;

        /// <summary>
        /// Several request codes are paired with a response code one higher, for example version
        /// 0x10 and 0x11.
        /// </summary>
        public const byte CMD_REQ_VERSION = 0x10;
        public const byte CMD_RES_VERSION = 0x11;
        public const byte CMD_REQ_POWERON = 0x12;
        public const byte CMD_RES_POWERON = 0x13;
        public const byte CMD_REQ_POWEROFF = 0x14;
        public const byte CMD_RES_POWEROFF = 0x15;
        public const byte CMD_REQ_START = 0x16;
        public const byte CMD_REQ_STOP = 0x18;
        public const byte CMD_RES_STOP = 0x19;
        public const byte CMD_RESULT = 0x21;
        public const byte CMD_SYNC = 0x23;
        public const byte CMD_REQ_WRITE_CONFIG = 0x30;
        public const byte CMD_RES_WRITE_CONFIG = 0x31;
        public const byte CMD_REQ_READ_CONFIG = 0x32;
        public const byte CMD_RES_READ_CONFIG = 0x33;
        public const byte CMD_REQ_BIG_DATA = 0x40;
        public const byte CMD_REW_BIG_DATA = 0x41;
        public const byte CMD_REQ_BIG_DATA_FIRST = 0x42;
        public const byte CMD_REQ_BIG_DATA_LAST = 0x44;
        public const byte CMD_PROGRAM_REPONSE = 0x48;//72
        public const byte CMD_PROGRAM_RESULT_REPONSE = 0x49;//73
        public const byte CMD_PROGRAM_ENTER_PROCESS_MODE_REPONSE = 0x4B;//75
        public const byte CMD_PROGRAM_WAIT_RESET_RESPONSE = 0x4D;//77
        public const byte CMD_USER_STOP = 0x5F;//95
        public const byte CMD_USER_START = 0x60;//96
        public const byte CMD_USER_CONFIG_VOLT = 0x61;//97
        public const byte CMD_USER_CURRENT_RESULT = 0x62;//98
        public const byte CMD_USER_VOLT_RESULT = 0x63;//99
        public const byte CMD_USER_START_CLEAR = 0x64;//100
        public const byte CMD_USER_END_CLEAR = 0x65;//101
        public const byte CMD_PROGRAM_SEND_ALARMPARAM = 0x66;//102,报警参数，用字符'f'表示
        public const byte CMD_PROGRAM_SEND_ALARMPARAM2 = 0x67;//103,报警参数2，用字符'g'表示
        public const byte CMD_REQ_READ_ALARMCONFIG = 0x68;//104,读取设备上的保存的报警参数
        public const byte CMD_REQ_VOLTSET = 0X69;//105,电压保压
        public const byte CMD_AUTOCHECK = 0x72;

        public byte magic;
        public byte cmd;
        public byte len;
        public byte zero;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 60)]
        public byte[] payload = new byte[60];

        public Protocol()
        {
            // Every frame starts with this header byte, the same value the ConverToByte methods
            // write at index 0.
            magic = 0x33;
            len = 0;
            cmd = 0;
            zero = 0;
        }

        /// <summary>
        /// Converts obj with UtilsTools.StructToBytes, records the byte count in len and copies
        /// that many bytes to the start of payload; cmd is left for the caller to set. Counts from
        /// 61 to 255 make Array.Copy throw. The byte cast keeps only the low 8 bits, so a count of
        /// 260 would be stored and copied as 4.
        /// </summary>
        public void SetPayload(object obj)
        {
            byte[] bytes = utils.UtilsTools.StructToBytes(obj);
            len = (byte)bytes.Length;
            System.Array.Copy(bytes, payload, len);
        }
    }
}
