/*
 * Defines a navigation view model with no state or behaviour of its own; its constructor only
 * forwards logging and navigation services to the base class.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;

namespace WatchTestSystem.CoreNet.ViewModels
{
    public class DemoModel : MvxNavigationViewModel
    {

        public DemoModel(ILoggerFactory logProvider, IMvxNavigationService navigationService, IMvxViewModelLoader mvxViewModelLoader) : base(logProvider, navigationService)
        {

        }
    }
}
