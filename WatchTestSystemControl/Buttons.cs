using System.Windows;
using System.Windows.Controls;

namespace WatchTestSystemControl
{
    /// <summary>
    /// A menu button; a click raises UserControlClick.
    /// </summary>
    public class Menubutton : Button
    {
        public static readonly RoutedEvent UserControlClickEvent =
            EventManager.RegisterRoutedEvent("UserControlClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Menubutton));

        public event RoutedEventHandler UserControlClick
        {
            add { AddHandler(UserControlClickEvent, value); }
            remove { RemoveHandler(UserControlClickEvent, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new RoutedEventArgs(UserControlClickEvent, this));
        }
    }

    /// <summary>
    /// The "all devices" button.
    /// </summary>
    public class HomeButton : Button
    {
    }

    /// <summary>
    /// One board in the device list; its DataContext is the board.
    /// </summary>
    public class DeviceItem : Button
    {
    }

    /// <summary>
    /// One board's summary card; a double-click selects the board in its DataContext.
    /// </summary>
    public class CurrentItemFullInfo : Button
    {
    }
}
