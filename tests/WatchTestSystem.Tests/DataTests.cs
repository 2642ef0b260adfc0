/*
 * Covers small behaviours of data classes: the debug log's switches, the mapping from an authority
 * string to a UserType, the Bluetooth adapter's conversion of an AT reply into a frame, its link
 * check, and the results of WatchCppInterface.
 */
using System.Text;
using Newtonsoft.Json;
using WatchTestSystem.Data;
using WatchTestSystem.Data.blutoothAdapterDir;
using WatchTestSystem.Data.Models;
using WatchTestSystem.Data.MutiCardCheck;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.param.JSON;
using Xunit;

namespace WatchTestSystem.Tests
{
    public class DebugLogTests
    {
        [Fact]
        public void EachLog_IsKeptOnlyWhileItsSwitchIsOn_AndClearEmptiesTheStore()
        {
            // A new context has every log switch off, so both messages below are dropped.
            var context = new PCDebugContext();
            context.PCDebugContext_addPackageLog("33-60");
            context.PCDebugContext_addUsePackageLog("添加设备");
            Assert.Empty(context.LogUIListStore);

            // Each switch guards its own kind of log. With only the package switch on, the package
            // log is kept and the USB message is dropped until process_enable_usb_notice runs.
            context.process_enable_package();
            context.PCDebugContext_addPackageLog("33-60");
            context.PCDebugContext_addUsePackageLog("添加设备");
            context.process_enable_usb_notice();
            context.PCDebugContext_addUsePackageLog("移除设备");
            Assert.Equal(new[] { "33-60", "移除设备" }, context.LogUIListStore.ConvertAll(x => x.Content));

            // Turning the package switch off drops later package logs but keeps what the store
            // already holds.
            context.stop_debug_package();
            context.PCDebugContext_addPackageLog("33-5F");
            Assert.Equal(2, context.LogUIListStore.Count);

            context.ClearLog();
            Assert.Empty(context.LogUIListStore);
        }
    }

    public class UserTypeTests
    {
        [Theory]
        [InlineData("SuperAdmin", UserType.USER_ADMIN_SUPER)]
        [InlineData("Admin", UserType.USER_ADMIN)]
        [InlineData("operator", UserType.Normal)]
        [InlineData(null, UserType.USER_NORMAL)]
        public void Authority_MapsToUserType(string auth, UserType expected)
        {
            // "SuperAdmin" and "Admin" map to their own types, while an unrecognised authority and
            // null map to the values given in the rows.
            Assert.Equal(expected, new UserInfoItem { UserAuth = auth }.getUserType());
        }
    }

    public class BluetoothAdapterTests
    {
        [Fact]
        public void RssiReply_BecomesAFrameWithTheCommandHeader_AndTheValueLowByteFirst()
        {
            var item = JsonConvert.DeserializeObject<TestItem>("{\"name\":\"rssi\",\"compareType\":\"RANGE\",\"valueType\":\"int16\",\"InterfaceType\":\"BLUE\",\"itemName\":\"rssi\",\"valueCount\":1,\"cmd\":\"AT+RSSI?\"}");
            item.initTestItem();
            // The header bytes pass through unchanged, and the value parsed from the RSSI line is
            // appended after them.
            byte[] frame = new BlueHostToStandard().ToStandardProtocol(item, Encoding.ASCII.GetBytes("OK\r\nRSSI(dB): -60\r\n"), new byte[] { 0x31, 0x00, 0x00, 0x05 });
            // -60 as a signed 16-bit value is 0xFFC4, written low byte first as 0xC4, 0xFF.
            Assert.Equal(new byte[] { 0x31, 0x00, 0x00, 0x05, 0xC4, 0xFF }, frame);
        }

        [Fact]
        public void LinkCheck_WithoutAReply_ReportsNoConnection()
        {
            // Built with no ports, so the check gets no reply.
            var adapter = new blutoothAdapter(SerialType.BLUETOOTH_ADAPTER, 0, null, null);
            Assert.False(adapter.connectCheckInWork(0, "AABBCCDDEEFF"));
        }
    }

    public class WatchCppInterfaceTests
    {
        [Fact]
        public void NativeStandIn_RefusesEveryCheck()
        {
            // Each call returns false, zero or null, whatever is passed.
            var cpp = new WatchCppInterface();
            Assert.False(cpp.processUpdateBin("in.bin", "out.bin", new byte[8], new byte[8]));
            Assert.Equal(0, cpp.cppMarthRandEncryptByte(new byte[16]));
            Assert.Null(cpp.getRealPasswordFile());
            Assert.Null(cpp.getGetK3Code());
            Assert.Equal(0UL, cpp.getCode());
        }
    }
}
