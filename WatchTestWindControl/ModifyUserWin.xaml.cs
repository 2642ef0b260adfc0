/*
 * Password-change dialog. The three password boxes are exposed as trimmed strings, and the confirm
 * button closes only when all three are non-empty and the two new entries match. Close is called
 * without setting DialogResult, so the outcome is reported through OperCode. The window does not
 * check the original password against anything; that is left to whoever reads OriginPassword.
 */
using System.Windows;
using System.Windows.Input;

namespace WatchTestWindControl
{
    /// <summary>
    /// ModifyUserWin.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyUserWin : Window
    {
        public ModifyUserWin()
        {
            InitializeComponent();
            cancelBtn.Content = "取消";
            confirmBtn.Content = "确认";
        }

        #region 标题对象的getter和setter
        public string Title
        {
            get
            {
                return lblTitle.Text;
            }
            set
            {
                this.lblTitle.Text = value;
            }
        }
        #endregion

        //显示方法
        public static bool? Show(string title, string msg)
        {
            ModifyUserWin win = new ModifyUserWin() { Title = title };
            return win.ShowDialog();
        }

        public static bool? Show(string msg)
        {
            ModifyUserWin win = new ModifyUserWin();
            return win.ShowDialog();
        }
        #region Button点击事件的实现

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_CANCLE;
            this.Close();
        }

        /// <summary>
        /// The three password properties return the box contents with surrounding whitespace
        /// removed; their setters discard values.
        /// </summary>
        public string OriginPassword
        {
            get {
                return this.originPassword.Password.Trim();
            }
            set{ }
        }

        public string Password
        {
            get {
                return this.password1.Password.Trim();
            }
            set{ }
        }
        public string Password2
        {
            get
            {
                return this.password2.Password.Trim();
            }
            set { }
        }
        /// <summary>
        /// Both checks use trimmed text, so "  abc " and "abc" count as the same password.
        /// CompareTo is culture-sensitive, any non-zero result is treated as a mismatch, and the
        /// dialog stays open after either message.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            if (this.originPassword.Password.Trim().Length == 0 || this.password1.Password.Trim().Length == 0 || this.password2.Password.Trim().Length == 0)
            {
                UMessageBox.Show("请输出原密码、待修改密码等选项");
                return;
            }

            if (this.password1.Password.Trim().CompareTo(this.password2.Password.Trim()) != 0)
            {
                UMessageBox.Show("两次输入的密码必须一致");
                return;
            }

            operCode = operResult.CLOSE_OK;
            this.Close();
            
        }
        #endregion

        #region 拖动窗体时间的实现和"X"退出按钮的实现
        private void panel_Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// X closes with CLOSE_NONE, separate from Cancel's CLOSE_CANCLE.
        /// </summary>
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            operCode = operResult.CLOSE_NONE;
            this.Close();
        }
        #endregion

        #region 定义弹出窗体操作状态
        // 弹出窗体最终操作的状态值
        private operResult operCode;
        // 获得窗体操作状态的属性
        public operResult OperCode
        {
            get
            {
                return operCode;
            }
            set
            {
                this.operCode = value;
            }

        }
        #endregion
    }
}
