/*
 * Pins, for each serial device kind, the probe bytes its check object sends and which replies it
 * accepts. Each object's buildCheckBuffer gives the probe and getCheckType names the kind.
 * handleTypeBuffer judges a 64-byte reply, and handleBufferLow judges raw bytes with a count. The
 * scanner's check reads the shared ParamManager settings at each call, so the last test changes
 * them and re-inits them between calls.
 */
using System.Text;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.Interface.checkType.BlueAdapterInt;
using WatchTestSystem.Utils.Interface.checkType.MutiCheckDevInt;
using WatchTestSystem.Utils.Interface.checkType.myCDCSerialInt;
using WatchTestSystem.Utils.Interface.checkType.ScanBarInt;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.utils;
using Xunit;

namespace WatchTestSystem.Tests
{
    /// <summary>
    /// The probe each serial device kind sends and the replies it accepts or refuses, on bytes.
    /// </summary>
    public class CheckTypeTests
    {
        /// <summary>
        /// Builds a version reply in the board frames' layout: a lead byte, 0xEA, six plus the text
        /// length at offset 3, 0x01 at offset 5 and the ASCII text from offset 6.
        /// </summary>
        private static byte[] VersionReply(string text, byte first = 0xFE)
        {
            byte[] frame = new byte[64];
            frame[0] = first;
            frame[1] = 0xEA;
            frame[3] = (byte)(6 + text.Length);
            frame[5] = 0x01;
            Encoding.ASCII.GetBytes(text).CopyTo(frame, 6);
            return frame;
        }

        [Fact]
        public void CurrentBoard_ProbesWithTheVersionFrame_AndAcceptsAnFeEaReply()
        {
            var check = new mutiCheckSerial();
            byte[] probe = check.buildCheckBuffer();
            Assert.Equal(64, probe.Length);
            Assert.Equal(new byte[] { 0xFE, 0xEA, 0x21, 0x06, 0x00, 0x01 }, UtilsTools.getArrayPart(probe, 0, 6));
            Assert.Equal(SerialType.CURRENT_TEST_DEV, check.getCheckType());

            // With the same count of 8, an eight-byte zero buffer gives true and the text
            // "xxEMK850" gives false.
            Assert.True(check.handleBufferLow(new byte[8], 8));
            Assert.False(check.handleBufferLow(Encoding.ASCII.GetBytes("xxEMK850"), 8));
            // A reply is accepted only when all of these hold: the text "EMK850", lead byte 0xFE
            // and a count of 64. Each of the next three lines breaks exactly one of them.
            Assert.True(check.handleTypeBuffer(VersionReply("EMK850"), 64));
            Assert.False(check.handleTypeBuffer(VersionReply("WATCHTEST"), 64));
            Assert.False(check.handleTypeBuffer(VersionReply("EMK850", 0x33), 64));
            Assert.False(check.handleTypeBuffer(VersionReply("EMK850"), 63));
        }

        [Fact]
        public void WatchBoard_AcceptsOnlyAVersionReply()
        {
            var check = new myCDCSerial();
            Assert.Equal(SerialType.WATCH_TEST_DEV, check.getCheckType());
            // Both board kinds send identical probes, so only the reply tells a current board from
            // a watch board.
            Assert.Equal(new mutiCheckSerial().buildCheckBuffer(), check.buildCheckBuffer());
            Assert.True(check.handleTypeBuffer(VersionReply("WATCHTEST"), 64));
            byte[] realValue = VersionReply("x");
            // Changing only byte 5 from 0x01 to 0x16 makes the reply refused, so that byte decides
            // whether it is a version reply.
            realValue[5] = 0x16;
            Assert.False(check.handleTypeBuffer(realValue, 64));
            Assert.False(check.handleBufferLow(Encoding.ASCII.GetBytes("WATCHTEST"), 9));
        }

        [Fact]
        public void BluetoothAdapter_ProbesWithAt_AndWaitsForItsSetReply()
        {
            var check = new BlueAdapter();
            Assert.Equal("AT+CRLF1\r\n", Encoding.ASCII.GetString(check.buildCheckBuffer()));
            byte[] reply = Encoding.ASCII.GetBytes("OK+Set:1\r\n");
            // The reply bytes are the same in both calls and only the count differs, so the result
            // follows the count passed and not the array length.
            Assert.False(check.handleBufferLow(reply, reply.Length));
            Assert.True(check.handleBufferLow(reply, 5));
        }

        [Fact]
        public void Scanner_ProbeAndReplyFollowTheConfiguredModel()
        {
            // The settings object is shared by the whole test run, so the model set here stays for
            // later tests.
            var setting = ParamManager.GetInstance().SettingConfig;
            var check = new ScanBar();
            setting.scanBarMode = "MINDE";
            // init must run after scanBarMode changes. The same check object then builds a
            // different probe, so it reads the setting at each call.
            setting.init();
            Assert.Equal(0x16, check.buildCheckBuffer()[0]);
            Assert.False(check.handleBufferLow(Encoding.ASCII.GetBytes("..ES4650.."), 10));
            Assert.True(check.handleBufferLow(Encoding.ASCII.GetBytes(".........."), 10));

            setting.scanBarMode = "auto";
            setting.init();
            Assert.Equal(0x57, check.buildCheckBuffer()[0]);
            byte[] reply = { 0x31, 0x00, 0x00, 0x01, 0x02, 0x55, 0x00 };
            // As with the Bluetooth adapter, the full seven-byte reply gives false and a count of
            // five gives true.
            Assert.False(check.handleBufferLow(reply, reply.Length));
            Assert.True(check.handleBufferLow(reply, 5));
        }
    }
}
