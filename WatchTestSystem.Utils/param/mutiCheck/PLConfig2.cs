/*
 * Two flat records of double fields with sequential, one-byte-packed layout. Their byte image
 * follows the declared field order, so reordering, adding or removing a field changes it.
 * PLConfig2 holds 27 doubles, 216 bytes. PLConfig2_old holds 17 doubles, 136 bytes.
 */
using System.Runtime.InteropServices;
using System;

namespace WatchTestSystem.Utils.param.mutiCheck
{
    /// <summary>
    /// Every field is an 8-byte double, so packing adds no padding and each field sits at an offset
    /// of eight times its position.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class PLConfig2
    {
        public double voltage;
        public double offset;
        public double voltJiaoZhun;
        public double g1;
        public double om1;
        public double o1;
        public double p1;
        public double g2;
        public double om2;
        public double o2;
        public double p2;
        public double g3;
        public double om3;
        public double o3;
        public double p3;
        public double o4;
        public double p4;
        public double o5;
        public double p5;
        public double ov;
        public double pv;
        public double ch2_min;
        public double ch2_max;
        public double ch4_min;
        public double ch4_max;
        public double ch5_min;
        public double ch5_max;
    }

    /// <summary>
    /// This layout shares its first two fields with PLConfig2 but has max third and lacks the o4 to
    /// p5 pairs and the channel ranges.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class PLConfig2_old
    {
        public double voltage;
        public double offset;
        public double max;
        public double g1;
        public double om1;
        public double o1;
        public double p1;
        public double g2;
        public double om2;
        public double o2;
        public double p2;
        public double g3;
        public double om3;
        public double o3;
        public double p3;
        public double ov;
        public double pv;
    }
}
