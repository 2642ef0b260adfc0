/*
 * Holds the display state of one test position together with the parameter item it is tested
 * against, and exposes that item's numbers as text properties for editing. The numeric setters
 * parse with Convert, log a message and rethrow on bad input. The IsCheck setter stores the flag
 * and asks the manager's current board to write its parameters. The modifyUint methods each fill
 * the text, measured values and colour keys for one phase of a test, and all except the two
 * Disable methods return at once when IsCheck is false. checkState is set by the Success and Fail
 * methods, and HaveRealValueError is set by the short-circuit result and cleared by
 * modifyUint_WaitTest; the constructor calls modifyUint_Disable, so every new instance starts in
 * the disabled look.
 */
using System;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Utils.param.JSON;
using System.Windows.Media;

namespace WatchTestSystem.Data.MutiCardCheck
{
    /// <summary>
    /// One test position on the bench. It holds the display text, the colour keys and the measured
    /// values, and it wraps its currentCheckItem parameters as strings for editing.
    /// </summary>
    public class CurrentTestUint 
    {
        /// <summary>
        /// Pass state of the last finished result: true after a Success method and false after a
        /// Fail method. It stays at the bool default of false until then, since neither the
        /// constructor nor the Disable methods set it.
        /// </summary>
        public bool checkState { get; set; }
        public string uintName { get; set; }
        /// <summary>
        /// Holds the label and the elapsed time as one string, for example "检测时长:" followed by the
        /// checkTime argument. The Disable and NoCard methods set it to an empty string.
        /// </summary>
        public string checkTime { get; set; }
        public string startTime { get; set; }
        public string endTime { get; set; }
        /// <summary>
        /// idleCurrent and chargeCurrent hold current values as text ready for display: "00.00"
        /// when disabled and "--" while waiting or when the card is invalid. The numeric readings
        /// travel separately in realCurrentDouble and tongJiCurrentDouble.
        /// </summary>
        public string idleCurrent { get; set; }
        public string chargeCurrent { get; set; }
        /// <summary>
        /// Set only by the methods that take measured values as arguments. The Disable, WaitTest,
        /// NoCard and Error methods leave the last number in place.
        /// </summary>
        public double realCurrentDouble { get; set; }
        public double tongJiCurrentDouble { get; set; }
        public string checkType { get; set; }
        public string checkProcess { get; set; }
        public string checkResult { get; set; }
        public string checkResult2 { get; set; }
        /// <summary>
        /// Final status text. Most update methods assign a fixed text first and then overwrite it
        /// with their checkResultEnd argument, so the argument is what remains. Only the Disable,
        /// WaitTest, NoCard and Error methods leave a fixed text here.
        /// </summary>
        public string checkResultEnd { get; set; }
        /// <summary>
        /// Colour keys such as "test", "normal", "error" and "disable" are set by the update
        /// methods below.
        /// </summary>
        public string chargeAColorForeground { get; set; }
        public string idleAColorForeground { get; set; }
        public string checkProcessColorForeground { get; set; }
        public string FrameBorderBrushColor { get; set; }
        public string checkResultEndBackgroundColor { get; set; }
        public SolidColorBrush chargeCurrentForeground { get; set; }
        public SolidColorBrush FrameBorderBrush { get; set; }
        public SolidColorBrush idleCurrentForeground { get; set; }
        public SolidColorBrush checkProcessForeground { get; set; }
        public SolidColorBrush checkResultEndBackground { get; set; }
        /// <summary>
        /// Zero-based index as passed to the constructor; uintName shows it plus one.
        /// </summary>
        public int UintIndex { get; set; }
        /// <summary>
        /// Backing item for the string properties below, and it can be replaced through
        /// setparamCheck. IsCheck and every guarded update method read it, so they throw
        /// NullReferenceException while it is null.
        /// </summary>
        public currentCheckItem paramCheck { get; set; }
        public bool IsFocused { get; set; }

        public string TimeTest
        {
            get
            {
                return string.Format("{0}", paramCheck.TimeTest);
            }
            set
            {
                try
                {
                    // A null string converts to 0. Text that is not a number throws
                    // FormatException, which reaches the catch before the assignment happens.
                    paramCheck.TimeTest = Convert.ToDouble(value);
                }
                catch(Exception e)
                {
                    // The log entry names only which parameter failed, not the text that was
                    // entered.
                    UtilsTools.ErrorLogs("时间参数设置错误");
                    // A bare throw keeps the original exception and stack trace, so the caller
                    // sees the parse failure and paramCheck.TimeTest keeps its old value.
                    throw;
                }
            }
        }

