/*
 * Provides the login screen's view model, which registers itself as the page-change target of the
 * shared MutiCheckDataManager instance and offers two exit paths that ask the user to confirm
 * logging out before ending the process.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Windows;
using WatchTestSystem.Data;
using System.Windows.Input;
using MvvmCross.Navigation;
using System.Net.Sockets;
using WatchTestSystem.Data.MutiCardCheck;
using WatchTestSystem.Utils.utils;
using WatchTestWindControl;

namespace WatchTestSystem.CoreNet.ViewModels
{
    public partial class LoginViewModel : MvxNavigationViewModel, IChangePage
    {

        public LoginViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService, IMvxViewModelLoader mvxViewModelLoader) : base(logProvider, navigationService)
        {
            SingletonBase<MutiCheckDataManager>.GetInstance().setIChangePage(this);
        }

        public void exitApp()
        {
            bool ? result = UMessageBox.Show("注意", "是否登出,请确认", Visibility.Visible);
           
            // The dialog returns a nullable bool, and only an explicit true exits, so false or
            // null keeps the application running.
            if (result == true)
            {
                   System.Environment.Exit(-1);
            }
        }
        /// <summary>
        /// Being expression-bodied, each read builds a new command that repeats exitApp's
        /// confirm-then-exit steps.
        /// </summary>
        public ICommand CloseCommand => new MvxCommand(async () =>
        {
            bool? result = UMessageBox.Show("注意", "是否登出,请确认", Visibility.Visible);

            if (result == true)
            {
                System.Environment.Exit(-1);
            }
        });
    }
}
