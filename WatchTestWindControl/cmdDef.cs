/*
 * Holds the one-byte command codes used as the command field of messages exchanged with the
 * device, grouped by purpose.
 */
namespace WatchTestWindControl
{
    public class cmdDef
    {
        public const int CMD_PROGRAM_START_PACKAGE      =    0x45; //启动数据下载（程序通过				共享）
        public const int CMD_PROGRAM_PROCESS_PACKAGE    =    0x46; //程序下载包
        public const int CMD_PROGRAM_ENTER_PROCESS_MODE =    0x4A;//正常模式下的进入程序模式
        public const int CMD_PROGRAM_WAIT_RESET          =   0x4C; //省内平台进入更新模式后，是否等待应用软件自动进入
        public const int CMD_PROGRAM_SEND_FLOATPARAM    =    0x4E;
        public const int CMD_PROGRAM_SEND_FLOATPARAM2   =    0x4F;
        public const int CMD_PROGRAM_SEND_outprotection =    0x5E;

        /// <summary>
        /// The payload is Hex(4) followed by 20 bytes of alarm contact settings.
        /// </summary>
        public const int CMD_PROGRAM_SEND_ALARMPARAM = 0x66; //发送告警触点配置数据(工控机)Hex(4)+告警触点配置信息(20Byte)
        /// <summary>
        /// The payload is Hex(4) followed by 16 bytes of upper and lower alarm limits.
        /// </summary>
        public const int CMD_PROGRAM_SEND_ALARMPARAM2 = 0x67;//发送告警上限/下限配置数据  Hex(4)+告警上下限配置信息(16Byte)

        public const int CMD_SEND_SECURITY_CONFIG = 0x72; // 检测数据（帮助界面 => 检测状态）
    }
}
