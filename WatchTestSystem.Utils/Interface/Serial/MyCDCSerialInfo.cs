/*
 * Drives a serial port: a probe frame from the attached ICheckSerialTypeInterface is written and
 * the reply read back until the checker reports it complete, and once a device type is known a
 * DataReceived handler feeds 64-byte chunks to the checker's protocol handler. OpenDevice
 * configures the port from Param and m_comName and hooks the receive handler; CloseDevice closes
 * and disposes it. The request/reply methods follow one pattern under _syncRoot: save the port
 * timeouts, spend one time budget across the write and every read, gather reads into a
 * waitMaxCount-sized buffer, and restore the timeouts in finally. Timeouts, errors and a full
 * buffer give null.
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
    public partial class MyCDCSerialInfo : SerialBase
    {

        /// <summary>
        /// Upper bound on reply bytes gathered by the exchanges here; a reply that has not matched
        /// within 256 bytes ends in null.
        /// </summary>
        private const int maxSerialLen = 256;
        /// <summary>
        /// Created once in the constructor and reconfigured by every OpenDevice call.
        /// </summary>
        public SerialPort m_serialPort;
        /// <summary>
        /// Lock that keeps one request/reply exchange, with its temporary timeout changes, on this
        /// port at a time.
        /// </summary>
        private object _syncRoot = new object();
        /// <summary>
        /// Text whose presence in the line read back by sendCheckBlueConnectMessage makes it return
        /// true.
        /// </summary>
        private const string DISCONNECT_OK = "BLE DSIC";


        /// <summary>
        /// The checker sees the whole accumulated reply with the running total in bufferCount;
        /// bufferCount is added to, not reset, so pass it in as 0 to get this reply's length.
        /// </summary>
        public override byte[] SendMessageByHandle(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            // The stopwatch starts before the lock, so time spent waiting for another exchange
            // comes out of this call's budget.
            Stopwatch stopwatch = Stopwatch.StartNew();
            lock (_syncRoot)
            {
                int writeTimeoutBackup = m_serialPort.WriteTimeout;
                int readTimeOutBackup = m_serialPort.ReadTimeout;
                try
                {
                    // Remaining budget in milliseconds, clamped at zero; e.g. a 1 s timeout with
                    // 300 ms gone gives 700.
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);
                    int writeMarkCount = waitMaxCount;
                    byte[] resultCmd = new byte[waitMaxCount];
                    byte[] inByte = new byte[waitMaxCount];
                    bool isWaiting = true;
                    int idx = 0;

                    // Ends when the buffer is full or the checker says the reply is complete; with
                    // no checker attached isWaiting never changes, so only a full buffer or a read
                    // timeout ends the loop, and both give null.
                    while (writeMarkCount > 0 & isWaiting)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                        // Asks only for the room left; e.g. with 256 wanted and 100 already in, at
                        // most 156 more. A read that outlasts ReadTimeout throws TimeoutException,
                        // caught below.
                        int writeLength = m_serialPort.Read(inByte, 0, writeMarkCount);
                        Array.Copy(inByte, 0, resultCmd, idx, writeLength);
                        idx += writeLength;
                        writeMarkCount -= writeLength;
                   
                        if (getICheckSerialTypeInterface() != null)
                        {
                            ICheckSerialTypeInterface checkSerialTypeInterface = getICheckSerialTypeInterface();
                            // Counted only while a checker is attached, so without one bufferCount
                            // stays as passed in.
                            bufferCount += writeLength;
                            isWaiting = checkSerialTypeInterface.handleBufferLow(resultCmd, bufferCount);
                        }
                    }
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;

                    if (isWaiting == false)
                    {
                        // The whole waitMaxCount-sized buffer, untrimmed; the valid length is in
                        // bufferCount.
                        return resultCmd;
                    }
                    else
                    {
                        return null;
                    }

                }
                catch (System.Exception err)
                {
                    // Any write, read or checker failure ends the exchange as null after logging.
                    UtilsTools.ErrorLogs(err.ToString());
                    return null;
                }
                finally
                {
                    // Runs on every exit path, so the caller's timeouts are back on the port even
                    // after an exception.
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;
                }
               
            }
        }

        /// <summary>
        /// Checks that the port opens with the current settings, closing it again on success.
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
        /// Only builds the SerialPort; nothing is configured or opened until OpenDevice.
        /// </summary>
        public MyCDCSerialInfo(string comName, JSON.serialParam_list_item param)
            : base(comName, param)
        {
            /*初始化SerialPort对象 */
            m_serialPort = new SerialPort();
        }

     

        /// <summary>
        /// Probe exchange used by sendCheckMessage; logs the frame sent and the reply buffer after
        /// each read. handleBufferLow is given only this read's chunk (inByte) and its length, not
        /// the accumulated reply, so a completion mark must arrive within one read, while
        /// bufferCount still totals every read.
        /// </summary>
        private byte[] SendMessage(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            UtilsTools.PRINTF_HEX("CDC CMD Send IN:", message);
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

                        UtilsTools.PrintfByte("CDC ReadNewLine Read:",resultCmd);

                        if (getICheckSerialTypeInterface() != null)
                        {
                      
                            isWaiting = getICheckSerialTypeInterface().handleBufferLow(inByte, writeLength);
                            bufferCount += writeLength;
                        }
                      
                    }

                

                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;

                    if (isWaiting == false)
                    {
                        // The untrimmed buffer; sendCheckMessage passes the count alongside it to
                        // handleTypeBuffer.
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
                    UtilsTools.PRINTF_HEX("CDC CMD Send OUT ERROR:", message);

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
        /// Identifies the device: clears isFindType, opens the port, sends the checker's probe
        /// frame with a 1 s budget and up to 256 reply bytes, closes the port, then lets the
        /// checker judge the reply and its length. No checker, no probe frame, a failed open or no
        /// matching reply each give false.
        /// </summary>
        public override bool sendCheckMessage()
        {
            isFindType = false;

            ICheckSerialTypeInterface checkSerialTypeInterface = getICheckSerialTypeInterface();

            if (checkSerialTypeInterface != null)
            {
                byte[] checkBuffer = checkSerialTypeInterface.buildCheckBuffer();
 
                if(checkBuffer != null)
                {
                    if (OpenDevice() == false)
                    {
                        return false;
                    }
                    int count = 0;
                    // count starts at 0 and ends as the number of bytes read.
                    byte[] returnBuffer = SendMessage(checkBuffer, new TimeSpan(0, 0, 1), maxSerialLen, ref count);

                    // Closed before the reply is judged, so the port is released whatever
                    // handleTypeBuffer decides.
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
        /// Acts only once an open has set isInit; the port is disposed as well as closed.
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
        /// Runs on the port's event thread. With a type known, whole 64-byte chunks are drained and
        /// passed to the checker's HandleProtocol; fewer than 64 waiting bytes are left for a later
        /// event.
        /// </summary>
        private void SysReceiveData(object sender, SerialDataReceivedEventArgs e)
        {

            try
            {
                if(isFindType)
                {
                    SerialPort sp = (SerialPort)sender;
                    byte[] inHexBuffer = new byte[64];
                    // e.g. 150 bytes waiting give two chunks and leave 22 buffered.
                    while(sp.BytesToRead >= 64)
                    {
                        sp.Read(inHexBuffer, 0, 64);
                        ICheckSerialTypeInterface checkSerialTypeInterface = getICheckSerialTypeInterface();

                        if(checkSerialTypeInterface != null)
                        {
                            checkSerialTypeInterface.HandleProtocol(checkSerialTypeInterface,inHexBuffer,64);
                        }

                    }

                }
                else
                {
                    // Without a known type the handler reads nothing and blocks the event thread
                    // for a second; the data stays in the driver buffer.
                    Thread.Sleep(1000);
                }
            }
            catch(Exception err)
            {
                // Exceptions are logged here so none escapes the event thread.
                UtilsTools.ErrorLogs("Exception:" + err);

            }
           





        }

        /// <summary>
        /// An already open port is passed to CloseDevice first, then every setting is reapplied
        /// from Param before opening; any failure logs, clears isInit and returns false.
        /// </summary>
        public override bool OpenDevice()
        {
            try
            {
                if (m_serialPort.IsOpen)
                {
                   CloseDevice();
                }
                // 64 KB receive buffer, set before Open while the port is closed.
                m_serialPort.ReadBufferSize = 65536;
                m_serialPort.PortName = m_comName;
                m_serialPort.BaudRate = Param.baudrate;
                m_serialPort.DataBits = Param.DataBits;
                m_serialPort.StopBits = Param.getStopBit();
                m_serialPort.Parity = Param.getParity();
                m_serialPort.Open();
                // Each successful open adds one more DataReceived subscription, on top of any made
                // by serialRecvOn.
                m_serialPort.DataReceived += new SerialDataReceivedEventHandler(SysReceiveData);  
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
        /// Adds SysReceiveData to DataReceived; serialRecvOFF removes one such subscription.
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
        /// Clears isFindType so SysReceiveData leaves incoming bytes alone, opens the port, writes
        /// a fixed frame, reads a line via serialReadALineAsync(20), closes, and reports whether
        /// the line contains DISCONNECT_OK.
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
        /// Plain write with no reply wait; exceptions are logged and turned into false.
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
                UtilsTools.ErrorLogs("发送错误："+err.ToString());
                return false;
            }
        }


        /// <summary>
        /// Same exchange loop as SendMessage, but completion is decided by the caller's handle,
        /// which gets the sent message, the whole accumulated reply and the running count after
        /// every read.
        /// </summary>
        private byte[] serialWriteAsyncWithPrivate(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount, HandlePrivateHandle handle)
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
                        // Counted on every read, so bufferCount is the reply length whatever the
                        // handle decides.
                        bufferCount += writeLength;

                        UtilsTools.PrintfByte("AsyncWithPrivate Read:", resultCmd);
                        isWaiting = handle(message, resultCmd, bufferCount);
                    }
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;

                    if (isWaiting == false)
                    {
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
                    // Logged twice: to the error log and to Error.log.
                    UtilsTools.WriteLogs("Error.log", "Error", err.ToString());
                    return null;
                }
                finally
                {
                    m_serialPort.ReadTimeout = readTimeOutBackup;
                    m_serialPort.WriteTimeout = writeTimeoutBackup;
                }

            }
        }
        /// <param name="handle"> handle(命令本身，返回数据，返回数据长度) 如果match将返回false</param>
        public override byte[] SendDirectCmdWaitReturn(byte[] buffer, int count, int timeout ,HandlePrivateHandle handle)
        {
            try
            {

                int readCount = 0;
                // timeout is in whole seconds, e.g. 3 gives a 3 s budget shared by the write and
                // all reads; up to 256 reply bytes are gathered.
                byte[] result = serialWriteAsyncWithPrivate(buffer, new TimeSpan(0, 0, timeout), maxSerialLen, ref readCount,handle);
                if (result == null)
                {
                    return null;
                }
                // Trims to the bytes actually read, e.g. a 12-byte reply becomes a 12-element
                // array rather than 256.
                return UtilsTools.getArrayPart(result, 0, readCount);
            }
            catch (Exception err)
            {
                // Any exception left over also returns null, the same as a failed exchange.
                return null;
            }
        }
    }
}
