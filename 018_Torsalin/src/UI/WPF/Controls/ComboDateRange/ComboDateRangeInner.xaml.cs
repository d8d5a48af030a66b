/*
 * A WPF user control that pairs two date-time pickers, ctrFromDate and ctrToDate, into a start/end
 * range. Its dependency properties push their values into the pickers through static change
 * callbacks: the dates, the format, the opened state, and the visibility and enabled state of the
 * second picker. The constructor subscribes to both pickers' ValueChanged. Only edits made while
 * keyboard focus is inside a picker editor reach ctrPickersManualDateChanged, which enforces
 * MaximumDaysRange, sets the read-only ErrorState and raises OnManualChangedDate. The string range
 * properties are mirrored into plain properties that raise PropertyChanged, and a mouse wheel over
 * a picker shifts both ends by 15 minutes.
 */
namespace Torsalin.UI.WPF.Controls.ComboDateRange {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Interfaces;
    using Microsoft.Windows.Controls;
    
    /// <summary>
    /// Логика взаимодействия для ComboDateRangeInner.xaml
    /// Составной контрол для различных типов заполнения
    /// </summary>
    public partial class  ComboDateRangeInner : UserControl, IMouseable, INotifyPropertyChanged {
        #region Dependenc properties
        /// <summary>
        /// Registered with a default of true and no change callback, so setting it does not touch
        /// either picker from this class.
        /// </summary>
        public bool IsShowTimeInTooltip
        {
            get { return (bool)GetValue(IsShowTimeInTooltipProperty); }
            set { SetValue(IsShowTimeInTooltipProperty, value); }
        }

        public static readonly DependencyProperty IsShowTimeInTooltipProperty =
            DependencyProperty.Register("IsShowTimeInTooltip"
                , typeof(bool)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(true));

        /// <summary>
        /// Changing this copies the new value into IsOpened on both pickers, so they always open or
        /// close together.
        /// </summary>
        public bool IsOpenedCombo
        {
            get { return (bool)GetValue(IsOpenedComboProperty); }
            set { SetValue(IsOpenedComboProperty, value); }
        }

        public static readonly DependencyProperty IsOpenedComboProperty =
            DependencyProperty.Register("IsOpenedCombo"
                , typeof(bool)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(false, new PropertyChangedCallback(isComboOpenedChanged)));

        /// <summary>
        /// Controls whether ctrToDate is shown and which PickerMode ctrFromDate uses. The value
        /// Hidden also turns off the range checks on manual edits.
        /// </summary>
        public Visibility VisibilitySecondCalendar
        {
            get { return (Visibility)GetValue(VisibilitySecondCalendarProperty); }
            set { SetValue(VisibilitySecondCalendarProperty, value); }
        }

        public static readonly DependencyProperty VisibilitySecondCalendarProperty =
            DependencyProperty.Register("VisibilitySecondCalendar"
                , typeof(Visibility)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(Visibility.Visible, new PropertyChangedCallback(visibilitySecondCalendarChanged)));

        /// <summary>
        /// The default of true does not run the callback, because WPF calls a
        /// PropertyChangedCallback only when the value changes. Until this property is set,
        /// ctrToDate stays enabled or disabled as the markup leaves it.
        /// </summary>
        public bool DisableSecondCalendar
        {
            get { return (bool)GetValue(DisableSecondCalendarProperty); }
            set { SetValue(DisableSecondCalendarProperty, value); }
        }

        public static readonly DependencyProperty DisableSecondCalendarProperty =
            DependencyProperty.Register("DisableSecondCalendar"
                , typeof(bool)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(true, new PropertyChangedCallback(disableSecondCalendarChanged)));

        public DateTime FromDate {
            get { return (DateTime)GetValue(FromDateProperty); }
            set {
                SetValue(FromDateProperty, value);
            }
        }

        /// <summary>
        /// The default is computed once, when the static field is initialised. Every instance
        /// therefore shares the same default start, 15 minutes before that moment, not before its
        /// own creation.
        /// </summary>
        public static readonly DependencyProperty FromDateProperty =
            DependencyProperty.Register("FromDate"
                , typeof(DateTime)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(DateTime.Now.AddMinutes(-15), new PropertyChangedCallback(fromChanged)));