        public string TimeTestString
        {
            get
            {
                // The cast drops the fractional seconds before formatting, so 90.7 is shown as 90
                // seconds.
                return UtilsTools.FormateCheckTimeSec((long) paramCheck.TimeTest);
            }
            // Assignments are ignored, so this text is read-only in effect even though a setter
            // exists.
            set { }

        }
        public  string WaitTime
        {
            get
            {
                return string.Format("{0}", paramCheck.WaitTime);
            }
            set
            {
                try
                {
                    // Follows the same rules as TimeTest: null becomes 0, and non-numeric text
                    // throws while the old WaitTime stays.
                    paramCheck.WaitTime = Convert.ToDouble(value);
                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs("等待时间参数设置错误");
                    throw;
                }
            }
        }
        public string TimeVolt 
        {
            get
            {
                return UtilsTools.FormatVolt(paramCheck.TimeVolt);
            }
            set
            {
                try
                {
                    // Voltage is stored as a float, so the parsed text is kept only to single
                    // precision.
                    paramCheck.TimeVolt = Convert.ToSingle(value);
                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs("电压参数设置错误");
                    // Rethrown after logging; the stored voltage keeps its previous value because
                    // the assignment never ran.
                    throw;
                }
            }
        }
        public bool IsCheck
        {
            // Reads straight through to paramCheck, so this getter throws NullReferenceException,
            // uncaught, when paramCheck is null.
            get { return this.paramCheck.IsCheck; }
            set
            {
                try
                {
                    // The flag is stored before writeParam runs, so the write happens with the new
                    // value already in the item. If writeParam then fails, the item still keeps
                    // the new value and only the log records the failure.
                    this.paramCheck.IsCheck = value;
                    
                    // The new enable state is written back through the current board right after
                    // it changes. Any exception from the model or from writeParam is caught and
                    // logged, so this setter never throws, unlike the numeric setters.
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard!=null)
                    {
                        SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.writeParam();
                    }
                }
                catch (Exception e)
                {
                    // The full exception text is logged, unlike the numeric setters, which log a
                    // fixed message and rethrow.
                    UtilsTools.ErrorLogs("使能参数保存错误:" + e.ToString());
                }
            }
        }
        /// <summary>
        /// Limits are shown through the mA formatter but parsed as plain numbers, so the text
        /// entered must be in the unit paramCheck stores.
        /// </summary>
        public string upCurrent
        {
            get { return UtilsTools.FormatCurrent_mA(paramCheck.maxValue); }
            set
            {
                try
                {                    
                    // A failed parse leaves maxValue as it was. Nothing here checks that the upper
                    // limit stays above midValue or minValue.
                    paramCheck.maxValue = Convert.ToDouble(value);
                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs("上限参数设置错误");
                    throw;
                }
            }
        }
        public string midCurrent
        {
            get { return UtilsTools.FormatCurrent_mA(paramCheck.midValue); }
            set
            {
                try
                {
                    // Parsed by the same rules as upCurrent; a failed parse leaves midValue
                    // unchanged.
                    paramCheck.midValue = Convert.ToDouble(value);
                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs("中限参数设置错误");
                    throw;
                }
            }
        }
        public string downCurrent
        {
            get { return UtilsTools.FormatCurrent_mA(paramCheck.minValue); }
            set
            {
                try
                {
                    // Same rules again for minValue; no ordering against midValue or maxValue is
                    // enforced by these setters.
                    paramCheck.minValue = Convert.ToDouble(value);
                }
                catch (Exception e)
                {
                    UtilsTools.ErrorLogs("下限参数设置错误");
                    throw;
                }
            }
        }


