// Stands in for WPFToolkit.Extended (Extended WPF Toolkit, namespace Microsoft.Windows.Controls): the
// date-time picker hands on to WPF's DatePicker, the up-down box to a TextBox, the drop-down button
// to a ToggleButton with a Popup; the property grid (Microsoft.Windows.Controls.PropertyGrid) lists an
// object's properties in a WPF DataGrid.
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

        /// <summary>Whether the calendar drop-down is open.</summary>
        public bool IsOpened { get => this.IsDropDownOpen; set => this.IsDropDownOpen = value; }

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

        public bool IsDropDownOpen { get => this.IsOpen; set => this.IsOpen = value; }

        /// <summary>The button's caption (its Content as text).</summary>
        public string Text { get => this.Content as string; set => this.Content = value; }

        /// <summary>Items shown in the drop-down as a menu; made the drop-down's content at first use.</summary>
        public ItemCollection Items
        {
            get
            {
                if (!(this.DropDownContent is ItemsControl list))
                    this.DropDownContent = list = new ListBox();
                return list.Items;
            }
        }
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


namespace Microsoft.Windows.Controls.PropertyGrid
{
    /// <summary>One property of the shown object.</summary>
    public class PropertyItem
    {
        public PropertyItem(object instance, System.ComponentModel.PropertyDescriptor descriptor) { this.Instance = instance; this.PropertyDescriptor = descriptor; }

        public object Instance { get; }

        public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get; }

        public string Name => this.PropertyDescriptor.Name;

        public string DisplayName => this.PropertyDescriptor.DisplayName;

        public string Category => this.PropertyDescriptor.Category;

        public object Value
        {
            get => this.PropertyDescriptor.GetValue(this.Instance);
            set { if (!this.PropertyDescriptor.IsReadOnly) this.PropertyDescriptor.SetValue(this.Instance, value); }
        }
    }

    /// <summary>Lists the browsable properties of SelectedObject (name and value) in WPF's DataGrid.</summary>
    public class PropertyGrid : DataGrid
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGrid),
            new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).ShowProperties(e.NewValue)));

        public PropertyGrid()
        {
            this.AutoGenerateColumns = false;
            this.CanUserAddRows = false;
            this.Columns.Add(new DataGridTextColumn { Header = "Name", Binding = new System.Windows.Data.Binding("DisplayName"), IsReadOnly = true });
            this.Columns.Add(new DataGridTextColumn { Header = "Value", Binding = new System.Windows.Data.Binding("Value") });
        }

        public object SelectedObject { get => this.GetValue(SelectedObjectProperty); set => this.SetValue(SelectedObjectProperty, value); }

        private void ShowProperties(object selected)
        {
            var items = new System.Collections.Generic.List<PropertyItem>();
            if (selected != null)
                foreach (System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(selected))
                    if (pd.IsBrowsable) items.Add(new PropertyItem(selected, pd));
            this.ItemsSource = items;
        }
    }
}

namespace Microsoft.Windows.Controls.PropertyGrid.Editors
{
    /// <summary>An editor the property grid asks for a property's value.</summary>
    public interface ITypeEditor
    {
        void Attach(PropertyItem propertyItem);

        FrameworkElement ResolveEditor();
    }
}
