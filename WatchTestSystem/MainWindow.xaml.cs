using MvvmCross.Platforms.Wpf.Views;

namespace WatchTestSystem
{
    /// <summary>
    /// The main window: shows the view of the core application's start view model (MainTestView).
    /// </summary>
    public partial class MainWindow : MvxWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            Start(new CoreNet.App(), typeof(MainWindow).Assembly);
        }
    }
}
