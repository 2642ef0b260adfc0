/*
 * A slot card that holds no slot data itself. Setting Slot builds every field's binding against
 * the inherited DataContext, and clicks go out through the ClickHandler property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WatchTestSystemControl
{
    /// <summary>
    /// One test slot. Slot names the view model property that holds the slot (e.g. "Uint0"); the
    /// fields bind through that path, so each change notification of it refreshes them. The two
    /// buttons call ClickHandler with SET_PARAM or START_TEST1.
    /// </summary>
    public partial class TestUintInfo : UserControl
    {
        /// <summary>
        /// The callback runs on every change of Slot, and SetBinding replaces each earlier binding,
        /// so a new Slot rebinds every field.
        /// </summary>
        public static readonly DependencyProperty SlotProperty =
            DependencyProperty.Register("Slot", typeof(string), typeof(TestUintInfo), new PropertyMetadata(null, (d, e) => ((TestUintInfo)d).bindSlot((string)e.NewValue)));

        /// <summary>
        /// Held as a dependency property so that XAML can set or bind it.
        /// </summary>
        public static readonly DependencyProperty ClickHandlerProperty =
            DependencyProperty.Register("ClickHandler", typeof(EventHandler<TestUintHandleEventArgs>), typeof(TestUintInfo));

        public TestUintInfo()
        {
            InitializeComponent();
        }

        public string Slot
        {
            get { return (string)GetValue(SlotProperty); }
            set { SetValue(SlotProperty, value); }
        }

        public EventHandler<TestUintHandleEventArgs> ClickHandler
        {
            get { return (EventHandler<TestUintHandleEventArgs>)GetValue(ClickHandlerProperty); }
            set { SetValue(ClickHandlerProperty, value); }
        }

        private void bind(FrameworkElement element, DependencyProperty property, string path, BindingMode mode = BindingMode.OneWay)
        {
            // With Slot "Uint0" and path "uintName" the binding path is "Uint0.uintName".
            // PropertyChanged makes the two-way fields write back on each edit instead of on focus
            // loss.
            element.SetBinding(property, new Binding(Slot + "." + path) { Mode = mode, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }

        /// <summary>
        /// bind reads Slot rather than this argument; both hold the same value, because the
        /// callback runs after the new value is stored.
        /// </summary>
        private void bindSlot(string slot)
        {
            // Only the name and the enable box are two-way; every other field only displays the
            // slot.
            bind(NameTextItem, TextBox.TextProperty, "uintName", BindingMode.TwoWay);
            bind(enableItem, CheckBox.IsCheckedProperty, "IsCheck", BindingMode.TwoWay);
            bind(checkTimeItem, TextBlock.TextProperty, "checkTime");
            bind(chargeCurrentItem, TextBlock.TextProperty, "chargeCurrent");
            bind(chargeCurrentItem, TextBlock.ForegroundProperty, "chargeCurrentForeground");
            bind(idleCurrentItem, TextBlock.TextProperty, "idleCurrent");
            bind(idleCurrentItem, TextBlock.ForegroundProperty, "idleCurrentForeground");
            bind(checkResultItem, TextBlock.TextProperty, "checkResult");
            bind(checkResultItem, TextBlock.ForegroundProperty, "checkProcessForeground");
            bind(checkResultEndItem, TextBlock.TextProperty, "checkResultEnd");
            bind(checkResultEndItem, TextBlock.BackgroundProperty, "checkResultEndBackground");
            bind(frame, Border.BorderBrushProperty, "FrameBorderBrush");
        }

        private void SetParam_Click(object sender, RoutedEventArgs e)
        {
            // The control itself is the sender, so a handler can read its Slot to tell which slot
            // asked; with no handler set, nothing happens.
            ClickHandler?.Invoke(this, new TestUintHandleEventArgs(TESTCMD.SET_PARAM));
        }

        private void StartTest_Click(object sender, RoutedEventArgs e)
        {
            ClickHandler?.Invoke(this, new TestUintHandleEventArgs(TESTCMD.START_TEST1));
        }
    }
}
