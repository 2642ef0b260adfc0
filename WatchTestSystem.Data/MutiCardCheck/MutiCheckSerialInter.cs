/*
 * Wraps a serial link to a test board. MutiCheckSerialInter sends commands, padding short ones
 * into a fixed 64-byte frame, and forwards online and offline events to an optional
 * IWatchTestUpdate. MutiCheckSerialProtHandle passes received protocol data on to a delegate
 * supplied by whoever creates it. The constructor hands that handler to SetInterfaceProtocol and
 * binds the online and offline callbacks, so incoming data reaches the delegate and connection
 * changes reach the update interface.
 */
using System;
using WatchTestSystem.Utils;
using WatchTestSystem.Utils.Interface;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Data.baseDir;
using MutiCheckSerialTypeTag = WatchTestSystem.Utils.Interface.checkType.myCDCSerialInt;

namespace WatchTestSystem.Data.MutiCardCheck
{
    #region 一个设备的接口
    /// <summary>
    /// 主板下位机接口
    /// </summary>
    public class MutiCheckSerialInter : baseDev
    {
        private IWatchTestUpdate updateInterface;
        private MutiCheckSerialProtHandle cdcHandle
        {
            get; set;
        }


        /// <summary>
        /// 预留的父类指针，为指向MonitorInterface基类的对象指针
        /// 用途，实现从bufferThread线程中访问到父类对象
        /// </summary>
        public object interfaceParent
        {
            get;
            set;
        }


        /// <summary>
        /// The online and offline callbacks are routed to updateInterface, which may be null. The
        /// null case is guarded in SerialOnline and SerialOffline.
        /// </summary>
        public MutiCheckSerialInter(SerialType type, int interfaceID, MutiCheckSerialProtHandle cdcHandle, IWatchTestUpdate updateInterface)
        {
            this.type = type;
            this.interfaceID = interfaceID;
            this.cdcHandle = cdcHandle;
            this.SetInterfaceProtocol(cdcHandle);
            this.updateInterface = updateInterface;

            // Assigning these inherited delegates is what routes connection changes into
            // SerialOnline and SerialOffline. Without them, updateInterface never hears of a
            // connect or disconnect.
            serialOnlineInvoke = SerialOnline;
            serialOfflineInvoke = SerialOffline;
        }

        /// <summary>
        /// Every direct command goes out as a zero-padded 64-byte frame. Commands longer than 64
        /// bytes are rejected, and count must not exceed cmd.Length.
        /// </summary>
        public byte[] sendDirectMsgWaitReturn(byte[] cmd, int count, int timeout, SerialBase.HandlePrivateHandle handle)
        {
            // The frame starts all zero, so any bytes after count stay zero. Example: a 5-byte
            // command goes out as those 5 bytes followed by 59 zero bytes.
            var newCmd = new byte[MutiCheckBoardFrames.FRAME_SIZE];
            if (cmd.Length > MutiCheckBoardFrames.FRAME_SIZE)
            {
                return null;
            }


            // Only the first count bytes are copied. If count exceeds cmd.Length, Array.Copy
            // throws ArgumentException instead of returning null.
            Array.Copy(cmd, 0, newCmd, 0, count);
            // The full FRAME_SIZE frame is always sent, whatever count was.
            return SendDirectCmdWaitReturn(newCmd, MutiCheckBoardFrames.FRAME_SIZE, timeout, handle);
        }

        public bool sendDirectMsg(byte[] cmd, int count)
        {
            var newCmd = new byte[MutiCheckBoardFrames.FRAME_SIZE];
            if (cmd.Length > MutiCheckBoardFrames.FRAME_SIZE)
            {
                return false;
            }
            Array.Copy(cmd, 0, newCmd, 0, count);
            // Returns true once the frame is handed to WriteBuffer. It says nothing about whether
            // the board replied.
            WriteBuffer(newCmd, 0, MutiCheckBoardFrames.FRAME_SIZE);
            return true;
        }

        /// <summary>
        /// Sends exactly count bytes with no padding and no 64-byte limit.
        /// </summary>
        public bool sendDirectMsgLarge(byte[] cmd, int count)
        {
            WriteBuffer(cmd, 0, count);
            return true;
        }
        public void SerialOnline()
        {
            if (updateInterface != null)
            {
                updateInterface.IWatchTestOnlineNotify();
            }
        }
        public void SerialOffline()
        {
            if (updateInterface != null)
            {
                updateInterface.IWatchTestOfflineNotify();
            }
        }



        public void sendGetVersion()
        {
            // The version request is just a header with len 0, turned into bytes by StructToBytes.
            // Unlike the direct messages, it is written at its struct size, not padded to
            // FRAME_SIZE.
            var cmdProt = new MutiCheckSerialTypeTag.Protocol_recv();
            cmdProt.cmd = (byte)MutiCheckSerialTypeTag.PROT_CMD_ENUM.REQ_CMD_GET_VERSION;
            cmdProt.len = 0;
            byte[] buffer = WatchTestSystem.Utils.utils.UtilsTools.StructToBytes(cmdProt);
            WriteBuffer(buffer, 0, buffer.Length);
        }
    }


    /// <summary>
    /// Only HandleProtocol is supported; it forwards to the delegate given at construction. Every
    /// other interface member throws NotSupportedException.
    /// </summary>
    public class MutiCheckSerialProtHandle : ICheckSerialTypeInterface
    {
        public delegate void cdcHandleProtocol(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count);

        /// <summary>
        /// This field is public and can be reassigned after construction. HandleProtocol therefore
        /// checks it for null on every call.
        /// </summary>
        public cdcHandleProtocol handle;

        /// <summary>
        /// The parent object is kept for the creator's use; nothing in this class reads it.
        /// </summary>
        public object parentObj { get; set; }

        public void HandleProtocol(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count)
        {
            if (handle != null)
            {
                // The handler receives the checkInterface argument as given, not this wrapper. The
                // delegate must use that argument to identify the source.
                handle(checkInterface, buffer, count);
            }
        }

        public MutiCheckSerialProtHandle(cdcHandleProtocol protocolHandle, object parent)
        {
            handle = new cdcHandleProtocol(protocolHandle);
            this.parentObj = parent;
        }

        public byte[] buildCheckBuffer()
        {
            throw new NotSupportedException();
        }

        public SerialType getCheckType()
        {
            throw new NotSupportedException();
        }

        public int getInterfaceID()
        {
            throw new NotSupportedException();
        }

        public bool handleBufferLow(byte[] buffer, int readCount)
        {
            throw new NotSupportedException();
        }

        public bool handleTypeBuffer(byte[] buffer, int bufferCount)
        {
            throw new NotSupportedException();
        }

        public void installInterfaceID()
        {
            throw new NotSupportedException();
        }

        public void interfaceIDInc()
        {
            throw new NotSupportedException();
        }

        public void uninstallInterfaceID(int interfaceID)
        {
            throw new NotSupportedException();
        }
    }

    #endregion

}
