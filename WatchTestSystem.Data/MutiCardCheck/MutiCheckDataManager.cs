/*
 * Holds the shared state for a multi-board test station: the connected test boards, which one is
 * selected, pass/fail counters per board and in total, mode settings shown as display strings, and
 * a sink for debug logs. Serial interfaces arrive through addTestUint and removeTestUint, which
 * skip duplicate interface IDs and keep a board selected while any remain. selectCurrentDev sets
 * CurrentTestBoard, which most per-board properties and counters read; when it is null they return
 * placeholders such as "--" or "0.00". UI refreshes go out through the IUpdateUint given to
 * SetUpdateUIInterface and are skipped while none is set. The constructor loads parameters through
 * the MutiCheckParamManager2 singleton and throws if that load fails.
 */
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using WatchTestSystem.Data.baseDir;
using WatchTestSystem.Data.Models;
using WatchTestSystem.Utils;
using WatchTestSystem.Utils.utils;
using System.Windows;
using System.Windows.Media;
using WatchTestSystem.Utils.genum;
using static WatchTestSystem.Utils.utils.zlk_Delegete;
using Newtonsoft.Json;
using WatchTestSystem.Utils.Interface;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.param.mutiCheck;
using System.Threading;
using WatchTestSystem.Utils.param;

namespace WatchTestSystem.Data.MutiCardCheck
{
    public class MutiCheckDataManager : SingletonBase<MutiCheckDataManager>, IWatchTestInfoUpdate, MonitorInterface
    {

        /// <summary>
        /// Lock used only by lockDataManager and unlockDataManager, which lets outside callers hold
        /// it across several calls; it is separate from m_objLock, which guards the counter
        /// increments.
        /// </summary>
        private readonly object m_objLockDataManager = new object();

        #region 界面接口
        /// <summary>
        /// Receiver for every UI refresh this class sends. It is null until SetUpdateUIInterface
        /// runs, and each forwarding method checks it, so notifications sent before then are
        /// dropped.
        /// </summary>
        private IUpdateUint updateUI;

        private MutiCheckParamManager2 paramManager;

        private static Brush ConnectStateTextColor_true = UtilsTools.ConvertStringColorToBrush("#4DD200");
        private static Brush ConnectStateTextColor_false = UtilsTools.ConvertStringColorToBrush("#FF0000");
        #endregion


        #region 账户信息

        private UserInfoItem _userInfo;

        #endregion

        #region 页面接口
        public IChangePage changeAdapter;

        #endregion
        #region 锁
        [NonSerialized]
        private readonly object m_objLock = new object();



        /// <summary>
        /// Backing field for CurrentTestBoard; null means no single board is selected, either
        /// because the all-devices view is active or because no board is connected.
        /// </summary>
        private MutiCheckTestBoard _CurrentTestBoard;



        /// <summary>
        /// Counts entries made through lockDataManager that have not yet been released. Monitor is
        /// reentrant, so a value of 2 or more means the same thread entered twice, and
        /// lockDataManager logs that case.
        /// </summary>
        public int refCount;


        #endregion

        #region 静态数据


        private static System.Windows.Media.Brush SelectState_background_true = UtilsTools.ConvertStringColorToBrush("#1C1D24");
        private static System.Windows.Media.Brush SelectState_background_false = UtilsTools.ConvertStringColorToBrush("#191919");

