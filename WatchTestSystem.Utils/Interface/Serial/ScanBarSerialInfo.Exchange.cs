/*
 * Each exchange runs through exchangeWithHandle on this port under _syncRoot, with maxSerialLen as
 * the reply limit. The methods differ only in the stop test passed, and the whole buffer is sent.
 */
namespace WatchTestSystem.Utils.Interface.Serial
{
    public partial class ScanBarSerialInfo
    {
        /// <summary>
        /// Here the caller supplies the stop test.
        /// </summary>
        public override byte[] SendDirectCmdWaitReturn(byte[] buffer, int count, int timeout, HandlePrivateHandle handle)
        {
            return exchangeWithHandle(m_serialPort, _syncRoot, buffer, timeout, maxSerialLen, handle);
        }

        public override byte[] serialWriteAsyncNewLine(byte[] buffer, int offset, int count, int timeout)
        {
            return exchangeWithHandle(m_serialPort, _syncRoot, buffer, timeout, maxSerialLen, lineNotEnded);
        }

        public override byte[] serialWriteAsyncNewLineWaitConnect(byte[] buffer, int offset, int count, int timeout)
        {
            return exchangeWithHandle(m_serialPort, _syncRoot, buffer, timeout, maxSerialLen, connectNotSeen);
        }
    }
}
