/*
 * Talks to a serial device whose reply format depends on the configured scan bar type, using one
 * timed request/reply loop under _syncRoot: save the port timeouts, write, gather reads into a
 * 256-byte buffer against a shared time budget, restore the timeouts in finally. Completion is
 * judged per method: by the attached checker in SendMessageByHandle, by the configured type in
 * handleBufferLow for probes, and by a CR LF ending for code and line reads. OpenDevice keeps an
 * already open port, and receive events are hooked only by serialRecvOn, whose handler passes
 * 64-byte chunks to the checker once a type is known.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.utils;
using JSON = WatchTestSystem.Utils.param.JSON;
namespace WatchTestSystem.Utils.Interface.Serial
{
    public partial class ScanBarSerialInfo : SerialBase
    {

        /// <summary>
        /// 256-byte ceiling on every reply gathered here; reaching it without a match ends in null.
        /// </summary>
        private const int maxSerialLen = 256;
        public SerialPort m_serialPort;
        /// <summary>
        /// Serializes exchanges and their temporary timeout changes on this port.
        /// </summary>
        private object _syncRoot = new object();
        /// <summary>
        /// Text sought in the line returned after the frame sent by sendCheckBlueConnectMessage.
        /// </summary>
        private const string DISCONNECT_OK = "BLE DSIC";


        /// <summary>
        /// Completion is decided by the attached checker, which sees the accumulated reply and the
        /// running total in bufferCount; without a checker the loop ends only on a full buffer or a
        /// timeout, both giving null.
        /// </summary>
        public override byte[] SendMessageByHandle(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            // Started before the lock, so waiting for another exchange uses up this call's budget.
            Stopwatch stopwatch = Stopwatch.StartNew();
            lock (_syncRoot)
            {
                int writeTimeoutBackup = m_serialPort.WriteTimeout;
                int readTimeOutBackup = m_serialPort.ReadTimeout;
                try
                {
                    // Remaining budget in ms, floored at 0; e.g. 5 s with 1.2 s gone leaves 3800.
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);
                    int writeMarkCount = waitMaxCount;
                    byte[] resultCmd = new byte[waitMaxCount];
                    byte[] inByte = new byte[waitMaxCount];
                    bool isWaiting = true;
                    int idx = 0;
                    while (writeMarkCount > 0 & isWaiting)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                        // Requests only the free space left; a read that outlasts ReadTimeout
                        // throws TimeoutException, logged by the catch.
                        int writeLength = m_serialPort.Read(inByte, 0, writeMarkCount);
                        Array.Copy(inByte, 0, resultCmd, idx, writeLength);
                        idx += writeLength;
                        writeMarkCount -= writeLength;

                        if (getICheckSerialTypeInterface() != null)
                        {
                            ICheckSerialTypeInterface checkSerialTypeInterface = getICheckSerialTypeInterface();
                            bufferCount += writeLength;
                            isWaiting = checkSerialTypeInterface.handleBufferLow(resultCmd, bufferCount);
                        }
                    }
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;

                    if (isWaiting == false)
                    {
                        // The whole waitMaxCount-sized buffer, untrimmed; bufferCount carries the
                        // length.
                        return resultCmd;
                    }
                    else
                    {
                        return null;
                    }

                }
                catch (System.Exception err)
                {
                    UtilsTools.ErrorLogs(err.ToString());
                    return null;
                }
                finally
                {
                    // Puts the caller's timeouts back on every exit path, exceptions included.
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;
                }
              
            }
        }


        /// <summary>
        /// Builds an unconfigured SerialPort; OpenDevice applies the settings.
        /// </summary>
        public ScanBarSerialInfo(string comName, JSON.serialParam_list_item param)
            : base(comName, param)
        {
            /*初始化SerialPort对象 */
            m_serialPort = new SerialPort();
        }
        /// <summary>
        /// Returns false (stop reading) when the reply fits the configured scan bar type and true
        /// to keep waiting; types other than the two handled never match, so their replies run to a
        /// full buffer or a timeout.
        /// </summary>
        public bool handleBufferLow(byte[] buffer, int readCount)
        {
            if (SingletonBase<ParamManager>.GetInstance().SettingConfig.getScanBarType() == JSON.SCANBAR_TYPE.MINDE)
            {
                // MINDE: the whole buffer is converted to text and searched for "ES4650", so bytes
                // past readCount are included in the search.
                string receivedText = UtilsTools.byteToString(buffer);
                if (receivedText.Contains("ES4650"))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (SingletonBase<ParamManager>.GetInstance().SettingConfig.getScanBarType() == JSON.SCANBAR_TYPE.YOUMING)
            {
                // YOUMING: the first byte is the character '1', the next two are 0, more than 5
                // bytes have arrived, and the reply ends in 0x55 then 0x00; e.g. 7 bytes
                // '1',0,0,x,x,0x55,0x00 match, while any 5-byte reply does not.
                if (buffer[0] == '1' && buffer[1] == 0 && buffer[2] == 0 && readCount > 5
                    && buffer[readCount - 1] == 0x00 && buffer[readCount - 2] == 0X55)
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
                return true;
            }

        }

        /// <summary>
        /// Line-end test: false once the last two counted bytes are CR LF; e.g. readCount 4 holding
        /// "AB\r\n" stops, "AB\r" keeps reading, and fewer than 2 bytes keep reading.
        /// </summary>
        public bool handleBufferALine(byte[] buffer, int readCount)
        {
            if (readCount >= 2 && buffer[readCount - 1] == '\n' && buffer[readCount - 2] == '\r')
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Probe exchange used by sendCheckMessage and sendCheckMessageNotOpen; completion is
        /// judged by handleBufferLow on the accumulated reply, not by the attached checker.
        /// </summary>
        private byte[] SendMessage(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            lock (_syncRoot)
            {
                int writeTimeoutBackup = m_serialPort.WriteTimeout;
                int readTimeOutBackup = m_serialPort.ReadTimeout;
                try
                {
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);
                    int writeMarkCount = waitMaxCount;
                    byte[] resultCmd = new byte[waitMaxCount];
                    byte[] inByte = new byte[waitMaxCount];
                    bool isWaiting = true;
                    int idx = 0;
                    while (writeMarkCount > 0 & isWaiting)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                        int writeLength = m_serialPort.Read(inByte, 0, writeMarkCount);
                        Array.Copy(inByte, 0, resultCmd, idx, writeLength);
                        idx += writeLength;
                        writeMarkCount -= writeLength;
                        // Running total, so handleBufferLow tests the ending of all bytes so far
                        // rather than just this read.
                        bufferCount += writeLength;
                        isWaiting = handleBufferLow(resultCmd, bufferCount);
                    }


                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;

                    if (isWaiting == false)
                    {
                        // Untrimmed buffer; the count travels back through bufferCount.
                        return resultCmd;
                    }
                    else
                    {
                        return null;
                    }

                }
                catch (System.Exception err)
                {
                    UtilsTools.ErrorLogs(err.ToString());
                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;
                }
            }
        }

        /// <summary>
        /// Code-read exchange behind serialWriteAsync: logs the frame and each read, and stops at a
        /// CR LF ending via handleBufferALine.
        /// </summary>
        private byte[] SendMessageGetCode(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            UtilsTools.PRINTF_HEX("scan CMD Send IN:", message);
            lock (_syncRoot)
            {
                int writeTimeoutBackup = m_serialPort.WriteTimeout;
                int readTimeOutBackup = m_serialPort.ReadTimeout;
                try
                {
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);
                    int writeMarkCount = waitMaxCount;
                    byte[] resultCmd = new byte[waitMaxCount];
                    byte[] inByte = new byte[waitMaxCount];
                    bool isWaiting = true;
                    int idx = 0;
                    while (writeMarkCount > 0 & isWaiting)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                        int writeLength = m_serialPort.Read(inByte, 0, writeMarkCount);
                        Array.Copy(inByte, 0, resultCmd, idx, writeLength);
                        idx += writeLength;
                        writeMarkCount -= writeLength;
                        bufferCount += writeLength;

                        UtilsTools.PrintfByte("scan ReadNewLine Read:", resultCmd);
                        // Called with the running total, so a CR in one read and the LF in the
                        // next still end the line.
                        isWaiting = handleBufferALine(resultCmd, bufferCount);

                    }

                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;

                    if (isWaiting == false)
                    {
                        // Logged only for a completed line; timeouts and full buffers return null
                        // without this log.
                        UtilsTools.PRINTF_HEX("scan CMD Send OUT SUCCESS:", message);
                        return resultCmd;
                    }
                    else
                    {
                        return null;
                    }


                }
                catch (System.Exception err)
                {
                    UtilsTools.PRINTF_HEX("scan CMD Send OUT ERROR:", message);
                    UtilsTools.ErrorLogs(err.ToString());

                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;
                }
            }
        }

        /// <summary>
        /// Probes the device type: clears isFindType, opens the port, sends the checker's probe
        /// with a 5 s budget, closes, and lets the checker judge the reply and its length. No
        /// checker, no probe frame, a failed open or an unmatched reply each give false.
        /// </summary>
        public override bool sendCheckMessage()
        {
            isFindType = false;
            ICheckSerialTypeInterface checkSerialTypeInterface = getICheckSerialTypeInterface();

            if (checkSerialTypeInterface != null)
            {
                byte[] checkBuffer = checkSerialTypeInterface.buildCheckBuffer();

                if (checkBuffer != null)
                {
                    if (OpenDevice() == false)
                    {
                        return false;
                    }
                    int count = 0;
                    byte[] returnBuffer = SendMessage(checkBuffer, new TimeSpan(0, 0, 5), maxSerialLen, ref count);

                    // Closed before judging, so the port is released either way.
                    CloseDevice();
                    if (returnBuffer != null)
                    {
                        return checkSerialTypeInterface.handleTypeBuffer(returnBuffer, count);
                    }

                }
            }

            return false;
        }
        /// <summary>
        /// Acts only after a successful open set isInit; closes and disposes the port.
        /// </summary>
        public override void CloseDevice()
        {
            if (isInit == true)
            {
                m_serialPort.Close();
                m_serialPort.Dispose();
            }
        }

        /// <summary>
        /// Runs on the port's event thread once serialRecvOn subscribes it. With a known type it
        /// drains complete 64-byte chunks into the checker's HandleProtocol, leaving any shorter
        /// tail for a later event; e.g. 130 waiting bytes give two chunks and leave 2.
        /// </summary>
        private void SysReceiveData(object sender, SerialDataReceivedEventArgs e)
        {

            try
            {
                if (isFindType)
                {
                    SerialPort sp = (SerialPort)sender;
                    byte[] inHexBuffer = new byte[64];
                    while (sp.BytesToRead >= 64)
                    {
                        sp.Read(inHexBuffer, 0, 64);
                        ICheckSerialTypeInterface checkSerialTypeInterface = getICheckSerialTypeInterface();

                        if (checkSerialTypeInterface != null)
                        {
                            checkSerialTypeInterface.HandleProtocol(checkSerialTypeInterface, inHexBuffer, 64);
                        }
                    }
                }
                else
                {
                    // Without a known type nothing is read; the event thread blocks for a second
                    // and the bytes stay in the driver buffer.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception err)
            {
                // Keeps exceptions from escaping the event thread.
                UtilsTools.ErrorLogs("Exception:" + err);

            }





        }

        /// <summary>
        /// An already open port counts as success without reapplying settings, so new Param values
        /// take effect only when the port is not open; otherwise every setting is applied before
        /// Open, and any failure logs, clears isInit and returns false.
        /// </summary>
        public override bool OpenDevice()
        {
            try
            {
                if (m_serialPort.IsOpen)
                {
                    return true;
                }
                // Set while the port is still closed, before Open.
                m_serialPort.ReadBufferSize = 65536;
                m_serialPort.PortName = m_comName;
                m_serialPort.BaudRate = Param.baudrate;
                m_serialPort.DataBits = Param.DataBits;
                m_serialPort.StopBits = Param.getStopBit();
                m_serialPort.Parity = Param.getParity();
                m_serialPort.Open();
                // Lets CloseDevice act later; receive events are not hooked here.
                isInit = true;

                return true;
            }
            catch (Exception err)
            {
                UtilsTools.ErrorLogs("this have same exception" + err.ToString());
                isInit = false;
                return false;
            }

        }

        /// <summary>
        /// Each call adds one DataReceived subscription; serialRecvOFF removes one.
        /// </summary>
        public override void serialRecvOn()
        {
            m_serialPort.DataReceived += new SerialDataReceivedEventHandler(SysReceiveData);
        }

        public override void serialRecvOFF()
        {
            m_serialPort.DataReceived -= new SerialDataReceivedEventHandler(SysReceiveData);
        }
        /// <summary>
        /// Write only, with no reply wait; any exception gives false without logging.
        /// </summary>
        public override bool serialWrite(byte[] buffer, int offset, int count)
        {
            try
            {
                UtilsTools.PRINTF_HEX("Serial Sending:", buffer);
                m_serialPort.Write(buffer, offset, count);
                return true;
            }
            catch (Exception err)
            {
                return false;
            }
        }
        /// <summary>
        /// Sends buffer as a whole via SendMessageGetCode with a 2 s budget and returns the reply
        /// trimmed to its length, CR LF included; null on timeout, error or no line ending within
        /// 256 bytes.
        /// </summary>
        public override byte[] serialWriteAsync(byte[] buffer, int offset, int count)
        {
            try
            {
           

                int readCount = 0;
                byte[] result = SendMessageGetCode(buffer, new TimeSpan(0, 0, 2), maxSerialLen, ref readCount);
                if (result == null)
                {
                    return null;
                }
                // e.g. a 14-byte code line comes back as a 14-element array.
                return UtilsTools.getArrayPart(result, 0, readCount);
            }
            catch (Exception err)
            {
                return null;
            }
        }



        /// <summary>
        /// Clears isFindType so SysReceiveData ignores incoming bytes, opens the port, writes a
        /// fixed frame, reads one line within 20 s via serialReadALineAsync, closes, and reports
        /// whether the line contains DISCONNECT_OK.
        /// </summary>
        public bool sendCheckBlueConnectMessage()
        {
            isFindType = false;

            if (OpenDevice() == false)
            {
                return false;
            }

            byte[] message = new byte[] { 0xFE, 0xEA, 0x20, 0x06, 0x51, 0x01 };
            serialWrite(message, 0, message.Length);

            byte[] buffer = serialReadALineAsync(20);
            CloseDevice();
            if (buffer != null && UtilsTools.byteToString(buffer).Contains(DISCONNECT_OK))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads without writing until a CR LF ending, with the timeout in whole seconds shared
        /// across all reads and at most 256 bytes; returns exactly the bytes read, or null on
        /// timeout, error or no line ending.
        /// </summary>
        public override byte[] serialReadALineAsync(int timeout)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            TimeSpan timeoutSpan = new TimeSpan(0, 0, timeout);
            const int totalReadLen = maxSerialLen;
            int readLength = 0;



            // Takes the same lock as the exchanges, so a line read cannot interleave with a
            // request/reply.
            lock (_syncRoot)
            {
                int writeTimeoutBackup = m_serialPort.WriteTimeout;
                int readTimeOutBackup = m_serialPort.ReadTimeout;

                try
                {
                    int writeMarkCount = totalReadLen;
                    byte[] totalByte = new byte[totalReadLen];
                    byte[] inByte = new byte[totalReadLen];
                    bool isWaiting = true;
                    int idx = 0;
                    while (writeMarkCount > 0 & isWaiting)
                    {
                        // e.g. timeout 20 with 19.5 s gone leaves 500 ms for this read.
                        m_serialPort.ReadTimeout = (int)Math.Max((timeoutSpan - stopwatch.Elapsed).TotalMilliseconds, 0);
                        int writeLength = m_serialPort.Read(inByte, 0, writeMarkCount);
                        Array.Copy(inByte, 0, totalByte, idx, writeLength);
                        idx += writeLength;
                        writeMarkCount -= writeLength;
                        readLength += writeLength;
                        UtilsTools.PrintfByte("scan ReadNewLine Not Read:", totalByte);
                        isWaiting = handleBufferALine(totalByte, readLength);

                    }

                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;

                    if (isWaiting == false)
                    {
                        // Trimmed, e.g. 10 bytes read give a 10-element array.
                        return UtilsTools.getArrayPart(totalByte, 0, readLength);
                    }
                    else
                    {
                        return null;
                    }


                }
                catch (System.Exception err)
                {
                    UtilsTools.ErrorLogs(err.ToString());
                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;
                }
            }
        }

        /// <summary>
        /// Opens with the current settings and closes again to show the port is usable; an already
        /// open port also counts as usable and is then closed.
        /// </summary>
        public override bool testVaildPort()
        {
            if (OpenDevice() == true)
            {
                CloseDevice();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same probe as sendCheckMessage but without opening or closing and with a 1 s budget, so
        /// the port must already be open; on a closed port the write throws inside SendMessage,
        /// which returns null, and this returns false.
        /// </summary>
        public override bool sendCheckMessageNotOpen()
        {
            isFindType = false;

            ICheckSerialTypeInterface checkSerialTypeInterface = getICheckSerialTypeInterface();

            if (checkSerialTypeInterface != null)
            {
                byte[] checkBuffer = checkSerialTypeInterface.buildCheckBuffer();

                if (checkBuffer != null)
                {
                    int count = 0;
                    byte[] returnBuffer = SendMessage(checkBuffer, new TimeSpan(0, 0, 1), maxSerialLen, ref count);

                    if (returnBuffer != null)
                    {
                        return checkSerialTypeInterface.handleTypeBuffer(returnBuffer, count);
                    }

                }
            }

            return false;
        }
    }
}
