using WatchTestSystem.Data;
using WatchTestSystem.Data.Models;
using WatchTestSystem.Data.MutiCardCheck;
using Xunit;

namespace WatchTestSystem.Tests
{
    public class DebugLogTests
    {
        [Fact]
        public void EachLog_IsKeptOnlyWhileItsSwitchIsOn_AndClearEmptiesTheStore()
        {
            var context = new PCDebugContext();
            context.PCDebugContext_addPackageLog("33-60");
            context.PCDebugContext_addUsePackageLog("添加设备");
            Assert.Empty(context.LogUIListStore);

            context.process_enable_package();
            context.PCDebugContext_addPackageLog("33-60");
            context.PCDebugContext_addUsePackageLog("添加设备");
            context.process_enable_usb_notice();
            context.PCDebugContext_addUsePackageLog("移除设备");
            Assert.Equal(new[] { "33-60", "移除设备" }, context.LogUIListStore.ConvertAll(x => x.Content));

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
            Assert.Equal(expected, new UserInfoItem { UserAuth = auth }.getUserType());
        }
    }

    public class WatchCppInterfaceTests
    {
        [Fact]
        public void NativeStandIn_RefusesEveryCheck()
        {
            var cpp = new WatchCppInterface();
            Assert.False(cpp.processUpdateBin("in.bin", "out.bin", new byte[8], new byte[8]));
            Assert.Equal(0, cpp.cppMarthRandEncryptByte(new byte[16]));
            Assert.Null(cpp.getRealPasswordFile());
            Assert.Null(cpp.getGetK3Code());
            Assert.Equal(0UL, cpp.getCode());
        }
    }
}
