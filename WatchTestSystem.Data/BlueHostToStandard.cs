/*
 * Turns the text reply to an RSSI query into a binary value for a short test item: the command
 * bytes, then the signal strength as two bytes, low byte first. Any other kind of item, or a reply
 * with no RSSI line, yields null, so callers must handle null.
 */
using System;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;
namespace WatchTestSystem.Data
{
    public class BlueHostToStandard
    {
        private const string readRSSI = "AT+RSSI?";
        private const string RSSIDB = "RSSI(dB): ";
        public byte[] ToStandardProtocol(TestItem item, byte[] orignBuffer, byte[] cmd)
        {
            // Only a single short value for exactly the AT+RSSI? command is converted; anything
            // else falls through to null.
            if (item.getValueType() == TestItemValueType.DATA_FORMAT_SHORT && item.cmd.CompareTo(readRSSI) == 0 && item.valueCount == 1)
            {
                byte[] rssiBuffer = new byte[cmd.Length + 2 * item.valueCount];
                cmd.CopyTo(rssiBuffer, 0);
                string orignStr = UtilsTools.byteToString(orignBuffer);
                string[] orignSlip = orignStr.Split(new char[] { '\r', '\n' });
                int indexStr = -1;
                for (int i = 0; i < orignSlip.Length; i++)
                {
                    if (orignSlip[i].Contains(RSSIDB))
                    {
                        indexStr = i;
                        break;
                    }
                }
                if(indexStr==-1)
                {
                    return null;
                }
                string rssiStr = orignSlip[indexStr];
                int rssiIndex = rssiStr.IndexOf(RSSIDB);
                if (rssiIndex > rssiStr.Length)
                {
                    return null;
                }
                rssiStr = rssiStr.Substring(rssiIndex + RSSIDB.Length);
                // Throws if the text is not a whole number in the short range; a reply line
                // "RSSI(dB): -60" gives -60, which is 0xFFC4.
                short rssi =  Convert.ToInt16(rssiStr);
                int high = (rssi & 0xff00) >> 8;
                int low =  rssi & 0xff;
                // Written little-endian: -60 stores 0xC4 and then 0xFF after the command bytes.
                rssiBuffer[cmd.Length] = (byte)low;
                rssiBuffer[cmd.Length+1] = (byte)high;
                return rssiBuffer;
            }
            return null;
        }
    }
   
}
