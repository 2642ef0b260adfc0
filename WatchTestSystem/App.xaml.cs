using System.Windows;

namespace WatchTestSystem
{
    /// <summary>
    /// The WPF application; it opens the main window, which starts the core application.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow().Show();
        }
    }
}
