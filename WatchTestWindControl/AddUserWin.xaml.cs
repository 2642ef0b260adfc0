/*
 * Dialog that collects a new user name and a password typed twice. It has cancel, confirm and
 * close buttons, and its title panel can be dragged. Confirm closes the window only when all three
 * boxes are non-empty and the two trimmed passwords match. Each way of closing records an
 * operResult in OperCode, which a caller holding the window reads after ShowDialog returns, along
 * with UserName and Password.
 */
using System.Windows;
using System.Windows.Input;

namespace WatchTestWindControl
{
    /// <summary>
    /// AddUserWin.xaml 的交互逻辑
    /// </summary>
    public partial class AddUserWin : Window
    {
        public AddUserWin()
        {
            this.InitializeComponent();
            this.cancelBtn.Content = "取消";
            this.confirmBtn.Content = "确认";
        }

        /// <summary>
        /// Writes to the lblTitle label rather than the window caption, because this property hides
        /// Window.Title.
        /// </summary>
        public string Title
        {
            set { this.lblTitle.Text = value; }
            get { return this.lblTitle.Text; }
        }
        /// <summary>
        /// Builds a fresh window, blocks modally until it closes, and returns ShowDialog's value.
        /// </summary>
        public static bool? Show(string title, string msg)
        {
            var win = new AddUserWin();
            win.Title = title;
            return win.ShowDialog();
        }
        public static bool? Show(string msg)
        {
            var win = new AddUserWin();
            return win.ShowDialog();
        }

        operResult operCode;
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_CANCLE;
            Close();
        }

        public string UserName
        {
            // The value is trimmed, so surrounding spaces are not part of the name: " bob " yields
            // "bob".
            get { return this.userName.Text.Trim(); }
            set
            {

            }
        }
        public string Password
        {
            get { return this.password1.Password.Trim(); }
            set
            {

            }
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {

            // Values are trimmed before these checks, so a password of only spaces counts as
            // empty. The dialog stays open after either message.
            if (this.userName.Text.Trim().Length == 0 || this.password1.Password.Trim().Length == 0 || this.password2.Password.Trim().Length == 0)
            {
                UMessageBox.Show("请输出用户名、密码等选项");
                return;
            }
            // Example: "abc " and " abc" both trim to "abc" and pass this check.
            if (this.password1.Password.Trim().CompareTo(this.password2.Password.Trim()) != 0)
            {
                UMessageBox.Show("两次输入的密码必须一致");
                return;
            }
            operCode = operResult.CLOSE_OK;
            Close();
        }
        private void panel_Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();
        }


        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_NONE;
            Close();
        }

        public operResult OperCode
        {
            get
            {
                return operCode;
            }

            set
            {
                operCode = value;
            }
        }
    }
}
