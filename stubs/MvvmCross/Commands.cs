// Stand-in for MvvmCross.Commands and MvvmCross.Navigation: only the members this program calls.
using System;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
    }

    /// <summary>
    /// A command that can always run and runs its action.
    /// </summary>
    public class MvxCommand : IMvxCommand
    {
        private readonly Action execute;

        public MvxCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
    }

    /// <summary>
    /// The navigation service the start hands to view models; nothing navigates through it.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
    }
}