        /// <summary>
        /// Sum of _totalValue over every board in allUint, returned as text; with no boards it
        /// returns "0", the same as an empty sum. The setter is empty, so bound writes are
        /// discarded.
        /// </summary>
        public string TotalCount
        {
            get
            {
                if (allUint.Count == 0)
                {
                    return "0";
                }
                else
                {
                    int allTotalCount = 0;
                    foreach (var item in allUint)
                    {
                        allTotalCount += item._totalValue;
                    }
                    return allTotalCount + "";
                }
            }
            set
            {

            }
        }
        /// <summary>
        /// Same summing pattern as TotalCount, applied to _totalOkValue across all boards.
        /// </summary>
        public string TotalOkCount
        {
            get
            {
                if (allUint.Count == 0)
                {
                    return "0";
                }
                else
                {
                    int allTotalOkCount = 0;
                    foreach (var item in allUint)
                    {
                        allTotalOkCount += item._totalOkValue;
                    }
                    return allTotalOkCount + "";
                }
            }
            set
            {

            }
        }
        /// <summary>
        /// Same summing pattern as TotalCount, applied to _totalErrorValue across all boards.
        /// </summary>
        public string TotalErrorCount
        {
            get
            {
                if (allUint.Count == 0)
                {
                    return "0";
                }
                else
                {
                    int allTotalErrorCount = 0;
                    foreach (var item in allUint)
                    {
                        allTotalErrorCount += item._totalErrorValue;
                    }
                    return allTotalErrorCount + "";
                }
            }
            set
            {

            }
        }
        /// <summary>
        /// Overall pass rate across all boards. It returns a zero percentage both when no boards
        /// exist and when the summed total is 0, which avoids dividing by zero.
        /// </summary>
        public string TotalPrecent
        {
            get
            {
                if (allUint.Count == 0)
                {
                    return string.Format("{0:P}", 0);
                }
                else
                {
                    int allTotalCount = 0;
                    int allTotalOkCount = 0;
                    foreach (var item in allUint)
                    {
                        allTotalCount += item._totalValue;
                        allTotalOkCount += item._totalOkValue;
                    }
                    if (allTotalCount == 0)
                    {
                        return string.Format("{0:P}", 0);
                    }
                    else
                    {
                        // The cast to double avoids integer division. For example, 3 OK out of 4
                        // tested gives 0.75, which the "P" format shows with two decimals and a
                        // culture-dependent percent sign.
                        return string.Format("{0:P}", (double)allTotalOkCount / allTotalCount);
                    }

                }
            }
            set
            {

            }
        }

        /// <summary>
        /// True while the all-devices view is active. Only the constructor, which starts it as
        /// true, and selectCurrentDev change it.
        /// </summary>
        public bool allDevSelectState { get; private set; }

        /// <summary>
        /// Passing null switches to the all-devices view: every board is deselected and
        /// CurrentTestBoard becomes null. Passing a board selects that board alone and clears the
        /// all-devices flag.
        /// </summary>
        public void selectCurrentDev(MutiCheckTestBoard selectDevItem)
        {
            if (selectDevItem==null)
            {
                //全部设备
                foreach (var item in allUint)
                {
                    item.selectState = false;
                }
                allDevSelectState = true;
                CurrentTestBoard = null;
            }
            else
            {
                allDevSelectState = false;
                // Only the board that compares equal to selectDevItem becomes selected. If
                // selectDevItem is not in allUint, every board ends up deselected and
                // CurrentTestBoard keeps its previous value.
                foreach (var devItem in allUint)
                {
                    if (devItem == selectDevItem)
                    {
                        CurrentTestBoard = devItem;
                        devItem.selectState = true;
                    }
                    else
                    {
                        devItem.selectState = false;
                    }
                }
            }

            // Refreshes run only when a UI is attached. The final full-unit refresh goes through
            // the singleton instance rather than through this.
            if (updateUI != null)
            {
                updateUI.UpdateUI(updateType.all_btn_ui);
                updateUI.UpdateUI(updateType.all_device_list);
                updateUI.UpdateUI(updateType.device_test_result);
                SingletonBase<MutiCheckDataManager>.GetInstance().UpdateUintALL();
            }
        }

        /// <summary>
        /// The "all" button's border and background brushes both follow allDevSelectState, so they
        /// change together whenever selectCurrentDev runs.
        /// </summary>
        public System.Windows.Media.Brush ALLButton_BorderColor
        {
            get
            {
                if (allDevSelectState)
                {
                    return SelectState_BorderColor_true;
                }
                return SelectState_BorderColor_false;
            }
            set
            {

            }
        }
        public System.Windows.Media.Brush ALLButton_background
        {
            get
            {
                if (allDevSelectState)
                {
                    return SelectState_background_true;
                }
                return SelectState_background_false;
            }
            set
            {

            }
        }

