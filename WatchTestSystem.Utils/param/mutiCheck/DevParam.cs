/*
 * Keeps one device's runtime settings and readings for data binding. The calibration values live
 * in a shared PLConfig2 object and are exposed as string properties that parse text into its
 * fields and raise PropertyChanged under their own names. Display properties format the measured
 * current, the voltage and the countdown. Because paramDev is held by reference, every setter
 * writes straight into the PLConfig2 the caller passed in, so other holders of that object see the
 * change. Replacing the object through setDevRunParam raises no events, and notifyAll re-announces
 * the calibration properties so bound views read the new values.
 */
using System;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.param.mutiCheck
{
    //DevParam 运行期间存储用的参数
    public class DevParam : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for all CH*, VOLT_Zero, VOLT_PrecentZero and VOLT_RECHECK properties.
        /// While it is null, their getters return an empty string and their setters change nothing
        /// and raise no event.
        /// </summary>
        public PLConfig2 paramDev { get; set; }
        /// <summary>
        /// Null until setDevAlarmParam assigns it; the constructor leaves it unset.
        /// </summary>
        public alarmProcess localAlarmConfig { get; set; }

        /// <summary>
        /// Raw store behind ScanTimeMs. Like waitTimeMs, powerUpTimeDiv, inShortCurrent and
        /// inShortCurrentCheckTime, writing this lower-case member directly raises no
        /// PropertyChanged event.
        /// </summary>
        public int scanTimeMS { get; set; }

        public int waitTimeMs { get; set; }
        /// <summary>
        /// Raw current reading that FormatCurrent treats as thousandths of an ampere. CurrentValue
        /// and CurrentValueNoWaitTime both read and write this one field.
        /// </summary>
        public double currentValue { get; set; }

        public int powerUpTimeDiv { get; set; }

        /// <summary>
        /// Backing field for voltValue, compared before each write so that equal values raise no
        /// event.
        /// </summary>
        private double _voltValue;

        /// <summary>
        /// Countdown in milliseconds. WaitTimeString turns it into whole seconds, and 0 hides the
        /// countdown text.
        /// </summary>
        private uint _waitTime;

        public int inShortCurrent { get; set; }

        public int inShortCurrentCheckTime { get; set; }

        /// <summary>
        /// AlarmVoiceSwitch, ServerPostUrl and DeviceIDLen are plain settings with no change
        /// notification.
        /// </summary>
        public bool AlarmVoiceSwitch { get; set; }

        public string ServerPostUrl { get; set; }

        public int DeviceIDLen { get; set; }

        /// <summary>
        /// Raises the event under the name "voltValue" only when the number actually changes,
        /// unlike the string setters below, which raise on every successful parse. Listeners bound
        /// to VoltValue are not notified from here.
        /// </summary>
        public double voltValue
        {
            get { return _voltValue; }
            set
            {
                if (this._voltValue != value)
                {
                    this._voltValue = value;
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("voltValue"));
                }
            }
        }


        /// <summary>
        /// Starts with an empty handler so that the many PropertyChanged(...) calls never hit a
        /// null delegate, even with no subscribers.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = (s, e) => { };

        /// <summary>
        /// Stores the caller's PLConfig2 by reference, not a copy. The integer and double settings
        /// start at 0 and localAlarmConfig at null.
        /// </summary>
        public DevParam(PLConfig2 par)
        {
            paramDev = par;
        }

        public void SetRunTimeParam(DevParam par)
        {
            this.CH1_Zero = par.CH1_Zero;
            this.CH1_PrecentZero = par.CH1_PrecentZero;
            this.CH1_R = par.CH1_R;

            this.CH2_Zero = par.CH2_Zero;
            this.CH2_PrecentZero = par.CH2_PrecentZero;
            this.CH2_R = par.CH2_R;

            this.CH3_Zero = par.CH3_Zero;
            this.CH3_PrecentZero = par.CH3_PrecentZero;
            this.CH3_R = par.CH3_R;


            this.CH4_Zero = par.CH4_Zero;
            this.CH4_PrecentZero = par.CH4_PrecentZero;

            this.CH5_Zero = par.CH5_Zero;
            this.CH5_PrecentZero = par.CH5_PrecentZero;


            this.VOLT_Zero = par.VOLT_Zero;
            this.VOLT_PrecentZero = par.VOLT_PrecentZero;
            this.VOLT_RECHECK = par.VOLT_RECHECK;
        }

        /// <summary>
        /// Raises PropertyChanged for every calibration property without touching any value, so
        /// views bound to them re-read after paramDev has been replaced through setDevRunParam or
        /// changed elsewhere.
        /// </summary>
        public void notifyAll()
        {
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH1_Zero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH1_PrecentZero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH1_R"));

            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH2_Zero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH2_PrecentZero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH2_R"));

            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH3_Zero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH3_PrecentZero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH3_R"));

            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("VOLT_Zero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("VOLT_PrecentZero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("VOLT_RECHECK"));

            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH4_Zero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH4_PrecentZero"));

            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH5_Zero"));
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH5_PrecentZero"));
        }
        /// <summary>
        /// Swaps the backing PLConfig2 without raising any event; call notifyAll afterwards if
        /// bound views must show the new values.
        /// </summary>
        public void setDevRunParam(PLConfig2 par)
        {
            paramDev = par;
        }
        /// <summary>
        /// Stores the alarm configuration by reference without raising any event.
        /// </summary>
        public void setDevAlarmParam(alarmProcess par)
        {
            localAlarmConfig = par;
        }

        public static string toString(double val)
        {
            return Convert.ToString(val);
        }

        /// <summary>
        /// Turns a current given in thousandths of an ampere into a display string with a unit. It
        /// divides by 1000 to get amperes, then picks the unit from the magnitude and keeps the
        /// sign. For example, 2500 gives 2.5 A and "2.50A"; 12.3 gives 0.0123 A and "12.30mA"; 0.5
        /// gives 0.0005 A and "500.00uA"; -2500 gives "-2.50A". A magnitude of 50 A or more returns
        /// "0" with no unit, and anything below 1e-9 A returns "0.00uA".
        /// </summary>
        public static string FormatCurrent(double f)
        {
            f = f / 1000.0;
            double fAbs = Math.Abs(f);

            if (fAbs >= 50.0)
            {
                return "0";
            }
            if (fAbs >= 1.0)
            {
                return f.ToString("0.00") + "A";
            }
            if (fAbs >= 0.001)
            {
                return (f * 1000).ToString("0.00") + "mA";
            }
            if (fAbs >= 0.000000001)
            {
                return (f * 1000000).ToString("0.00") + "uA";
            }
            return "0.00uA";
        }
        /// <summary>
        /// Formats to one decimal place in the current culture, for example 3.14 shows as "3.1".
        /// START_VOLT and VoltValue use it.
        /// </summary>
        public static string FormatVolt(double f)
        {
            return f.ToString("0.0");
        }

        /// <summary>
        /// This wrapper and the similar capitalized ones below raise PropertyChanged on every set,
        /// even when the value is unchanged. The lower-case members they wrap raise nothing.
        /// </summary>
        public int ScanTimeMs
        {
            get { return scanTimeMS; }
            set
            {
                scanTimeMS = value;
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("ScanTimeMs"));
            }
        }

        public int PowerUpTimeDiv
        {
            get { return powerUpTimeDiv; }
            set
            {
                powerUpTimeDiv = value;
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("PowerUpTimeDiv"));
            }
        }

        public int InShortCurrent
        {
            get { return inShortCurrent; }
            set
            {
                inShortCurrent = value;
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("InShortCurrent"));
            }
        }
        public int InShortCurrentCheckTime
        {
            get { return inShortCurrentCheckTime; }
            set
            {
                inShortCurrentCheckTime = value;
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("InShortCurrentCheckTime"));
            }
        }

        public int WaitTimeMs
        {
            get { return waitTimeMs; }
            set
            {
                waitTimeMs = value;
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("WaitTimeMs"));
            }
        }

        /// <summary>
        /// Start voltage as a number; its own setter raises no event. START_VOLT shows it to one
        /// decimal, so setting "3.14" reads back as "3.1" while 3.14 is kept here.
        /// </summary>
        public double _startVolt { get; set; }

        public string START_VOLT
        {
            get
            {
                try
                {
                    return DevParam.FormatVolt(_startVolt);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    _startVolt = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("START_VOLT"));
                }
                catch (Exception)
                {

                }
            }
        }
        public string CH1_Zero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.o1);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.o1 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH1_Zero"));
                }
                catch (Exception)
                {

                }
            }
        }
        public string CH1_PrecentZero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.p1);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.p1 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH1_PrecentZero"));
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Only channels 1 to 3 have an R value; CH4 and CH5 expose just Zero and PrecentZero.
        /// </summary>
        public string CH1_R
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.om1);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.om1 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH1_R"));
                }
                catch (Exception)
                {

                }
            }
        }

        public string CH2_Zero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.o2);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.o2 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH2_Zero"));
                }
                catch (Exception)
                {

                }
            }
        }
        public string CH2_PrecentZero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.p2);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.p2 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH2_PrecentZero"));
                }
                catch (Exception)
                {

                }
            }
        }
        public string CH2_R
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.om2);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.om2 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH2_R"));
                }
                catch (Exception)
                {

                }
            }
        }


        public string CH3_Zero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.o3);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.o3 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH3_Zero"));
                }
                catch (Exception)
                {

                }
            }
        }
        public string CH3_PrecentZero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.p3);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.p3 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH3_PrecentZero"));
                }
                catch (Exception)
                {

                }
            }
        }
        public string CH3_R
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.om3);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.om3 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH3_R"));
                }
                catch (Exception)
                {

                }
            }
        }

        public string CH4_Zero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.o4);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.o4 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH4_Zero"));
                }
                catch (Exception)
                {

                }
            }
        }
        public string CH4_PrecentZero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.p4);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.p4 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH4_PrecentZero"));
                }
                catch (Exception)
                {

                }
            }
        }

        public string CH5_Zero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.o5);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.o5 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH5_Zero"));
                }
                catch (Exception)
                {

                }
            }
        }
        public string CH5_PrecentZero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.p5);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.p5 = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CH5_PrecentZero"));
                }
                catch (Exception)
                {

                }
            }
        }


        /// <summary>
        /// The voltage channel pair ov and pv follows the same text pattern as the CH* properties.
        /// </summary>
        public string VOLT_Zero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.ov);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.ov = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("VOLT_Zero"));
                }
                catch (Exception)
                {

                }
            }
        }

        public string VOLT_PrecentZero
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.pv);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.pv = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("VOLT_PrecentZero"));
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Exposes voltJiaoZhun, the value that calibration's constructor copies into its max
        /// field.
        /// </summary>
        public string VOLT_RECHECK
        {
            get
            {
                try
                {
                    return DevParam.toString(paramDev.voltJiaoZhun);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    paramDev.voltJiaoZhun = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("VOLT_RECHECK"));
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// The getter appends the countdown text. For example, currentValue 12.3 with WaitTime 5000
        /// gives "12.30mA" followed by the spaced 5-second wait label, and with WaitTime 0 it
        /// equals CurrentValueNoWaitTime. The setter raises only "CurrentValue", even though
        /// CurrentValueNoWaitTime reads the same field.
        /// </summary>
        public string CurrentValue
        {
            get
            {
                try
                {
                    return DevParam.FormatCurrent(currentValue) + WaitTimeString;
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    currentValue = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CurrentValue"));
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Same reading without the countdown suffix; setting it raises only
        /// "CurrentValueNoWaitTime".
        /// </summary>
        public string CurrentValueNoWaitTime
        {
            get
            {
                try
                {
                    return FormatCurrent(currentValue);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    currentValue = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("CurrentValueNoWaitTime"));
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Setting WaitTime raises no event for WaitTime, WaitTimeString or CurrentValue, even
        /// though the last two are derived from it.
        /// </summary>
        public uint WaitTime
        {
            set
            {
                _waitTime = value;
            }
            get
            {
                return _waitTime;
            }
        }
        /// <summary>
        /// 倒计时字符串
        /// </summary>
        public string WaitTimeString
        {
            get
            {
                try
                {
                    if (_waitTime == 0)
                    {
                        return "";
                    }
                    // Integer division truncates, so 5999 ms shows 5 s and 999 ms shows 0 s; only
                    // exactly 0 hides the label.
                    uint seconds = _waitTime / 1000;
                    return string.Format("          等待时间:{0}秒", seconds);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            // Assignments are ignored; the text is always derived from _waitTime.
            set
            {

            }
        }
        /// <summary>
        /// Text view of voltValue to one decimal. Setting it goes through voltValue, which raises
        /// "voltValue" when the number changes, and then raises "VoltValue" on every successful
        /// parse.
        /// </summary>
        public string VoltValue
        {
            get
            {
                try
                {
                    return DevParam.FormatVolt(voltValue);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    voltValue = Convert.ToDouble(value);
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("VoltValue"));
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
