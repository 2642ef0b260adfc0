/*
 * Base for the serial device classes: holds the port name, connection parameters, detected type
 * and the attached ICheckSerialTypeInterface, and declares the I/O operations each subclass
 * supplies. set_serial_type keeps isFindType in step with serial_type, and subclasses read
 * isFindType to decide whether received data goes to the checker's protocol handler. The protected
 * helpers give subclasses one timed write-then-read exchange, exchangeWithHandle, plus two reply
 * matchers to pass to it.
 */
using System;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.utils;
using JSON = WatchTestSystem.Utils.param.JSON;

namespace WatchTestSystem.Utils.Interface.Serial
{
    public abstract class SerialBase
    {
        /// <summary>
        /// Reply test used while reading: gets the command sent, the bytes gathered so far and
        /// their count; true means keep reading, false means the reply is complete.
        /// </summary>
        public delegate bool HandlePrivateHandle(byte[] cmd, byte[] returnValue, int length);

        public string m_comName;
        private JSON.serialParam_list_item _param;
        private bool _ifBind;
        /// <summary>
        /// Null until SetCheckInter is given a checker; subclass code tests for null before using
        /// it.
        /// </summary>
        private ICheckSerialTypeInterface _checkInterface;
        private int _interfaceID;
        public SerialType serial_type;
        public bool isInit
        {
            get;
            set;
        }
        public bool isFindType
        {
            get;
            set;
        }
        public JSON.serialParam_list_item Param
        {
            get { return _param; }
            set { _param = value; }

        }
        public bool IfBind
        {
            get { return _ifBind; }
            set { _ifBind = value; }
        }
        /// <summary>
        /// Starts with no type, not initialized and no checker attached.
        /// </summary>
        public SerialBase(string comName, JSON.serialParam_list_item param)
        {
            _param = param;
            isInit = false;
            isFindType = false;
            m_comName = comName;
            serial_type = SerialType.NONE_TYPE;
            SetCheckInter(null); //检验接口设置为null

        }

        /// <summary>
        /// Copies connection state only. Param, IfBind and the check interface keep this instance's
        /// own values.
        /// </summary>
        public void copy(SerialBase parent)
        {

            isInit = parent.isInit;
            isFindType = parent.isFindType;
            m_comName = parent.m_comName;
            serial_type = parent.serial_type;
            interfaceID = parent.interfaceID;
        }
        public abstract bool serialWrite(byte[] buffer, int offset, int count);
        public abstract byte[] serialWriteAsync(byte[] buffer, int offset, int count);
        public abstract byte[] serialWriteAsyncNewLine(byte[] buffer, int offset, int count, int timeout);
        public abstract byte[] serialWriteAsyncNewLineWaitConnect(byte[] buffer, int offset, int count, int timeout);
        public abstract byte[] SendDirectCmdWaitReturn(byte[] buffer, int count, int timeout, HandlePrivateHandle handle);

        public abstract byte[] serialReadALineAsync(int timeout);
        public abstract void serialRecvOn();
        public abstract void serialRecvOFF();
        public abstract bool OpenDevice();
        public abstract bool testVaildPort();
        public abstract void CloseDevice();

        public abstract bool sendCheckMessage();

        public void SetCheckInter(ICheckSerialTypeInterface interface_in)
        {
            _checkInterface = interface_in;
        }

        public ICheckSerialTypeInterface getICheckSerialTypeInterface()
        {
            return _checkInterface;
        }

        public int interfaceID
        {
            get { return _interfaceID; }
            set { _interfaceID = value; }
        }

        public SerialType serialTypeProperty
        {
            get { return serial_type; }
            set { serial_type = value; }
        }
        /// <summary>
        /// isFindType becomes true for every type except NONE_TYPE, which clears it.
        /// </summary>
        public void set_serial_type(SerialType type)
        {
            isFindType = false;
            serial_type = type;
            if (type != SerialType.NONE_TYPE)
            {
                isFindType = true;
            }
        }
        /// <summary>
        /// Probe variant for a port the caller already holds open.
        /// </summary>
        public abstract bool sendCheckMessageNotOpen();

        /// <summary>
        /// Reply matchers for the line exchanges (true = keep reading): a reply ends at CR LF, or
        /// once the connect notice "OK+CONN" has arrived.
        /// </summary>
        protected static bool lineNotEnded(byte[] cmd, byte[] buffer, int length)
        {
            // e.g. length 5 ending 0x0D 0x0A returns false; length 1 returns true.
            return !(length >= 2 && buffer[length - 2] == 0x0D && buffer[length - 1] == 0x0A);
        }

        protected static bool connectNotSeen(byte[] cmd, byte[] buffer, int length)
        {
            // Searches the whole buffer, not only the first length bytes, and ignores cmd.
            return !UtilsTools.byteToString(buffer).Contains("OK+CONN");
        }

        /// <summary>
        /// Writes message (which may be empty), then reads until handle says the reply is complete;
        /// the reply trimmed to the bytes read, or null on a timeout, a full buffer or an error.
        /// </summary>
        protected static byte[] exchangeWithHandle(System.IO.Ports.SerialPort port, object syncRoot, byte[] message, int timeoutSeconds, int waitMaxCount, HandlePrivateHandle handle)
        {
            // Started before the lock, so time waiting for the lock counts against timeoutSeconds.
            var sw = System.Diagnostics.Stopwatch.StartNew();
            TimeSpan timeout = new TimeSpan(0, 0, timeoutSeconds);
            lock (syncRoot)
            {
                var writeTimeout = port.WriteTimeout;
                var readTimeout = port.ReadTimeout;
                try
                {
                    // Clamped at zero so a spent budget never becomes a negative timeout.
                    port.WriteTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);
                    port.Write(message, 0, message.Length);
                    byte[] result = new byte[waitMaxCount];
                    int received = 0;
                    bool waiting = true;
                    // Stops when handle reports completion or the buffer is full; a full buffer
                    // with handle still waiting returns null.
                    while (received < waitMaxCount && waiting)
                    {
                        port.ReadTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);
                        // Reads straight into result at its current end, asking only for the room
                        // left; e.g. waitMaxCount 256 with 40 received asks for at most 216. A
                        // read past ReadTimeout throws TimeoutException, handled below.
                        received += port.Read(result, received, waitMaxCount - received);
                        // handle sees the whole buffer, zero-filled past received, together with
                        // the true count.
                        waiting = handle(message, result, received);
                    }
                    return waiting ? null : UtilsTools.getArrayPart(result, 0, received);
                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs(e.ToString());
                    return null;
                }
                finally
                {
                    // Restores the caller's timeouts on every path, exceptions included.
                    port.ReadTimeout = readTimeout;
                    port.WriteTimeout = writeTimeout;
                }
            }
        }

        public abstract byte[] SendMessageByHandle(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount);
    }
}
