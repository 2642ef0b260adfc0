/*
 * Builds the frames the board class sends and parses the ones it reads, checking them byte by
 * byte. Outgoing frames come from MutiCheckBoardFrames' builders and are checked at fixed offsets.
 * Incoming ones are hand-made, with the local Frame helper or, for the version reply, a separate
 * layout, and passed to Parse, whose BoardFrame exposes slot, code, values, text and command. The
 * last test pins when Parse gives null instead of a frame.
 */
using System;
using System.Text;
using WatchTestSystem.Data.MutiCardCheck;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.param.mutiCheck;
using Xunit;

namespace WatchTestSystem.Tests
{
    /// <summary>
    /// The frames the board class sends and reads, on bytes.
    /// </summary>
    public class BoardFrameTests
    {
        [Fact]
        public void OutgoingFrames_UseThe64ByteEnvelope_WithTheirPayloads()
        {
            byte[] start = MutiCheckBoardFrames.StartFrame(0x4005);
            Assert.Equal(64, start.Length);
            // The start frame's two-byte argument is written low byte first: 0x4005 becomes 0x05,
            // 0x40, after a payload length of 2.
            Assert.Equal(new byte[] { 0x33, Protocol.CMD_USER_START, 2, 0, 0x05, 0x40 }, new ArraySegment<byte>(start, 0, 6));

            var item = new currentCheckItem { IsCheck = true, minValue = 1, midValue = 2, maxValue = 3, TimeTest = 4, WaitTime = 5, TimeVolt = 3.3, startWaitTime = 6, startWaitTimeDateV2 = 7 };
            byte[] param = MutiCheckBoardFrames.SlotParamFrame(9, item, TestModeType.POLL, WaitTimeType.USE_TIME_DATE);
            Assert.Equal(Protocol.CMD_REQ_WRITE_CONFIG, param[1]);
            Assert.Equal(32, param[2]);
            // The payload length is 32, and the payload opens with the slot number 9 followed by
            // the single bytes the test pins as 1, 1, 2.
            Assert.Equal(new byte[] { 9, 1, 1, 2 }, new ArraySegment<byte>(param, 4, 4));
            Assert.Equal(3f, BitConverter.ToSingle(param, 16));
            // TimeVolt is a double but is stored as a single, so it is compared against 3.3f and
            // not 3.3.
            Assert.Equal(3.3f, BitConverter.ToSingle(param, 28));
            Assert.Equal(7, BitConverter.ToInt32(param, 32));

            byte[] power = MutiCheckBoardFrames.PowerOnFrame(3.7);
            Assert.Equal(Protocol.CMD_REQ_POWERON, power[1]);
            // The voltage goes out twice: as 3.7 times 1000, an unsigned 16-bit 3700 at offset 4,
            // then as a single at offset 6.
            Assert.Equal(3700, BitConverter.ToUInt16(power, 4));
            Assert.Equal(3.7f, BitConverter.ToSingle(power, 6));
        }

        /// <summary>
        /// Lays out an incoming frame the way the builders lay out outgoing ones: 0x33, the
        /// command, the payload length, an unset byte 3, then the payload from offset 4 in a
        /// 64-byte buffer. A payload over 60 bytes does not fit.
        /// </summary>
        private static byte[] Frame(byte cmd, params byte[] payload)
        {
            byte[] frame = new byte[64];
            frame[0] = 0x33;
            frame[1] = cmd;
            frame[2] = (byte)payload.Length;
            payload.CopyTo(frame, 4);
            return frame;
        }

        [Fact]
        public void IncomingFrames_AreReadByKind()
        {
            byte[] result = Frame(Protocol.CMD_RESULT, 14, MutiCheckBoardFrames.RESULT_PASS, 0x28, 0, 0, 0);
            BoardFrame read = MutiCheckBoardFrames.Parse(result, 64);
            Assert.Equal(14, read.Slot);
            Assert.Equal(MutiCheckBoardFrames.RESULT_PASS, read.Code);
            // The four value bytes 0x28 0 0 0 read as 40 and come out divided by 1000, giving
            // 0.04.
            Assert.Equal(0.04, read.Value, 6);

            byte[] live = Frame(Protocol.CMD_USER_CURRENT_RESULT, 2, 0xE8, 0x03, 0, 0, 0xF4, 0x01, 0, 0);
            read = MutiCheckBoardFrames.Parse(live, 64);
            // Two 32-bit values follow the slot: 0x03E8 = 1000 gives 1.0 and 0x01F4 = 500 gives
            // 0.5, the same scale as the result frame.
            Assert.Equal(new[] { 2.0, 1.0, 0.5 }, new[] { read.Slot, read.Value, read.Value2 });

            byte[] version = new byte[64];
            // The version reply has its own layout: byte 3 holds 6 plus the text length, here 15,
            // and the ASCII text starts at offset 6.
            version[0] = 0xFE; version[1] = 0xEA; version[3] = 6 + 9; version[5] = 0x01;
            Encoding.ASCII.GetBytes("EMK850-BT").CopyTo(version, 6);
            read = MutiCheckBoardFrames.Parse(version, 64);
            Assert.True(read.IsVersion);
            Assert.Equal("EMK850-BT", read.Text);

            Assert.Equal(Protocol.CMD_RES_STOP, MutiCheckBoardFrames.Parse(Frame(Protocol.CMD_RES_STOP), 64).Cmd);
        }

        [Fact]
        public void ShortOrForeignBytes_AreNoFrame()
        {
            // This frame is otherwise well formed, so the null comes from a count of 63, one short
            // of 64; the second case changes only the lead byte.
            Assert.Null(MutiCheckBoardFrames.Parse(Frame(Protocol.CMD_RESULT, 1, 1), 63));
            byte[] foreign = Frame(Protocol.CMD_RESULT);
            foreign[0] = 0x31;
            Assert.Null(MutiCheckBoardFrames.Parse(foreign, 64));
        }
    }
}
