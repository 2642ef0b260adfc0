using System;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.Interface.Serial
{
    public partial class MyCDCSerialInfo
    {
        /// <summary>
        /// Sends and waits up to 5 s for a reply that the check interface accepts.
        /// </summary>
        public override byte[] serialWriteAsync(byte[] buffer, int offset, int count)
        {
            int recvBufferLen = 0;
            byte[] result = SendMessage(buffer, new TimeSpan(0, 0, 5), maxSerialLen, ref recvBufferLen);
            return result == null ? null : UtilsTools.getArrayPart(result, 0, recvBufferLen);
        }

        public override byte[] serialWriteAsyncNewLine(byte[] buffer, int offset, int count, int timeout)
        {
            return SendDirectCmdWaitReturn(buffer, count, timeout, lineNotEnded);
        }

        public override byte[] serialWriteAsyncNewLineWaitConnect(byte[] buffer, int offset, int count, int timeout)
        {
            return SendDirectCmdWaitReturn(buffer, count, timeout, connectNotSeen);
        }

        /// <summary>
        /// Reads one CR LF-terminated line without sending anything; timeout is in seconds.
        /// </summary>
        public override byte[] serialReadALineAsync(int timeout)
        {
            return SendDirectCmdWaitReturn(new byte[0], 0, timeout, lineNotEnded);
        }

        /// <summary>
        /// Same as sendCheckMessage, but on a port that is already open, which stays open.
        /// </summary>
        public override bool sendCheckMessageNotOpen()
        {
            isFindType = false;
            ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();
            byte[] buffer = checkSerialTypeInter?.buildCheckBuffer();
            if (buffer == null)
            {
                return false;
            }
            int count = 0;
            byte[] resultRecv = SendMessage(buffer, new TimeSpan(0, 0, 1), maxSerialLen, ref count);
            return resultRecv != null && checkSerialTypeInter.handleTypeBuffer(resultRecv, count);
        }
    }
}
