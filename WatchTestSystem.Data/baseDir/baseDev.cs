/*
 * Holds one serial device's binding: the type and ID select a SerialBase from the
 * MutiCheckSerialManager singleton, installInterface opens and binds it, and the write and read
 * wrappers forward to it. Subclasses must set type, interfaceID, the protocol handler and both
 * callbacks before calling installInterface. That method invokes a callback on every path and
 * applies the protocol only at that moment. Every wrapper returns false or null when no port is
 * bound instead of throwing.
 */
using System;
using WatchTestSystem.Utils;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.Interface;
using WatchTestSystem.Utils.Interface.Serial;

namespace WatchTestSystem.Data.baseDir
{
    public class baseDev : IAssembling
    {
        /// <summary>
        /// Bound port; null until installInterface succeeds, and cleared again after any failed
        /// install.
        /// </summary>
        private SerialBase inter
        {
            get;
            set;
        }

        private ICheckSerialTypeInterface interfaceProtocol
        {
            get;
            set;
        }

        /// <summary>
        /// Both are called directly by installInterface without a null check, so they must be
        /// assigned before it runs.
        /// </summary>
        public Action serialOnlineInvoke;

        public Action serialOfflineInvoke;

        public void SetInterfaceProtocol(WatchTestSystem.Utils.Interface.ICheckSerialTypeInterface interProtocol)
        {
            interfaceProtocol = interProtocol;
        }

        public SerialBase getInterface()
        {
            return inter;
        }

        public void serialRecvOn()
        {
            inter.serialRecvOn();
        }

        #region 类变量
        private WatchTestSystem.Utils.genum.SerialType _type;
        public WatchTestSystem.Utils.genum.SerialType type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        private int _interfaceID;
        public int interfaceID
        {
            get
            {
                return _interfaceID;
            }
            set
            {
                _interfaceID = value;
            }
        }
        #endregion

        /// <summary>
        /// A failed lookup or a port that will not open fires the offline callback, closes and
        /// unbinds any previous port, and clears the binding. A port that fails to open is also
        /// removed from the manager; a missing one is not.
        /// </summary>
        public bool installInterface()
        {
            SerialBase t = MutiCheckSerialManager.GetInstance().GetSerialInfo(_type, _interfaceID);
            if (t == null)
            {
                serialOfflineInvoke();
                if (inter != null)
                {
                    inter.CloseDevice();
                    inter.SetCheckInter(null);
                }
                inter = null;
                return false;
            }
            inter = t;
            if (!t.OpenDevice())
            {
                serialOfflineInvoke();
                if (inter != null)
                {
                    inter.CloseDevice();
                    inter.SetCheckInter(null);
                }
                inter = null;
                MutiCheckSerialManager.GetInstance().removeSerialInfo(t);
                return false;
            }
            // A successful install marks the port bound, attaches the protocol handler stored
            // earlier, then fires the online callback.
            t.IfBind = true;
            inter.SetCheckInter(interfaceProtocol);
            serialOnlineInvoke();
            return true;
        }

        public bool WriteBuffer(byte[] buffer, int offset, int count)
        {
            // Each wrapper below returns false or null when nothing is bound, otherwise the
            // SerialBase call's own result.
            return inter == null ? false : inter.serialWrite(buffer, offset, count);
        }

        public byte[] WriteBufferAsync(byte[] buffer, int offset, int count)
        {
            return inter == null ? null : inter.serialWriteAsync(buffer, offset, count);
        }

        public byte[] WriteBufferAsyncNewLine(byte[] buffer, int offset, int count, int timeout)
        {
            return inter == null ? null : inter.serialWriteAsyncNewLine(buffer, offset, count, timeout);
        }

        public byte[] WriteBufferAsyncNewLineWaitConnect(byte[] buffer, int offset, int count, int timeout)
        {
            return inter == null ? null : inter.serialWriteAsyncNewLineWaitConnect(buffer, offset, count, timeout);
        }

        public byte[] SendDirectCmdWaitReturn(byte[] buffer, int count, int timeout, SerialBase.HandlePrivateHandle handle)
        {
            return inter == null ? null : inter.SendDirectCmdWaitReturn(buffer, count, timeout, handle);
        }

        public byte[] ReadALineAsync(int timeout)
        {
            return inter == null ? null : inter.serialReadALineAsync(timeout);
        }


        /// <summary>
        /// Re-fetches the port for the same type and ID and rebinds it without opening it or
        /// calling any callback. It returns false and clears the binding when the manager has none.
        /// </summary>
        public bool removeInterface()
        {
            SerialBase t = MutiCheckSerialManager.GetInstance().GetSerialInfo(_type, _interfaceID);
            if (t == null)
            {
                inter = null;
                return false;
            }
            inter = t;
            return true;
        }
    }
}
