/*
 * Live log viewer for a PCDebugContext. A background thread wakes every 50 ms and, about once a
 * second, moves onto the UI thread. There it rebuilds the bound LogUIList from LogUIListStore
 * under the context's lock, updates the count label and, when auto-refresh is on, scrolls the grid
 * to the newest row. Buttons toggle package logging, USB notices and auto-refresh, clear the log,
 * or stop package debugging and close.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WatchTestSystem.Data.Models;
using WatchTestSystem.Utils.utils;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Data.MutiCardCheck;

namespace WatchTestWindControl
{
    /// <summary>
    /// DebugWin.xaml 的交互逻辑
    /// </summary>
    public partial class DebugWin : Window
    {
        private PCDebugContext _context;
        public DebugWin(PCDebugContext context)
        {
            InitializeComponent();
            enable_auto_refresh = true;
            this.DataContext = context;
            _context = context;
            m_recvTxt_dataGrid.ItemsSource = _context.LogUIList;
            // However the window closes, the refresh loop below ends with it.
            Closed += (sender, e) => thread_run = false;

            // A background thread does not keep the process alive once all foreground threads
            // exit.
            Thread thread = new Thread(BackgroundTask);
            thread.IsBackground = true;
            thread.Start();

        }


        public bool enable_auto_refresh { get; set; }

        private void BackgroundTask()
        {

            // Example: with 50 ms sleeps, a refresh fires on the first pass at least 1.0 s after
            // the last one. Intervals therefore run about 1.0 to 1.05 s, plus the time spent
            // inside Invoke.
            DateTime time_last = DateTime.Now;
            DateTime time_cur;
            thread_run = true;

            while (thread_run)
            {
                time_cur = DateTime.Now;
                if ((time_cur - time_last).TotalSeconds >= 1.0)
                {
                    time_last = time_cur;
                    // Invoke is synchronous, so the worker waits for the UI update, and the grid's
                    // bound collection is changed only on the UI thread.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // The displayed list is fully cleared and refilled from LogUIListStore on
                        // each tick while the context's lock is held, rather than appended to.
                        _context.lockUint();
                        _context.LogUIList.Clear();
                        foreach (var log_item in _context.LogUIListStore)
                        {
                            _context.LogUIList.Add(log_item);
                        }
                        LogCount.Text = string.Format("{0}条", _context.LogUIListStore.Count);

                        _context.unlockUint();


                        if (m_recvTxt_dataGrid.Items.Count > 0 && enable_auto_refresh)
                        {
                            // Reaches the ScrollViewer through the grid's template: its first
                            // visual child taken as a Decorator, then that decorator's child. If
                            // either cast fails, no scrolling happens.
                            var border = VisualTreeHelper.GetChild(m_recvTxt_dataGrid, 0) as Decorator;
                            if (border != null)
                            {
                                var scroller = border.Child as ScrollViewer;
                                if (scroller != null)
                                {
                                    scroller.ScrollToEnd();
                                }
                            }
                        }

                    }));
                }


                Thread.Sleep(50);
            }

        }
        private bool thread_run;

        private void enablePackageLog_Click(object sender, RoutedEventArgs e)
        {
            _context.process_enable_package();
        }
        private void enableUsbNotice_Click(object sender, RoutedEventArgs e)
        {
            _context.process_enable_usb_notice();
        }



        private void autoRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (enable_auto_refresh)
            {
                enable_auto_refresh = false;
                autoRefreshBtn.Content = "开启日志自动刷新";
            }
            else
            {
                enable_auto_refresh = true;
                autoRefreshBtn.Content = "关闭日志自动刷新";
            }
        }



        /// <summary>
        /// Also stops package debugging. Closing the window any other way ends the refresh loop
        /// through the Closed handler but does not call stop_debug_package.
        /// </summary>
        private void close_Click(object sender, RoutedEventArgs e)
        {
            thread_run = false;
            _context.stop_debug_package();
            this.Close();
        }

        private void clearLog_Click(object sender, RoutedEventArgs e)
        {

            _context.ClearLog();
        }







    }
}
