// Stand-in for MvvmCross.ViewModels: only the members this program calls, doing their work plainly.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// An ObservableCollection that raises its change events on the thread that created it (the
    /// UI thread), whichever thread changes it, so that bound lists may be changed from others.
    /// </summary>
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        private readonly SynchronizationContext owner = SynchronizationContext.Current;

        private void onOwner(Action raise)
        {
            if (owner == null || SynchronizationContext.Current == owner)
            {
                raise();
            }
            else
            {
                owner.Send(_ => raise(), null);
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            onOwner(() => base.OnCollectionChanged(e));
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            onOwner(() => base.OnPropertyChanged(e));
        }
    }

    public interface IMvxViewModel : INotifyPropertyChanged
    {
    }

    public interface IMvxViewModelLoader
    {
    }

    /// <summary>
    /// The loader the start hands to view models; nothing loads through it.
    /// </summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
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
