/*
 * Represents one watch attached as a CDC virtual serial port and sends it commands through the
 * serial base class. The constructor stores the port type, interface id and protocol handle and
 * registers the protocol with SetInterfaceProtocol. It then points the base online and offline
 * actions at methods that forward to IWatchTestUpdate, and calls installInterface only after that.
 * Short commands are copied into zero-padded frames of Protocol_recv.PROTO_SIZE bytes before
 * writing, while sendDirectMsgLarge writes the caller's bytes as they are.
 */
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Data.baseDir;
using WatchTestSystem.Utils.Interface.checkType;
using myCDCSerialInt = WatchTestSystem.Utils.Interface.checkType.myCDCSerialInt;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.utils;
using System;
//使用 Action 委托而不显式声明新的委托类型
namespace WatchTestSystem.Data.myCDCSerialInterDir
{
    /// <summary>
    /// 手表类设备的CDC 虚拟串口类，当插入一个硬件，目前都是枚举为软件中为CDC虚拟串口，使用下面的接口来控制手表设备via serial port communication
    /// </summary>
    public class myCDCSerialInter : baseDev
    {

        /// <summary>
        /// Protocol handle given at construction, also registered through SetInterfaceProtocol.
        /// </summary>
        private mySerialProtHandle cdcHandle { get; set; }
        /// <summary>
        /// May be null; online and offline notices are then dropped.
        /// </summary>
        private IWatchTestUpdate updateInterface;

        public myCDCSerialInter(SerialType type, int interfaceID,mySerialProtHandle cdcHandle, IWatchTestUpdate updateInterface) 
        {
            this.type = type;
            this.interfaceID = interfaceID;
            this.cdcHandle = cdcHandle;
            SetInterfaceProtocol(cdcHandle);
            this.updateInterface = updateInterface;
            serialOnlineInvoke = new Action(SerialOnline);
            serialOfflineInvoke = new Action(SerialOffline);
            // Runs last, after the protocol and both actions are set.
            installInterface();
        }

        /// <summary>
        /// 向手表发送指令:
        /// 待确认  当recv_cmd==cmd && user_type ==1 当确认打印结束 设置值
        /// CDC  TYPE2
        /// </summary>
        /// <param name="cmd">发送的指令</param>
        /// <param name="count">指令长度</param>
        /// <param name="timeout">指令时间</param>
        /// <param name="handle">待确认句柄</param>
        /// <returns></returns>
        public byte[] sendDirectMsgWaitReturn(byte[] cmd, int count,int timeout, SerialBase.HandlePrivateHandle handle)
        {
            byte[] transferCmd = new byte[myCDCSerialInt.Protocol_recv.PROTO_SIZE];
            // Array.Copy throws ArgumentException when count exceeds cmd's length or PROTO_SIZE; a
            // 4-byte command becomes those 4 bytes followed by zeros up to PROTO_SIZE.
            Array.Copy(cmd, 0, transferCmd, 0, count);
            // The full frame is always sent, and the result is whatever the base call returns
            // after waiting up to timeout with handle.
            return SendDirectCmdWaitReturn(transferCmd, myCDCSerialInt.Protocol_recv.PROTO_SIZE, timeout, handle);
        }

        /// <summary>
        /// 向手表发送指令:
        /// CDC  TYPE2
        /// </summary>
        /// <param name="cmd">发送的指令</param>
        /// <returns></returns>
        public bool sendDirectMsg(byte[] cmd, int count)
        {
            byte[] transferCmd = new byte[myCDCSerialInt.Protocol_recv.PROTO_SIZE];
            Array.Copy(cmd, 0, transferCmd, 0, count);
            WriteBuffer(transferCmd, 0, myCDCSerialInt.Protocol_recv.PROTO_SIZE);

            // Returns true whenever WriteBuffer does not throw; it does not confirm that the watch
            // received the frame.
            return true;
        }
        /// <summary>
        /// 向手表发送指令:
        /// 应用于当发送的消息特别大时
        /// </summary>
        /// <returns></returns>
        public bool sendDirectMsgLarge(byte[] cmd, int count)
        {
            // No padding and no size limit: the first count bytes of cmd are written.
            WriteBuffer(cmd, 0, count);
            return true;
        }

        public void SerialOnline()
        {
            if (updateInterface != null) updateInterface.IWatchTestOnlineNotify();
        }

        public void SerialOffline()
        {
            if (updateInterface != null) updateInterface.IWatchTestOfflineNotify();
        }
        /// <summary>
        /// 得到版本号，用来检测稳定性
        /// </summary>
        public void sendGetVersion()
        {
            // The version request carries no payload, so len is 0.
            myCDCSerialInt.Protocol_recv inPortAssistant = new myCDCSerialInt.Protocol_recv()
            {
                cmd = myCDCSerialInt.cmdDef.CMD_REQ_VERSION,
                len = 0,
            };

            byte[] sendBytes = UtilsTools.StructToBytes(inPortAssistant);
            // The whole serialized struct is written, and this call does not wait for the reply.
            WriteBuffer(sendBytes, 0, sendBytes.Length);
        }
    }
}