        public DateTime ToDate {
            get { return (DateTime)GetValue(ToDateProperty); }
            set {
                SetValue(ToDateProperty, value);
            }
        }

        /// <summary>
        /// Like FromDate, this default is captured once for the type, so it is the time the class
        /// was first initialised.
        /// </summary>
        public static readonly DependencyProperty ToDateProperty =
            DependencyProperty.Register("ToDate"
                , typeof(DateTime)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(DateTime.Now, new PropertyChangedCallback(toChanged)));

        /// <summary>
        /// Null means no limit. The limit is checked only when a user edits a picker, not when
        /// FromDate or ToDate are set in code.
        /// </summary>
        public uint? MaximumDaysRange {
            get { return (uint?)GetValue(MaximumDaysRangeProperty); }
            set {
                SetValue(MaximumDaysRangeProperty, value);
            }
        }

        public static readonly DependencyProperty MaximumDaysRangeProperty =
            DependencyProperty.Register("MaximumDaysRange"
                , typeof(uint?)
                , typeof(ComboDateRangeInner), new PropertyMetadata(null));

        /// <summary>
        /// Read-only dependency property. The instance value is written only through the private
        /// ErrorState setter.
        /// </summary>
        public static DependencyProperty ErrorStateProperty => ErrorStatePropertyKey.DependencyProperty;

        public static readonly DependencyPropertyKey ErrorStatePropertyKey =
            DependencyProperty.RegisterReadOnly("ErrorState"
                , typeof(ComboDateRangeErrorState)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(ComboDateRangeErrorState.OK, new PropertyChangedCallback(errStateChanged)));

        private static void errStateChanged(object dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) {
            
        }

        public ComboDateRangeErrorState ErrorState
        {
            get => (ComboDateRangeErrorState) this.GetValue(ErrorStateProperty);
            private set => this.SetValue(ErrorStatePropertyKey, value);
        }
        
        /// <summary>
        /// When true, setting FromDate past ToDate also moves the end picker's displayed value
        /// forward to the new start.
        /// </summary>
        public bool IsMoveEndTimeOnDateChange {
            get { return (bool)GetValue(IsMoveEndTimeOnDateChangeProperty); }
            set { SetValue(IsMoveEndTimeOnDateChangeProperty, value); }
        }

        public static readonly DependencyProperty IsMoveEndTimeOnDateChangeProperty =
            DependencyProperty.Register("IsMoveEndTimeOnDateChange"
                , typeof(bool)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(false));

        /// <summary>
        /// Writes the new start into the picker. For example, with the flag on, FromDate set to
        /// 10:00 and ToDate at 09:00, ctrToDate also shows 10:00. The ToDate property itself is
        /// left at 09:00, because only the picker is written.
        /// </summary>
        private static void fromChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = (ComboDateRangeInner)sender;
            instance.ctrFromDate.Value = instance.FromDate;
            if (instance.IsMoveEndTimeOnDateChange&&instance.FromDate > instance.ToDate)
            {
                instance.ctrToDate.Value = instance.FromDate;
            }
        }

