// Stands in for Xceed.Wpf.Toolkit (Extended WPF Toolkit): the date-time up-down and pickers are a
// WPF TextBox (PART_TextBox) whose text is parsed into Value in the chosen format.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Primitives")]

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>A control whose text is edited in a WPF TextBox named PART_TextBox.</summary>
    public abstract class InputBase : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(InputBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((InputBase)d).OnTextChanged((string)e.OldValue, (string)e.NewValue)));

        protected InputBase()
        {
            var box = new FrameworkElementFactory(typeof(TextBox), "PART_TextBox");
            box.SetBinding(TextBox.TextProperty, new Binding("Text") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            this.Template = new ControlTemplate(this.GetType()) { VisualTree = box };
        }

        public string Text { get => (string)this.GetValue(TextProperty); set => this.SetValue(TextProperty, value); }

        protected virtual void OnTextChanged(string previousValue, string currentValue) { }
    }

    /// <summary>An input whose text stands for a Value; a change of Value raises ValueChanged.</summary>
    public abstract class UpDownBase<T> : InputBase
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((UpDownBase<T>)d).OnValueChanged((T)e.OldValue, (T)e.NewValue)));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        private bool syncing;

        public T Value { get => (T)this.GetValue(ValueProperty); set => this.SetValue(ValueProperty, value); }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged { add => this.AddHandler(ValueChangedEvent, value); remove => this.RemoveHandler(ValueChangedEvent, value); }

        protected abstract string ConvertValueToText();

        protected abstract T ConvertTextToValue(string text);

        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
            if (!this.syncing)
            {
                this.syncing = true;
                this.Text = this.ConvertValueToText();
                this.syncing = false;
            }
            this.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ValueChangedEvent));
        }

        protected override void OnTextChanged(string previousValue, string currentValue)
        {
            if (this.syncing) return;
            this.syncing = true;
            this.Value = this.ConvertTextToValue(currentValue);
            this.syncing = false;
        }
    }

    public abstract class DateTimeUpDownBase<T> : UpDownBase<T>
    {
        /// <summary>True when the text is empty or reads as a date-time in the current format.</summary>
        protected bool IsCurrentValueValid()
        {
            DateTime parsed;
            return string.IsNullOrEmpty(this.Text) || DateTime.TryParse(this.Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed);
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    public enum DateTimeFormat { Custom, FullDateTime, LongDate, LongTime, MonthDay, RFC1123, ShortDate, ShortTime, SortableDateTime, UniversalSortableDateTime, YearMonth }

    public class DateTimeUpDown : Primitives.DateTimeUpDownBase<DateTime?>
    {
        public DateTimeFormat Format { get; set; } = DateTimeFormat.FullDateTime;

        public string FormatString { get; set; }

        protected override string ConvertValueToText()
        {
            if (this.Value == null) return string.Empty;
            var value = this.Value.Value;
            switch (this.Format)
            {
                case DateTimeFormat.Custom: return value.ToString(this.FormatString, CultureInfo.CurrentCulture);
                case DateTimeFormat.LongDate: return value.ToLongDateString();
                case DateTimeFormat.LongTime: return value.ToLongTimeString();
                case DateTimeFormat.ShortDate: return value.ToShortDateString();
                case DateTimeFormat.ShortTime: return value.ToShortTimeString();
                default: return value.ToString(CultureInfo.CurrentCulture);
            }
        }

        protected override DateTime? ConvertTextToValue(string text)
        {
            DateTime parsed;
            if (string.IsNullOrWhiteSpace(text)) return null;
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed) ? parsed : this.Value;
        }
    }

    public class DateTimePicker : DateTimeUpDown { }

    public class TimePicker : DateTimeUpDown
    {
        public TimePicker() { this.Format = DateTimeFormat.ShortTime; }
    }
}
