/*
 * A modal message box with a custom title bar that the user can drag, a message text and confirm
 * and optional cancel buttons. The static Show overloads build a window, fill in Title and
 * Message, and return ShowDialog's result. Confirm gives true, cancel gives false, and the close
 * button also gives false, because it closes without setting DialogResult. The constructors differ
 * only in whether the cancel button is shown and in the window and text widths.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Xml;

namespace WatchTestWindControl
{
    /// <summary>
    /// UMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class UMessageBox : Window
    {
        private string getLocalLangText(string tagName)
        {
            XmlDataProvider provider = this.TryFindResource("Lang") as XmlDataProvider;
            XmlNamespaceManager xnm = new XmlNamespaceManager(provider.Document.NameTable);
            string name = "resources/resource[@name='" + tagName + "']";
            System.Xml.XmlNode node = provider.Document.DocumentElement.SelectSingleNode(name, xnm);
            if(node == null)
            {
                return "ERROR"; //未找到
            }
            return node.InnerText;
        }

        public UMessageBox()
        {
            InitializeComponent();
            // Hidden keeps the button's layout space, so confirm stays in the same place as when
            // cancel is visible.
            cancelBtn.Visibility = Visibility.Hidden;
            this.Title = "注意";
            cancelBtn.Content = "取消";
            confirmBtn.Content = "确认";

        }
        /// <summary>
        /// Pass Visibility.Visible to offer a cancel choice, as the three-argument Show does.
        /// </summary>
        public UMessageBox(Visibility cancelVisibility )
        {
            InitializeComponent();
            cancelBtn.Visibility = cancelVisibility;
            this.Title = "注意";
            cancelBtn.Content = "取消";
            confirmBtn.Content = "确认";
           
        }
        /// <summary>
        /// The widths are in device-independent units. Example: 400 and 300 gives a 400-wide window
        /// with message text wrapped within 300.
        /// </summary>
        public UMessageBox(double win_Width,double textWidth,Visibility cancelVisibility)
        {
            InitializeComponent();
            this.Width = win_Width;
            lblMsg.Width = textWidth;
            cancelBtn.Visibility = cancelVisibility;
            this.Title = "注意";
            cancelBtn.Content = "取消";
            confirmBtn.Content = "确认";
           

        }
        // 获取或设置窗口标题，修改标题栏的显示
        public string Title
        {
            // This hides Window.Title, so text set through it appears in the custom label. Code
            // that holds the object as a Window sets the system title instead.
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }
        // 获取或设置消息框中的消息，修改文本区域
        public string Message
        {
            get { return lblMsg.Text; }
            set { lblMsg.Text = value; }
        }

        // 显示消息窗口（工厂方法）
        public static bool? Show(string title, string msg)
        {
            UMessageBox win = new UMessageBox();
            win.Title = title;
            win.Message = msg;
            return win.ShowDialog();
        }
        public static bool? Show(string msg)
        {
            UMessageBox win = new UMessageBox();
            win.Message = msg;
            return win.ShowDialog();
        }
        /// <summary>
        /// The result is true only when the user presses confirm.
        /// </summary>
        public static bool? Show(string title, string msg,Visibility cancelVisibility)
        {
            UMessageBox win = new UMessageBox(cancelVisibility);
            win.Title = title;
            win.Message = msg;
            return win.ShowDialog();
        }

        /// <summary>
        /// Use this for long messages that need a wider window than the default.
        /// </summary>
        public static bool? Show(string title, string msg, double win_Width, double textWidth, Visibility cancelVisibility)
        {
            UMessageBox win = new UMessageBox(win_Width,textWidth,cancelVisibility);
            win.Title = title;
            win.Message = msg;
            return win.ShowDialog();
        }



        // ========== 标题栏事件 ========== //

        // 点击“取消”按钮
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult also closes the window, so no Close call is needed.
            DialogResult = false;
        }
        // 点击“确定”按钮
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // The value set here becomes the result returned by ShowDialog in the Show methods.
            DialogResult = true;
        }

        // 鼠标拖动消息窗口
        private void panel_Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        // 点击窗口关闭按钮
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // This closes the window without setting DialogResult, so ShowDialog returns false,
            // the same as cancel.
            this.Close();
        }
    }
}
