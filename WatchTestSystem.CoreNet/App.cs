/*
 * Configures the MvvmCross application so that startup opens MainTestViewModel as the first
 * screen.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using WatchTestSystem.CoreNet.ViewModels;

namespace WatchTestSystem.CoreNet
{
    public class App : MvxApplication
    {

        public override void Initialize()
        {
            RegisterAppStart<MainTestViewModel>();
            
        }
    }
}
