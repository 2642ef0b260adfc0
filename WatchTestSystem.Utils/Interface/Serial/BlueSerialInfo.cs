/*
 * Exchanges byte commands and replies with a device over one serial port, on top of SerialBase.
 * Each send method holds a shared lock, writes the message, then keeps reading into a buffer of up
 * to maxSerialLen bytes until a predicate reports a complete reply or the time budget runs out.
 * The predicates return true to keep reading and false when the reply is complete. Replies that
 * never complete, and any exception, give null. OpenDevice must succeed before any exchange, and
 * the check methods open and close the port around their exchange.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.Interface.Serial
{
    /// <summary>
    /// The port settings come from the Param and m_comName members that SerialBase supplies; isInit
    /// and isFindType are flags shared with it.
    /// </summary>
    public class BlueSerialInfo : SerialBase
    {
        private const int  maxSerialLen =256;//代表蓝牙传递的命令最大为256
        /// <summary>
        /// Created unconfigured in the constructor and configured only in OpenDevice; every
        /// exchange method reads and writes through this one instance.
        /// </summary>
        public  SerialPort m_serialPort;
        private const string DISCONNECT_OK = "BLE DSIC";

        /// <summary>
        /// Serializes all read/write exchanges so two callers never interleave bytes of their
        /// replies; serialWrite and SysReceiveData do not take it.
        /// </summary>
        private object _syncRoot = new object();

        /// <summary>
        /// Only allocates the SerialPort; name, baud rate and framing are applied later by
        /// OpenDevice.
        /// </summary>
        public BlueSerialInfo(string comName,serialParam_list_item param) :base(comName,param)
        {
            m_serialPort = new SerialPort();
        }

        /// <summary>
        /// 传入缓冲区带回状态
        /// </summary>
        /// <param name="buffer">当前缓冲区</param>
        /// <param name="readCount">缓冲大小</param>
        /// <returns>continue回true,接收完毕返回false</returns>
        public bool handleBufferLow(byte[] buffer, int readCount)
        {
            // A frame is recognized only when it starts with 0x31 0x00 0x00; with any other header
            // this returns true, so the caller keeps reading until its buffer fills or time runs
            // out and then gives null.
            if (buffer[0] == 0x31 && buffer[1] == 0x00 && buffer[2] == 0x00)
            {
                //是的 收到该信号 表示收到一个完整的合法蓝牙命令
                if (readCount >= 5 && buffer[readCount - 1] == 0x00 && buffer[readCount - 2] == 0x55)
                {
                    // Complete frame: at least 5 bytes ending in 0x55 0x00, e.g. 31 00 00 07 55 00
                    // with readCount 6 checks buffer[5]=0x00 and buffer[4]=0x55.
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

        public bool handleBufferALine(byte[] buffer, int readCount)
        {
            // Fewer than 2 bytes can hold neither the CR LF end nor the marker text, so reading
            // continues.
            if (readCount >= 2)
            {
                // A reply ends at CR LF (0x0D 0x0A) in the last two received bytes, e.g. "OK\r\n"
                // with readCount 4.
                if (buffer[readCount - 1] == 0x0A && buffer[readCount - 2] == 0x0D) //读到结尾 判断是否为响应命令 否则继续
                {
                    return false;
                }

                // The marker text also ends the read when it appears before any CR LF.
                if (UtilsTools.byteToString(buffer).Contains("OK+CONN"))
                {
                    return false;//不管3223 读到OK+CONN 就退出
                }
            }

            return true;
        }

        public bool handleBufferALineWaitConnect(byte[] buffer, int readCount)
        {

            // 7 is the length of "OK+CONN"; shorter input cannot contain it. Unlike
            // handleBufferALine, CR LF alone does not end the wait.
            if (readCount >=  "OK+CONN".Length)
            {
                if (UtilsTools.byteToString(buffer).Contains("OK+CONN"))
                {
                    return false;//等待连接时读取到OK+CONN代表已连接完成
                }
            }

            return true;
        }


        /// <summary>
        /// Used by serialWriteAsync; completion is decided by handleBufferLow. bufferCount is added
        /// to, not set, so callers start it at 0.
        /// </summary>
        private byte[] SendMessage(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            var sw = Stopwatch.StartNew();
            // The stopwatch starts before the lock, so time spent waiting for another exchange
            // counts against this call's timeout.
            lock (_syncRoot)
            {
                // The port's own timeouts are saved here and put back on every exit path, so the
                // per-call budget does not leak into later raw reads or writes.
                var writeTimeout = m_serialPort.WriteTimeout;
                var readTimeout = m_serialPort.ReadTimeout;
                try
                {
                    // The remaining budget is clamped at 0 because SerialPort rejects negative
                    // timeouts other than its infinite value.
                    m_serialPort.WriteTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);
                    m_serialPort.Write(message, 0, message.Length);

                    var count = waitMaxCount;

                    // result gathers the whole reply; readBuf is scratch for each Read. Asking
                    // Read for only the remaining count keeps the total within waitMaxCount, so
                    // the copy never runs past the end of result.
                    byte[] result = new byte[waitMaxCount];
                    byte[] readBuf = new byte[waitMaxCount];
                    bool handle = true;
                    int comBufferCount = 0;
                    //应答定长返回结果
                    while (count > 0 && handle)
                    {
                        // Recomputed on each pass so the whole exchange, not each single read, is
                        // bounded by timeout. When the budget is spent, Read throws
                        // TimeoutException, which ends in the catch below.
                        m_serialPort.ReadTimeout = (int)Math.Max((timeout - sw.Elapsed).TotalMilliseconds, 0);

                        var read = m_serialPort.Read(readBuf, 0, count);

                        Array.Copy(readBuf,0,result,comBufferCount,read);
                        comBufferCount = comBufferCount + read;
                      
                        count -= read;

                        bufferCount = bufferCount + read;


                        // Checked after every chunk because a reply can arrive split across
                        // several reads.
                        handle = handleBufferLow(result, bufferCount);


                    }

                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;

                    // Reached with handle still true only when the buffer filled without the end
                    // marker; that case gives null below.
                    if (!handle)
                    {
                        return result;
                    }
                     
                }
                catch (Exception e)
                {
                    // Timeouts, a closed port and I/O errors all come here and are reported to the
                    // caller only as null.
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

        /// <summary>
        /// Same loop as SendMessage, but completion is decided by the predicate from
        /// getICheckSerialTypeInterface. Used by both protocol check methods.
        /// </summary>
        public override byte[] SendMessageByHandle(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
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

                        // With no check interface, handle stays true and bufferCount is not
                        // advanced, so the call can only end by filling the buffer or timing out,
                        // and then gives null.
                        if (getICheckSerialTypeInterface() != null)
                        {
                            ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();
                            bufferCount = bufferCount + read;
                            handle = checkSerialTypeInter.handleBufferLow(result, bufferCount);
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



        /// <summary>
        /// Used while waiting for a link: only the "OK+CONN" marker ends the read, and each chunk
        /// plus the final outcome are logged.
        /// </summary>
        private byte[] SendMessageNewLineWaitConnect(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            var sw = Stopwatch.StartNew();

            UtilsTools.PRINTF_HEX("WaitConnect CMD Send IN:",message);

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

                        bufferCount = bufferCount + read;

                        UtilsTools.PrintfByte("WaitConnect ReadNewLine Read:", result);

                        // timeout here is the seconds value from
                        // serialWriteAsyncNewLineWaitConnect, so a long wait for the link is
                        // allowed.
                        handle = handleBufferALineWaitConnect(result, bufferCount);


                    }

                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;

                    if (!handle)
                    {
                        UtilsTools.PRINTF_HEX("WaitConnect CMD Send OUT SUCCESS:", message);
                        return result;
                    }

                }
                catch (Exception e)
                {
                    UtilsTools.PRINTF_HEX("WaitConnect CMD Send OUT ERROR:", message);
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



        /// <summary>
        /// Line-oriented exchange: a reply ends at CR LF or at the "OK+CONN" marker, via
        /// handleBufferALine.
        /// </summary>
        private byte[] SendMessageNewLine(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount)
        {
            var sw = Stopwatch.StartNew();

            UtilsTools.PRINTF_HEX("CMD Send IN:", message);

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

                        bufferCount = bufferCount + read;

                        UtilsTools.PrintfByte("ReadNewLine Read:", result);

                        handle = handleBufferALine(result, bufferCount);


                    }

                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;

                    if (!handle)
                    {
                        UtilsTools.PRINTF_HEX("CMD Send OUT SUCCESS:", message);
                        return result;
                    }

                }
                catch (Exception e)
                {
                    UtilsTools.PRINTF_HEX("CMD Send OUT ERROR:",message);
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


        /// <summary>
        /// Protocol check on a closed port: it opens the port, sends the interface's probe with a
        /// 5-second budget, closes the port, and lets the interface judge the reply. Any missing
        /// piece or failed step gives false.
        /// </summary>
        public override bool sendCheckMessage()
        {
            //串口协议检测为700M 要关闭该选项
            isFindType = false;

            ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();

            if (checkSerialTypeInter !=null)
            {
                byte[] buffer = checkSerialTypeInter.buildCheckBuffer();

                if (buffer !=null)
                {
                    if (!OpenDevice())
                    {
                        return false;
                    }

                    int count = 0;
                    // count starts at 0 and receives the number of reply bytes, which
                    // handleTypeBuffer needs because resultRecv is always maxSerialLen long.
                    byte[] resultRecv = SendMessageByHandle(buffer, new TimeSpan(0, 0, 5), maxSerialLen, ref count);

                    // Closed before the reply is judged, so the port is released even when
                    // handleTypeBuffer gives false.
                    CloseDevice();

                    if (resultRecv !=null)
                    {
                        return  checkSerialTypeInter.handleTypeBuffer(resultRecv, count);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing unless a previous OpenDevice succeeded. The port is disposed, not only
        /// closed.
        /// </summary>
        public override void CloseDevice()
        {
            if (isInit)
            {
                m_serialPort.Close();
                m_serialPort.Dispose();
            }
        }

        /// <summary>
        /// Event handler attached by serialRecvOn. SerialPort raises DataReceived on a secondary
        /// thread, so this runs apart from the locked exchanges.
        /// </summary>
        private void SysReceiveData(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
               

                if (isFindType)
                {
                    SerialPort mysp = (SerialPort)sender;
                    Byte[] arrayData = new Byte[64];

                    // Works in fixed 64-byte chunks; fewer than 64 buffered bytes stay in the port
                    // until a later event brings the total to 64.
                    while (mysp.BytesToRead >= 64)
                    {
                        mysp.Read(arrayData, 0, 64);

                        ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();

                        // The interface receives itself as its first argument along with each
                        // 64-byte chunk.
                        checkSerialTypeInter?.HandleProtocol(checkSerialTypeInter, arrayData, 64);


                    }
                }
                else
                {
                    // While type detection is off, the handler only pauses and leaves the bytes
                    // buffered for the synchronous readers.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                UtilsTools.ErrorLogs("Exception:" + ex);
            }
        }

        public override bool OpenDevice()
        {
            try
            {
                // An already open port is reported as success without applying Param again, so
                // settings changed after opening take effect only after a close.
                if (m_serialPort.IsOpen)
                {
                    return true;
                }

                // Set before Open, since SerialPort does not allow changing the buffer size on an
                // open port.
                m_serialPort.ReadBufferSize = 65536;

                m_serialPort.PortName = m_comName;
                m_serialPort.BaudRate = Param.baudrate;
                m_serialPort.DataBits = Param.DataBits;
                m_serialPort.StopBits = Param.getStopBit();
                m_serialPort.Parity = Param.getParity();

                m_serialPort.Open();

                isInit = true;
                return true;
            }
            catch (Exception ex)
            { 
                UtilsTools.ErrorLogs("this have same exception" + ex.ToString());
                // isInit false keeps CloseDevice from touching a port that never opened.
                isInit = false;
                return false;
            }

        }

        public override void serialRecvOn()
        {
            // Each call adds another subscription, so calling it twice makes SysReceiveData run
            // twice per event.
            m_serialPort.DataReceived += new SerialDataReceivedEventHandler(SysReceiveData);
        }

        public override void serialRecvOFF()
        {
            // Removing a new delegate works because delegates compare equal when their target and
            // method match.
            m_serialPort.DataReceived -= new SerialDataReceivedEventHandler(SysReceiveData);
        }

        /// <summary>
        /// Raw write with none of the lock, timeout handling or reply read; any exception becomes
        /// false.
        /// </summary>
        public override bool serialWrite(byte[] buffer, int offset, int count)
        {
            try
            {

                UtilsTools.PRINTF_HEX("Serial Sending:", buffer);

                m_serialPort.Write(buffer, offset, count);

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Blocks until the reply completes or 5 seconds pass. The whole buffer is sent; offset and
        /// count are not used.
        /// </summary>
        public override byte[] serialWriteAsync(byte[] buffer, int offset, int count)
        {
            try
            {
                int recvBufferLen = 0;
                byte[] result = SendMessage(buffer, new TimeSpan(0, 0, 5), maxSerialLen, ref recvBufferLen);

               

                if (result == null)
                {
                    return null;
                }

                // result is always maxSerialLen bytes, so the received length from recvBufferLen
                // is passed along to getArrayPart with it.
                return UtilsTools.getArrayPart(result, 0, recvBufferLen);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// timeout is in seconds. As in serialWriteAsync, the whole buffer is sent and offset and
        /// count are not used.
        /// </summary>
        public override byte[] serialWriteAsyncNewLineWaitConnect(byte[] buffer, int offset, int count,int timeout)
        {
            try
            {
                int recvBufferLen = 0;
                byte[] result = SendMessageNewLineWaitConnect(buffer, new TimeSpan(0, 0, timeout), maxSerialLen, ref recvBufferLen);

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
        /// timeout is in seconds; completion follows handleBufferALine, so CR LF or the "OK+CONN"
        /// marker ends the reply.
        /// </summary>
        public override byte[] serialWriteAsyncNewLine(byte[] buffer, int offset, int count ,int timeout)
        {
            try
            {
                int recvBufferLen = 0;
                byte[] result = SendMessageNewLine(buffer, new TimeSpan(0, 0, timeout), maxSerialLen, ref recvBufferLen);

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
        /// Reads one line without sending anything first, under the same lock and time budget rules
        /// as the send methods; timeout is in seconds.
        /// </summary>
        public override byte[] serialReadALineAsync(int timeout)
        {
            var sw = Stopwatch.StartNew();

            var writeRead = new TimeSpan(0, 0, timeout);

            var wantReadCount = maxSerialLen;

            int readBufferLenSet = 0;
            lock (_syncRoot)
            {
                var writeTimeout = m_serialPort.WriteTimeout;
                var readTimeout = m_serialPort.ReadTimeout;
                try
                {
                    var count = wantReadCount;

                    byte[] result = new byte[maxSerialLen];
                    byte[] readBuf = new byte[maxSerialLen];
                    bool handle = true;
                    int comBufferCount = 0;
                    //应答定长返回结果
                    while (count > 0 && handle)
                    {
                        m_serialPort.ReadTimeout = (int)Math.Max((writeRead - sw.Elapsed).TotalMilliseconds, 0);

                        var read = m_serialPort.Read(readBuf, 0, count);

                        Array.Copy(readBuf, 0, result, comBufferCount, read);
                        comBufferCount = comBufferCount + read;

                        count -= read;

                        readBufferLenSet = readBufferLenSet + read;

                        UtilsTools.PrintfByte("ReadNewLine Not Read:", result);

                        handle = handleBufferALine(result, readBufferLenSet);


                    }

                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;

                    if (!handle)
                    {
                        // Only the bytes received so far are passed on, not the zero-filled
                        // remainder of the 256-byte buffer.
                        return UtilsTools.getArrayPart(result, 0, readBufferLenSet);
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

        /// <summary>
        /// Opens the port, sends a fixed command, waits up to 20 seconds for a line, then closes
        /// the port. It is true only if the reply text contains DISCONNECT_OK.
        /// </summary>
        public bool sendCheckBlueConnectMessage()
        {
            //串口协议检测为700M 要关闭该选项
            isFindType = false;

            if (!OpenDevice())
            {
                return false;
            }

            byte[] blueCmd = { 0xFE, 0xEA, 0x20, 0x06, 0x51, 0x01 };
            // The write result is not checked; a failed write leaves no reply, so the read times
            // out, gives null, and the method returns false.
            serialWrite(blueCmd, 0, blueCmd.Length);
            byte[] result = serialReadALineAsync(20);

            CloseDevice();

            if (result != null && UtilsTools.byteToString(result).Contains(DISCONNECT_OK))
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Generic exchange whose end is decided by the caller's delegate. The delegate receives
        /// the sent message, the reply so far and its length, and returns true to keep waiting.
        /// Errors are also written to Error.log.
        /// </summary>
        private byte[] serialWriteAsyncWithPrivate(byte[] message, TimeSpan timeout, int waitMaxCount, ref int bufferCount, HandlePrivateHandle handle)
        {
            var sw = Stopwatch.StartNew();

            UtilsTools.PRINTF_HEX("CMD Send IN:", message);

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

                        waiting = handle(message, result, bufferCount);


                    }

                    m_serialPort.ReadTimeout = readTimeout;
                    m_serialPort.WriteTimeout = writeTimeout;

                    if (!waiting)
                    {
                        UtilsTools.PRINTF_HEX("CMD Send OUT SUCCESS:", message);
                        return result;
                    }

                }
                catch (Exception e)
                {
                    UtilsTools.PRINTF_HEX("CMD Send OUT ERROR:", message);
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

        /// <summary>
        /// timeout is in seconds; count is not used and the whole buffer is sent.
        /// </summary>
        public override byte[] SendDirectCmdWaitReturn(byte[] buffer, int count, int timeout, HandlePrivateHandle handle)
        {
            try
            {
                int recvBufferLen = 0;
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
        /// Succeeds only if the port can be opened; it is closed again at once, so the port is left
        /// closed either way.
        /// </summary>
        public override bool testVaildPort()
        {
            if (  OpenDevice())
            {
               CloseDevice();
               
                return true;
            }

            return false;
        }


        /// <summary>
        /// Same check as sendCheckMessage but on a port the caller has already opened, with a
        /// 1-second budget. On a closed port the write throws inside SendMessageByHandle, which
        /// gives null and so false.
        /// </summary>
        public override bool sendCheckMessageNotOpen()
        {
            //串口协议检测为700M 要关闭该选项
            isFindType = false;

            ICheckSerialTypeInterface checkSerialTypeInter = getICheckSerialTypeInterface();

            if (checkSerialTypeInter != null)
            {
                byte[] buffer = checkSerialTypeInter.buildCheckBuffer();

                if (buffer != null)
                {
               
                    int count = 0;
                    byte[] resultRecv = SendMessageByHandle(buffer, new TimeSpan(0, 0, 1), maxSerialLen, ref count);

                    

                    if (resultRecv != null)
                    {
                        return checkSerialTypeInter.handleTypeBuffer(resultRecv, count);
                    }
                }
            }
            return false;
        }
    }
}
