/*
 * Drives one board through a test run as a small state machine held in `state`. A run is staged by
 * sendStartTestToBoard or sendManualTestToBoard, and the start frame goes out on the next
 * handleAllState tick. The board's echo, samples, results or stop frames arrive in OnFrame, which
 * moves `state` under boardLock and queues display work in `received`. ProcessRealValue drains
 * that queue on the UI tick and counts results. handleAllState then closes the run when every
 * started slot has reported, when a stop completes, or when an acknowledgement times out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Media;
using WatchTestSystem.Data.InterfaceDir;
using WatchTestSystem.Utils.genum;
using WatchTestSystem.Utils.Interface;
using WatchTestSystem.Utils.Interface.checkType.MutiCheckDevInt;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.param.mutiCheck;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Data.MutiCardCheck
{
    /// <summary>
    /// One connected multi-card board: its 15 slots, its serial link, its test state and counters,
    /// and its run-time parameters. Frames are built and read by MutiCheckBoardFrames (the payload
    /// layouts chosen are listed there). The frame handler runs on the serial thread: it only
    /// queues what arrived, and the UI tick (ProcessRealValue, handleAllState, updateTextState)
    /// applies it to the slots, counts results on this board and tells the data manager.
    /// Choices where the code is open: DevID is the version text the board answers to the probe
    /// frame, and a version text containing "BT" marks engineering-mode firmware (IfBTVersion);
    /// the board judges each slot and reports pass, fail, no card or short circuit; the slot
    /// parameters are the station-wide 15 of MutiCheckParamManager2; setChangeWaitTime goes to the
    /// run-time parameters only, as no settings field holds it.
    /// </summary>
    public class MutiCheckTestBoard : IWatchTestUpdate, UintInterface, INotifyPropertyChanged
    {
        /// <summary>
        /// Start masks are ushort and built with 1 &lt;&lt; i, so this count must stay at 16 or
        /// below for every slot to get its own bit.
        /// </summary>
        public const int UINT_COUNT = MutiCheckParamManager2.UINT_COUNT;
        /// <summary>
        /// How long WAIT_SEND_START_STATE waits for the board to echo CMD_USER_START or send a
        /// first sample, timed on stateTime from the tick that sent the start; with ticks about 200
        /// ms apart, the first tick at or past 1000 ms abandons the run.
        /// </summary>
        private const int START_ACK_TIMEOUT_MS = 1000;
        /// <summary>
        /// After a PC-sent stop with no stop frame back, PC_SEND_STOP_STATE clears itself to
        /// WAIT_STATE on the first tick at or past this many milliseconds.
        /// </summary>
        private const int STOP_ACK_TIMEOUT_MS = 2000;

        /// <summary>
        /// Slots carry their colours as these string keys; brushOf maps them, and any null or
        /// unknown key gets the "disable" grey. Static, so every board shares the same brushes.
        /// </summary>
        private static readonly Dictionary<string, SolidColorBrush> colorKeys = new Dictionary<string, SolidColorBrush>
        {
            { "test", (SolidColorBrush)UtilsTools.ConvertStringColorToBrush("#2F80ED") },
            { "normal", (SolidColorBrush)UtilsTools.ConvertStringColorToBrush("#1db954") },
            { "error", (SolidColorBrush)UtilsTools.ConvertStringColorToBrush("#cd1a2b") },
            { "disable", (SolidColorBrush)UtilsTools.ConvertStringColorToBrush("#5A5A5A") },
        };

        private readonly MutiCheckDataManager manager;
        /// <summary>
        /// Guards state, startMask, resultCount, the received queue and the stopwatches between the
        /// serial thread (OnFrame) and the UI tick; lockUint and unlockUint hand the same lock to
        /// outside callers.
        /// </summary>
        private readonly object boardLock = new object();
        private readonly CurrentTestUint[] uints = new CurrentTestUint[UINT_COUNT];
        /// <summary>
        /// Closures queued by OnFrame, each capturing its parsed frame; only ProcessRealValue runs
        /// and clears them, on the UI tick.
        /// </summary>
        private readonly List<Action> received = new List<Action>();
        /// <summary>
        /// Elapsed time of the current run: restarted by beginRun, stopped when the run ends. It
        /// feeds TotalTestTime and each slot's shown time.
        /// </summary>
        private readonly Stopwatch runTime = new Stopwatch();
        /// <summary>
        /// Times the wait for a start echo or a stop reply; restarted when the start is sent or the
        /// stop is requested.
        /// </summary>
        private readonly Stopwatch stateTime = new Stopwatch();
        private MutiCheckSerialInter inter;
        private BoardState state = BoardState.WAIT_STATE;
        /// <summary>
        /// Bit i set means slot i was started in this run. handleAllState compares its bit count
        /// with resultCount, which showResult raises for every result, no-card ones included.
        /// </summary>
        private ushort startMask;
        private int resultCount;
        /// <summary>
        /// sleeping pauses only handleAllState; updateStopped pauses both handleAllState and
        /// ProcessRealValue.
        /// </summary>
        private bool sleeping;
        private bool updateStopped;
        private bool deviceState;
        private bool _selectState;
        private string devID = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public MutiCheckTestBoard(MutiCheckDataManager manager, bool valid = true)
        {
            // Runs inside the data manager's constructor for the placeholder board, so nothing here
            // may call back into the manager.
            this.manager = manager;
            for (int i = 0; i < UINT_COUNT; i++)
            {
                // Each slot takes the station parameter item of the same index and starts in the
                // waiting look.
                uints[i] = new CurrentTestUint(i, MutiCheckParamManager2.GetInstance().getTestUintParam(i));
                uints[i].modifyUint_WaitTest(null);
            }
            // The four board-level timings are seeded from slot 0's item; writeParam later copies
            // them back into all fifteen items.
            currentCheckItem first = uints[0].paramCheck;
            DevRunTimeParam = new DevParam(new PLConfig2()) { localAlarmConfig = new alarmProcess() };
            DevRunTimeParam.ScanTimeMs = first.scanTime;
            DevRunTimeParam.PowerUpTimeDiv = first.PowerUpTimeDiv;
            DevRunTimeParam.InShortCurrent = first.InShortCurrent;
            DevRunTimeParam.InShortCurrentCheckTime = first.InShortCurrentCheckTime;
        }

        #region 状态
        public SerialBase interfaceAdd { get; set; }
        public DevParam DevRunTimeParam { get; set; }
        /// <summary>
        /// Running totals of judged results on this board; _totalPrecentValue is recomputed in
        /// showResult as an integer pass percentage.
        /// </summary>
        public int _totalValue { get; set; }
        public int _totalOkValue { get; set; }
        public int _totalErrorValue { get; set; }
        public int _totalPrecentValue { get; set; }
        /// <summary>
        /// OnFrame sets this to true on every parsed frame; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool haveRecvData { get; set; }
        public bool IfBTVersion { get; private set; }

        public bool selectState
        {
            get { return _selectState; }
            set { _selectState = value; notify(nameof(selectState)); }
        }

        public bool DeviceState
        {
            get { return deviceState; }
            private set { deviceState = value; notify(nameof(DeviceState)); }
        }

        /// <summary>
        /// Empty until the board has answered the version request.
        /// </summary>
        public string DevID
        {
            get { return devID; }
            // Raises both names, because DeviceID only mirrors DevID. The setter runs on the
            // serial thread when the version reply arrives.
            private set { devID = value; notify(nameof(DevID)); notify(nameof(DeviceID)); }
        }

        public string DeviceID => DevID;
        /// <summary>
        /// The serial port name, used in error logs; empty until interfaceAdd is assigned.
        /// </summary>
        public string DevName => interfaceAdd == null ? "" : interfaceAdd.m_comName;

        public int ScanTimeMSINT
        {
            get { return DevRunTimeParam.ScanTimeMs; }
            set { DevRunTimeParam.ScanTimeMs = value; }
        }

        public string ScanTimeMS => ScanTimeMSINT.ToString();
        public string VoltStr => DevRunTimeParam.VoltValue;
        public string CurrentStr => DevRunTimeParam.CurrentValue;
        /// <summary>
        /// Reads runTime live, so the value grows during a run and freezes once the stopwatch is
        /// stopped.
        /// </summary>
        public string TotalTestTime => UtilsTools.FormateCheckTimeSec((long)runTime.Elapsed.TotalSeconds);

        /// <summary>
        /// Only index selects the slot; page plays no part, and an index outside 0..UINT_COUNT-1
        /// throws from the array.
        /// </summary>
        public CurrentTestUint getUint(int index, int page)
        {
            return uints[index];
        }

        /// <summary>
        /// Reads state under the lock so the UI sees a value the serial thread has finished
        /// writing.
        /// </summary>
        public BoardState judgeIfTestStart()
        {
            lock (boardLock)
            {
                return state;
            }
        }

        private void notify(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void notifyTotals()
        {
            notify(nameof(_totalValue));
            notify(nameof(_totalOkValue));
            notify(nameof(_totalErrorValue));
        }
        #endregion

        #region 连接
        /// <summary>
        /// Holding this blocks OnFrame's queuing and every tick method. The lock is reentrant on
        /// one thread, but each lockUint needs an unlockUint on the same thread.
        /// </summary>
        public void lockUint()
        {
            Monitor.Enter(boardLock);
        }

        public void unlockUint()
        {
            Monitor.Exit(boardLock);
        }

        public void setConnectState(bool connected)
        {
            DeviceState = connected;
        }

        /// <summary>
        /// interfaceAdd must be set first, since its interfaceID opens the link; every call builds
        /// a new inter that routes frames to OnFrame.
        /// </summary>
        public void initInterface()
        {
            MutiCheckSerialProtHandle handle = new MutiCheckSerialProtHandle(OnFrame, this);
            inter = new MutiCheckSerialInter(SerialType.CURRENT_TEST_DEV, interfaceAdd.interfaceID, handle, this);
            installInterface();
        }

        /// <summary>
        /// Binds the port again; on success asks the board for its version, which gives DevID.
        /// </summary>
        public bool installInterface()
        {
            if (inter == null || !inter.installInterface())
            {
                return false;
            }
            // The version reply comes back later through OnFrame, which sets DevID and queues
            // manager.IWatchTestNotify for the UI tick.
            inter.sendDirectMsg(new mutiCheckSerial().buildCheckBuffer(), MutiCheckBoardFrames.FRAME_SIZE);
            return true;
        }

        public void IWatchTestOnlineNotify()
        {
            DeviceState = true;
        }

        /// <summary>
        /// Going offline abandons any run: its timer stops and state returns to idle, but slot
        /// looks and already queued actions stay as they are.
        /// </summary>
        public void IWatchTestOfflineNotify()
        {
            DeviceState = false;
            lock (boardLock)
            {
                if (state != BoardState.WAIT_STATE)
                {
                    runTime.Stop();
                    state = BoardState.WAIT_STATE;
                }
            }
        }

        public void SleepUintUpdate()
        {
            sleeping = true;
        }

        public void WakeUpUintUpdate()
        {
            sleeping = false;
        }

        public void StopUintUpdate()
        {
            updateStopped = true;
        }

        public void StartUintUpdate()
        {
            updateStopped = false;
        }
        #endregion

        #region 参数
        /// <summary>
        /// Commits the staged board timings into every slot item and saves the slot parameters.
        /// </summary>
        public bool writeParam()
        {
            // The timings live in DevRunTimeParam until this copy; only afterwards do the slot
            // items being saved carry them.
            foreach (CurrentTestUint item in uints)
            {
                item.paramCheck.scanTime = DevRunTimeParam.ScanTimeMs;
                item.paramCheck.PowerUpTimeDiv = DevRunTimeParam.PowerUpTimeDiv;
                item.paramCheck.InShortCurrent = DevRunTimeParam.InShortCurrent;
                item.paramCheck.InShortCurrentCheckTime = DevRunTimeParam.InShortCurrentCheckTime;
            }
            return MutiCheckParamManager2.GetInstance().writeParam();
        }

        /// <summary>
        /// Copies the values of src into the other slots' own items.
        /// </summary>
        public void copyAllParamSame(currentCheckItem src)
        {
            // The reference check skips src when it is one of this board's items. Only thresholds
            // and the three times are copied; enable state and start-wait settings stay per slot.
            foreach (CurrentTestUint item in uints)
            {
                if (item.paramCheck == src)
                {
                    continue;
                }
                item.paramCheck.minValue = src.minValue;
                item.paramCheck.midValue = src.midValue;
                item.paramCheck.maxValue = src.maxValue;
                item.paramCheck.TimeTest = src.TimeTest;
                item.paramCheck.WaitTime = src.WaitTime;
                item.paramCheck.TimeVolt = src.TimeVolt;
            }
        }

        /// <summary>
        /// Slot 0 stands for all slots, because the matching setter writes the same value into
        /// every item.
        /// </summary>
        public int getStartWaitTime()
        {
            return uints[0].paramCheck.startWaitTime;
        }

        public void setStartWaitTime(int value)
        {
            foreach (CurrentTestUint item in uints)
            {
                item.paramCheck.startWaitTime = value;
            }
        }

        public int getStartWaitTimeDate()
        {
            return uints[0].paramCheck.startWaitTimeDateV2;
        }

        public void setStartWaitTimeDate(int value)
        {
            foreach (CurrentTestUint item in uints)
            {
                item.paramCheck.startWaitTimeDateV2 = value;
            }
        }

        /// <summary>
        /// These setters cast uint to int, so a value above int.MaxValue turns negative; for
        /// example, 3000000000 becomes -1294967296.
        /// </summary>
        public void setScanTime(uint ms)
        {
            DevRunTimeParam.ScanTimeMs = (int)ms;
        }

        public void setChangeWaitTime(uint ms)
        {
            DevRunTimeParam.WaitTimeMs = (int)ms;
        }

        public void setPowerUpTimeDiv(uint value)
        {
            DevRunTimeParam.PowerUpTimeDiv = (int)value;
        }

        public void setInShortCurrent(uint value)
        {
            DevRunTimeParam.InShortCurrent = (int)value;
        }

        public void setInShortCurrentCheckTime(uint value)
        {
            DevRunTimeParam.InShortCurrentCheckTime = (int)value;
        }
        #endregion

        #region 发送命令
        /// <summary>
        /// A failed or impossible send is only logged; the caller is not told, and the state
        /// changes that follow still happen.
        /// </summary>
        private void send(byte[] frame)
        {
            if (inter == null || !inter.sendDirectMsg(frame, frame.Length))
            {
                UtilsTools.ErrorLogs("发送失败:" + DevName);
            }
        }

        /// <summary>
        /// Sends one frame for each of the fifteen slots, disabled ones included, whose enabled
        /// byte is 0.
        /// </summary>
        public void sendParamToBoard(TestModeType mode, WaitTimeType waitType)
        {
            for (int i = 0; i < UINT_COUNT; i++)
            {
                send(MutiCheckBoardFrames.SlotParamFrame(i, uints[i].paramCheck, mode, waitType));
            }
        }

        public void SendPowerCheckParam(int scanTimeMs, int waitTimeMs, int inShortCurrent, int inShortCurrentCheckTime, int powerUpTimeDiv)
        {
            send(MutiCheckBoardFrames.PowerCheckFrame(scanTimeMs, waitTimeMs, inShortCurrent, inShortCurrentCheckTime, powerUpTimeDiv));
        }

        /// <summary>
        /// The calibration settings go out as two frames, part 1 before part 2.
        /// </summary>
        public void SendRunTimeParamToDev(PLConfig2 paramDev)
        {
            calibration config = new calibration(paramDev);
            send(config.ConverToBytePart1());
            send(config.ConverToBytePart2());
        }

        public void sendStartPowerTOUint(double volt)
        {
            send(MutiCheckBoardFrames.PowerOnFrame(volt));
        }

        public void sendStopPowerTOUint()
        {
            // The null cast selects the byte[] overload, which leaves len 0 and an all-zero
            // payload.
            send(MutiCheckBoardFrames.Build(Protocol.CMD_REQ_POWEROFF, (byte[])null));
        }

        public void sendStartClearCorrentTOUint(double volt)
        {
            send(MutiCheckBoardFrames.ClearCurrentFrame(volt));
        }

        /// <summary>
        /// Resets the enabled slots; handleAllState sends the start on its next tick.
        /// </summary>
        public void sendStartTestToBoard()
        {
            // Example: slots 0, 2 and 3 enabled gives mask 0b1101 = 0x000D, for which bitCount
            // later returns 3.
            ushort mask = 0;
            for (int i = 0; i < UINT_COUNT; i++)
            {
                if (uints[i].IsCheck)
                {
                    mask |= (ushort)(1 << i);
                }
            }
            beginRun(mask);
        }

        /// <summary>
        /// uintIndex must be below UINT_COUNT; index 4 gives mask 0x0010.
        /// </summary>
        public void sendManualTestToBoard(int uintIndex)
        {
            beginRun((ushort)(1 << uintIndex));
        }

        /// <summary>
        /// Resets only the slots in the mask, so others keep their last look. Nothing is sent here;
        /// handleAllState sends the start on its next tick, and a sleeping board delays it.
        /// </summary>
        private void beginRun(ushort mask)
        {
            lock (boardLock)
            {
                for (int i = 0; i < UINT_COUNT; i++)
                {
                    if ((mask & (1 << i)) != 0)
                    {
                        uints[i].modifyUint_WaitTest(null);
                    }
                }
                startMask = mask;
                resultCount = 0;
                runTime.Restart();
                state = BoardState.WILL_SEND_START_STATE;
            }
        }

        public void sendStopTestToBoard()
        {
            // The stop frame goes out before the state change, and the run timer stops whether or
            // not the board answers.
            send(MutiCheckBoardFrames.Build(Protocol.CMD_USER_STOP, (byte[])null));
            lock (boardLock)
            {
                runTime.Stop();
                stateTime.Restart();
                state = BoardState.PC_SEND_STOP_STATE;
            }
        }
        #endregion

        #region 接收
        /// <summary>
        /// Serial thread: reads the frame and queues its effect for the UI tick.
        /// </summary>
        private void OnFrame(ICheckSerialTypeInterface checkInterface, byte[] buffer, int count)
        {
            // Every incoming buffer is logged raw to the debug log before parsing, unknown ones
            // included.
            manager.PCDebugContext_addPackageLog(BitConverter.ToString(buffer, 0, count));
            BoardFrame frame = MutiCheckBoardFrames.Parse(buffer, count);
            if (frame == null)
            {
                UtilsTools.DebugLogs("未知数据包:" + BitConverter.ToString(buffer, 0, count));
                return;
            }
            lock (boardLock)
            {
                haveRecvData = true;
                if (frame.IsVersion)
                {
                    // The version reply ends the handler early: it sets no run state and only
                    // queues the manager notification.
                    IfBTVersion = frame.Text.Contains("BT");
                    DevID = frame.Text;
                    received.Add(manager.IWatchTestNotify);
                    return;
                }
                switch (frame.Cmd)
                {
                    case Protocol.CMD_USER_START:
                        // The start echo counts as an acknowledgement only while waiting for it;
                        // at any other time it is ignored.
                        if (state == BoardState.WAIT_SEND_START_STATE)
                        {
                            state = BoardState.WAIT_DEVICE_OK_STATE;
                        }
                        break;
                    case Protocol.CMD_USER_STOP:
                    case Protocol.CMD_RES_STOP:
                        runTime.Stop();
                        // A stop the PC asked for goes straight to idle. One the board started
                        // goes to RECV_STOP_CMD_STATE, which the next tick turns into idle.
                        state = state == BoardState.PC_SEND_STOP_STATE ? BoardState.WAIT_STATE : BoardState.RECV_STOP_CMD_STATE;
                        break;
                    case Protocol.CMD_USER_CURRENT_RESULT:
                        // A first sample also counts as the acknowledgement, so a run proceeds
                        // even when the start echo is missed.
                        if (state == BoardState.WAIT_DEVICE_OK_STATE || state == BoardState.WAIT_SEND_START_STATE)
                        {
                            state = BoardState.RECV_FIRST_REAL_DATA;
                        }
                        received.Add(() => showSample(frame));
                        break;
                    case Protocol.CMD_USER_VOLT_RESULT:
                        received.Add(() => DevRunTimeParam.voltValue = frame.Value);
                        break;
                    case Protocol.CMD_RESULT:
                        // Any result moves the run to RECV_RESULT_STATE whatever its phase;
                        // resultCount rises only when the queued showResult runs on the UI tick.
                        state = BoardState.RECV_RESULT_STATE;
                        received.Add(() => showResult(frame));
                        break;
                    default:
                        UtilsTools.DebugLogs(string.Format("命令0x{0:X2}", frame.Cmd));
                        break;
                }
            }
        }

        /// <summary>
        /// Measured when the queued action runs, not when the frame arrived, so it can lag by up to
        /// one tick.
        /// </summary>
        private string slotTime()
        {
            return UtilsTools.FormateCheckTimeSec((long)runTime.Elapsed.TotalSeconds);
        }

        private void showSample(BoardFrame frame)
        {
            // The slot byte can be 0 to 255; samples for slots beyond the array are dropped.
            if (frame.Slot >= UINT_COUNT)
            {
                return;
            }
            // The latest sample from any slot becomes the board-wide current shown through
            // CurrentStr.
            DevRunTimeParam.currentValue = frame.Value;
            uints[frame.Slot].modifyUint_Test(slotTime(), UtilsTools.FormatCurrent_mA(frame.Value2), UtilsTools.FormatCurrent_mA(frame.Value),
                frame.Value, frame.Value2, "", "", "Testing", "test", "test", null);
        }

        /// <summary>
        /// A final result: shown on its slot and counted on this board.
        /// </summary>
        private void showResult(BoardFrame frame)
        {
            if (frame.Slot >= UINT_COUNT)
            {
                return;
            }
            CurrentTestUint item = uints[frame.Slot];
            string average = UtilsTools.FormatCurrent_mA(frame.Value);
            switch (frame.Code)
            {
                case MutiCheckBoardFrames.RESULT_PASS:
                    item.modifyUint_Success(slotTime(), average, average, frame.Value, frame.Value, "平均电流:" + average, "", "PASS", "normal", "normal", null);
                    _totalOkValue++;
                    break;
                case MutiCheckBoardFrames.RESULT_SHORT:
                    item.modifyUint_InShort_Resut(slotTime(), average, average, frame.Value, frame.Value, "短路", "", "FAIL", "error", "error", null);
                    _totalErrorValue++;
                    break;
                case MutiCheckBoardFrames.RESULT_NO_CARD:
                    item.modifyUint_NoCard(null);
                    resultCount++;
                    return;
                default:
                    item.modifyUint_Fail(slotTime(), average, average, frame.Value, frame.Value, "平均电流:" + average, "", "FAIL", "error", "error", null);
                    _totalErrorValue++;
                    break;
            }
            _totalValue++;
            // Integer division: 7 passes out of 9 gives 700 / 9 = 77. _totalValue is at least 1
            // here, so it never divides by zero.
            _totalPrecentValue = _totalOkValue * 100 / _totalValue;
            resultCount++;
            notifyTotals();
            manager.IStaticsNotify();
        }
        #endregion

        #region 界面定时处理
        /// <summary>
        /// UI tick: applies what arrived since the last tick; when idle, keeps each slot's look in
        /// line with its enable switch.
        /// </summary>
        public void ProcessRealValue(bool testing)
        {
            if (updateStopped)
            {
                return;
            }
            // The queue is copied and cleared under the lock, then run outside it, so OnFrame can
            // keep queuing while the UI work runs.
            List<Action> pending;
            lock (boardLock)
            {
                pending = new List<Action>(received);
                received.Clear();
            }
            foreach (Action apply in pending)
            {
                apply();
            }
            // Current and voltage notifications go out only on ticks that applied at least one
            // queued action.
            if (pending.Count > 0)
            {
                manager.ICurrentNotify();
                manager.IVoltNotify();
            }
            // When idle, disabled slots are forced into the disabled look, and an enabled slot
            // still showing "未使能" goes back to waiting, so enable switches show without a run.
            if (!testing)
            {
                foreach (CurrentTestUint item in uints)
                {
                    if (!item.IsCheck)
                    {
                        item.modifyUint_DisableInit(null);
                    }
                    else if (item.checkResultEnd == "未使能")
                    {
                        item.modifyUint_WaitTest(null);
                    }
                }
            }
        }

        /// <summary>
        /// About every 200 ms: sends a pending start (once) and ends a run
        /// once every started slot has a result or a stop is done.
        /// </summary>
        public void handleAllState()
        {
            // stateTime keeps running while paused, so an acknowledgement wait can time out on the
            // first tick after waking.
            if (updateStopped || sleeping)
            {
                return;
            }
            lock (boardLock)
            {
                switch (state)
                {
                    case BoardState.WILL_SEND_START_STATE:
                        // The start is sent exactly once, because the state moves on in the same
                        // locked step.
                        send(MutiCheckBoardFrames.StartFrame(startMask));
                        stateTime.Restart();
                        state = BoardState.WAIT_SEND_START_STATE;
                        break;
                    case BoardState.WAIT_SEND_START_STATE:
                        // On timeout the run is dropped to idle and its slots keep the waiting
                        // look set by beginRun.
                        if (stateTime.ElapsedMilliseconds >= START_ACK_TIMEOUT_MS)
                        {
                            UtilsTools.ErrorLogs("启动测试无应答:" + DevName);
                            runTime.Stop();
                            state = BoardState.WAIT_STATE;
                        }
                        break;
                    case BoardState.RECV_RESULT_STATE:
                        // Example: mask 0x000D and results for slots 0, 2 and 3 give resultCount 3
                        // ≥ 3, and the run ends. A repeated result for the same slot also counts
                        // toward the total.
                        if (resultCount >= bitCount(startMask))
                        {
                            runTime.Stop();
                            state = BoardState.WAIT_STATE;
                        }
                        break;
                    case BoardState.RECV_STOP_CMD_STATE:
                        state = BoardState.WAIT_STATE;
                        break;
                    case BoardState.PC_SEND_STOP_STATE:
                        if (stateTime.ElapsedMilliseconds >= STOP_ACK_TIMEOUT_MS)
                        {
                            state = BoardState.WAIT_STATE;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each loop step clears the lowest set bit: 0x000D → 0x000C → 0x0008 → 0, three steps, so
        /// the count is 3.
        /// </summary>
        private static int bitCount(ushort mask)
        {
            int count = 0;
            for (; mask != 0; mask &= (ushort)(mask - 1))
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Turns the slots' colour keys into their brushes.
        /// </summary>
        public void updateTextState()
        {
            // Runs over every slot on each call, turning each slot's colour key strings into the
            // shared brushes.
            foreach (CurrentTestUint item in uints)
            {
                item.chargeCurrentForeground = brushOf(item.chargeAColorForeground);
                item.idleCurrentForeground = brushOf(item.idleAColorForeground);
                item.checkProcessForeground = brushOf(item.checkProcessColorForeground);
                item.FrameBorderBrush = brushOf(item.FrameBorderBrushColor);
                item.checkResultEndBackground = brushOf(item.checkResultEndBackgroundColor);
            }
        }

        private static SolidColorBrush brushOf(string key)
        {
            SolidColorBrush brush;
            return key != null && colorKeys.TryGetValue(key, out brush) ? brush : colorKeys["disable"];
        }

        /// <summary>
        /// Resets the pass percentage together with the counts, then tells the manager so its
        /// statistics refresh.
        /// </summary>
        public void ClearStatics()
        {
            lock (boardLock)
            {
                _totalValue = 0;
                _totalOkValue = 0;
                _totalErrorValue = 0;
                _totalPrecentValue = 0;
            }
            notifyTotals();
            manager.IStaticsNotify();
        }
        #endregion
    }
}
