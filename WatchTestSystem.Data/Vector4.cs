/*
 * Holds three floats and a pointer-sized value in declared order.
 */
using System;
using System.Runtime.InteropServices;

namespace WatchTestSystem.Data
{
    [StructLayout(LayoutKind.Sequential)]
    struct Vector4
    {
        public float A, B, C;
        public IntPtr D;
    }

}
