/*
 * Reads a barcode by sending the capture command for the scanner type chosen in the settings (IAI
 * or PARTNER) over a serial port bound through baseDev, and returns the decoded text or null. The
 * constructor stores the type, ID and listener and wires the online/offline callbacks to the
 * IScanBarUpdate listener. It then installs the interface, so the listener hears the port state at
 * once.
 */
using System;
using WatchTestSystem.Utils;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Data.baseDir;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.param.JSON;

namespace WatchTestSystem.Data.barcodeScannerDir
{
    public class barcodeScanner : baseDev
    {
        IScanBarUpdate updateInterface;

        public barcodeScanner(WatchTestSystem.Utils.genum.SerialType type, int interfaceID, IScanBarUpdate updateInterface)
        {
            this.type = type;
            this.interfaceID = interfaceID;
            this.updateInterface = updateInterface;
            serialOnlineInvoke = new Action(SerialOnline);
            serialOfflineInvoke = new Action(SerialOffline);
            installInterface();
        }

        public void SerialOnline()
        {
            if (updateInterface != null)
            {
                updateInterface.IScanOnlineNotify();
            }
        }

        public void SerialOffline()
        {
            if (updateInterface != null)
            {
                updateInterface.IScanOfflineNotify();
            }
        }

        /// <summary>
        /// Each call makes one blocking request. Scanner types other than IAI and PARTNER, or an
        /// unbound port, give null.
        /// </summary>
        public string startCapture()
        {
            byte[] openCmd = null;
            if (ParamManager.GetInstance().SettingConfig.getScanBarType() == SCANBAR_TYPE.IAI)
            {
                openCmd = new byte[] { 0x16, 0x54, 0x0D };
                byte[] resp = WriteBufferAsync(openCmd, 0, openCmd.Length);
                if (resp != null)
                {
                    // An IAI reply is cut with offset 0 and length Length − 2, which drops its two
                    // trailing bytes; a 12-byte reply yields 10 bytes of text.
                    resp = UtilsTools.getArrayPart(resp, 0, resp.Length - 2);
                    return UtilsTools.byteToString(resp);
                }
                else
                {
                    // With no IAI reply, a second IAI command is sent and its reply discarded
                    // before returning null.
                    if (ParamManager.GetInstance().SettingConfig.getScanBarType() == SCANBAR_TYPE.IAI)
                    {
                        openCmd = new byte[] { 0x16, 0x55, 0x0D };
                    }
                    else if (ParamManager.GetInstance().SettingConfig.getScanBarType() == SCANBAR_TYPE.PARTNER)
                    {
                        _ = new byte[] { 0x57, 0x00, 0x19, 0x00, 0x55, 0x00 };
                    }
                    resp = WriteBufferAsync(openCmd, 0, openCmd.Length);
                    return null;
                }
            }
            else if (ParamManager.GetInstance().SettingConfig.getScanBarType() == SCANBAR_TYPE.PARTNER)
            {
                openCmd = new byte[] { 0x57, 0x00, 0x18, 0x00, 0x55, 0x00 };
                byte[] resp = WriteBufferAsync(openCmd, 0, openCmd.Length);
                if (resp != null)
                {
                    byte[] content = resp;
                    if (content != null)
                    {
                        // A PARTNER reply is cut with offset 6 and length Length − 8, which drops
                        // a six-byte head and a two-byte tail; a 20-byte reply yields the 12 bytes
                        // starting at index 6.
                        content = UtilsTools.getArrayPart(content, 6, content.Length - 8);
                        return UtilsTools.byteToString(content);
                    }
                    else
                    {
                        if (ParamManager.GetInstance().SettingConfig.getScanBarType() == SCANBAR_TYPE.IAI)
                        {
                            openCmd = new byte[] { 0x16, 0x55, 0x0D };
                        }
                        else if (ParamManager.GetInstance().SettingConfig.getScanBarType() == SCANBAR_TYPE.PARTNER)
                        {
                            _ = new byte[] { 0x57, 0x00, 0x19, 0x00, 0x55, 0x00 };
                        }
                        resp = WriteBufferAsync(openCmd, 0, openCmd.Length);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    };
}