        /// <summary>
        /// Unlike the other update methods, this one does not check IsCheck, so it applies even to
        /// a disabled position.
        /// </summary>
        public void modifyUint_DisableInit(zlk_Delegete.updateUint update)
        {
            // Sets exactly the same fields and values as modifyUint_Disable. realCurrentDouble,
            // tongJiCurrentDouble, checkState and HaveRealValueError are left unchanged.
            this.checkResultEnd = "未使能";
            this.checkTime = "";
            // Disabled currents show "00.00", while the waiting and no-card states show "--", so
            // the two cases look different on screen.
            this.idleCurrent = "00.00";
            this.chargeCurrent = "00.00";
            this.checkType = "检测项:--";
            this.checkProcess = "";
            this.checkResult = "";
            this.checkResult2 = "";
            this.checkResultEnd = "未使能";
            // Only the two Disable methods use the "disable" key, and they set it on all five
            // colour fields together.
            this.chargeAColorForeground = "disable";
            this.idleAColorForeground = "disable";
            this.checkProcessColorForeground = "disable";
            this.FrameBorderBrushColor = "disable";
            this.checkResultEndBackgroundColor = "disable";
        }
        /// <summary>
        /// Does not check IsCheck; the constructor relies on this to reset every field to the
        /// disabled look.
        /// </summary>
        public void modifyUint_Disable(zlk_Delegete.updateUint update)
        {
            // Same assignments as modifyUint_DisableInit. Measured values, checkState and
            // HaveRealValueError keep their previous values.
            this.checkResultEnd = "未使能";
            this.checkTime = "";
            this.idleCurrent = "00.00";
            this.chargeCurrent = "00.00";
            this.checkType = "检测项:--";
            this.checkProcess = "";
            this.checkResult = "";
            this.checkResult2 = "";
            this.checkResultEnd = "未使能";
            this.chargeAColorForeground = "disable";
            this.idleAColorForeground = "disable";
            this.checkProcessColorForeground = "disable";
            this.FrameBorderBrushColor = "disable";
            this.checkResultEndBackgroundColor = "disable";
        }
        /// <summary>
        /// Set only by modifyUint_InShort_Resut, from whether idleCurrentForeground equals "error",
        /// and cleared by modifyUint_WaitTest. All other methods leave it alone.
        /// </summary>
        public bool HaveRealValueError { get; set; }
        public void modifyUint_Test(
            string checkTime,
            string idleCurrent,
            string chargeCurrent,
            double realCurrentDouble,
            double tongJiCurrentDouble,
            string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            // Every update method except the Disable ones starts with this guard and does nothing
            // while the position is not enabled. This means results can never overwrite the
            // disabled display. A null paramCheck throws here.
            if (!IsCheck)
            {
                return;
            }
            // The checkResultEnd argument replaces this text a few lines below, so the caller
            // decides the final status.
            this.checkResultEnd = "Testing";
            // The caller supplies only the elapsed part. For example, checkTime "12s" gives
            // "检测时长:12s".
            this.checkTime = "检测时长:" + checkTime;
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            // checkType and checkProcess are not set here, so they keep the values from the last
            // Disable, WaitTest or NoCard call.
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            this.checkResultEnd = checkResultEnd;
            // The two current foreground keys come from the caller, so one current can be shown as
            // an error while the frame stays in the test style.
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            // checkState is not changed in this phase, so the pass state from an earlier result
            // stays readable.
            this.checkProcessColorForeground = "test";
            this.FrameBorderBrushColor = "test";
            this.checkResultEndBackgroundColor = "test";
        }
        public void modifyUint_InShort_Test(
            string checkTime,
            string idleCurrent,
            string chargeCurrent,
            double realCurrentDouble,
            double tongJiCurrentDouble,
            string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            // Overwritten by the checkResultEnd argument below, as in modifyUint_Test.
            this.checkResultEnd = "短路监测";
            this.checkTime = "检测时长:"+checkTime;
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            this.checkResultEnd = checkResultEnd;
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            this.checkProcessColorForeground = "test";
            this.FrameBorderBrushColor = "test";
            // Differs from modifyUint_InShort_Resut only in keeping the test colours and leaving
            // HaveRealValueError untouched.
            this.checkResultEndBackgroundColor = "test";
        }
        public void modifyUint_InShort_Resut(
            string checkTime,
            string idleCurrent,
            string chargeCurrent,
            double realCurrentDouble,
            double tongJiCurrentDouble,
            string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            this.checkResultEnd = "短路监测";
            this.checkTime = "检测时长:" + checkTime;
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            // checkState is not changed by a short-circuit result, even though the frame is drawn
            // in the error style.
            this.checkResultEnd = checkResultEnd;
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            // Only an exact match with "error" sets the flag; any other value, including "Error",
            // clears it. CompareTo uses the current culture, and a null idleCurrentForeground
            // throws NullReferenceException here.
            if(idleCurrentForeground.CompareTo("error")==0)
            {
                this.HaveRealValueError = true;
            }
            else
            {
                this.HaveRealValueError = false;
            }
            // A short-circuit result always draws the frame and process in the error style,
            // whatever the measured values are.
            this.checkProcessColorForeground = "error";
            this.FrameBorderBrushColor = "error";
            this.checkResultEndBackgroundColor = "error";
        }

