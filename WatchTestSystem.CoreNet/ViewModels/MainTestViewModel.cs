/*
 * Backs the main multi-board test screen: nearly every display property reads straight from the
 * MutiCheckDataManager singleton, so the view sees a change only when this class raises a change
 * notification for that property. The constructor registers the instance as the data manager's
 * callback target, wires the fifteen slot click delegates and the refresh handler into a
 * mutiCardParamControlInfo, starts a 100 ms DispatcherTimer and triggers the first USB check. Each
 * timer tick takes the data manager lock, lets every board process its readings, and notifies the
 * selected board's readings and slots. Slot clicks run through processClickEvent, and the commands
 * start, stop, configure or clear either the selected board or every listed board. A static flag,
 * delegateInvoke, stops several notifiers from running inside one another.
 */
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WatchTestSystem.Data;
using WatchTestSystem.Data.Models;
using WatchTestSystem.Data.MutiCardCheck;
using WatchTestSystem.Utils;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Utils.Interface;
using WatchTestSystem.Utils.Interface.Serial;
using WatchTestSystem.Utils.param;
using WatchTestSystemControl;
using WatchTestWindControl;
using static System.Runtime.CompilerServices.RuntimeHelpers;
namespace WatchTestSystem.CoreNet.ViewModels
{
    /// <summary>
    /// The counters, the select-state pair and the slots all depend on the data manager. For that
    /// reason the constructor passes this instance to it through three separate registration calls.
    /// </summary>
    public class MainTestViewModel : MvxNavigationViewModel, IUpdateUint,IChangePage, IboardUpdate
    {
        /// <summary>
        /// Carries the delegates the slot controls invoke: modifyParam0 to modifyParam14 and
        /// refreshHandle, all filled in by the constructor. The view reaches it through
        /// ParamControl.
        /// </summary>
        private mutiCardParamControlInfo paramControl;
        /// <summary>
        /// Read only by StartTest_ALL, where a true value refuses the command with a wait message
        /// before any board is touched.
        /// </summary>
        private bool willStartAllDev;
        bool FirstStart = false;
        private MutiCheckTestBoard currentOperDev;
        /// <summary>
        /// One object shared by all fifteen slot properties while nothing is selected. A change
        /// made through one slot, such as the brush updateColor0 assigns, therefore shows in every
        /// slot. It is built from slot 0's stored parameters whichever slot displays it.
        /// </summary>
        private CurrentTestUint placeholderTestUint;
        /// <summary>
        /// Checked and set by UpdateUintALL, UpdateUint0 to UpdateUint14, updateColor0,
        /// ICurrentNotify, IVoltNotify and IScanTimeNotify. UpdateUintAll(int), UpdateUI and the
        /// commands raise their notifications without looking at it.
        /// </summary>
        private static bool delegateInvoke = false;
        /// <summary>
        /// Passed as the second argument of every getUint call in the slot properties, and set to 0
        /// by the constructor. Assigning it raises no notification, so the slots show the new page
        /// only after they are notified, for example by the timer's next UpdateUintALL.
        /// </summary>
        public int page { get; set; }
        /// <summary>
        /// The four counter strings are computed by the data manager, and the empty setters drop
        /// anything the view writes back. They are re-read when
        /// UpdateUI(updateType.UI_Measure_State) raises their notifications.
        /// </summary>
        public string TotalCount { 
            get 
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().TotalCount;
            }
            set { }
        }
        /// <summary>
        /// Notified in the same UI_Measure_State group as the three counts, so the percentage and
        /// the counts are re-read together.
        /// </summary>
        public string TotalPrecent
        {
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().TotalPrecent;
            }
            set { }
        } 
        public string TotalOkCount
        {
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().TotalOkCount;
            }
            set { }
        }  
        public string TotalErrorCount
        {
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().TotalErrorCount;
            }
            set { }
        }
        /// <summary>
        /// Source of the ALL_SELECT_STATE pair. It has no notification of its own; the view
        /// re-reads the pair when UI_TestShow is handled.
        /// </summary>
        public bool allDevSelectState
        {
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().allDevSelectState;
            }
            set { }
        }
        /// <summary>
        /// Worked case: with three boards listed and allDevSelectState true, this returns Collapsed
        /// and ALL_SELECT_STATE_DIS returns Visible. With the flag false the two swap, and with no
        /// boards both are Collapsed whatever the flag.
        /// </summary>
        public Visibility ALL_SELECT_STATE
        {
            get
            {
                // Exactly one of ALL_SELECT_STATE and ALL_SELECT_STATE_DIS is visible when boards
                // exist. Both are collapsed when the list is empty.
                if (CurrentDeviceList.Count == 0)
                    return Visibility.Collapsed;
                if (allDevSelectState == true)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Mirror of ALL_SELECT_STATE: Visible only when at least one board is listed and
        /// allDevSelectState is true.
        /// </summary>
        public Visibility ALL_SELECT_STATE_DIS
        {
            get
            {
                if (CurrentDeviceList.Count == 0)
                    return Visibility.Collapsed;
                if (allDevSelectState == false)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// The brush comes from the data manager. ALLButton_BorderColor and ALLButton_background
        /// are notified together as the first two steps of UI_Measure_State.
        /// </summary>
        public System.Windows.Media.Brush ALLButton_BorderColor
        {
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().ALLButton_BorderColor;
            }
            set { }
        }         
        public System.Windows.Media.Brush ALLButton_background
        {
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().ALLButton_background;
            }
            set { }
        }
        /// <summary>
        /// Returns the data manager's allUint collection itself, so the view, the timer loops and
        /// the ALL commands all work on one list. Boards added to or removed from that collection
        /// reach the view through the collection's own change events. Replacing the collection
        /// needs a property notification, which IWatchTestNotify raises.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MutiCheckTestBoard> CurrentDeviceList
        {
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().allUint;
            }
            private set { }
        }
        /// <summary>
        /// Routes update requests from the data manager to the matching groups of change
        /// notifications. Unlisted update types do nothing.
        /// </summary>
        public void UpdateUI(updateType type)
        {
            switch(type)
            {
                case updateType.UI_Measure_State:
                    // RaisePropertyChanged returns a Task, which is awaited elsewhere in this
                    // class but not here. These notifications are therefore issued one after
                    // another without waiting for each to complete.
                    RaisePropertyChanged(() => ALLButton_background);
                    RaisePropertyChanged(() => ALLButton_BorderColor);
                    RaisePropertyChanged(() => TotalErrorCount);
                    RaisePropertyChanged(() => TotalOkCount);
                    RaisePropertyChanged(() => TotalCount);
                    RaisePropertyChanged(() => TotalPrecent);
                    break;

                // UI_TestShow first refreshes the selected board and the board list. It then
                // refreshes the select-state pair, whose visibility depends on both the list count
                // and allDevSelectState, and last the dataManager property for bindings that go
                // through the singleton.
                case updateType.UI_TestShow:
                    IWatchTestNotify();
                    RaisePropertyChanged(() => ALL_SELECT_STATE);
                    RaisePropertyChanged(() => ALL_SELECT_STATE_DIS);
                    RaisePropertyChanged(() => dataManager);
                    break;
                // IStaticsNotify ends by calling UpdateUI(updateType.UI_Measure_State), so
                // UI_NumState also refreshes the counters and the ALL button brushes.
                case updateType.UI_NumState:
                    IStaticsNotify();
                    break;
            }
        }
        /// <summary>
        /// Created without a dispatcher argument, so it uses the dispatcher of the thread that
        /// builds the view model, and its Tick handler runs on that thread.
        /// </summary>
        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// The constructor registers this instance as the data manager's UI, board-detail and
        /// page-change callback, so the most recently built instance receives those calls. It also
        /// starts the 100 ms refresh timer.
        /// </summary>
        public MainTestViewModel(Microsoft.Extensions.Logging.ILoggerFactory logProvider, IMvxNavigationService navigationService, IMvxViewModelLoader mvxViewModelLoader) : base(logProvider, navigationService)
        {
            SingletonBase<MutiCheckDataManager>.GetInstance().SetUpdateUIInterface(this);
            SingletonBase<MutiCheckDataManager>.GetInstance().SetUpdateBoardDeteil(this);
            _selectOption = new List<string>();
            // The option strings are shown to the operator as they are. Their order is the
            // selection order.
            _selectOption.Add("串行");
            _selectOption.Add("分时并行");
            ClearAllWatchTestState();
            SingletonBase<MutiCheckDataManager>.GetInstance().setIChangePage(this);
            page = 0;
            paramControl = new mutiCardParamControlInfo();
            // Each delegate is bound to the handler with the same number, and that handler reads
            // and refreshes the slot property with that number. Which slot a click edits therefore
            // depends only on which delegate the view invokes.
            paramControl.modifyParam0 = modifyParam0_Click;
            paramControl.modifyParam1 = modifyParam1_Click;
            paramControl.modifyParam2 = modifyParam2_Click;
            paramControl.modifyParam3 = modifyParam3_Click;
            paramControl.modifyParam4 = modifyParam4_Click;
            paramControl.modifyParam5 = modifyParam5_Click;
            paramControl.modifyParam6 = modifyParam6_Click;
            paramControl.modifyParam7 = modifyParam7_Click;
            paramControl.modifyParam8 = modifyParam8_Click;
            paramControl.modifyParam9 = modifyParam9_Click;
            paramControl.modifyParam10 = modifyParam10_Click;
            paramControl.modifyParam11 = modifyParam11_Click;
            paramControl.modifyParam12= modifyParam12_Click;
            paramControl.modifyParam13 = modifyParam13_Click;
            paramControl.modifyParam14 = modifyParam14_Click;
            // refreshHandle takes HistoryInfoHandleEventArgs rather than the slot event type, so
            // refresh_Click has a signature of its own.
            paramControl.refreshHandle = refresh_Click;
            // The timer starts before the placeholder unit and the serial monitor are set up. Its
            // ticks are queued to this thread's dispatcher, so none can run while the constructor
            // is still executing on that thread.
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(100);
            dispatcherTimer.Start();
            // The placeholder unit built from slot 0's stored parameters is what the slot
            // properties return while no board is selected.
            placeholderTestUint = new CurrentTestUint(0, SingletonBase<MutiCheckParamManager2>.GetInstance().getTestUintParam(0));
            // The serial manager reports boards to the data manager; boards already plugged in are
            // found by a first check at start.
            SingletonBase<MutiCheckSerialManager>.GetInstance().setMonitorInterface(SingletonBase<MutiCheckDataManager>.GetInstance());
            // setMonitorInterface is called first so that boards found by this check already have
            // a receiver in the data manager.
            SingletonBase<MutiCheckSerialManager>.GetInstance().doFirstUsbCheck();
        }
        /// <summary>
        /// Every display property here reads from the shared data manager singleton, so the view
        /// sees nothing new until a change notification is raised for that property.
        /// </summary>
        public MutiCheckTestBoard WatchTestBoard
        {
            // Returns the data manager's CurrentTestBoard as it is. The view therefore gets null
            // when nothing is selected, unlike the slot properties, which fall back to the
            // placeholder.
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard;
            }
            set
            { }
        }

        /// <summary>
        /// The setter replaces the delegate holder but raises no notification. A view that is
        /// already bound keeps the old holder until it re-reads the property.
        /// </summary>
        public mutiCardParamControlInfo ParamControl
        {
            get
            {
                return paramControl;
            }
            set
            {
                paramControl = value;
            }
        }

        /// <summary>
        /// StartWaitTime and StartWaitTimeDate fall back to 0 and 1 when no board is selected, and
        /// the setters drop the value in that case.
        /// </summary>
        public int StartWaitTime
        {
            get {
                if(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return 0;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getStartWaitTime();
            }
            set {                 
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return ;
                }
                // Nothing is written or sent here. StartTest and StartTest_ALL call writeParam and
                // sendParamToBoard after they set the wait time.
                SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.setStartWaitTime(value);
            }
        }

        public int StartWaitTimeDate
        {
            get
            {
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    // Falls back to 1 when no board is selected, where StartWaitTime falls back to
                    // 0.
                    return 1;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getStartWaitTimeDate();
            }
            set
            {
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return;
                }
                SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.setStartWaitTimeDate(value);
            }
        }

        /// <summary>
        /// Filled once by the constructor. A plain List raises no collection-change events, so
        /// entries added later would not appear in a bound view.
        /// </summary>
        public List<string> _selectOption { get; set; }
        /// <summary>
        /// Returns the same list as _selectOption; its setter discards the value.
        /// </summary>
        public List<string> SelectOption
        {
            get
            {
                return _selectOption;
            }
            set
            {

            }
        }
        /// <summary>
        /// 启动测试处理
        /// </summary>
        /// <param name="e"></param>
        /// <param name="currentItem"></param>
      

        void processClickEvent(TestUintHandleEventArgs e, CurrentTestUint currentItem)
        {
            // Only SET_PARAM and START_TEST1 are handled. Any other command falls through without
            // action, and the calling slot handler still refreshes its slot afterwards.
            if (e.CMD == TESTCMD.SET_PARAM)//设置单体参数
            {
                // This guard also matters because currentItem is the shared placeholder unit, not
                // a board's slot, when no board is selected.
                if(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard==null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return;
                }
                ModifyMutiCheckTestUint inputDialog = new ModifyMutiCheckTestUint(currentItem);

                // ShowDialog is modal, so processing waits here until the operator closes the
                // dialog, which was given the slot unit itself. OperCode is read only after that.
                // A value other than SET_OK, SET_CANCEL or SET_ALL_OK takes none of the branches
                // and ends the same way as a cancel.
                inputDialog.ShowDialog();//弹出这个输入框



                // For a single-slot change, the parameters are written before the connection is
                // checked. An offline board therefore keeps the saved values, but nothing is sent
                // to it.
                if (inputDialog.OperCode == operResult.SET_OK)
                {
                    // A failed write ends the command with an error box before anything is sent to
                    // the board.
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.writeParam() == false)
                    {
                        UMessageBox.Show("错误", "写入参数错误");
                        return;
                    }

                    // The connection check passes only when DevID is non-empty and DeviceState is
                    // true. Each command in this class that sends to a board checks this same pair
                    // first.
                    if (string.IsNullOrEmpty(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevID) || SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DeviceState == false)
                    {
                        UMessageBox.Show("请连接设备以后再配置参数");
                        return;
                    }
                    // Mode and wait type are read from the data manager, so the values sent are
                    // its global settings, the same for every board.
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendParamToBoard(SingletonBase<MutiCheckDataManager>.GetInstance().TestModleSelectValue, SingletonBase<MutiCheckDataManager>.GetInstance().WaitTimeType);
                    
                }
                else if (inputDialog.OperCode == operResult.SET_CANCEL)
                {
                    //取消参数配置
                    return;
                }
                else if (inputDialog.OperCode == operResult.SET_ALL_OK)
                {
                    // SET_ALL_OK copies this slot's parameters to every slot on the board before
                    // the write. UpdateUintALL then refreshes all fifteen slots in the view.
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.copyAllParamSame(currentItem.paramCheck);
                    // The copy is made before the write, so writeParam sees every slot already
                    // holding this slot's values.
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.writeParam() == false)
                    {
                        UMessageBox.Show("错误", "写入参数错误");
                        return;
                    }
                    // Runs before the connection check, so the view shows the copied values on all
                    // slots even when the board is offline and nothing is sent.
                    UpdateUintALL();
                    if (string.IsNullOrEmpty(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevID) || SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DeviceState == false)
                    {
                        UMessageBox.Show("请连接设备以后再配置参数");
                        return;
                    }
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendParamToBoard(SingletonBase<MutiCheckDataManager>.GetInstance().TestModleSelectValue, SingletonBase<MutiCheckDataManager>.GetInstance().WaitTimeType);
                }
            }
            else if (e.CMD == TESTCMD.START_TEST1)
            {
                // The manual start checks, in order, the selection, the connection, IfBTVersion
                // and the running state, and stops at the first that fails. clearMCU and SetParam
                // use the same sequence.
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return;
                }
                if (string.IsNullOrEmpty(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevID) || SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DeviceState == false)
                {
                    UMessageBox.Show("请连接设备以后再开始测试");
                    return;
                }
                if(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.IfBTVersion)
                {
                    UMessageBox.Show("工程模式下不能启动测试");
                    return;
                }
                // Any state other than BoardState.STOP counts as running, and the manual start is
                // refused.
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.judgeIfTestStart() != BoardState.STOP)
                {
                    UMessageBox.Show("正在测试中");
                    return;
                }
                // Only the slot identified by currentItem.UintIndex is started; no command goes to
                // the board's other slots.
                SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendManualTestToBoard(currentItem.UintIndex);
            }
        }

        /// <summary>
        /// Each slot handler runs the shared logic for its own slot and then refreshes only that
        /// slot. The debug label is one higher than the slot index.
        /// </summary>
        private void modifyParam0_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint0;
            // item is read before processClickEvent runs, so it is the unit the slot property
            // returned for the current board and page at the moment of the click.
            processClickEvent(e, item);
            // The refresh runs on every path after processClickEvent returns, including cancel and
            // the early returns. After SET_ALL_OK, UpdateUintALL has already cleared
            // delegateInvoke, so this single-slot notification is not dropped.
            UpdateUint0();
            UtilsTools.DebugLogs("uint1 press");
        }

        

        /// <summary>
        /// modifyParam1_Click to modifyParam14_Click repeat modifyParam0_Click with their own
        /// number in the property read, the update call and the debug label. Keep all three in step
        /// when editing one of them.
        /// </summary>
        private void modifyParam1_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint1;
            processClickEvent(e, item);
            UpdateUint1();
            UtilsTools.DebugLogs("uint2 press");
        }
        private void modifyParam2_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint2;
            processClickEvent(e, item);
            UpdateUint2();
            UtilsTools.DebugLogs("uint3 press");
        }
        private void modifyParam3_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint3;
            processClickEvent(e, item);
            UpdateUint3();
            UtilsTools.DebugLogs("uint4 press");
        }
        private void modifyParam4_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint4;
            processClickEvent(e, item);
            UpdateUint4();
            UtilsTools.DebugLogs("uint5 press");
        }
        private void modifyParam5_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint5;
            processClickEvent(e, item);
            UpdateUint5();
            UtilsTools.DebugLogs("uint6 press");
        }
        private void modifyParam6_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint6;
            processClickEvent(e, item);
            UpdateUint6();
            UtilsTools.DebugLogs("uint7 press");
        }
        private void modifyParam7_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint7;
            processClickEvent(e, item);
            UpdateUint7();
            UtilsTools.DebugLogs("uint8 press");
        }
        private void modifyParam8_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint8;
            processClickEvent(e, item);
            UpdateUint8();
            UtilsTools.DebugLogs("uint9 press");
        }
        private void modifyParam9_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint9;
            processClickEvent(e, item);
            UpdateUint9();
            UtilsTools.DebugLogs("uint10 press");
        }
        private void modifyParam10_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint10;
            processClickEvent(e, item);
            UpdateUint10();
            UtilsTools.DebugLogs("uint11 press");
        }
        private void modifyParam11_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint11;
            processClickEvent(e, item);
            UpdateUint11();
            UtilsTools.DebugLogs("uint12 press");
        }
        private void modifyParam12_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint12;
            processClickEvent(e, item);
            UpdateUint12();
            UtilsTools.DebugLogs("uint13 press");
        }
        private void modifyParam13_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint13;
            processClickEvent(e, item);
            UpdateUint13();
            UtilsTools.DebugLogs("uint14 press");
        }
        private void modifyParam14_Click(object sender, TestUintHandleEventArgs e)
        {
            CurrentTestUint item = this.Uint14;
            processClickEvent(e, item);
            UpdateUint14();
            UtilsTools.DebugLogs("uint15 press");
        }

        /// <summary>
        /// Refresh asks the serial manager to re-run its first USB check, which can change the
        /// board list.
        /// </summary>
        private void refresh_Click(object sender, HistoryInfoHandleEventArgs e)
        {
            UtilsTools.DebugLogs("uint15 press");
            SingletonBase<MutiCheckSerialManager>.GetInstance().doFirstUsbCheck();
        }

        /// <summary>
        /// Only the board and the list are notified here. The fifteen slot properties catch up on a
        /// later timer tick, which calls UpdateUintALL on every tick while the selected board tests
        /// and on every sixth tick while it is stopped.
        /// </summary>
        public void IWatchTestNotify()
        {
            RaisePropertyChanged(() => WatchTestBoard);
            RaisePropertyChanged(() => CurrentDeviceList);
        }


        private void ClearAllWatchTestState()
        {

        }

        /// <summary>
        /// Any user type other than Normal counts as authorised.
        /// </summary>
        public bool IsAuth
        {
            get
            {
                // getUserInfo is queried on every read, so the result follows the current user.
                // The view sees a change only when IsAuth is notified, and this class raises no
                // notification for it.
                if (SingletonBase<MutiCheckDataManager>.GetInstance().getUserInfo().getUserType() != UserType.Normal)
                    return true;
                return false;
            }
            set { }
        }

        public void UpdateUintBlueModeState(int uintID)
        {
        }

        public void UpdateUintCheckResultState(int uintID)
        {
        }

        public void UpdateUintScanBarState(int uintID)
        {
        }

        /// <summary>
        /// Exposes the singleton itself so the view can bind to its members directly. Raising a
        /// notification for dataManager makes those bindings re-read; ClearStatics,
        /// ClearStatics_ALL and IStaticsNotify rely on this.
        /// </summary>
        public MutiCheckDataManager dataManager
        {
            get
            {
                return SingletonBase<MutiCheckDataManager>.GetInstance();
            }
            set { }
        }

        public IMvxAsyncCommand ShowSettingWindow { get; }

    public ICommand OpenSettingPage
        {
            get
            {
                return new MvxCommand(async () =>
                {

                });
            }



        }

        /********************************* Page Change *******************************************/
        public async void gotoSetting()
        {
            // This page method and the others around it are async void but contain no await. Each
            // one therefore runs to completion on the calling thread before it returns.
            PageWindows.ShowSetting();
        }
        public async void gotoTestItemAsync()
        { //未知功能,按照原本的逻辑没实现
        }
        public async void gotoLogAsync()
        {
            PageWindows.ShowLog();
        }
        public void gotoHomeAsync()
        {
        }

        /// <summary>
        /// Exits the process with code -1 after the operator confirms, without any shutdown of the
        /// boards.
        /// </summary>
        public async void exitApp()
        {
            // UMessageBox.Show returns false when the operator declines, and the method then
            // returns with nothing changed.
            if (UMessageBox.Show("注意", "是否退出检测程序,请确认") == false)
            {
                return;
            }
            Environment.Exit(-1);
        }


        /// <summary>
        /// Refreshes the wait-time fields and then the counters and the ALL button look through
        /// UI_Measure_State.
        /// </summary>
        public void IStaticsNotify()
        {
            RaisePropertyChanged(() => StartWaitTime);
            RaisePropertyChanged(() => StartWaitTimeDate);
            RaisePropertyChanged(() => dataManager);
            UpdateUI(updateType.UI_Measure_State);
        }

        /// <summary>
        /// Each read of this property builds a new MvxCommand, as every command property here does.
        /// The async lambda becomes a fire-and-forget Action, so code after an await inside it can
        /// run after Execute has returned.
        /// </summary>
        public ICommand ClearStatics
        {
            get
            {

                return new MvxCommand(async () =>
                {
                    // Clears only the data manager's statistics. The Total counter properties are
                    // not notified here, so they show new values the next time UI_Measure_State is
                    // handled. Bindings through dataManager update at once.
                    SingletonBase<MutiCheckDataManager>.GetInstance().ClearStatics();
                    await RaisePropertyChanged(() => dataManager);
                });
            }
        }

        public ICommand ClearStatics_ALL
        {
            get
            {

                return new MvxCommand(async () =>
                {
                    // Clearing applies to every connected board, and it is refused when the list
                    // is empty.
                    MvxObservableCollection<MutiCheckTestBoard> dev = SingletonBase<MutiCheckDataManager>.GetInstance().allUint;
                    if (dev.Count == 0)
                    {
                        UMessageBox.Show("请连接设备至少一台设备以后再进行操作");
                        return;
                    }

                    foreach (MutiCheckTestBoard item in dev)
                    {
                        // Each board clears its own statistics. The Total properties read the data
                        // manager on every get, so the UI_Measure_State notifications that follow
                        // are enough to show the new totals.
                        item.ClearStatics();
                    }
                    UpdateUI(updateType.UI_Measure_State);
                    await RaisePropertyChanged(() => dataManager);
                });
            }
        }


        public ICommand DeviceLed_Click
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    System.Console.WriteLine("click");
                });
            }
        }


        /// <summary>
        /// Sends the zero-calibration command with the data manager's CorrentVolt. The same guards
        /// as a manual start apply.
        /// </summary>
        public ICommand clearMCU
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    // With no board selected, the operator sees nothing; only the console receives
                    // the prompt. The same holds for every command here that starts with this null
                    // check.
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                    {
                        Console.WriteLine("请先插入设备,并选择一个设备");
                        return;
                    }
                    if (string.IsNullOrEmpty(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevID) || SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DeviceState == false)
                    {
                        UMessageBox.Show("请连接设备以后再开始测试");
                        return;
                    }
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.IfBTVersion)
                    {
                        UMessageBox.Show("工程模式下不能启动测试");
                        return;
                    }
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.judgeIfTestStart() != BoardState.STOP)
                    {
                        UMessageBox.Show("正在测试中");
                        return;
                    }

                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendStartClearCorrentTOUint(SingletonBase<MutiCheckDataManager>.GetInstance().CorrentVolt);

                });
            }
        }
        /// <summary>
        /// 前往主页
        /// </summary>

        public void GoHome()/*interface*/
        {
            UMessageBox.Show("正在测试中");
        }

        /// <summary>
        /// Falls back to the text "0" when no board is selected. The timer notifies this property
        /// on ticks that bring new data while the selected board tests, and on each throttled
        /// refresh while it is stopped.
        /// </summary>
        public string TotalTestTime
        {
            get
            {
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return "0";
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.TotalTestTime;

            }
            set
            { }
        }

        /// <summary>
        /// Single-board start. The wait time is written back and the parameters are saved before
        /// the connection is checked. Parameters are sent before the engineering-mode and
        /// running-state checks, so a board that is already testing still receives them. A name or
        /// ID clash anywhere in the data manager blocks the start.
        /// </summary>
        public ICommand StartTest
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                    {
                        Console.WriteLine("请先插入设备,并选择一个设备");
                        return;
                    }
                    // this.StartWaitTime reads getStartWaitTime of the same board, so this writes
                    // the board's own value back before writeParam. StartTest_ALL takes the same
                    // step for each board.
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.setStartWaitTime(this.StartWaitTime);
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.writeParam() == false)
                    {
                        UMessageBox.Show("错误", "写入参数错误");
                        return;
                    }
                    if (string.IsNullOrEmpty(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevID) || SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DeviceState == false)
                    {
                        UMessageBox.Show("请连接设备以后再开始测试");
                        return;
                    }
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendParamToBoard(SingletonBase<MutiCheckDataManager>.GetInstance().TestModleSelectValue, SingletonBase<MutiCheckDataManager>.GetInstance().WaitTimeType);
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.IfBTVersion)
                    {
                        UMessageBox.Show("工程模式下不能启动测试");
                        return;
                    }
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.judgeIfTestStart() != BoardState.STOP)
                    {
                        UMessageBox.Show("正在测试中");
                        return;
                    }
                    // Any non-zero result from CheckUintNameIsSame counts as a clash; only zero
                    // lets the start go ahead.
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CheckUintNameIsSame() != 0)
                    {
                        UMessageBox.Show("设备名称或者ID存储相同");
                        return;
                    }
                    // Reached only after the parameters have been written and sent, and after
                    // every check has passed.
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendStartTestToBoard();
                   

                });
            }
        }

        /// <summary>
        /// willStartAllDev is checked here but is not set anywhere in this file. Boards are
        /// validated and started one at a time, so a failure partway through leaves the earlier
        /// boards already started.
        /// </summary>
        public ICommand StartTest_ALL
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    // allUint is the same collection as CurrentDeviceList. The command is refused
                    // when the collection is empty, before the willStartAllDev check.
                    MvxObservableCollection<MutiCheckTestBoard> dev = SingletonBase<MutiCheckDataManager>.GetInstance().allUint;
                    if (dev.Count == 0)
                    {
                        UMessageBox.Show("请连接设备至少一台设备以后再进行操作");
                        return;
                    }
                    if (willStartAllDev)
                    {
                        UMessageBox.Show("正在发送启动全部测试命令中 请等待");
                        return;
                    }
                    // A board that is offline, in engineering mode or already testing ends the
                    // whole command. Boards later in the list then get neither parameters nor a
                    // start.
                    foreach (MutiCheckTestBoard item in dev)
                    {
                        if (string.IsNullOrEmpty(item.DevID) || item.DeviceState == false)
                        {
                            UMessageBox.Show("有设备存在异常不能进行操作");
                            return;
                        }
                        if (item.IfBTVersion)
                        {
                            UMessageBox.Show("设备在工程模式下不能操作 ID:" + item.DevID);
                            return;
                        }

                        // Each board's state is checked just before that board is written and
                        // started, not for all boards up front.
                        if (item.judgeIfTestStart() != BoardState.STOP)
                        {
                            UMessageBox.Show("有设备正在测试中,请等待其完成测试再进行操作 ID:" + item.DevID);
                            return;
                        }
                        // Writing the board's own wait time back to itself keeps the stored value
                        // in step before the parameters are written.
                        item.setStartWaitTime(item.getStartWaitTime());
                        if (item.writeParam() == false)
                        {
                            UMessageBox.Show("错误", "设备参数写入错误 ID:" + item.DevID);
                            return;
                        }
                        // Parameters go to each board immediately before its start command, using
                        // the data manager's global mode and wait type.
                        item.sendParamToBoard(SingletonBase<MutiCheckDataManager>.GetInstance().TestModleSelectValue, SingletonBase<MutiCheckDataManager>.GetInstance().WaitTimeType);
                        item.sendStartTestToBoard();

                    }
                });
            }
        }
        /// <summary>
        /// Unlike StartTest, SetParam neither sets the wait time nor calls writeParam; it only
        /// sends the board's current parameters. It sends only after the engineering-mode and
        /// running-state checks pass, where StartTest sends before them.
        /// </summary>
        public ICommand SetParam
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                    {
                        Console.WriteLine("请先插入设备,并选择一个设备");
                        return;
                    }
                    if (string.IsNullOrEmpty(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevID) || SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DeviceState == false)
                    {
                        UMessageBox.Show("请连接设备以后再开始测试");
                        return;
                    }
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.IfBTVersion)
                    {
                        UMessageBox.Show("工程模式下不能启动测试");
                        return;
                    }
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.judgeIfTestStart() != BoardState.STOP)
                    {
                        UMessageBox.Show("正在测试中");
                        return;
                    }
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendParamToBoard(SingletonBase<MutiCheckDataManager>.GetInstance().TestModleSelectValue, SingletonBase<MutiCheckDataManager>.GetInstance().WaitTimeType);
                });
            }
        }

        /// <summary>
        /// Unlike the start, a failing board is skipped with a message and the loop continues to
        /// the others. The monitor's StopUintUpdateAll is called once for each board that was
        /// stopped.
        /// </summary>
        public ICommand StopTest_ALL
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    MvxObservableCollection<MutiCheckTestBoard> dev = SingletonBase<MutiCheckDataManager>.GetInstance().allUint;
                    if (dev.Count == 0)
                    {
                        UMessageBox.Show("请连接设备至少一台设备以后再进行操作");
                        return;
                    }
                    foreach (MutiCheckTestBoard item in dev)
                    {
                        if (string.IsNullOrEmpty(item.DevID) || item.DeviceState == false)
                        {
                            UMessageBox.Show("有设备存在异常不能进行操作 ID:" + item.DevID);
                            continue;
                        }
                        if (item.IfBTVersion)
                        {
                            UMessageBox.Show("有设备在工程模式下不能操作 ID:" + item.DevID);
                            continue;
                        }
                        // The stop command is sent before StopUintUpdateAll here, the reverse of
                        // StopTest, which stops the updates first.
                        item.sendStopTestToBoard();
                        // monitorInter is the interface held by the serial manager; the
                        // constructor passed the data manager to its setMonitorInterface.
                        SingletonBase<MutiCheckSerialManager>.GetInstance().monitorInter.StopUintUpdateAll();

                    }
                    // This blocks the UI thread for 100 ms after the stop commands are sent.
                    Thread.Sleep(100);

                });
            }
        }

        /// <summary>
        /// The stop command is sent without checking engineering mode or the running state. Monitor
        /// updates are stopped before the command goes to the board.
        /// </summary>
        public ICommand StopTest
        {//结束测试
            get
            {
                return new MvxCommand(async () =>
                {
                    if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                    {
                        Console.WriteLine("请先插入设备,并选择一个设备");
                        return;
                    }
                    if (string.IsNullOrEmpty(SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DevID) || SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.DeviceState == false)
                    {
                        UMessageBox.Show("请连接设备以后再停止测试");
                        return;
                    }
                    SingletonBase<MutiCheckSerialManager>.GetInstance().monitorInter.StopUintUpdateAll();
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.sendStopTestToBoard();

                });
            }
        }
        public async void gotoUserAsync()
        {

        }

        /// <summary>
        /// Slot properties read from the selected board with the current page. With no board
        /// selected they return one shared placeholder unit built in the constructor, so the view
        /// always gets a non-null item.
        /// </summary>
        public CurrentTestUint Uint0
        {
            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                // The slot number is fixed for each property, while page comes from this view
                // model. getUint(0, page) therefore returns slot 0 of whichever page is current.
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(0, page);
            }
            set { }
        }

       

        /// <summary>
        /// Uint1 to Uint14 repeat Uint0 with their own number in getUint. UpdateUintAll,
        /// UpdateUintALL and the click handlers find slots by property name, so the number in each
        /// getter must match the name.
        /// </summary>
        public CurrentTestUint Uint1
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(1, page);
            }
            set { }
        }
        public CurrentTestUint Uint2
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(2, page);
            }
            set { }
        }
        public CurrentTestUint Uint3
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(3, page);
            }
            set { }
        }
        public CurrentTestUint Uint4
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(4, page);
            }
            set { }
        }
        public CurrentTestUint Uint5
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(5, page);
            }
            set { }
        }
        public CurrentTestUint Uint6
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(6, page);
            }
            set { }
        }
        public CurrentTestUint Uint7
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(7, page);
            }
            set { }
        }
        public CurrentTestUint Uint8
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(8, page);
            }
            set { }
        }

        public CurrentTestUint Uint9
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(9, page);
            }
            set { }
        }
        public CurrentTestUint Uint10
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(10, page);
            }
            set { }
        }
        public CurrentTestUint Uint11
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(11, page);
            }
            set { }
        }
        public CurrentTestUint Uint12
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(12, page);
            }
            set { }
        }
        public CurrentTestUint Uint13
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(13, page);
            }
            set { }
        }
        public CurrentTestUint Uint14
        {

            get {

                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return placeholderTestUint;
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.getUint(14, page);
            }
            set { }
        }
        /// <summary>
        /// Raises the change notification for one slot only. IDs outside 0 to 14 are ignored
        /// silently. This method does not check the re-entry flag, unlike UpdateUint0 to
        /// UpdateUint14.
        /// </summary>
        public void UpdateUintAll(int uintID)
        {

            // Example: UpdateUintAll(7) raises the Uint7 notification only; 15 or -1 matches no
            // branch and raises nothing.
            if (uintID == 0)
                RaisePropertyChanged(() => Uint0);
            else if (uintID == 1)
                RaisePropertyChanged(() => Uint1);
            else if (uintID == 2)
                RaisePropertyChanged(() => Uint2);
            else if (uintID == 3)
                RaisePropertyChanged(() => Uint3);
            else if (uintID == 4)
                RaisePropertyChanged(() => Uint4);
            else if (uintID == 5)
                RaisePropertyChanged(() => Uint5);
            else if (uintID == 6)
                RaisePropertyChanged(() => Uint6);
            else if (uintID == 7)
                RaisePropertyChanged(() => Uint7);
            else if (uintID == 8)
                RaisePropertyChanged(() => Uint8);
            else if (uintID == 9)
                RaisePropertyChanged(() => Uint9);
            else if (uintID == 10)
                RaisePropertyChanged(() => Uint10);
            else if (uintID == 11)
                RaisePropertyChanged(() => Uint11);
            else if (uintID == 12)
                RaisePropertyChanged(() => Uint12);
            else if (uintID == 13)
                RaisePropertyChanged(() => Uint13);
            else if (uintID == 14)
                RaisePropertyChanged(() => Uint14);
        }

        /// <summary>
        /// Raises change notifications for all fifteen slot properties so the view re-reads them
        /// from the current board and page.
        /// </summary>
        public void UpdateUintALL()
        {
            // delegateInvoke is static, so it is shared by every instance of this view model. It
            // guards against re-entry while change notifications are raised; a call made while it
            // is set is dropped, not queued.
            if(delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint0);
            RaisePropertyChanged(() => Uint1);
            RaisePropertyChanged(() => Uint2);
            RaisePropertyChanged(() => Uint3);
            RaisePropertyChanged(() => Uint4);
            RaisePropertyChanged(() => Uint5);
            RaisePropertyChanged(() => Uint6);
            RaisePropertyChanged(() => Uint7);
            RaisePropertyChanged(() => Uint8);
            RaisePropertyChanged(() => Uint9);
            RaisePropertyChanged(() => Uint10);
            RaisePropertyChanged(() => Uint11);
            RaisePropertyChanged(() => Uint12);
            RaisePropertyChanged(() => Uint13);
            RaisePropertyChanged(() => Uint14);
            delegateInvoke = false;
        }

        /// <summary>
        /// UpdateUint0 to UpdateUint14 each raise one slot under the same guard as UpdateUintALL.
        /// When the flag is already set the call returns at once; otherwise it sets the flag,
        /// raises the notification and clears the flag again.
        /// </summary>
        public void UpdateUint0()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint0);
            delegateInvoke = false;
        }
        /// <summary>
        /// The brush is set on whatever Uint0 returns at this moment. With no board selected that
        /// is the shared placeholder unit, so the colour lands on the placeholder.
        /// </summary>
        public void updateColor0(SolidColorBrush chargeCurrentForeground)
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            // The brush is assigned before the notification so that the view reads the new colour
            // in the same refresh.
            this.Uint0.chargeCurrentForeground = chargeCurrentForeground;
            RaisePropertyChanged(() => Uint0);
            delegateInvoke = false;
        }
        public void UpdateUint1()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint1);
            delegateInvoke = false;
        }
        public void UpdateUint2()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint2);
            delegateInvoke = false;
        }
        public void UpdateUint3()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint3);
            delegateInvoke = false;
        }
        public void UpdateUint4()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint4);
            delegateInvoke = false;
        }
        public void UpdateUint5()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint5);
            delegateInvoke = false;
        }
        public void UpdateUint6()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint6);
            delegateInvoke = false;
        }
        public void UpdateUint7()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint7);
            delegateInvoke = false;
        }
        public void UpdateUint8()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint8);
            delegateInvoke = false;
        }
        public void UpdateUint9()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint9);
            delegateInvoke = false;
        }
        public void UpdateUint10()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint10);
            delegateInvoke = false;
        }
        public void UpdateUint11()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint11);
            delegateInvoke = false;
        }
        public void UpdateUint12()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint12);
            delegateInvoke = false;
        }
        public void UpdateUint13()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint13);
            delegateInvoke = false;
        }
        public void UpdateUint14()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => Uint14);
            delegateInvoke = false;
        }
        /// <summary>
        /// CurrentVolt, ScanTimeMS and CurrentCurrent fall back to "--" when no board is selected;
        /// otherwise they return the selected board's strings. The timer notifies them through
        /// IVoltNotify, IScanTimeNotify and ICurrentNotify.
        /// </summary>
        public string CurrentVolt
        {

            get
            {
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return "--";
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.VoltStr;
            }
            set
            {
            }

        }
        public string ScanTimeMS
        {

            get
            {
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return "--";
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.ScanTimeMS;
            }
            set { }

        }
        public string CurrentCurrent
        {

            get
            {
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
                {
                    Console.WriteLine("请先插入设备,并选择一个设备");
                    return "--";
                }
                return SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.CurrentStr;
            }
            set
            {
            }

        }

        /// <summary>
        /// ICurrentNotify, IVoltNotify and IScanTimeNotify use the same guard as UpdateUint0. A
        /// call made while delegateInvoke is set is skipped, and the value waits for a later tick.
        /// </summary>
        public void ICurrentNotify()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => CurrentCurrent);
            delegateInvoke = false;
        }

        public void IVoltNotify()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => CurrentVolt);
            delegateInvoke = false;
        }
        public void IScanTimeNotify()
        {
            if (delegateInvoke)
            {
                return;
            }
            delegateInvoke = true;
            RaisePropertyChanged(() => ScanTimeMS);
            delegateInvoke = false;
        }
        /// <summary>
        /// Tick counter for the stopped-board refresh in dispatcherTimer_Tick, changed only in that
        /// branch. While the selected board tests it keeps its last value, so the first refresh
        /// after the test ends can come in fewer than six ticks.
        /// </summary>
        int timeIndex { get; set; }
        /// <summary>
        /// Tick counter that spaces out the handleAllState calls in dispatcherTimer_Tick.
        /// </summary>
        int debugTimeIndex { get; set; }
        /// <summary>
        /// Runs on the UI thread every 100 ms and holds the data manager lock for the whole tick;
        /// every return path must call unlockDataManager, or the next tick and any other lock
        /// holder will block.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Taken before anything reads the board list, so the board processing and the view
            // notifications of this tick all run while the lock is held.
            SingletonBase<MutiCheckDataManager>.GetInstance().lockDataManager();
            // debugTimeIndex counts ticks, and handleAllState runs on every board once the counter
            // passes 1, i.e. about every 200 ms. The counter is reset inside the loop, so with no
            // boards it is never reset and keeps growing.
            debugTimeIndex++;
            if (debugTimeIndex > 1)
            {
                // Trace: the first tick raises the counter to 1 and skips this block. The second
                // raises it to 2, every board runs handleAllState, and the counter returns to 0,
                // so the pattern repeats every two ticks.
                foreach (MutiCheckTestBoard curDev in CurrentDeviceList)
                {
                    debugTimeIndex = 0;
                    curDev.handleAllState();
                }
            }

            // With no board selected there is no per-board view to refresh, so only the per-board
            // value processing runs before leaving the tick.
            if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard == null)
            {
                // Same per-board processing as the loop at the end of the tick. It is repeated
                // here because this branch returns before reaching that loop.
                foreach (MutiCheckTestBoard curDev in CurrentDeviceList)
                {
                    if (curDev.judgeIfTestStart() != BoardState.STOP)
                    {
                        curDev.ProcessRealValue(true);
                    }
                    else
                        curDev.ProcessRealValue(false);
                    curDev.updateTextState();
                }

                // This early return must keep the unlock, otherwise the lock taken at the top of
                // the tick is never released.
                SingletonBase<MutiCheckDataManager>.GetInstance().unlockDataManager();
                return;
            }
            // While the selected board is testing, its readings and all fifteen slots are
            // refreshed on every tick. TotalTestTime is refreshed only when new data has arrived,
            // and the flag is cleared first so the same data is not announced twice.
            if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.judgeIfTestStart() != BoardState.STOP)
            {
                // The readings are notified before the slots, and all four of these notifiers use
                // the delegateInvoke guard.
                ICurrentNotify();
                IVoltNotify();
                IScanTimeNotify();
                UpdateUintALL();
                if (SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.haveRecvData == true)
                {
                    SingletonBase<MutiCheckDataManager>.GetInstance().CurrentTestBoard.haveRecvData = false;
                    RaisePropertyChanged(() => TotalTestTime);
                }
            }
            else
            {
                // When the selected board is stopped, the refresh is throttled: timeIndex must
                // pass 5, so the views update on every sixth tick, about every 600 ms.
                timeIndex++;
                if (timeIndex > 5)
                {
                    timeIndex = 0;

                    //刷新UI,控制刷新频率
                    ICurrentNotify();
                    IVoltNotify();
                    IScanTimeNotify();
                    UpdateUintALL();
                    // Unlike the testing branch, this notifies TotalTestTime on each throttled
                    // refresh regardless of haveRecvData, and it leaves that flag as it is.
                    RaisePropertyChanged(() => TotalTestTime);
                }
            }
            // Every board, selected or not, processes its real-time values on every tick. The flag
            // passed in tells it whether that board is currently testing.
            foreach (MutiCheckTestBoard curDev in CurrentDeviceList)
            {
                // The notifications for this tick have already been raised by the time this
                // processing runs.
                if (curDev.judgeIfTestStart() != BoardState.STOP)
                {
                    curDev.ProcessRealValue(true);
                }
                else
                    curDev.ProcessRealValue(false);
                // updateTextState is called for every board after ProcessRealValue, whether or not
                // that board is testing.
                curDev.updateTextState();
            }

            // The only other exit, the return when nothing is selected, has its own unlock.
            SingletonBase<MutiCheckDataManager>.GetInstance().unlockDataManager();
        }





    }
}
