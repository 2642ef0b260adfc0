// Stand-in for MvvmCross.ViewModels: only the members this program calls, doing their work plainly.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
    }

    public interface IMvxViewModel : INotifyPropertyChanged
    {
    }

    public interface IMvxViewModelLoader
    {
    }

    public abstract class MvxViewModel : IMvxViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the property that the expression names, e.g. () => Total.
        /// </summary>
        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            MemberExpression member = property.Body as MemberExpression ?? (MemberExpression)((UnaryExpression)property.Body).Operand;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(member.Member.Name));
            return Task.CompletedTask;
        }
    }

    public abstract class MvxNavigationViewModel : MvxViewModel
    {
        protected MvxNavigationViewModel(ILoggerFactory logFactory, IMvxNavigationService navigationService)
        {
        }
    }

    /// <summary>
    /// The core application: Initialize registers the view model the program starts with.
    /// </summary>
    public class MvxApplication
    {
        public Type StartViewModelType { get; private set; }

        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            StartViewModelType = typeof(TViewModel);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxViewForAttribute : Attribute
    {
        public Type ViewModel { get; }

        public MvxViewForAttribute(Type viewModel)
        {
            ViewModel = viewModel;
        }
    }
}
