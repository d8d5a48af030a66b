/*
 * A WPF user control that keeps a date range (DateBegin, DateEnd, Range) in dependency properties
 * and keeps it in step with a DateTimeRange2 object used as the DataContext of cmbInner. When
 * either date changes, ValuePropertyChanged copies the control's values into that object and then
 * does one of three things: nothing, publish the object as Value along with its three labels, or
 * push the object's values back through Data_PropertyChanged. Data_PropertyChanged goes the other
 * way: it finds the owning control by walking up the visual tree and sets the control's Range,
 * then its dates.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torsalin.Common.Data;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.UI.WPF.Data;

namespace Torsalin.UI.WPF.Controls.ComboDateRangePopup
{
    /// <summary>
    /// comboDateRange с возможностью быстрого выбора (группы кнопок) и сложной валидацией диапазона дат
    /// </summary>
    public partial class ComboDateRangePopupControl : UserControl, INotifyPropertyChanged, INotifyPropertyChangedExtended
    {
        #region property change notify

        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangedExtendedEventHandler PropertyChangedExtended;

        /// <summary>
        /// Raises PropertyChanged for the given name; if no handler is attached, the
        /// null-conditional call does nothing.
        /// </summary>
        protected virtual void propertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Same as propertyChanged, but the extended event also carries the old and new values.
        /// </summary>
        protected virtual void propertyChangedExtended(string propertyName, object oldvalue, object newValue)
        {
            PropertyChangedExtended?.Invoke(this, new PropertyChangedExtendedEventArgs(propertyName, oldvalue, newValue));
        }

        #endregion

        public ComboDateRangePopupControl()
        {
            // Builds the XAML content, including cmbInner, whose DataContext ValuePropertyChanged
            // reads.
            InitializeComponent();
        }

        #region Group1

        /// <summary>
        /// These fields are static, so every instance of the control writes to the same pair and
        /// the last Group1 or Group2 change wins.
        /// </summary>
        private static object _oldValue, _newValue;

        /// <summary>
        /// The default is the first quick-select group label; each instance shows it until Group1
        /// is set, for example from Value.Label in ValuePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty Group1Property = DependencyProperty.Register(
            "Group1",
            typeof (string),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata("Сегодня", Group1Changed));

        private static void Group1Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            _oldValue = e.OldValue;
            _newValue = e.NewValue;
        }

        public string Group1
        {
            get { return (string) GetValue(Group1Property); }
            set { SetValue(Group1Property, value); }
        }

        #endregion

        #region Group2

        public static readonly DependencyProperty Group2Property = DependencyProperty.Register(
            "Group2",
            typeof(string),
            typeof(ComboDateRangePopupControl),
            new FrameworkPropertyMetadata("Вчера", Group2Changed));

        private static void Group2Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            _oldValue = e.OldValue;
            _newValue = e.NewValue;
        }

        public string Group2
        {
            get { return (string)GetValue(Group2Property); }
            set { SetValue(Group2Property, value); }
        }

        #endregion

        #region Group3

        public static readonly DependencyProperty Group3Property = DependencyProperty.Register(
            "Group3",
            typeof(string),
            typeof(ComboDateRangePopupControl),
            new FrameworkPropertyMetadata("Последние 15 мин", Group3Changed));

        /// <summary>
        /// The callback body is empty, so Group3 changes are not recorded in the shared fields,
        /// unlike Group1 and Group2.
        /// </summary>
        private static void Group3Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public string Group3
        {
            get { return (string)GetValue(Group3Property); }
            set { SetValue(Group3Property, value); }
        }

        #endregion

        #region MaximumDaysRange

        /// <summary>
        /// The default limit is 360 days.
        /// </summary>
        public static readonly DependencyProperty MaximumDaysRangeProperty = DependencyProperty.Register(
            "MaximumDaysRange",
            typeof (int),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(360, MaximumDaysRangeChanged));

        public int MaximumDaysRange
        {
            get { return (int) GetValue(MaximumDaysRangeProperty); }
            set { SetValue(MaximumDaysRangeProperty, value); }
        }

        private static void MaximumDaysRangeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region IsChangedByUserDones

        public static readonly DependencyProperty IsChangedByUserDonesProperty = DependencyProperty.Register(
            "IsChangedByUserDones",
            typeof (bool),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));


        /// <summary>
        /// Any value change of the from-date input counts as a user edit: the flag is set first and
        /// then the combo popup is closed.
        /// </summary>
        private void CtrFromDateOnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
        {
            IsChangedByUserDones = true;

            IsOpenCombo = false;
        }

        public bool IsChangedByUserDones
        {
            get { return (bool) GetValue(IsChangedByUserDonesProperty); }
            set { SetValue(IsChangedByUserDonesProperty, value); }
        }

        #endregion

        #region IsFocusedOnInner

        /// <summary>
        /// Inherits lets descendants in the visual tree read this flag without their own binding.
        /// </summary>
        public static readonly DependencyProperty IsFocusedOnInnerProperty = DependencyProperty.Register(
            "IsFocusedOnInner",
            typeof (bool),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));


        /// <summary>
        /// Clears the flag when cmbInner loses focus, pairing with CmbInnerOnGotFocus below.
        /// </summary>
        private void CmbInnerOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            IsFocusedOnInner = false;
        }

        private void CmbInnerOnGotFocus(object sender, RoutedEventArgs e)
        {
            IsFocusedOnInner = true;
        }

        public bool IsFocusedOnInner
        {
            get { return (bool) GetValue(IsFocusedOnInnerProperty); }
            set { SetValue(IsFocusedOnInnerProperty, value); }
        }

        #endregion

        #region DatesProperty
        /// <summary>
        /// DateTime.Now is read once, when the static field is initialized, so every instance
        /// shares the same default moment, 15 minutes before that time, not before its own
        /// creation.
        /// </summary>
        public static readonly DependencyProperty DateBeginProperty = DependencyProperty.Register(
            "DateBegin",
            typeof (DateTime),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(DateTime.Now.AddMinutes(-15), FrameworkPropertyMetadataOptions.Inherits, DatesValueChanged));

        public static readonly DependencyProperty DateEndProperty = DependencyProperty.Register(
            "DateEnd",
            typeof(DateTime),
            typeof(ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(DateTime.Now, FrameworkPropertyMetadataOptions.Inherits, DatesValueChanged));

        public DateTime DateBegin
        {
            get { return (DateTime)GetValue(DateBeginProperty); }
            set { SetValue(DateBeginProperty, value); }
        }

        public DateTime DateEnd
        {
            get { return (DateTime)GetValue(DateEndProperty); }
            set { SetValue(DateEndProperty, value); }
        }

        /// <summary>
        /// ValuePropertyChanged reads only its sender, so default event args are passed instead of
        /// e.
        /// </summary>
        private static void DatesValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ValuePropertyChanged(sender as ComboDateRangePopupControl, default(DependencyPropertyChangedEventArgs));
        }

        #endregion

        #region IsDateUpdateProperty

        /// <summary>
        /// When true, ValuePropertyChanged skips its no-op branch and goes on to publish or push
        /// back the range.
        /// </summary>
        public static readonly DependencyProperty IsDateUpdateProperty = DependencyProperty.Register(
            "IsDateUpdate",
            typeof (bool),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, IsDateUpdatePropertyChanged));

        public bool IsDateUpdate
        {
            get { return (bool) GetValue(IsDateUpdateProperty); }
            set { SetValue(IsDateUpdateProperty, value); }
        }

        private static void IsDateUpdatePropertyChanged(
            object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region IsOpenDatePickerProperty

        public static readonly DependencyProperty IsOpenDatePickerProperty = DependencyProperty.Register(
            "IsOpenDatePicker",
            typeof (bool),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, IsOpenDatePickerValueChanged));

        public bool IsOpenDatePicker
        {
            get { return (bool) GetValue(IsOpenDatePickerProperty); }
            set { SetValue(IsOpenDatePickerProperty, value); }
        }

        private static void IsOpenDatePickerValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region IsOpenComboProperty

        /// <summary>
        /// The popup is closed through this property when the from-date changes; the change
        /// callback itself does nothing.
        /// </summary>
        public static readonly DependencyProperty IsOpenComboProperty = DependencyProperty.Register(
            "IsOpenCombo",
            typeof (bool),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits,
                IsOpenComboPropertyChanged));

        public bool IsOpenCombo
        {
            get { return (bool)GetValue(IsOpenComboProperty); }
            set { SetValue(IsOpenComboProperty, value); }
        }

        private static void IsOpenComboPropertyChanged(
            object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region RangeProperty

        /// <summary>
        /// Defaults to LastHalf, which matches the default Value below.
        /// </summary>
        public static readonly DependencyProperty RangeProperty = DependencyProperty.Register(
            "Range",
            typeof (DateTimeRangeType),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata(DateTimeRangeType.LastHalf, FrameworkPropertyMetadataOptions.Inherits,
                ChangeRange));

        public DateTimeRangeType Range
        {
            get { return (DateTimeRangeType) GetValue(RangeProperty); }
            set { SetValue(RangeProperty, value); }
        }

        public static void ChangeRange(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region ValueProperty

        /// <summary>
        /// The default is one DateTimeRange2 converted from LastHalf, and WPF shares that single
        /// instance across every control whose Value is not set. BindsTwoWayByDefault makes
        /// bindings to Value push changes back to the source without a Mode setting.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof (DateTimeRange2),
            typeof (ComboDateRangePopupControl),
            new FrameworkPropertyMetadata((DateTimeRange2)DateTimeRangeType.LastHalf,
                FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ValuePropertyChanged));

        public DateTimeRange2 Value
        {
            get { return (DateTimeRange2) GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static void ValuePropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Callers pass either a control or, from DatesValueChanged, a sender that may not be
            // one; anything else is ignored.
            var sdr = sender as ComboDateRangePopupControl;
            if (sdr != null)
            {
                // The range object lives on cmbInner's DataContext; if that is not a
                // DateTimeRange2, nothing happens.
                var data = sdr.cmbInner.DataContext as DateTimeRange2;
                if (data != null)
                {
                    // The handler is detached during the copy so that the three assignments do not
                    // call Data_PropertyChanged and write half-copied values back into the
                    // control. It is reattached afterward.
                    data.PropertyChanged -= Data_PropertyChanged;
                    data.DateBegin = sdr.DateBegin;
                    data.DateEnd = sdr.DateEnd;
                    data.Range = sdr.Range;
                    data.PropertyChanged += Data_PropertyChanged;

                    // The first branch is taken only when no forced update is pending, the copied
                    // dates match, the range is not SetPeriodOnScreen, and both dates are set with
                    // the end after the begin. In that case the values already agree and nothing
                    // is done.
                    if (!sdr.IsDateUpdate && sdr.DateBegin == data.DateBegin && sdr.DateEnd == data.DateEnd && data.Range != DateTimeRangeType.SetPeriodOnScreen &&
                        sdr.DateBegin != default(DateTime) && sdr.DateEnd != default(DateTime) && sdr.DateEnd > sdr.DateBegin)
                    {
                    }
                    else if (data.DateBegin != default(DateTime) && data.DateEnd != default(DateTime) && data.DateEnd > data.DateBegin)
                    {
                        // When WPF sees the assigned object as a new value, setting Value runs
                        // this method again through the ValueProperty callback.
                        sdr.Value = data;

                        // The three quick-select labels are taken from the range object just
                        // published.
                        sdr.Group1 = sdr.Value.Label;
                        sdr.Group2 = sdr.Value.Label2;
                        sdr.Group3 = sdr.Value.Label3;
                    }
                    else
                    {
                        // A missing or reversed date pair, such as an end equal to the begin,
                        // sends the object's current values back to the owning control instead of
                        // publishing them.
                        Data_PropertyChanged(data, null);
                    }
                }
            }
        }

        private static void Data_PropertyChanged(object sender, object e)
        {
            // Called both as the range object's PropertyChanged handler and directly with a null
            // argument; only the sender is used.
            var dateTimeRange = sender as DateTimeRange2;
            if (dateTimeRange != null)
            {
                var range = dateTimeRange.Range;

                // An unset range, meaning the enum's default member, is treated as a manual period
                // entered on screen.
                if (range == default(DateTimeRangeType))
                    range = DateTimeRangeType.SetPeriodOnScreen;

                // The control is found by walking up the visual tree from the object's sender
                // member; with no such ancestor, nothing is written.
                var parent = VisualTreeSearcherUiHelper.FindParent<ComboDateRangePopupControl>(dateTimeRange.sender) as ComboDateRangePopupControl;
                if (parent != null)
                {
                    // Both dates are read before any control property is set, because those
                    // setters run ValuePropertyChanged, which overwrites the object's values.
                    var dateBegin = dateTimeRange.DateBegin;
                    var dateEnd = dateTimeRange.DateEnd;

                    // Range is set before the dates so that the ValuePropertyChanged run triggered
                    // by each date setter copies the new range and not the old one.
                    parent.Range = range;

                    // Setting DateBegin first triggers a sync while DateEnd still holds its old
                    // value; setting DateEnd then triggers a second sync with both new dates.
                    parent.DateBegin = dateBegin;
                    parent.DateEnd = dateEnd;
                }
            }
        }

        #endregion

        /// <summary>
        /// Text is a plain CLR property: setting it raises no notification and it cannot be a
        /// binding target.
        /// </summary>
        private string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// The handler body is empty, so extended notifications routed here change nothing in the
        /// control.
        /// </summary>
        private void RangeControl_OnPropertyChangedExtended(object sender, PropertyChangedExtendedEventArgs e)
        {
        }
    }
}