        public void modifyUint_PowerBoard_Resut(
            string checkTime,
            string idleCurrent,
            string chargeCurrent,
            double realCurrentDouble,
            double tongJiCurrentDouble,
            string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            // The time label here measures power-on time rather than test time.
            this.checkResultEnd = "分时上电";
            this.checkTime = "上电时长:" + checkTime;
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            this.checkResultEnd = checkResultEnd;
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            this.checkProcessColorForeground = "test";
            this.FrameBorderBrushColor = "test";
            this.checkResultEndBackgroundColor = "test";
        }

        public void modifyUint_CheckTime(
            string checkTime,
            string idleCurrent,
            string chargeCurrent,
            double realCurrentDouble,
            double tongJiCurrentDouble,
            string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            // Overwritten by the checkResultEnd argument below. The time label uses the power-on
            // prefix, the same as modifyUint_PowerBoard_Resut.
            this.checkResultEnd = "等待测试";
            this.checkTime = "上电时长:" + checkTime;
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            this.checkResultEnd = checkResultEnd;
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            this.checkProcessColorForeground = "test";
            this.FrameBorderBrushColor = "test";
            this.checkResultEndBackgroundColor = "test";
        }

        public void modifyUint_WaitTest(zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            // Replaced below by "等待测试", which is the fixed status this method leaves.
            this.checkResultEnd = "Testing";
            this.checkTime = "检测时长:--";
            this.idleCurrent = "--";
            this.chargeCurrent = "--";
            // Resets the checked item and the process text to "--" placeholders. The
            // measured-value methods keep these, since they never set these two fields.
            this.checkType = "检测项:--";
            this.checkProcess = "--";
            this.checkResult = "";
            this.checkResult2 = "";
            this.checkResultEnd = "等待测试";
            // realCurrentDouble, tongJiCurrentDouble and checkState are not reset, so the previous
            // round's numbers and pass state remain until the next result.
            this.chargeAColorForeground = "test";
            this.idleAColorForeground = "test";
            this.checkProcessColorForeground = "test";
            this.FrameBorderBrushColor = "test";
            this.checkResultEndBackgroundColor = "test";
            // Clearing the flag here starts each new round without an error carried over from the
            // short-circuit result.
            this.HaveRealValueError = false;
        }
        // 不测时间出错
        public void modifyUint_Fail_NoTime(
            string idleCurrent,
            string chargeCurrent,
            double realCurrentDouble,
            double tongJiCurrentDouble,
            string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            // Replaced by the checkResultEnd argument below.
            this.checkResultEnd = "Testing";
            // checkTime is not assigned, so the time text from the last timed method stays on
            // screen.
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            this.checkResultEnd = checkResultEnd;
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            // The error keys go to the frame, process and result whatever current foreground keys
            // the caller passed in.
            this.checkProcessColorForeground = "error";
            this.FrameBorderBrushColor = "error";
            this.checkResultEndBackgroundColor = "error";
            // A failed result clears checkState; only the Success methods set it back to true.
            this.checkState = false;
        }
        public void modifyUint_Fail(
           string checkTime,
           string idleCurrent,
           string chargeCurrent,
           double realCurrentDouble,
           double tongJiCurrentDouble,
            string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            this.checkResultEnd = "Testing";
            this.checkTime = "检测时长:" + checkTime;
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            this.checkResultEnd = checkResultEnd;
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            // Same error styling as modifyUint_Fail_NoTime; the only difference is that this
            // method also writes the time label.
            this.checkProcessColorForeground = "error";
            this.FrameBorderBrushColor = "error";
            this.checkResultEndBackgroundColor = "error";
            this.checkState = false;
        }
        /// <summary>
        /// checkState is left as it was, and checkResultEnd is set to a fixed text without any
        /// process step.
        /// </summary>
        public void modifyUint_NoCard(zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            this.checkResultEnd = "测试卡无效";
            this.checkTime = "";
            // Both currents show "--", and every colour key becomes "error", including the two
            // current foregrounds that the Fail methods take from the caller.
            this.idleCurrent = "--";
            this.chargeCurrent = "--";
            this.checkType = "检测项:--";
            this.checkProcess ="";
            this.checkResult = "";
            this.checkResult2 = "";
            this.chargeAColorForeground = "error";
            this.idleAColorForeground = "error";
            this.checkProcessColorForeground = "error";
            this.FrameBorderBrushColor = "error";
            this.checkResultEndBackgroundColor = "error";
        }
        public void modifyUint_Success(
            string checkTime,
            string idleCurrent,
            string chargeCurrent,
            double realCurrentDouble,
            double tongJiCurrentDouble,
            string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            // Replaced by the checkResultEnd argument below.
            this.checkResultEnd = "Testing";
            this.checkTime = "检测时长:" + checkTime;
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            this.checkResultEnd = checkResultEnd;
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            // Only the two Success methods use the "normal" key for the frame, process and result
            // colours.
            this.checkProcessColorForeground = "normal";
            this.FrameBorderBrushColor = "normal";
            this.checkResultEndBackgroundColor = "normal";
            // Marks this position as passed until a Fail method runs.
            this.checkState = true;
        }