        /// <summary>
        /// Copies the value into the end picker with no ordering or range check against FromDate.
        /// </summary>
        private static void toChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = (ComboDateRangeInner)sender;
            instance.ctrToDate.Value = instance.ToDate;
        }

        public DateTimeFormat DateFormat
        {
            get { return (DateTimeFormat)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        /// <summary>
        /// Default ShortTime. Because the callback runs only on change, the pickers keep their
        /// markup format until this is set.
        /// </summary>
        public static readonly DependencyProperty DateFormatProperty =
            DependencyProperty.Register("DateFormat"
                , typeof(DateTimeFormat)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata(DateTimeFormat.ShortTime, new PropertyChangedCallback(dateFromatChanged)));

        public string FormatString {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        public static readonly DependencyProperty FormatStringProperty =
            DependencyProperty.Register("FormatString"
                , typeof(string)
                , typeof(ComboDateRangeInner),
                new PropertyMetadata("", new PropertyChangedCallback(stringFormatChanged)));

        /// <summary>
        /// The same format goes to both pickers so the two ends always display alike.
        /// </summary>
        private static void dateFromatChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = sender as ComboDateRangeInner;
            instance.ctrFromDate.Format = instance.DateFormat;
            instance.ctrToDate.Format = instance.DateFormat;
        }

        private static void stringFormatChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = sender as ComboDateRangeInner;
            instance.ctrFromDate.FormatString = instance.FormatString;
            instance.ctrToDate.FormatString = instance.FormatString;
        }

        /// <summary>
        /// Строковое значение начала диапазона - для имеющих доступ
        /// </summary>
        public string FromDateString {
            get { return (string)GetValue(FromDateStringProperty); }

            set { SetValue(FromDateStringProperty, value); }
        }

        /// <summary>
        /// Backing field for InnerFromDateString. It is filled only through that property's setter.
        /// </summary>
        private string _frmDtString;

        /// <summary>
        /// Свойство строковое значение начала диапазона
        /// </summary>
        public static readonly DependencyProperty FromDateStringProperty =
            DependencyProperty.Register("FromDateString"
                                , typeof(string)
                                , typeof(ComboDateRangeInner)
                                , new PropertyMetadata("", new PropertyChangedCallback(fromDateStringChanged)));

        /// <remarks>
        /// Реакция на изменение свойства строки начала диапазона
        /// </remarks>
        private static void fromDateStringChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = (ComboDateRangeInner)sender;
            // Forwards the dependency value into the CLR property, which raises PropertyChanged
            // for anything bound to this control as a data source.
            instance.InnerFromDateString = (string)e.NewValue;
        }

        /// <summary>
        /// Строковое представление начала диапазона, доступное детям и потомкам
        /// </summary>
        public string InnerFromDateString {
            get { return _frmDtString; }
            set {
                // String equality compares by value, so setting the same text again raises no
                // PropertyChanged.
                if (value == _frmDtString)
                    return;
                _frmDtString = value;
                fireChanged(nameof(InnerFromDateString));
            }
        }

        /// <summary>
        /// Строковое значение конеца диапазона - для имеющих доступ
        /// </summary>
        public string ToDateString {
            get { return (string)GetValue(ToDateStringProperty); }

            set { SetValue(ToDateStringProperty, value); }
        }

        /// <summary>
        /// Свойство строковое значение конца диапазона
        /// </summary>
        public static readonly DependencyProperty ToDateStringProperty =
            DependencyProperty.Register("ToDateString"
                                , typeof(string)
                                , typeof(ComboDateRangeInner)
                                , new PropertyMetadata("", new PropertyChangedCallback(toDateStringChanged)));

        /// <remarks>
        /// Реакция на изменение свойства строки конца диапазона
        /// </remarks>
        private static void toDateStringChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = (ComboDateRangeInner)sender;
            // Same forwarding as for the start string: the dependency value becomes
            // InnerToDateString and raises PropertyChanged only when the text differs.
            instance.InnerToDateString = (string)e.NewValue;
        }


        private string _toDtString;

        /// <summary>
        /// Строковое представление конца диапазона, доступное детям и потомкам
        /// </summary>
        public string InnerToDateString {
            get { return _toDtString; }

            set {
                if (value == _toDtString)
                    return;
                _toDtString = value;
                fireChanged(nameof(InnerToDateString));
            }
        }
        #endregion

        private DateTime ctrToDateMovableValue;

        /// <summary>
        /// Raised after a keyboard-focused edit. It receives true when the range was within
        /// MaximumDaysRange and false when the end was clamped.
        /// </summary>
        public event Action<bool> OnManualChangedDate;

        public ComboDateRangeInner() {
            // The handlers are attached after InitializeComponent because the named picker fields
            // are assigned only by that call.
            InitializeComponent();
            ctrFromDate.ValueChanged += CtrFromDate_OnValueChanged;
            ctrToDate.ValueChanged += CtrToDate_OnValueChanged;

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the Inner*DateString properties. With no subscriber it does
        /// nothing.
        /// </summary>
        protected virtual void fireChanged(string propertyName) {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private static void isComboOpenedChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = sender as ComboDateRangeInner;
            // The same bool goes to both pickers, so they open and close together.
            instance.ctrFromDate.IsOpened = (bool)e.NewValue;
            instance.ctrToDate.IsOpened = (bool)e.NewValue;
        }

        private static void visibilitySecondCalendarChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = sender as ComboDateRangeInner;
            Visibility visibility = (Visibility)e.NewValue;
            // Skips the update when either named picker is not yet assigned.
            if (instance.ctrFromDate != null && instance.ctrToDate != null)
            {
                instance.ctrToDate.Visibility = (Visibility)e.NewValue;
                // Visible puts ctrFromDate into fromBigger mode. Both Hidden and Collapsed switch
                // it to Single.
                if (visibility == Visibility.Visible)
                    instance.ctrFromDate.PickerMode = PickerMode.fromBigger;
                else
                    instance.ctrFromDate.PickerMode = PickerMode.Single;
            }
        }

        private static void disableSecondCalendarChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ComboDateRangeInner instance = (ComboDateRangeInner)sender;
            // Inverted: true disables the end picker, and false enables it.
            instance.ctrToDate.IsEnabled = !(bool)e.NewValue;
        }



        /// <summary>
        /// Acts only when the wheel event's source element sits directly inside a DateTimePicker.
        /// Other sources are ignored.
        /// </summary>
        public void DoMouseWheel(MouseWheelEventArgs e) {
            if ((e.Source as FrameworkElement)?.Parent is Microsoft.Windows.Controls.DateTimePicker) {
                // Each wheel notch shifts both ends by the same amount. For example, a range of
                // 10:00 to 11:00 with Delta > 0 becomes 10:15 to 11:15, so the range length is
                // kept.
                int totalMinutes = e.Delta > 0 ? 15 : -15;
                // A picker with no value is set to the current time instead of being shifted.
                ctrFromDate.Value = ctrFromDate.Value != null ? ctrFromDate.Value.Value.AddMinutes(totalMinutes) : DateTime.Now;
                ctrToDate.Value = ctrToDate.Value != null ? ctrToDate.Value.Value.AddMinutes(totalMinutes) : DateTime.Now;
            }
        }

        private void CtrFromDate_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            // If the sender is not a DateTimePickerEditor, the cast gives null and the comparison
            // with true fails. Values written by code while focus is elsewhere, such as from
            // fromChanged, therefore skip the range check.
            if((sender as Microsoft.Windows.Controls.DateTimePickerEditor)?.IsKeyboardFocusWithin==true)
                ctrPickersManualDateChanged();
        }

        private void CtrToDate_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            if((sender as Microsoft.Windows.Controls.DateTimePickerEditor)?.IsKeyboardFocusWithin==true)
                ctrPickersManualDateChanged();
        }

        /// <summary>
        /// Handles an edit made through a picker's editor. It checks the range limit, sets
        /// ErrorState, and raises OnManualChangedDate with true when the range is within the limit
        /// and false when it was clamped. Only Hidden skips this; Collapsed still runs it. A
        /// picker with no value skips the limit check.
        /// </summary>
        private void ctrPickersManualDateChanged() {
            Visibility visibility = VisibilitySecondCalendar;
            if (visibility != Visibility.Hidden) {
                bool val;
                // TimeSpan.Days truncates. With a limit of 7 and a start at day 1, 10:00, an end
                // at day 8, 09:00 gives 6 days and is accepted, while day 8, 10:00 gives 7 days
                // and is clamped. An end earlier than the start gives a negative Days and is never
                // clamped.
                if (MaximumDaysRange != null && ctrToDate.Value != null && ctrFromDate.Value != null && TimeSpan.FromTicks(ctrToDate.Value.Value.Ticks - ctrFromDate.Value.Value.Ticks).Days >= MaximumDaysRange) {
                    // AddDays(limit − 1) followed by .Date drops the time part. In the example the
                    // end becomes day 7, 00:00, which is within the limit.
                    ctrToDate.Value = ctrFromDate.Value.Value.AddDays((int) MaximumDaysRange - 1).Date;
                    // The clamp writes ctrToDate.Value, which can raise OnValueChanged again while
                    // focus is inside the editor. ErrorState is set after that write, so the final
                    // state is MaximumDaysOveres.
                    ErrorState = ComboDateRangeErrorState.MaximumDaysOveres;
                    val = false;
                }
                else {
                    ErrorState = ComboDateRangeErrorState.OK;
                    val = true;
                }
                // The delegate is copied to a local so that the null check and the call use the
                // same subscriber list.
                Action<bool> action = OnManualChangedDate;
                if (action != null) {
                    action(val);
                }
            }
        }
    }
}
