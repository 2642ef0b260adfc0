/*
 * Navigation callbacks for switching between the application's pages and exiting it.
 */
using System.Windows;

namespace WatchTestSystem.Data
{
    public interface IChangePage
    {
        void gotoSetting();
        void gotoHomeAsync();
        void gotoTestItemAsync();
        void gotoLogAsync();
        void exitApp();
        void gotoUserAsync();
    }
}