        /// <summary>
        /// Same as modifyUint_Success but leaves checkTime unchanged.
        /// </summary>
        public void modifyUint_Success_NoTime(
           string idleCurrent,
           string chargeCurrent,
           double realCurrentDouble,
           double tongJiCurrentDouble,
           string checkResult,
            string checkResult2,
            string checkResultEnd,
            string chargeCurrentForeground,
            string idleCurrentForeground, zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            // checkTime stays as the last timed method left it.
            this.checkResultEnd = "Testing";
            this.idleCurrent = idleCurrent;
            this.chargeCurrent = chargeCurrent;
            this.realCurrentDouble = realCurrentDouble;
            this.tongJiCurrentDouble = tongJiCurrentDouble;
            this.checkResult = checkResult;
            this.checkResult2 = checkResult2;
            this.checkResultEnd = checkResultEnd;
            this.chargeAColorForeground = chargeCurrentForeground;
            this.idleAColorForeground = idleCurrentForeground;
            this.checkProcessColorForeground = "normal";
            this.FrameBorderBrushColor = "normal";
            this.checkResultEndBackgroundColor = "normal";
            this.checkState = true;
        }
        public void modifyUintError(zlk_Delegete.updateUint update)
        {
            if (!IsCheck)
            {
                return;
            }
            // Only the three frame colour keys and the two result texts change; currents, times
            // and checkState keep their values. A null checkResult just becomes the suffix alone,
            // because string concatenation treats null as empty.
            this.checkProcessColorForeground = "error";
            this.FrameBorderBrushColor = "error";
            this.checkResultEndBackgroundColor = "error";

            // This appends to the current text rather than replacing it, so each call adds the
            // suffix again.
            this.checkResult = this.checkResult + "蓝牙搜索";
            this.checkResultEnd = "Fail";
        }
        public CurrentTestUint(int uintIndex, currentCheckItem paramCheckIn)
        {
            this.UintIndex = uintIndex;
            // paramCheckIn is stored without a null check. Construction still succeeds with null
            // because modifyUint_Disable does not read paramCheck, but IsCheck and the guarded
            // methods throw afterwards.
            this.paramCheck = paramCheckIn;
            // The display name counts from 1, so index 0 is shown as position 1.
            this.uintName = string.Format("测试位{0}", uintIndex + 1);
            // Puts every display field into a defined disabled state before the first update
            // arrives.
            this.modifyUint_Disable(null);

        }
        /// <summary>
        /// The getters read paramCheck on each call, so they reflect the new item right away; the
        /// display fields are not reset.
        /// </summary>
        public void setparamCheck(currentCheckItem paramCheckIn)
        {
            // No null check is made here either; passing null makes IsCheck and every guarded
            // update method throw until a real item is set.
            this.paramCheck = paramCheckIn;
        }

    }
}
