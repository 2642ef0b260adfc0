/*
 * Identifies a serial port as a barcode scanner whose model comes from the scan bar type in the
 * ParamManager settings. MINDE and YOUMING each get a model-specific query, and only their replies
 * are recognised. Other models get no query and never match. Module IDs come from a pool of six
 * slots, 0 to 5, which getInterfaceID claims and uninstallInterfaceID frees, with 15 returned when
 * all six are taken.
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

namespace WatchTestSystem.Utils.Interface.checkType.ScanBarInt
{
    /// <summary>
    /// One pool slot: id is fixed when the slot is created, and ifUse tracks whether the slot is
    /// claimed.
    /// </summary>
    public class ScanBarModuleID
    {
        public bool ifUse;
        public UInt32 id;
    }
    public class ScanBar:ICheckSerialTypeInterface
    {
        private ArrayList arrayModuleID = new ArrayList();
        public ScanBar()
        {
            arrayModuleID.Add(new ScanBarModuleID() { ifUse = false, id = 0 });
            arrayModuleID.Add(new ScanBarModuleID() { ifUse = false, id = 1 });
            arrayModuleID.Add(new ScanBarModuleID() { ifUse = false, id = 2 });
            arrayModuleID.Add(new ScanBarModuleID() { ifUse = false, id = 3 });
            arrayModuleID.Add(new ScanBarModuleID() { ifUse = false, id = 4 });
            arrayModuleID.Add(new ScanBarModuleID() { ifUse = false, id = 5 });
        }

        /// <summary>
        /// Reads the setting on every call, so a change of scanner type takes effect at the next
        /// check; IAI and PARTNER leave the buffer null.
        /// </summary>
        public byte[] buildCheckBuffer()
        {
            byte[] buffer = null;
            if (ParamManager.GetInstance().SettingConfig.getScanBarType() == param.JSON.SCANBAR_TYPE.MINDE)
                buffer = new byte[] { 0x16, 0x4d, 0x0d, 0x25, 0x25, 0x25, 0x56, 0x45, 0x52, 0x2e };
            else if(ParamManager.GetInstance().SettingConfig.getScanBarType() == param.JSON.SCANBAR_TYPE.YOUMING)
                buffer = new byte[] { 0x57, 0x00, 0x16, 0x01, 0x80, 0x00, 0x55, 0x00};
            return buffer;
        }

        public SerialType getCheckType()
        {
            return SerialType.SCAN_DEV;
        }

        /// <summary>
        /// Claims the first free slot in list order; e.g. with slots 0 to 2 in use it marks 3 and
        /// returns 3, and with all six in use it returns 15 without claiming.
        /// </summary>
        public int getInterfaceID()
        {
            foreach(ScanBarModuleID item in arrayModuleID)
            {
                if(!item.ifUse)
                {
                    item.ifUse = true;
                    return (int)item.id;
                }
            }
            return 15;
        }

        public bool handleBufferLow(byte[] buffer, int readCount)
        {
            // MINDE: the reply is recognised by the text ES4650 anywhere in the whole array,
            // regardless of readCount.
            if (ParamManager.GetInstance().SettingConfig.getScanBarType() == param.JSON.SCANBAR_TYPE.MINDE)
            {
                if (byteToString(buffer).Contains("ES4650"))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (ParamManager.GetInstance().SettingConfig.getScanBarType() == param.JSON.SCANBAR_TYPE.YOUMING)
            {// 读取到前面三个字符表明查询返回响应成功
                // YOUMING: needs the header bytes 31 00 00, more than five bytes read, and the two
                // bytes before readCount equal to 55 00. E.g. six bytes 31 00 00 xx 55 00 give
                // false. The header is tested before readCount, so the array must hold at least
                // three bytes.
                if (buffer[0] == 0x31 && buffer[1] == 0x00 && buffer[2] == 0x00 && readCount > 5 && buffer[readCount - 1] == 0x00 && buffer[readCount - 2] == 0x55)
                {
                    return false;
                }
                else
                {
                    return true;
                }   
            }
            else
            {
                // Any other model keeps returning true and is never recognised.
                return true;
            }
        }

        public void HandleProtocol(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count)
        {
            InfoLogs(buffer.ToString());
        }


        /// <summary>
        /// Decodes the whole array, ignoring bufferCount, and accepts any content.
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
        /// Expects an ID from 0 to 5 as handed out by getInterfaceID; the ID indexes the list
        /// directly, since slot i holds id i.
        /// </summary>
        public void uninstallInterfaceID(int interfaceID)
        {
            ((ScanBarModuleID)arrayModuleID[interfaceID]).ifUse = false;
        }
    }
}
