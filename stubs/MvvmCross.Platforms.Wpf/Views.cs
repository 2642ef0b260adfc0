// Stand-in for MvvmCross.Platforms.Wpf: the view base, the presentation attribute, and the start
// that shows the core application's start view model in the main window.
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Wpf.Views
{
    /// <summary>
    /// A view whose view model is its DataContext.
    /// </summary>
    public class MvxWpfView : UserControl
    {
        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }
    }

    /// <summary>
    /// The main window: Start runs the core application, makes its start view model and shows the
    /// view marked [MvxViewFor] for it as the window's content.
    /// </summary>
    public class MvxWindow : Window
    {
        public void Start(MvxApplication app, params Assembly[] viewAssemblies)
        {
            app.Initialize();
            Type viewModelType = app.StartViewModelType;
            ConstructorInfo constructor = viewModelType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            object[] arguments = constructor.GetParameters().Select(p => service(p.ParameterType)).ToArray();
            IMvxViewModel viewModel = (IMvxViewModel)constructor.Invoke(arguments);

            Type viewType = viewAssemblies.SelectMany(a => a.GetTypes())
                .First(t => t.GetCustomAttributes<MvxViewForAttribute>().Any(v => v.ViewModel == viewModelType));
            MvxWpfView view = (MvxWpfView)Activator.CreateInstance(viewType);
            view.ViewModel = viewModel;
            Content = view;
        }

        private static object service(Type type)
        {
            if (type == typeof(ILoggerFactory))
            {
                return NullLoggerFactory.Instance;
            }
            if (type == typeof(IMvxNavigationService))
            {
                return new MvxNavigationService();
            }
            if (type == typeof(IMvxViewModelLoader))
            {
                return new MvxViewModelLoader();
            }
            throw new InvalidOperationException("no service for " + type);
        }
    }
}

namespace MvvmCross.Platforms.Wpf.Presenters.Attributes
{
    /// <summary>
    /// Marks a view shown as the content of the main window.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxContentPresentationAttribute : Attribute
    {
    }
}
