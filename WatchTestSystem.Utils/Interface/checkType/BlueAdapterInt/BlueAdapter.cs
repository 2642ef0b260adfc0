/*
 * Identifies a serial port as a Bluetooth adapter: it sends the ASCII command AT+CRLF1 and treats
 * the port as answered once the reply text contains OK+Set:1. It also hands out module IDs from a
 * pool of six slots, 0 to 5. getInterfaceID marks a slot in use when it claims it, and
 * uninstallInterfaceID frees it, so the slot list is state shared by those two calls.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.utils;
using static WatchTestSystem.Utils.utils.UtilsTools;
using SerialType = WatchTestSystem.Utils.genum.SerialType;

namespace WatchTestSystem.Utils.Interface.checkType.BlueAdapterInt
{
    /// <summary>
    /// One pool slot: id is fixed when the slot is created, and ifUse is set when the slot is
    /// claimed and cleared when it is freed.
    /// </summary>
    public class blueModuleID
    {
        public bool ifUse;
        public UInt32 id;
    }
    public class BlueAdapter : ICheckSerialTypeInterface
    {
        private ArrayList arrayModuleID = new ArrayList();
        public BlueAdapter() {
            arrayModuleID.Add(new blueModuleID() { ifUse = false, id = 0 });
            arrayModuleID.Add(new blueModuleID() { ifUse = false, id = 1 });
            arrayModuleID.Add(new blueModuleID() { ifUse = false, id = 2 });
            arrayModuleID.Add(new blueModuleID() { ifUse = false, id = 3 });
            arrayModuleID.Add(new blueModuleID() { ifUse = false, id = 4 });
            arrayModuleID.Add(new blueModuleID() { ifUse = false, id = 5 });
        }

        public byte[] buildCheckBuffer()
        {
            string AT = "AT+CRLF1\r\n";
            return System.Text.Encoding.ASCII.GetBytes(AT);
        }

        public SerialType getCheckType()
        {
            return SerialType.BLUETOOTH_ADAPTER;
        }

        /// <summary>
        /// Each call claims a slot, so call it once per attached adapter. E.g. with 0 and 1 taken
        /// and then 0 freed, the next call returns 0 again. With all six taken it returns 15 and
        /// claims nothing.
        /// </summary>
        public int getInterfaceID()
        {
            foreach (blueModuleID item in arrayModuleID)
            {
                if (!item.ifUse)
                {
                    item.ifUse = true;
                    return (int)item.id;
                }
            }
            return 15;
        }

        public bool handleBufferLow(byte[] buffer, int readCount)
        {
            // Copies only the first readCount bytes, so bytes beyond them in the array don't reach
            // the text check; readCount must not exceed buffer.Length.
            ArrayList readList = new ArrayList(readCount);
            for (int i = 0; i < readCount; i++)
            {
                readList.Add(buffer[i]);
            }
            byte[] readBytes = (byte[])readList.ToArray(typeof(byte));
            string str = System.Text.Encoding.Default.GetString(readBytes);
            InfoLogs("Value" + str);
            // Returns false once the reply is seen and true while it is still missing; the match
            // is a substring, so extra text around it does not matter.
            if (str.Contains("OK+Set:1"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public void HandleProtocol(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count)
        {
            InfoLogs(buffer.ToString());
        }


        /// <summary>
        /// Decodes the whole array, ignoring bufferCount, and accepts any content by always
        /// returning true.
        /// </summary>
        public bool handleTypeBuffer(byte[] buffer, int bufferCount)
        {
            //处理数据
            InfoLogs(System.Text.Encoding.Default.GetString(buffer));
            return true;
        }

        public void installInterfaceID()
        {
            // do nothing
        }

        public void interfaceIDInc()
        {
            // do nothing
        }

        /// <summary>
        /// An ID outside 0 to 5, such as the 15 given when all slots are in use, frees nothing.
        /// </summary>
        public void uninstallInterfaceID(int interfaceID)
        {
            // The ID can index the list directly because the constructor adds ids 0 to 5 in order,
            // so slot i holds id i.
            if (interfaceID < 0 || interfaceID >= arrayModuleID.Count)
            {
                return;
            }
            ((blueModuleID)arrayModuleID[interfaceID]).ifUse = false;
        }
    }
}
