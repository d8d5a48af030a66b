// Stands in for WPFToolkit.Extended (Extended WPF Toolkit, namespace Microsoft.Windows.Controls): the
// date-time picker hands on to WPF's DatePicker, the up-down box to a TextBox, the drop-down button
// to a ToggleButton with a Popup.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Windows.Controls
{
    public enum DateTimeFormat { Custom, FullDateTime, LongDate, LongTime, MonthDay, RFC1123, ShortDate, ShortTime, SortableDateTime, UniversalSortableDateTime, YearMonth }

    public class DateTimePicker : DatePicker
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).OnValueChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue)));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(DateTimePicker));

        public DateTimePicker()
        {
            this.SelectedDateChanged += (s, e) => this.Value = this.SelectedDate;
        }

        public DateTime? Value { get => (DateTime?)this.GetValue(ValueProperty); set => this.SetValue(ValueProperty, value); }

        public DateTimeFormat Format { get; set; } = DateTimeFormat.FullDateTime;

        public string FormatString { get; set; }

        public DateTime? SelectableDateStart { get => this.DisplayDateStart; set => this.DisplayDateStart = value; }

        public DateTime? SelectableDateEnd { get => this.DisplayDateEnd; set => this.DisplayDateEnd = value; }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged { add => this.AddHandler(ValueChangedEvent, value); remove => this.RemoveHandler(ValueChangedEvent, value); }

        protected virtual void OnValueChanged(DateTime? oldValue, DateTime? newValue)
        {
            this.SelectedDate = newValue;
            this.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ValueChangedEvent));
        }
    }

    /// <summary>The text part of the date-time picker.</summary>
    public class DateTimePickerEditor : TextBox { }

    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((IntegerUpDown)d).OnValueChanged((int?)e.OldValue, (int?)e.NewValue)));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(IntegerUpDown));

        public IntegerUpDown()
        {
            this.TextChanged += (s, e) =>
            {
                int v;
                if (int.TryParse(this.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out v))
                    this.Value = Math.Min(Math.Max(v, this.Minimum), this.Maximum);
            };
        }

        public int? Value { get => (int?)this.GetValue(ValueProperty); set => this.SetValue(ValueProperty, value); }

        public int Minimum { get; set; } = int.MinValue;

        public int Maximum { get; set; } = int.MaxValue;

        public event RoutedPropertyChangedEventHandler<object> ValueChanged { add => this.AddHandler(ValueChangedEvent, value); remove => this.RemoveHandler(ValueChangedEvent, value); }

        protected virtual void OnValueChanged(int? oldValue, int? newValue)
        {
            this.Text = Convert.ToString(newValue, CultureInfo.CurrentCulture);
            this.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ValueChangedEvent));
        }
    }

    /// <summary>A button that opens its DropDownContent in a popup below it.</summary>
    public class DropDownButton : ToggleButton
    {
        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };

        public DropDownButton()
        {
            this.popup.PlacementTarget = this;
            this.popup.SetBinding(Popup.IsOpenProperty, new System.Windows.Data.Binding("IsChecked") { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
        }

        public object DropDownContent { get => this.popup.Child; set => this.popup.Child = value as UIElement; }

        public bool IsOpen { get => this.IsChecked == true; set => this.IsChecked = value; }
    }
}

namespace Microsoft.Windows.Controls
{
    /// <summary>A text box that shows its Watermark while empty, as a hint drawn by WPF's own TextBox.</summary>
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(object), typeof(WatermarkTextBox));

        public object Watermark { get => this.GetValue(WatermarkProperty); set => this.SetValue(WatermarkProperty, value); }

        public WatermarkTextBox()
        {
            this.TextChanged += (s, e) => this.ToolTip = string.IsNullOrEmpty(this.Text) ? this.Watermark : null;
        }
    }

    /// <summary>The toolkit's message box; hands on to WPF's MessageBox.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText) => System.Windows.MessageBox.Show(messageText);

        public static MessageBoxResult Show(string messageText, string caption) => System.Windows.MessageBox.Show(messageText, caption);

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button) => System.Windows.MessageBox.Show(messageText, caption, button);

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon) => System.Windows.MessageBox.Show(messageText, caption, button, icon);
    }
}
