/*
 * A password-change dialog with a custom title bar that the user can drag, two password boxes, and
 * confirm, cancel and close buttons. Confirm closes the window only when both trimmed entries are
 * non-empty and equal; otherwise it shows a UMessageBox and stays open. Every close path records
 * its outcome in OperCode rather than DialogResult, so ShowDialog reports false, and a caller must
 * keep its own instance to read OperCode and Password afterwards.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation.Peers;

namespace WatchTestWindControl
{
    /// <summary>
    /// ModifyUserWinNoPass.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyUserWinNoPass : Window
    {
        /// <summary>
        /// Set by the cancel, confirm and close-button handlers just before Close; any other way of
        /// closing leaves its earlier value.
        /// </summary>
        private operResult operCode;
        public ModifyUserWinNoPass()
        {
            InitializeComponent();
            cancelBtn.Content = "取消";
            confirmBtn.Content = "确认";

        }
        // 获取或设置窗口标题，修改标题栏的显示
        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }
        // 显示消息窗口（工厂方法）
        public static bool? Show(string title, string msg)
        {
            ModifyUserWinNoPass win = new ModifyUserWinNoPass();
            win.Title = title;
           
            // DialogResult is never assigned here, so this returns false whichever button closed
            // the window.
            return win.ShowDialog();
        }
        public static bool? Show(string msg)
        {
            ModifyUserWinNoPass win = new ModifyUserWinNoPass();         
            return win.ShowDialog();
        }
        // ========== 标题栏事件 ========== //

        // 点击“取消”按钮
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
             operCode = operResult.CLOSE_CANCLE;
            this.Close();           
        }

        // 获取或设置密码
        public string Password
        {
            get
            {
                // Trimmed, so "abc " and "abc" give the same value.
                return password1.Password.Trim();
            }
            set
            {
             }
        }
        public string Password2
        {
            get
            {
               
                return password2.Password.Trim();
            }
            set
            {
            }
        }
        // 点击“确认”按钮
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            //校验
            if ((password1.Password.Trim().Length == 0)|| (password2.Password.Trim().Length == 0)) 
            {
                // The window stays open so the user can fill in the empty box.
                UMessageBox.Show("请输出原密码、待修改密码等选项");
                return;
            }


            // Both sides are trimmed first, so " 123" and "123 " count as a match.
            if (password1.Password.Trim().CompareTo(password2.Password.Trim()) != 0)
            {
                UMessageBox.Show("两次输入的密码必须一致");
                return;
            }
            // Reached only when both boxes hold the same non-empty text after trimming.
            operCode = operResult.CLOSE_OK;
            this.Close();

        }

        // 鼠标拖动消息窗口
        private void panel_Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // DragMove throws unless the left button is down, hence the check above.
                this.DragMove();
            }
        }

        // 点击窗口关闭按钮
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_NONE;
            this.Close();
        }

        public operResult OperCode { get => operCode; set => operCode = value; }
    }
}
