/*
 * Holds the ASCII AT version query, ended by CR LF, together with an integer given at
 * construction.
 */
using WatchTestSystem.Utils.utils;
using static WatchTestSystem.Utils.utils.UtilsTools;
namespace WatchTestSystem.Utils.Interface.Serial.blueCommand
{
    public class AtGetBlueVersion
    {
        private int valueTest;
        private readonly string cmd;

        public AtGetBlueVersion(int value)
        {
            cmd = "AT+VER?\r\n";
            valueTest = value;

        }
    }
}
