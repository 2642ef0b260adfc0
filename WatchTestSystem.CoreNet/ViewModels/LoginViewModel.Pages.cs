namespace WatchTestSystem.CoreNet.ViewModels
{
    /// <summary>
    /// The page changes of the login view model, doing what MainTestViewModel's do.
    /// </summary>
    public partial class LoginViewModel
    {
        public void gotoSetting()
        {
            PageWindows.ShowSetting();
        }

        public void gotoLogAsync()
        {
            PageWindows.ShowLog();
        }

        public void gotoHomeAsync()
        {
        }

        public void gotoTestItemAsync()
        {
        }

        public void gotoUserAsync()
        {
        }
    }
}
