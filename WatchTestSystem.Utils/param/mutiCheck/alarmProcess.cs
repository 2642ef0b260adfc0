/*
 * Holds six groups of alarm limits, each a min, max and avg, and packs them into two 64-byte
 * frames for the device. alarmProcess owns one alarmSectionConfig instance and refreshes its
 * values in place. The first frame carries groups 1 to 5 and the second carries group 6, each
 * starting with the same four header bytes as Protocol.
 */
using WatchTestSystem.Utils.param.JSON;
using System.Runtime.InteropServices;
using System;

namespace WatchTestSystem.Utils.param.mutiCheck
{
    //windows和下位机通信结构体
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class alarmSectionConfig
    {
        /// <summary>
        /// The ConverToByte methods place each value at an explicit offset, so their frames do not
        /// depend on this declaration order.
        /// </summary>
        public float min_1;
        public float max_1;
        public float avg_1;

        public float min_2;
        public float max_2;
        public float avg_2;

        public float min_3;
        public float max_3;
        public float avg_3;

        public float min_4;
        public float max_4;
        public float avg_4;

        public float min_5;
        public float max_5;
        public float avg_5;

        public float min_6;
        public float max_6;
        public float avg_6;


        /// <summary>
        /// Writes the 4-byte header, then groups 1 to 5 as 15 four-byte floats in min, max, avg
        /// order. Group n starts at byte 4 + 12(n-1), so avg_5 lands at 60 and fills the frame
        /// exactly. BitConverter uses the machine's byte order, which is little-endian on x86 and
        /// x64.
        /// </summary>
        public byte[] ConverToBytePart1()
        {
            byte[] buffer = new byte[Protocol.PROTO_SIZE];
            buffer[0] = 0x33;
            buffer[1] = Protocol.CMD_PROGRAM_SEND_ALARMPARAM;
            buffer[2] = 60;  //15 float ==> 4个字节  15*4=60
            buffer[3] = 0;

            BitConverter.GetBytes(min_1).CopyTo(buffer, 4);
            BitConverter.GetBytes(max_1).CopyTo(buffer, 8);
            BitConverter.GetBytes(avg_1).CopyTo(buffer, 12);

            BitConverter.GetBytes(min_2).CopyTo(buffer, 16);
            BitConverter.GetBytes(max_2).CopyTo(buffer, 20);
            BitConverter.GetBytes(avg_2).CopyTo(buffer, 24);

            BitConverter.GetBytes(min_3).CopyTo(buffer, 28);
            BitConverter.GetBytes(max_3).CopyTo(buffer, 32);
            BitConverter.GetBytes(avg_3).CopyTo(buffer, 36);

            BitConverter.GetBytes(min_4).CopyTo(buffer, 40);
            BitConverter.GetBytes(max_4).CopyTo(buffer, 44);
            BitConverter.GetBytes(avg_4).CopyTo(buffer, 48);

            BitConverter.GetBytes(min_5).CopyTo(buffer, 52);
            BitConverter.GetBytes(max_5).CopyTo(buffer, 56);
            BitConverter.GetBytes(avg_5).CopyTo(buffer, 60);
            return buffer;
        }
        /// <summary>
        /// Only group 6 is written, at bytes 4 to 15; the length byte says 48, and bytes 16 to 63
        /// stay zero from the new array.
        /// </summary>
        public byte[] ConverToBytePart2()
        {
            byte[] buffer = new byte[Protocol.PROTO_SIZE];
            buffer[0] = 0x33;
            buffer[1] = Protocol.CMD_PROGRAM_SEND_ALARMPARAM2;
            buffer[2] = 48;
            buffer[3] = 0;

            BitConverter.GetBytes(min_6).CopyTo(buffer, 4);
            BitConverter.GetBytes(max_6).CopyTo(buffer, 8);
            BitConverter.GetBytes(avg_6).CopyTo(buffer, 12);
            return buffer;
        }

    }
    //多通道报警参数转换类
    public class alarmProcess
    {
        //供windows程序修改赋值
        public alarmSectionConfig config;

        /// <summary>
        /// Starts with every limit at zero; the explicit assignments match the float defaults.
        /// </summary>
        public alarmProcess()
        {
            config = new alarmSectionConfig();
            config.min_1 = 0f;
            config.max_1 = 0f;
            config.avg_1 = 0f;

            config.min_2 = 0f;
            config.max_2 = 0f;
            config.avg_2 = 0f;

            config.min_3 = 0f;
            config.max_3 = 0f;
            config.avg_3 = 0f;

            config.min_4 = 0f;
            config.max_4 = 0f;
            config.avg_4 = 0f;

            config.min_5 = 0f;
            config.max_5 = 0f;
            config.avg_5 = 0f;

            config.min_6 = 0f;
            config.max_6 = 0f;
            config.avg_6 = 0f;
        }
        /// <summary>
        /// Copies field by field into the existing config instead of replacing it, so code holding
        /// a reference to config sees the new limits. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public void initWithAlarmSectionConfig(alarmSectionConfig _config)
        {
            config.min_1 = _config.min_1;
            config.max_1 = _config.max_1;
            config.avg_1 = _config.avg_1;
            config.min_2 = _config.min_2;
            config.max_2 = _config.max_2;
            config.avg_2 = _config.avg_2;
            config.min_3 = _config.min_3;
            config.max_3 = _config.max_3;
            config.avg_3 = _config.avg_3;
            config.min_4 = _config.min_4;
            config.max_4 = _config.max_4;
            config.avg_4 = _config.avg_4;
            config.min_5 = _config.min_5;
            config.max_5 = _config.max_5;
            config.avg_5 = _config.avg_5;
            config.min_6 = _config.min_6;
            config.max_6 = _config.max_6;
            config.avg_6 = _config.avg_6;
        }
    }
}
