/*
 * Declares packed, sequential payload types for frames exchanged with the board, so their field
 * order and sizes fix the marshaled bytes. Protocol.SetPayload copies such bytes into its 60 byte
 * payload, so a type over 60 bytes cannot be sent that way. PLData fills the payload exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace WatchTestSystem.Utils.param.mutiCheck
{
    //windows和下位机通信结构体
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class PLPowerOn
    {
        public ushort da;
        /// <summary>
        /// With Pack = 1 this float sits at offset 2, right after the 2 byte da, giving 6 bytes in
        /// all.
        /// </summary>
        public float da_value;
    }
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class FactoryVoltConfig
    {
        public ushort volt;
    }
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct Sample
    {
        public ushort voltage;
        /// <summary>
        /// Signed, unlike voltage, so a Sample is 4 bytes and current can be negative.
        /// </summary>
        public short current;
    }
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class SampleInt32
    {
        public int current;
    }
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class SampleCurrent
    {
        public int current;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class PLData
    {
        /// <summary>
        /// 4 bytes of sequence plus 14 four-byte samples make 60, the full payload.
        /// </summary>
        public uint sequence;                                                                            //消息递增序号，4字节
        /// <summary>
        /// SizeConst counts array elements, not bytes: 56 bytes hold 56/4 = 14 Sample entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (Protocol.PROTO_SIZE - 8) / 4)]
        public Sample[] samples = new Sample[56 / 4];                             //56字节,每个结构体占用4字节,故总共可以存放56/4个结构体
    };
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class PLStart
    {
        public short threshold;
        public short threshold2;                                                                     //过流阈值,主动上报档位阈值，2字节
    }
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class PLConfig
    {
        /// <summary>
        /// Six doubles take 48 bytes, within the 60 byte payload.
        /// </summary>
        public double o1;                         //电流偏置,均不使用
        public double p1;                          //电流增益

        public double o2;
        public double p2;

        public double o3;                         //电压偏置
        public double p3;                          //电压增益
    }
}
