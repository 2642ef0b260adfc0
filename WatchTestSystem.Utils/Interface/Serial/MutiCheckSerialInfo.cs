/*
 * Runs a serial link as request/reply exchanges. Each exchange writes a command under _syncRoot,
 * then reads into a 256-byte buffer until a completion test says the reply is whole, all within
 * one deadline, and returns only the bytes received. The completion test is either the check
 * interface's handleBufferLow (SendMessage, SendMessageByHandle) or a delegate passed to
 * serialWriteAsyncWithPrivate, which the line-based and wait-connect calls use. OpenDevice opens
 * and configures the port, or adopts one that is already open, and subscribes SysReceiveData1,
 * which consumes 64-byte blocks only while isFindType is set; the check methods clear that flag
 * first so their synchronous reads see the reply.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;


//多检测协议 CDC

namespace WatchTestSystem.Utils.Interface.Serial
{
    /// <summary>
    /// USB CDC variant; it can also wrap a SerialPort that is already open.
    /// </summary>
    public class MutiCheckSerialInfo : SerialBase
    {
        /// <summary>
        /// Every exchange passes this as waitMaxCount, so a reply is capped at 256 bytes; a longer
        /// reply that never passes its completion test ends as null once the buffer fills.
        /// </summary>
        private const int maxSerialLen = 256;//代表蓝牙传递的命令最大为256
        public SerialPort m_serialPort;
        /// <summary>
        /// sendCheckBlueConnectMessage returns true only when the line read back contains this
        /// text.
        /// </summary>
        private const string DISCONNECT_OK = "BLE DSIC";

        /// <summary>
        /// Without a checker, handle stays true, so the method always returns null.
        /// </summary>
        public override byte[] SendMessageByHandle(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            // The stopwatch starts before the lock is taken, so time spent waiting for another
            // exchange on this instance counts against timeout.
            var sw = Stopwatch.StartNew();
            lock (_syncRoot)
            {
                // The port's own timeouts are saved here and restored in finally, so the deadlines
                // of one exchange do not carry over into later plain writes or reads.
                var writeTimeout = m_serialPort.WriteTimeout;
                var readTimeout = m_serialPort.ReadTimeout;
                try
                {
                    // Each step gets only the time left, clamped at 0. For example, with a 1 s
                    // timeout and a write that takes 100 ms, the first ReadTimeout is about 900
                    // ms, and if 600 ms have passed at the next read it is about 400 ms.
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);

                    var count = waitMaxCount;

                    byte[] result = new byte[waitMaxCount];
                    byte[] readBuf = new byte[waitMaxCount];
                    bool handle = true;
                    int comBufferCount = 0;
                    //应答定长返回结果
                    while (count > 0 && handle)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);

                        // Read may return fewer bytes than requested, and count shrinks by each
                        // read so the total never passes waitMaxCount: 10 bytes read leaves at
                        // most 246 more of 256. When nothing arrives in time, Read throws and the
                        // catch returns null.
                        var read = m_serialPort.Read(readBuf, 0, count);

                        Array.Copy(readBuf, 0, result, comBufferCount, read);
                        comBufferCount = comBufferCount + read;

                        count -= read;

                        // bufferCount grows only while a checker exists, and it accumulates onto
                        // the caller's starting value, so callers pass 0 and later use it as the
                        // reply length.
                        if (getICheckSerialTypeInterface() != null)
                        {
                            ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();
                            bufferCount = bufferCount + read;
                            handle = checkSerialTypeInter.handleBufferLow(result, bufferCount);
                        }

                    }

                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;

                    // The loop also stops when the buffer is full; only a reply the checker
                    // accepted is returned, as the whole waitMaxCount array, which the caller
                    // trims with bufferCount.
                    if (!handle)
                    {
                        return result;
                    }

                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs(e.ToString());
                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;
                }

                return null;
            }
        }

        public override bool testVaildPort()
        {
            // Only a port this call opened is closed again. An already open port counts as valid
            // straight away, though OpenDevice still subscribes SysReceiveData1 once more.
            bool wasOpen = m_serialPort.IsOpen;
            if (OpenDevice())
            {
                if (!wasOpen)
                {
                    CloseDevice();
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// The lock belongs to this instance, so two instances wrapping the same SerialPort through
        /// the second constructor do not share it; it orders only exchanges made through this
        /// object.
        /// </summary>
        private object _syncRoot = new object();


        /// <summary>
        /// The new port stays unconfigured until OpenDevice sets its name and line settings from
        /// m_comName and Param.
        /// </summary>
        public MutiCheckSerialInfo(string comName, serialParam_list_item param) : base(comName, param)
        {
            m_serialPort = new SerialPort();
        }

        /// <summary>
        /// Takes a port that is shared with the caller; testVaildPort and sendCheckMessage leave it
        /// open, CloseDevice disposes it.
        /// </summary>
        public MutiCheckSerialInfo(string comName, serialParam_list_item param,SerialPort portIn) : base(comName, param)
        {
            m_serialPort = portIn;
        }


        /// <summary>
        /// The checker sees the whole reply gathered so far, so a frame split across reads is
        /// still recognised.
        /// </summary>
        private byte[] SendMessage(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            var sw = Stopwatch.StartNew();

            // Unlike SendMessageByHandle, this path logs the command and each partial read; the
            // write, deadline and completion rules are the same.
            UtilsTools.PRINTF_HEX("CDC CMD Send IN:", message);

            lock (_syncRoot)
            {
                var writeTimeout = m_serialPort.WriteTimeout;
                var readTimeout = m_serialPort.ReadTimeout;
                try
                {
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);

                    var count = waitMaxCount;

                    byte[] result = new byte[waitMaxCount];
                    byte[] readBuf = new byte[waitMaxCount];
                    bool handle = true;
                    int comBufferCount = 0;
                    //应答定长返回结果
                    while (count > 0 && handle)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);

                        var read = m_serialPort.Read(readBuf, 0, count);

                        Array.Copy(readBuf, 0, result, comBufferCount, read);
                        comBufferCount = comBufferCount + read;

                        count -= read;

                        UtilsTools.PrintfByte("CDC ReadNewLine Read:", result);

                        // The checker is looked up again after every read; without one, handle
                        // stays true and the exchange can only end in null.
                        if (getICheckSerialTypeInterface() != null)
                        {
                            bufferCount = bufferCount + read;
                            handle = getICheckSerialTypeInterface().handleBufferLow(result, bufferCount);
                        }
                    }

                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;

                    if (!handle)
                    {
                        return result;
                    }
                     

                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs(e.ToString());
                    UtilsTools.PRINTF_HEX("CDC CMD Send OUT ERROR:",message);
                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;
                }

                return null;
            }
        }


        public override bool sendCheckMessage()
        {
            //串口协议检测为700M 要关闭该选项
            isFindType = false;

            // isFindType was cleared just above, so SysReceiveData1, which OpenDevice subscribes,
            // sleeps instead of draining the reply in 64-byte blocks before SendMessage reads it.
            ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();

            if (checkSerialTypeInter != null)
            {
                byte[] buffer = checkSerialTypeInter.buildCheckBuffer();

                if (buffer != null)
                {
                    bool wasOpen = m_serialPort.IsOpen;
                    if (!OpenDevice())
                    {
                        return false;
                    }

                    // count starts at 0 because SendMessage adds each read onto it; it becomes the
                    // reply length passed to handleTypeBuffer.
                    int count = 0;
                    // The CDC probe gets only 1 s.
                    byte[] resultRecv = SendMessage(buffer, new TimeSpan(0, 0, 1), maxSerialLen, ref count);

                    // A port that was open before, such as one shared with its caller, stays open.
                    if (!wasOpen)
                    {
                        CloseDevice();
                    }

                    // The result is false when there is no checker, no probe buffer, a failed open
                    // or no accepted reply; otherwise handleTypeBuffer decides, given the full
                    // buffer and count.
                    if (resultRecv != null)
                    {
                        return checkSerialTypeInter.handleTypeBuffer(resultRecv, count);
                    }
                }
            }
            return false;
        }

        public override void CloseDevice()
        {
            // Only a successful OpenDevice sets isInit. Closing also disposes the port, including
            // one passed in by a caller; errors while closing are logged, not thrown, and isInit
            // is left set.
            if (isInit)
            {
                try
                {
                    m_serialPort.Close();
                    m_serialPort.Dispose();
                }
                catch (Exception ex)
                {
                    UtilsTools.ErrorLogs("关闭串口" + m_comName + "时报错");
                }
            }
        }

        private void SysReceiveData1(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {


                // Runs on the port's event thread. While isFindType is set it hands whole 64-byte
                // blocks to the checker's HandleProtocol, reusing one array: with 150 bytes
                // waiting, two blocks go and 22 bytes wait for a later event. With the flag clear
                // it only sleeps 1 s and leaves the data for the synchronous reads.
                if (isFindType)
                {
                    SerialPort mysp = (SerialPort)sender;
                    Byte[] arrayData = new Byte[64];

                    while (mysp.BytesToRead >= 64)
                    {
                        mysp.Read(arrayData, 0, 64);

                        ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();

                        checkSerialTypeInter?.HandleProtocol(checkSerialTypeInter, arrayData, 64);


                    }
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the handler are logged here rather than propagated out of the
                // event.
                UtilsTools.ErrorLogs("Exception:" + ex);
            }
        }

        /// <summary>
        /// Every successful call subscribes SysReceiveData1 again, even when the port is already
        /// open, so repeated opens stack up duplicate handlers.
        /// </summary>
        public override bool OpenDevice()
        {
            try
            {
                // An already open port, as with the second constructor, is adopted as is, with its
                // settings left alone, since ReadBufferSize cannot be changed on an open
                // SerialPort.
                if (m_serialPort.IsOpen)
                {
                    m_serialPort.DataReceived += new SerialDataReceivedEventHandler(SysReceiveData1);
                    isInit = true;
                    return true;
                }

                // ReadBufferSize has to be set before Open; the large driver buffer holds bursts
                // that arrive between reads.
                m_serialPort.ReadBufferSize = 65536;

                m_serialPort.PortName = m_comName;
                m_serialPort.BaudRate = Param.baudrate;
                m_serialPort.DataBits = Param.DataBits;
                m_serialPort.StopBits = Param.getStopBit();
                m_serialPort.Parity = Param.getParity();

                m_serialPort.Open();
                // The handler is attached only after Open succeeds; if any step throws, isInit is
                // cleared and false is returned.
                m_serialPort.DataReceived += new SerialDataReceivedEventHandler(SysReceiveData1);
                isInit = true;
                return true;
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("this have same exception" + ex.ToString());
                isInit = false;
                return false;
            }

        }

        public override void serialRecvOn()
        {
            // Each call adds one more subscription on top of the ones OpenDevice adds.
            m_serialPort.DataReceived += new SerialDataReceivedEventHandler(SysReceiveData1);
        }

        public override void serialRecvOFF()
        {
            // Removing with a new delegate for the same method and instance detaches one matching
            // subscription, so one call does not undo several OpenDevice or serialRecvOn calls.
            m_serialPort.DataReceived -= new SerialDataReceivedEventHandler(SysReceiveData1);
        }

        public bool sendCheckBlueConnectMessage()
        {
            //串口协议检测为700M 要关闭该选项
            isFindType = false;

            if (!OpenDevice())
            {
                return false;
            }

            // A fixed six-byte query is written with no wait for a reply, and its success flag is
            // not checked; the answer is then read as one line for up to 20 s.
            byte[] blueCmd = { 0xFE, 0xEA, 0x20, 0x06, 0x51, 0x01 };
            serialWrite(blueCmd, 0, blueCmd.Length);
            byte[] result = serialReadALineAsync(20);

            // Unlike sendCheckMessage, this closes and disposes the port even if it was already
            // open before the call.
            CloseDevice();

            if (result != null && UtilsTools.byteToString(result).Contains(DISCONNECT_OK))
            {
                return true;
            }

            return false;

        }

        public override bool serialWrite(byte[] buffer, int offset, int count)
        {
            try
            {

                // A plain write with no lock and the port's current WriteTimeout, so it is not
                // ordered against an exchange running on another thread; errors are logged and
                // reported as false.
                UtilsTools.PRINTF_HEX("Serial Sending:", buffer);

                m_serialPort.Write(buffer, offset, count);

                return true;
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("发送错误：" + ex.ToString());
                return false;
            }
        }

        private byte[] serialWriteAsyncWithPrivate(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount, HandlePrivateHandle handle)
        {
            // serialReadALineAsync calls this with an empty message, so nothing is sent and only
            // the reading loop matters.
            var sw = Stopwatch.StartNew();
            lock (_syncRoot)
            {
                var writeTimeout = m_serialPort.WriteTimeout;
                var readTimeout = m_serialPort.ReadTimeout;
                try
                {
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);

                    var count = waitMaxCount;

                    byte[] result = new byte[waitMaxCount];
                    byte[] readBuf = new byte[waitMaxCount];
                    bool waiting = true;
                    int comBufferCount = 0;
                    //应答定长返回结果
                    while (count > 0 && waiting)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);

                        var read = m_serialPort.Read(readBuf, 0, count);

                        Array.Copy(readBuf, 0, result, comBufferCount, read);
                        comBufferCount = comBufferCount + read;

                        count -= read;

                        bufferCount = bufferCount + read;


                        UtilsTools.PrintfByte("AsyncWithPrivate Read:", result);

                        // The delegate gets the sent message, the whole buffer so far and the
                        // running count; true keeps reading, false marks the reply complete.
                        waiting = handle(message, result, bufferCount);


                    }

                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;

                    if (!waiting)
                    {
                        return result;
                    }

                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs(e.ToString());
                    UtilsTools.WriteLogs("Error.log", "Error", e.ToString());
                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;
                }

                return null;
            }
        }

        public override byte[] SendDirectCmdWaitReturn(byte[] buffer, int count, int timeout, HandlePrivateHandle handle)
            {
                try
                {
                    int recvBufferLen = 0;
                    // timeout is in whole seconds. The reply is trimmed to recvBufferLen, so 12
                    // bytes received give a 12-byte array rather than the 256-byte buffer; any
                    // failure, including a timeout, yields null.
                    byte[] result = serialWriteAsyncWithPrivate(buffer, new TimeSpan(0, 0, timeout), maxSerialLen, ref recvBufferLen, handle);

                    if (result == null)
                    {
                        return null;
                    }

                    return UtilsTools.getArrayPart(result, 0, recvBufferLen);
                }
                catch (Exception ex)
                {
                    return null;
                }
            }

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
            // Completion is left to lineNotEnded, which serialWriteAsyncWithPrivate calls after
            // each read, reading on while it returns true.
            return SendDirectCmdWaitReturn(buffer, count, timeout, lineNotEnded);
        }

        public override byte[] serialWriteAsyncNewLineWaitConnect(byte[] buffer, int offset, int count, int timeout)
        {
            // The same exchange with connectNotSeen as the completion delegate; timeout is in
            // seconds.
            return SendDirectCmdWaitReturn(buffer, count, timeout, connectNotSeen);
        }

        /// <summary>
        /// Reads one CR LF-terminated line without sending anything; timeout is in seconds.
        /// </summary>
        public override byte[] serialReadALineAsync(int timeout)
        {
            // An empty message turns the exchange into a pure read, using the same completion
            // delegate as serialWriteAsyncNewLine.
            return SendDirectCmdWaitReturn(new byte[0], 0, timeout, lineNotEnded);
        }

        /// <summary>
        /// Same as sendCheckMessage, but on a port that is already open, which stays open.
        /// </summary>
        public override bool sendCheckMessageNotOpen()
        {
            isFindType = false;
            ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();
            // With no checker, buffer is null and the method returns false, so
            // checkSerialTypeInter cannot be null on the last line.
            byte[] buffer = checkSerialTypeInter?.buildCheckBuffer();
            if (buffer == null)
            {
                return false;
            }
            int count = 0;
            // The port is neither opened nor closed here; if it is closed, the write throws,
            // SendMessage returns null and the result is false.
            byte[] resultRecv = SendMessage(buffer, new TimeSpan(0, 0, 1), maxSerialLen, ref count);
            return resultRecv != null && checkSerialTypeInter.handleTypeBuffer(resultRecv, count);
        }
    }
}
