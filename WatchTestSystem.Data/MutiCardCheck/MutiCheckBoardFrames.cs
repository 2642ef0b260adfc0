using System;
using System.IO;
using System.Text;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.param.mutiCheck;
using WatchTestSystem.Utils.utils;
using MutiCheckSerialTypeTag = WatchTestSystem.Utils.Interface.checkType.myCDCSerialInt;

namespace WatchTestSystem.Data.MutiCardCheck
{
    /// <summary>
    /// One frame from a board, as the board class reads it.
    /// </summary>
    public class BoardFrame
    {
        /// <summary>
        /// The command byte of a 0x33 frame; 0 for a version reply or a frame of no known kind.
        /// </summary>
        public byte Cmd;
        public bool IsVersion;
        public string Text;
        public int Slot;
        public int Code;
        public double Value;
        public double Value2;
    }

    /// <summary>
    /// The 64-byte frames exchanged with a multi-card board. Going out, every frame is the Protocol
    /// envelope (0x33, cmd, len, 0, 60-byte payload). Where the code fixes no payload, this class
    /// chooses the plainest little-endian layout built from Protocol's commands and the structs of
    /// protocalStruct.cs:
    /// - start (CMD_USER_START): ushort mask of the slots to test, bit i = slot i; a manual test is
    ///   a start with one bit set. Stop (CMD_USER_STOP) and power off (CMD_REQ_POWEROFF) carry none.
    /// - slot parameters (CMD_REQ_WRITE_CONFIG, one frame a slot): byte slot, byte enabled, byte
    ///   mode (TestModeType), byte wait type (WaitTimeType), float min, mid and max current (the
    ///   stored unit), float test time and wait time (s), float voltage (V), int start wait (the
    ///   value the wait type selects).
    /// - power check (CMD_REQ_WRITE_CONFIG with slot byte 0xFF): int scan ms, wait ms, short-circuit
    ///   current, short-circuit check time, power-up division.
    /// - power on (CMD_REQ_POWERON): PLPowerOn, da = millivolts, da_value = volts; zero-current
    ///   calibration (CMD_USER_START_CLEAR): FactoryVoltConfig, volt = millivolts.
    /// Coming in: the FE EA version reply (text from offset 6, its length in byte 3), and 0x33
    /// frames whose payload (from offset 4) is, for CMD_USER_CURRENT_RESULT, byte slot, int
    /// instant and int average current in µA; for CMD_USER_VOLT_RESULT, int mV; for CMD_RESULT,
    /// byte slot, byte code (RESULT_*), int average current in µA.
    /// </summary>
    public static class MutiCheckBoardFrames
    {
        public const int FRAME_SIZE = Protocol.PROTO_SIZE;
        public const byte POWER_CHECK_SLOT = 0xFF;
        public const int RESULT_FAIL = 0;
        public const int RESULT_PASS = 1;
        public const int RESULT_NO_CARD = 2;
        public const int RESULT_SHORT = 3;

        public static byte[] Build(byte cmd, byte[] payload)
        {
            Protocol frame = new Protocol { cmd = cmd };
            if (payload != null)
            {
                frame.len = (byte)payload.Length;
                Array.Copy(payload, frame.payload, payload.Length);
            }
            return UtilsTools.StructToBytes(frame);
        }

        public static byte[] Build(byte cmd, object payloadStruct)
        {
            Protocol frame = new Protocol { cmd = cmd };
            frame.SetPayload(payloadStruct);
            return UtilsTools.StructToBytes(frame);
        }

        private static byte[] payload(Action<BinaryWriter> write)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                write(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        public static byte[] StartFrame(ushort slotMask)
        {
            return Build(Protocol.CMD_USER_START, BitConverter.GetBytes(slotMask));
        }

        public static byte[] SlotParamFrame(int slot, currentCheckItem item, TestModeType mode, WaitTimeType waitType)
        {
            return Build(Protocol.CMD_REQ_WRITE_CONFIG, payload(w =>
            {
                w.Write((byte)slot);
                w.Write((byte)(item.IsCheck ? 1 : 0));
                w.Write((byte)mode);
                w.Write((byte)waitType);
                w.Write((float)item.minValue);
                w.Write((float)item.midValue);
                w.Write((float)item.maxValue);
                w.Write((float)item.TimeTest);
                w.Write((float)item.WaitTime);
                w.Write((float)item.TimeVolt);
                w.Write(waitType == WaitTimeType.USE_SEC ? item.startWaitTime : item.startWaitTimeDateV2);
            }));
        }

        public static byte[] PowerCheckFrame(int scanTimeMs, int waitTimeMs, int inShortCurrent, int inShortCurrentCheckTime, int powerUpTimeDiv)
        {
            return Build(Protocol.CMD_REQ_WRITE_CONFIG, payload(w =>
            {
                w.Write(POWER_CHECK_SLOT);
                w.Write(scanTimeMs);
                w.Write(waitTimeMs);
                w.Write(inShortCurrent);
                w.Write(inShortCurrentCheckTime);
                w.Write(powerUpTimeDiv);
            }));
        }

        public static byte[] PowerOnFrame(double volt)
        {
            return Build(Protocol.CMD_REQ_POWERON, new PLPowerOn { da = (ushort)Math.Round(volt * 1000), da_value = (float)volt });
        }

        public static byte[] ClearCurrentFrame(double volt)
        {
            return Build(Protocol.CMD_USER_START_CLEAR, new FactoryVoltConfig { volt = (ushort)Math.Round(volt * 1000) });
        }

        /// <summary>
        /// The frame in buf, or null for bytes of no known envelope.
        /// </summary>
        public static BoardFrame Parse(byte[] buf, int count)
        {
            if (count >= FRAME_SIZE && buf[0] == 0xFE && buf[1] == 0xEA)
            {
                if (UtilsTools.bytesToShort(buf, 4) != MutiCheckSerialTypeTag.Protocol_recv.CMD_REQ_VERSION || buf[3] < 6)
                {
                    return new BoardFrame();
                }
                string text = Encoding.ASCII.GetString(buf, 6, Math.Min((int)buf[3], FRAME_SIZE) - 6).TrimEnd('\0', ' ', '\r', '\n');
                return new BoardFrame { IsVersion = true, Text = text };
            }
            if (count < FRAME_SIZE || buf[0] != 0x33)
            {
                return null;
            }
            BoardFrame frame = new BoardFrame { Cmd = buf[1] };
            switch (frame.Cmd)
            {
                case Protocol.CMD_USER_CURRENT_RESULT:
                    frame.Slot = buf[4];
                    frame.Value = BitConverter.ToInt32(buf, 5) / 1000.0;
                    frame.Value2 = BitConverter.ToInt32(buf, 9) / 1000.0;
                    break;
                case Protocol.CMD_USER_VOLT_RESULT:
                    frame.Value = BitConverter.ToInt32(buf, 4) / 1000.0;
                    break;
                case Protocol.CMD_RESULT:
                    frame.Slot = buf[4];
                    frame.Code = buf[5];
                    frame.Value = BitConverter.ToInt32(buf, 6) / 1000.0;
                    break;
            }
            return frame;
        }
    }
}