        static System.Windows.Media.Brush SelectState_BorderColor_true = UtilsTools.ConvertStringColorToBrush("#4DD200");
        static System.Windows.Media.Brush SelectState_BorderColor_false = UtilsTools.ConvertStringColorToBrush("#000000");

        #endregion


        /// <summary>
        /// 电脑端的数据
        /// </summary>
        public PCDebugContext pCDebugContext { get; set; }
        public PCDebugContext get_PCDebugContext()
        {
            return pCDebugContext;
        }
        /// <summary>
        /// Both log methods forward to pCDebugContext, which the constructor creates. The public
        /// property can replace it, and calls fail if it is set to null.
        /// </summary>
        public void PCDebugContext_addPackageLog(string logBuffer)
        {
            pCDebugContext.PCDebugContext_addPackageLog(logBuffer);
        }
        public void PCDebugContext_addUsePackageLog(string logBuffer)
        {
            pCDebugContext.PCDebugContext_addUsePackageLog(logBuffer);
        }
        /// <summary>
        /// USB log lines go to the same "use package" log as PCDebugContext_addUsePackageLog.
        /// </summary>
        public void add_usb_log(string logString)
        {
            PCDebugContext_addUsePackageLog(logString);
        }



        /// <summary>
        /// Connected boards in the order addTestUint added them. Position 0 is the fallback
        /// selection in removeTestUint, and StopUintUpdate and StartUintUpdate index this list by
        /// position.
        /// </summary>
        public MvxObservableCollection<MutiCheckTestBoard> allUint { get; set; }

        /// <summary>
        /// 无效的测试板数据
        /// </summary>
        private MutiCheckTestBoard InvalidTestBoard { get; set; }


        /// <summary>
        /// Per-slot refresh callbacks. The constructor fills the list with
        /// MutiCheckTestBoard.UINT_COUNT nulls, and SetUpdateBoardDeteil replaces them.
        /// </summary>
        public List<updateUint> allUintUpdate { get; set; }


        static Brush BrushInvalid = UtilsTools.ConvertStringColorToBrush("#cd1a2b");
        static Brush BrushValid = UtilsTools.ConvertStringColorToBrush("#1db954");


        /// <summary>
        /// Waits up to 500 ms for the lock. On timeout it logs and returns without holding the lock
        /// and without incrementing refCount, so the caller cannot tell from the return whether it
        /// got the lock.
        /// </summary>
        public void lockDataManager()
        {
            if (!Monitor.TryEnter(m_objLockDataManager, 500))
            {
                Console.WriteLine(string.Format("lockDataManager enter error:{0}", refCount));
                return;
            }
            refCount++;
            if (refCount >= 2)
            {
                Console.WriteLine(string.Format("lockDataManager enter error:{0}", refCount));
            }
        }

        /// <summary>
        /// refCount is decremented before the release is tried. If the calling thread does not hold
        /// the lock, Monitor.Exit throws SynchronizationLockException, which is caught and logged
        /// here rather than passed on.
        /// </summary>
        public void unlockDataManager()
        {
            refCount--;
            try
            {
                Monitor.Exit(m_objLockDataManager);
            }
            catch (Exception e)
            {
                Console.WriteLine(string.Format("unlockDataManager out error:{0},", refCount) + e.ToString());
            }
        }

        /// <summary>
        /// Copies the 15 callbacks into slots 0–14. The list must already hold at least 15 entries,
        /// or the indexer throws ArgumentOutOfRangeException; the constructor sizes it to
        /// MutiCheckTestBoard.UINT_COUNT.
        /// </summary>
        public void SetUpdateBoardDeteil(IboardUpdate updateBoardDeteil)
        {

            allUintUpdate[0] = updateBoardDeteil.UpdateUint0;
            allUintUpdate[1] = updateBoardDeteil.UpdateUint1;
            allUintUpdate[2] = updateBoardDeteil.UpdateUint2;
            allUintUpdate[3] = updateBoardDeteil.UpdateUint3;
            allUintUpdate[4] = updateBoardDeteil.UpdateUint4;
            allUintUpdate[5] = updateBoardDeteil.UpdateUint5;
            allUintUpdate[6] = updateBoardDeteil.UpdateUint6;
            allUintUpdate[7] = updateBoardDeteil.UpdateUint7;
            allUintUpdate[8] = updateBoardDeteil.UpdateUint8;
            allUintUpdate[9] = updateBoardDeteil.UpdateUint9;
            allUintUpdate[10] = updateBoardDeteil.UpdateUint10;
            allUintUpdate[11] = updateBoardDeteil.UpdateUint11;
            allUintUpdate[12] = updateBoardDeteil.UpdateUint12;
            allUintUpdate[13] = updateBoardDeteil.UpdateUint13;
            allUintUpdate[14] = updateBoardDeteil.UpdateUint14;

        }


