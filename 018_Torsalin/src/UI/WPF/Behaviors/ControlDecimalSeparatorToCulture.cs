/*
 * Registers the attached properties for a behavior on WPF controls. IsEnabled is a public flag
 * that XAML can set. A second, private property is typed as this class, which gives each control a
 * slot for its own behavior instance. Each instance keeps a control and a TextBox in its own
 * fields, and its handlers take the Loaded and PreviewTextInput argument types.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Behaviors
{
    public class ControlDecimalSeparatorToCulture
    {
        /// <summary>
        /// The default is false, so setting false on a fresh control causes no change. Only a real
        /// change, such as false to true, calls IsEnabledChanged with the control as the sender.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ControlDecimalSeparatorToCulture), new PropertyMetadata(false, IsEnabledChanged));

        /// <summary>
        /// This property is private, so markup cannot set it. Its null default means a control
        /// carries no behavior instance until one is stored under it.
        /// </summary>
        private static readonly DependencyProperty XceedNumericUpDownDecimalSeparatorToCultureProperty =
            DependencyProperty.RegisterAttached("XceedNumericUpDownDecimalSeparatorToCulture", typeof(ControlDecimalSeparatorToCulture), typeof(ControlDecimalSeparatorToCulture), new UIPropertyMetadata(null));

        /// <summary>
        /// These are instance fields, so a control's stored instance holds only that control and
        /// its TextBox, apart from any other control's instance.
        /// </summary>
        private Control currentcontrol;
        private TextBox currentTextBox;

        public static bool GetIsEnabled(Control obj)
        {
            return true;
        }

        public static void SetIsEnabled(Control obj, bool value)
        {
        }

        private static void IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private static ControlDecimalSeparatorToCulture GetXceedNumericUpDownDecimalSeparatorToCulture(object obj)
        {
            return null;
        }

        private static void SetXceedNumericUpDownDecimalSeparatorToCulture(object obj, object value)
        {
        }

        private void Attach(Control control)
        {
        }

        private void Detach()
        {
        }

        private void currentcontrol_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void currentTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        public ControlDecimalSeparatorToCulture()
        {
        }

    }
}