        /// <summary>
        /// 检测在电脑上的设备名称是否相同
        /// </summary>
        /// <returns></returns>
        public int CheckUintNameIsSame()
        {
            // Compares uintName of units 0–9 at second index 0 and returns j+1 for the first
            // matching pair found, scanning i first. For example, if units 2 and 5 share a name,
            // i=2 and j=5 gives 6. It returns 0 when no board is selected or no names match.
            if (CurrentTestBoard == null)
            {
                return 0;
            }
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (i != j)
                    {
                        if (CurrentTestBoard.getUint(i, 0).uintName == CurrentTestBoard.getUint(j, 0).uintName)
                        {
                            return j + 1;
                        }
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Checks whether setDevID is already used by another unit (0–9) of the selected board,
        /// skipping indexUint itself so a unit may keep its own name. It returns the 1-based index
        /// of the clash, or 0 when there is none.
        /// </summary>
        public int CheckUintNameIsSame(int indexUint, string setDevID)
        {
            if (CurrentTestBoard == null)
            {
                return 0;
            }
            for (int j = 0; j < 10; j++)
            {
                if (indexUint != j)
                {
                    if (setDevID == CurrentTestBoard.getUint(j, 0).uintName)
                    {
                        return j + 1;
                    }
                }
            }
            return 0;
        }


        /// <summary>
        /// 独立的参数
        /// </summary>
        public ParamExe myExeRunParam { get; set; }



        /// <summary>
        /// Calls each callback in slot order. A slot still null from the constructor throws
        /// NullReferenceException, so SetUpdateBoardDeteil must run first.
        /// </summary>
        public void UpdateUintAllUint()
        {
            foreach (var item in allUintUpdate)
            {
                item();
            }
        }

        public MutiCheckTestBoard CurrentTestBoard
        {
            get
            {
                return _CurrentTestBoard;
            }
            set
            {
                _CurrentTestBoard = value;
            }
        }

        /// <summary>
        /// Interface ID of the selected board; -1 means none is selected. The constructor,
        /// addTestUint and removeTestUint set it, but selectCurrentDev does not.
        /// </summary>
        public int interfaceID
        {
            get;
            set;
        }



        public void setUserPassword(string password)
        {
            _userInfo.Password = password;
        }

        public UserInfoItem getUserInfo()
        {
            return _userInfo;
        }

        public string getUserName()
        {
            return _userInfo.UserName;
        }
        
        
        public void IWatchTestNotify()
        {
            if (updateUI != null)
            {
                updateUI.IWatchTestNotify();
            }
        }

        /// <summary>
        /// Blocks with no timeout, unlike lockDataManager; the increment methods hold it only
        /// around a single field update.
        /// </summary>
        private void lockData()
        {
            Monitor.Enter(m_objLock);
        }

        private void unlockData()
        {
            Monitor.Exit(m_objLock);
        }
        /// <summary>
        /// The increment happens under m_objLock and the UI notification happens after release, so
        /// the UI callback never runs while the lock is held. With no board selected, nothing is
        /// counted but the notification still fires.
        /// </summary>
        public void totalValue_inc()
        {
            lockData();
            if (CurrentTestBoard != null)
            {
                CurrentTestBoard._totalValue++;
            }
            unlockData();
            if (updateUI != null)
            {
                updateUI.IStaticsNotify();
            }
        }
        public void totalOkValue_inc()
        {
            lockData();
            if (CurrentTestBoard != null)
            {
                CurrentTestBoard._totalOkValue++;
            }
            unlockData();
            if (updateUI != null)
            {
                updateUI.IStaticsNotify();
            }
        }

        public void totalErrorValue_inc()
        {
            lockData();
            if (CurrentTestBoard != null)
            {
                CurrentTestBoard._totalErrorValue++;
            }
            unlockData();
            if (updateUI != null)
            {
                updateUI.IStaticsNotify();
            }
        }

        public void IStaticsNotify()
        {
            if (updateUI != null)
            {
                updateUI.IStaticsNotify();
            }
        }

        public void setIChangePage(IChangePage adapter)
        {
            this.changeAdapter = adapter;
        }

        string _totalPresent;
        /// <summary>
        /// Pass rate of the selected board alone. When there is no board or nothing has been
        /// tested, it returns "0.00" with no percent sign. The setter stores _totalPresent, which
        /// the getter ignores.
        /// </summary>
        public string TotalPresent
        {
            get
            {
                if (CurrentTestBoard != null)
                {

                    if (CurrentTestBoard._totalValue == 0)
                    {
                        return "0.00";
                    }
                    else
                    {
                        return string.Format("{0:P}", (double)CurrentTestBoard._totalOkValue / CurrentTestBoard._totalValue);
                    }

                }
                else
                {
                    return "0.00";
                }
            }
            set
            {
                _totalPresent = value;
            }
        }


        string _testModleSelect;
        /// <summary>
        /// Maps the stored mode key to its display label. Reading also has a side effect: any key
        /// other than "POLL", including the initial null, is rewritten to "TIMESHARE_PARALLEL".
        /// </summary>
        public string TestModleSelect
        {
            get
            {
                if (_testModleSelect == "POLL")
                {
                    return "串行";
                }
                else if (_testModleSelect == "TIMESHARE_PARALLEL")
                {
                    return "分时并行";
                }
                else
                {
                    _testModleSelect = "TIMESHARE_PARALLEL";
                    return "分时并行";
                }
            }
            // Only the two known labels change the mode; any other string leaves it as it was.
            set
            {
                if (value == "串行")
                {
                    _testModleSelect = "POLL";
                }
                else if (value == "分时并行")
                {
                    _testModleSelect = "TIMESHARE_PARALLEL";
                }
            }
        }

        string _waitTimeType;


        /// <summary>
        /// Maps the wait-time key to its label. Reading rewrites an unset or unknown key to
        /// "USE_TIME_DATE", which is therefore the default.
        /// </summary>
        public string SelectedTimeItem
        {
            get
            {
                if (_waitTimeType == "USE_SEC")
                {
                    return "基于秒";
                }
                else if (_waitTimeType == "USE_TIME_DATE")
                {
                    return "秒";
                }
                else
                {
                    _waitTimeType = "USE_TIME_DATE";
                    return "秒";

                }
            }
            // The statistics notification fires even when the label is not recognised and nothing
            // changed.
            set
            {
                if (value == "基于秒")
                {
                    _waitTimeType = "USE_SEC";
                }
                else if (value == "秒")
                {
                    _waitTimeType = "USE_TIME_DATE";
                }
                if (updateUI != null)
                {
                    updateUI.IStaticsNotify();
                }
            }
        }


        /// <summary>
        /// Typed view of _waitTimeType: USE_SEC only for that exact key, otherwise USE_TIME_DATE.
        /// Unlike SelectedTimeItem, it does not normalise the stored key.
        /// </summary>
        public WaitTimeType WaitTimeType
        {
            get
            {
                if (_waitTimeType == "USE_SEC")
                {
                    return WaitTimeType.USE_SEC;

                }
                return WaitTimeType.USE_TIME_DATE;


            }
            set
            {

            }
        }

        /// <summary>
        /// IsSecSelectChecked and IsTimeSelectChecked are always opposites of each other. Their
        /// setters store nothing and only ask the UI to re-read, so the selection really changes
        /// only through SelectedTimeItem.
        /// </summary>
        public bool IsSecSelectChecked
        {
            get
            {
                if (_waitTimeType == "USE_SEC")
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (updateUI != null)
                {
                    updateUI.IStaticsNotify();
                }
            }
        }


        public string startWaitTimeMode
        {
            get
            {
                if (_waitTimeType == "USE_SEC")
                {
                    return "基于秒";
                }
                return "秒";
            }
            set
            {

            }
        }



        public bool IsTimeSelectChecked
        {
            get
            {
                if (_waitTimeType == "USE_SEC")
                {
                    return false;
                }
                return true;
            }
            set
            {
                if (updateUI != null)
                {
                    updateUI.IStaticsNotify();
                }
            }
        }



        /// <summary>
        /// Typed view of _testModleSelect: POLL only for the "POLL" key, otherwise
        /// TIMESHARE_PARALLEL, with no side effect.
        /// </summary>
        public TestModeType TestModleSelectValue
        {
            get
            {
                if (_testModleSelect == "POLL")
                {
                    return TestModeType.POLL;
                }
                return TestModeType.TIMESHARE_PARALLEL;

            }
            set
            {

            }

        }

        /// <summary>
        /// These Update* methods only forward to the attached UI, by unit ID or for every unit, and
        /// do nothing while none is attached.
        /// </summary>
        public void UpdateUintAll(int uintID)
        {
            if (updateUI != null)
            {
                updateUI.UpdateUintAll(uintID);
            }
        }

        public void UpdateUintALL()
        {
            if (updateUI != null)
            {
                updateUI.UpdateUintALL();
            }
        }

        public void UpdateUintScanBarState(int uintID)
        {
            if (updateUI != null)
            {
                updateUI.UpdateUintScanBarState(uintID);
            }
        }
        public void UpdateUintBlueModeState(int uintID)
        {
            if (updateUI != null)
            {
                updateUI.UpdateUintBlueModeState(uintID);
            }
        }
        public void UpdateUintCheckResultState(int uintID)
        {
            if (updateUI != null)
            {
                updateUI.UpdateUintCheckResultState(uintID);
            }
        }

        public void SetUpdateUIInterface(IUpdateUint inter)
        {
            updateUI = inter;
        }

        /// <summary>
        /// Counter of the selected board as text, or "--" with a console message when no board is
        /// selected. The property setter is empty; writes go through set_totalValue.
        /// </summary>
        public string totalValue
        {
            get
            {
                if (CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return "--";
                }
                return CurrentTestBoard._totalValue + "";
            }
            set
            {

            }
        }


        /// <summary>
        /// The setter writes the board field directly without taking m_objLock, unlike
        /// totalValue_inc. It sends no UI notification, so the caller must refresh.
        /// </summary>
        public void set_totalValue(int value)
        {
            if (CurrentTestBoard == null)
            {
                Console.WriteLine("请先插入设备,并选择一个设备");
                return;
            }
            CurrentTestBoard._totalValue = value;
        }

        public string totalOkValue
        {
            get
            {
                if (CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return "--";
                }
                return CurrentTestBoard._totalOkValue + "";
            }
            set
            {

            }
        }
        public void set_totalOkValue(int value)
        {
            if (CurrentTestBoard == null)
            {
                Console.WriteLine("请先插入设备,并选择一个设备");
                return;
            }
            CurrentTestBoard._totalOkValue = value;
        }
        public string totalErrorValue
        {
            get
            {
                if (CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return "--";
                }
                return CurrentTestBoard._totalErrorValue + "";
            }
            set
            {

            }
        }
        public void set_totalErrorValue(int value)
        {
            if (CurrentTestBoard == null)
            {
                Console.WriteLine("请先插入设备,并选择一个设备");
                return;
            }
            CurrentTestBoard._totalErrorValue = value;
        }


        /// <summary>
        /// Plain holder for _CorrentVolt, which is declared further down.
        /// </summary>
        public double CorrentVolt
        {
            get
            {
                return _CorrentVolt;
            }
            set
            {
                _CorrentVolt = value;
            }
        }

        /// <summary>
        /// Appends "%" to the selected board's stored integer; for example, 87 becomes "87%". It
        /// returns an empty string when no board is selected.
        /// </summary>
        public string totalPrecentValue
        {
            get
            {
                if (CurrentTestBoard == null)
                {
                    return "";
                }
                return CurrentTestBoard._totalPrecentValue + "%";
            }
            set
            {

            }
        }

        public void set_totalPrecentValue(int value)
        {
            if (CurrentTestBoard == null)
            {
                return;
            }
            CurrentTestBoard._totalPrecentValue = value;
        }

        /// <summary>
        /// Resets only the selected board's counters; the totals summed across all boards change as
        /// a result.
        /// </summary>
        public void ClearStatics()
        {
            if (CurrentTestBoard == null)
            {
                return;
            }
            CurrentTestBoard.ClearStatics();
            if (updateUI != null)
            {
                updateUI.UpdateUI(updateType.all_btn_ui);
            }
        }

        public void UpdateUI(updateType type)
        {
            if (updateUI != null)
            {
                updateUI.UpdateUI(type);
            }
        }

        /// <summary>
        /// Reinstalls the serial interface of every board while holding that board's own lock, one
        /// board at a time.
        /// </summary>
        public void NotifySerialChange()
        {
            foreach (var item in allUint)
            {
                item.lockUint();
                item.installInterface();
                item.unlockUint();
            }
        }

        /// <summary>
        /// Same as NotifySerialChange but only for boards whose interfaceAdd.interfaceID matches
        /// the argument.
        /// </summary>
        public void NotifySerialSignalChange(int interfaceID)
        {
            foreach (var item in allUint)
            {
                if (item.interfaceAdd.interfaceID == interfaceID)
                {
                    item.lockUint();
                    item.installInterface();
                    item.unlockUint();
                }
            }
        }

        /// <summary>
        /// The argument is used as a position in allUint, not matched against
        /// interfaceAdd.interfaceID as NotifySerialSignalChange does. A position outside the list
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public void StopUintUpdate(int interfaceID)
        {
            allUint[interfaceID].StopUintUpdate();
        }

        public void StartUintUpdate(int interfaceID)
        {
            allUint[interfaceID].StartUintUpdate();
        }

        public void StartUintUpdateAll()
        {
            foreach (var item in allUint)
            {
                item.StartUintUpdate();
            }
        }

        public void StopUintUpdateAll()
        {
            UtilsTools.ErrorLogs("StopUintUpdateAll not Implemented");
        }

        /// <summary>
        /// Wake and sleep are forwarded to every board in allUint order.
        /// </summary>
        public void WakeUpUintUpdateAll()
        {
            foreach (var item in allUint)
            {
                item.WakeUpUintUpdate();
            }
        }

        public void SleepUintUpdateAll()
        {
            foreach (var item in allUint)
            {
                item.SleepUintUpdate();
            }
        }

        double _CorrentVolt;

        /// <summary>
        /// Construction order matters: the parameters are loaded first, then the board list and the
        /// callback slots are built. The selection starts empty, in the all-devices view, with
        /// interfaceID -1.
        /// </summary>
        public MutiCheckDataManager()
        {
            allDevSelectState = true;
            myExeRunParam = new ParamExe();

            paramManager = SingletonBase<MutiCheckParamManager2>.GetInstance();

            // A failed parameter read throws a plain Exception, so no instance is created.
            if (!paramManager.readParam())
            {
                throw new Exception();
            }

           


            allUint = new MvxObservableCollection<MutiCheckTestBoard>();

            InvalidTestBoard = new MutiCheckTestBoard(this, false);
            allUintUpdate = new List<updateUint>();
            // Slots start as null so SetUpdateBoardDeteil can assign by index.
            for (int i = 0; i < MutiCheckTestBoard.UINT_COUNT; i++)
            {
                allUintUpdate.Add(null);
            }
            _userInfo = new UserInfoItem();
            _userInfo.UserName = "admin";
            _userInfo.Password = "";
            updateUI = null;

            // CurrentTestBoard is still null here, so ClearStatics returns before touching any
            // board or the UI.
            ClearStatics();
            this.interfaceID = -1;

            pCDebugContext = new PCDebugContext();
        }






        #region Config配置


        /// <summary>
        /// Boards are keyed by interfaceID, so a second add for an interface already present is
        /// ignored.
        /// </summary>
        public void addTestUint(SerialBase inter)
        {
            foreach (var item in allUint)
            {
                if (item.interfaceAdd.interfaceID == inter.interfaceID)
                {
                    return;
                }
            }
            MutiCheckTestBoard oneUint = new MutiCheckTestBoard(this);
            oneUint.setConnectState(true);
            // interfaceAdd must be assigned before initInterface, which runs on the new board.
            oneUint.interfaceAdd = inter;

            oneUint.initInterface();

            this.allUint.Add(oneUint);

            PCDebugContext_addUsePackageLog(string.Format("添加设备,设备ID：{0}，串口号：{1}", inter.interfaceID, inter.m_comName));
            // Only when nothing is selected does the new board become the current one; later
            // additions leave the selection alone.
            if (interfaceID == -1)//默认选择第一个设备
            {
                interfaceID = inter.interfaceID;
                CurrentTestBoard = oneUint;
                selectCurrentDev(CurrentTestBoard);
                IWatchTestNotify();
            }

        }
        /// <summary>
        /// Finds the board by interfaceID, marks it disconnected and removes it, then repairs the
        /// selection. Nothing happens if no board matches.
        /// </summary>
        public void removeTestUint(SerialBase inter)
        {
            foreach (var item in allUint)
            {
                if (item.interfaceAdd.interfaceID == inter.interfaceID)
                {
                    PCDebugContext_addUsePackageLog(string.Format("移除设备,设备ID：{0}，串口号：{1}", inter.interfaceID, inter.m_comName));
                    item.setConnectState(false);
                    // The return after Remove is needed: continuing the foreach over a collection
                    // that has just been modified would throw InvalidOperationException.
                    this.allUint.Remove(item);
                    if (interfaceID == inter.interfaceID)
                    {
                        interfaceID = -1;
                    }
                    // Removing another board keeps the selection; removing the selected one moves it
                    // to the first remaining board, or clears it when none is left.
                    if (interfaceID == -1 && allUint.Count != 0)//默认选择第一个设备
                    {
                        interfaceID = allUint[0].interfaceAdd.interfaceID;
                        CurrentTestBoard = allUint[0];
                    }
                    else if (interfaceID == -1)
                    {
                        CurrentTestBoard = null;
                    }


                    // When the last board is removed, CurrentTestBoard is null here, so this call
                    // switches to the all-devices view.
                    selectCurrentDev(CurrentTestBoard);
                    IWatchTestNotify();
                    return;
                }
            }
        }
        #endregion



        #region 数据发生变化

        /// <summary>
        /// Data-change notifications forwarded to the UI when one is attached.
        /// </summary>
        public void ICurrentNotify()
        {
            if (updateUI != null)
            {
                updateUI.ICurrentNotify();
            }
        }
        public void IVoltNotify()
        {
            if (updateUI != null)
            {
                updateUI.IVoltNotify();
            }
        }
  
        public void IScanTimeNotify()
        {
            if (updateUI != null)
            {
                updateUI.IScanTimeNotify();
            }
        }

        #endregion

        #region 数据配置


        /// <summary>
        /// Returns null with a console message when no board is selected. The null check reads
        /// through the singleton instance, while the value comes from this instance's
        /// CurrentTestBoard.
        /// </summary>
        public DevParam DevRunTimeParam
        {
            get
            {
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return null;
                }
                return CurrentTestBoard.DevRunTimeParam;
            }
            set
            {
                this.CurrentTestBoard.DevRunTimeParam = value;
            }
        }

        /// <summary>
        /// Process-wide settings kept in myExeRunParam rather than on a board, so they do not
        /// change with the board selection.
        /// </summary>
        public bool AlarmVoiceSwitch
        {
            get
            {
                return myExeRunParam.AlarmVoiceSwitch;
            }
            set
            {
                myExeRunParam.AlarmVoiceSwitch = value;
            }
        }

        public string ServerPostUrl
        {
            get
            {
                return myExeRunParam.ServerPostUrl;
            }
            set
            {
                myExeRunParam.ServerPostUrl = value;
            }
        }

        public int DeviceIDLen
        {
            get
            {
                return myExeRunParam.DeviceIDLenInt;
            }
            set
            {
                myExeRunParam.DeviceIDLenInt = value;
            }
        }


        #endregion

    }

}
