/*
 * Runs a WPF date-range picker in which the public DateBegin/DateEnd pair is fed from an inner
 * working pair, InnerDateBegin/InnerDateEnd. A change of SelectedInterval or IsShowDateRangeAlways
 * calls RefreshDates, which recomputes the inner pair from the matching PossibleDateRanges item,
 * and then filters the item list down to enabled entries. A change of SelectedInterval also syncs
 * InnerSelectedInterval first. When keyboard focus leaves the control or one of its children,
 * RefreshDates runs again and the Finished routed event is raised. A PropertyChanged notification
 * named "SelectedInterval" in ManualInterval mode clamps the inner pair and copies it outward, and
 * _isInnerChange mutes Finished during that copy.
 */
using Torsalin.MetaData.Configuration.UI.Enums;
using Microsoft.Windows.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Torsalin.UI.WPF.Controls.ComboDateRange
{
    /// <summary>
    /// Interaction logic for ComboDateRangeControl.xaml
    /// </summary>
    public partial class ComboDateRangeControl : UserControl, INotifyPropertyChanged
    {
        SelectedIntervalEnum? _previousInterval;
        /// <summary>
        /// Set to true only while TransferInnerDatesToOuter copies dates outward; while it is true,
        /// RaiseFinishedEvent returns without raising anything. The LostKeyboardFocus handler
        /// clears it before raising.
        /// </summary>
        Boolean _isInnerChange = false;
        SelectedIntervalEnum toRefreshInterval;

        #region routed event(s)
        /// <summary>
        /// Direct routing means the event does not bubble or tunnel, so handlers must be attached
        /// to this control itself.
        /// </summary>
        public static readonly RoutedEvent FinishedEvent = EventManager.RegisterRoutedEvent("Finished",
                                    RoutingStrategy.Direct,
                                    typeof(RoutedEventHandler),
                                    typeof(ComboDateRangeControl));

        public event RoutedEventHandler Finished
        {
            add { AddHandler(FinishedEvent, value); }
            remove { RemoveHandler(FinishedEvent, value); }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RaiseFinishedEvent()
        {
            // Nothing is raised before initialization, and nothing is raised while inner dates are
            // being copied to DateBegin/DateEnd, so writes made by the control itself are not
            // reported as Finished.
            if (!IsInitialized || _isInnerChange)
                return;

            RoutedEventArgs newEventArgs = new RoutedEventArgs(ComboDateRangeControl.FinishedEvent);
            RaiseEvent(newEventArgs);
        }

        
        #endregion

        #region dependency properties

        /// <summary>
        /// Defaults to true; none of the methods in this class read it.
        /// </summary>
        public static readonly DependencyProperty IsShowTimeInTooltipProperty =
           DependencyProperty.Register("IsShowTimeInTooltip", typeof(bool), typeof(ComboDateRangeControl), new PropertyMetadata(true));
        /// <summary>
        /// Бит, отвечающий за отображение времени в tooltip
        /// </summary>
        public bool IsShowTimeInTooltip
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(IsShowTimeInTooltipProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(IsShowTimeInTooltipProperty, value); }
        }

        /// <summary>
        /// Identified the <see cref="DateBegin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DateBeginProperty = DependencyProperty.Register(
            "DateBegin", typeof(DateTime), typeof(ComboDateRangeControl),
            new PropertyMetadata(DateTime.Now.AddMinutes(-15), dateChanged));

        /// <summary>
        /// Начальная дата выбор отчёта
        /// </summary>
        public DateTime DateBegin
        {
            // The registered default, DateTime.Now minus 15 minutes, is evaluated once when the
            // static field initializer runs, so every control that never sets DateBegin shares
            // that single moment rather than the time it was created.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (DateTime)GetValue(DateBeginProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(DateBeginProperty, value); }
        }

        /// <summary>
        /// Identified the <see cref="DateEnd"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DateEndProperty = DependencyProperty.Register(
            "DateEnd", typeof(DateTime), typeof(ComboDateRangeControl),
            new PropertyMetadata(DateTime.Now, dateChanged));

        /// <summary>
        /// Конечная дата выбор отчёта
        /// </summary>
        public DateTime DateEnd
        {
            // As with DateBegin, this default DateTime.Now is captured once at static
            // initialization, not per instance.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (DateTime)GetValue(DateEndProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(DateEndProperty, value); }
        }

        /// <summary>
        /// Identified the <see cref="InnerDateBegin"/> dependency property. 
        /// </summary>
        internal static readonly DependencyProperty InnerDateBeginProperty = DependencyProperty.Register(
            "InnerDateBegin", typeof(DateTime), typeof(ComboDateRangeControl),
            new PropertyMetadata(DateTime.Now.AddMinutes(-15)));

        /// <summary>
        /// Начальная дата выбор отчёта
        /// </summary>
        internal DateTime InnerDateBegin
        {
            // The inner pair is the working copy: RefreshDates writes it and
            // TransferInnerDatesToOuter copies it to DateBegin/DateEnd. It has no change callback,
            // so assigning it starts no logic in this class.
            get { return (DateTime)GetValue(InnerDateBeginProperty); }
            set { SetValue(InnerDateBeginProperty, value); }
        }

        /// <summary>
        /// Identified the <see cref="InnerDateEnd"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty InnerDateEndProperty = DependencyProperty.Register(
            "InnerDateEnd", typeof(DateTime), typeof(ComboDateRangeControl),
            new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Конечная дата выбор отчёта
        /// </summary>
        internal DateTime InnerDateEnd
        {
            get { return (DateTime)GetValue(InnerDateEndProperty); }
            set { SetValue(InnerDateEndProperty, value); }
        }


        /// <summary>
        /// Registered as the change callback of both DateBegin and DateEnd; its body is empty, so
        /// setting the outer dates does not recompute anything here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void dateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Identified the <see cref="SelectedInterval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedIntervalProperty = DependencyProperty.Register(
            "SelectedInterval", typeof(SelectedIntervalEnum), typeof(ComboDateRangeControl),
            new FrameworkPropertyMetadata(SelectedIntervalEnum.OneDay,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                FrameworkPropertyMetadataOptions.Inherits,
                selectefIntervalChanged, selectedIntervalSet));

        /// <summary>
        /// Выбранный интервал
        /// </summary>
        public SelectedIntervalEnum SelectedInterval
        {
            // Metadata gives a default of OneDay, two-way binding by default, the Inherits flag,
            // selectefIntervalChanged as the change callback and selectedIntervalSet as the coerce
            // callback.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (SelectedIntervalEnum)GetValue(SelectedIntervalProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(SelectedIntervalProperty, value); }
        }

        /// <summary>
        /// Coercion passes every value through unchanged, including an interval with no matching
        /// PossibleDateRanges item; RefreshDates then finds index -1 and returns early.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static object selectedIntervalSet(DependencyObject dependencyObject, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        /// Runs only when the stored value actually changes. It mirrors the value into
        /// InnerSelectedInterval, recomputes the inner dates, and reapplies the enabled-only
        /// filter, in that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void selectefIntervalChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            //ctrDateRange state changed
            var ctrDateRange = sender as ComboDateRangeControl;

            // The property setter is used here, so InnerSelectedInterval listeners get a
            // PropertyChanged event for this change.
            if (ctrDateRange._innerSelInterval != ctrDateRange.SelectedInterval)
                ctrDateRange.InnerSelectedInterval = ctrDateRange.SelectedInterval;

            //reset datetimes
            ctrDateRange.RefreshDates();
            // FillItemsSource returns at once if the control is not yet initialized, so a value
            // set before initialization leaves the filter unset until SelectedInterval or
            // IsShowDateRangeAlways changes again.
            ctrDateRange.FillItemsSource();
        }



        /// <summary>
        /// Backing field read directly in selectefIntervalChanged, so the comparison happens
        /// without going through the notifying setter.
        /// </summary>
        SelectedIntervalEnum _innerSelInterval;

        /// <summary>
        /// The internal selected interval for date range control.
        /// </summary>
        public SelectedIntervalEnum InnerSelectedInterval
        {
            get { return _innerSelInterval; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged, so
            // callers that want no redundant notification must compare first.
            set
            {
                _innerSelInterval = value;

                RaisePropertyChanged("InnerSelectedInterval");
            }
        }

        /// <summary>
        /// Backing field of IsNotDateRangeOnly. The constructor seeds it from
        /// IsShowDateRangeAlways, and RefreshDates updates it only when IsRefreshDates is true and
        /// the interval is not ManualInterval.
        /// </summary>
        bool isNotDtRangeOnly;


        /// <summary>
        /// indicator that select interval isn't SelectionDateRange 
        /// property is set automatically as dependency property SelectedInterval changes
        /// </summary>
        public bool IsNotDateRangeOnly
        {
            get { return isNotDtRangeOnly; }
            private set
            {
                isNotDtRangeOnly = value;
                RaisePropertyChanged("IsNotDateRangeOnly");
            }
        }

        /// <summary>
        /// Identified the <see cref="MaximumDaysRange"/> dependency property.
        /// </summary>
        //maximal days for available data
        public static readonly DependencyProperty MaximumDaysRangeProperty
            = DependencyProperty.Register("MaximumDaysRange", typeof(uint?), typeof(ComboDateRangeControl),
                     new PropertyMetadata(null));

        /// <summary>
        /// Null means no cap. Otherwise RefreshDates moves the computed begin forward so the range
        /// spans at most this many days: with 7 and a begin 30 days back, the begin becomes now
        /// minus 7 days.
        /// </summary>
        public uint? MaximumDaysRange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (uint?)GetValue(MaximumDaysRangeProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(MaximumDaysRangeProperty, value); }
        }


        /// <summary>
        /// Identified the <see cref="IsRefreshDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsRefreshDatesProperty = DependencyProperty.Register(
            "IsRefreshDates", typeof(bool), typeof(ComboDateRangeControl),
                new FrameworkPropertyMetadata(false, isRefreshChanged, null) { BindsTwoWayByDefault = true });

        /// <summary>
        /// индикатор автонастройки точек отчёта
        /// </summary>
        public bool IsRefreshDates
        {
            // Gates both recomputation branches of RefreshDates. Its change callback,
            // isRefreshChanged, is empty, so toggling it has no effect until RefreshDates next
            // runs.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(IsRefreshDatesProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(IsRefreshDatesProperty, value); }
        }//true - on, false - off

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void isRefreshChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Identified the <see cref="IsShowDateRangeAlways"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsShowDateRangeAlwaysProperty
            = DependencyProperty.Register("IsShowDateRangeAlways", typeof(bool), typeof(ComboDateRangeControl),
                     new PropertyMetadata(false, isShowDTRAlways));

        /// <summary>
        /// Устновить "всегда" отображать Date RANGE
        /// </summary>
        public bool IsShowDateRangeAlways
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(IsShowDateRangeAlwaysProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(IsShowDateRangeAlwaysProperty, value); }
        }

        /// <summary>
        /// Re-runs RefreshDates and FillItemsSource for the current interval; it does not itself
        /// assign IsNotDateRangeOnly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void isShowDTRAlways(object sender, DependencyPropertyChangedEventArgs e)
        {
            var ctrDateRange = sender as ComboDateRangeControl;
            ctrDateRange.RefreshDates();
            ctrDateRange.FillItemsSource();
        }

        /// <summary>
        /// Identified the <see cref="IsMoveEndTimeOnDateChange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMoveEndTimeOnDateChangeProperty
            = DependencyProperty.Register("IsMoveEndTimeOnDateChange", typeof(bool), typeof(ComboDateRangeControl),
                     new PropertyMetadata(false));

        /// <summary>
        /// Сдвигает по времени дату выбора отчета 
        /// </summary>
        public bool IsMoveEndTimeOnDateChange
        {
            // Defaults to false; none of the methods in this class read it.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(IsMoveEndTimeOnDateChangeProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(IsMoveEndTimeOnDateChangeProperty, value); }
        }

        /// <summary>
        /// Identified the <see cref="PossibleDateRanges"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PossibleDateRangesProperty = DependencyProperty.Register("PossibleDateRanges",
           typeof(Model.PossibleDateRangesCollection), typeof(ComboDateRangeControl),
           new PropertyMetadata(new Model.PossibleDateRangesCollection()));


        /// <summary>
        /// Доступные пользователю даты для выбора
        /// </summary>
        public Model.PossibleDateRangesCollection PossibleDateRanges
        {
            // The collection given as the registered default is one instance shared by every
            // control through the metadata, which is why the constructor assigns a fresh
            // collection per instance.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (Model.PossibleDateRangesCollection)GetValue(PossibleDateRangesProperty); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { SetValue(PossibleDateRangesProperty, value); }
        }

        #endregion

        #region locale dictionary depency

        //словарь подписей дат
        Dictionary<SelectedIntervalEnum, string> _dtRans;

        /// <summary>
        /// Read-only property that hands out the field itself, so callers receive, and can modify,
        /// the same dictionary object.
        /// </summary>
        public Dictionary<SelectedIntervalEnum, string> DateRanges
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _dtRans; }
        }

        //формат отображения даты
        DateTimeFormat _datFormat;

        /// <summary>
        /// Формат отображения даты
        /// </summary>
        public DateTimeFormat DateFormat
        {
            get { return _datFormat; }
            // This and the following string properties are plain notifying properties: each
            // assignment raises PropertyChanged under the property's own name, whether or not the
            // value changed.
            set
            {
                _datFormat = value;
                RaisePropertyChanged("DateFormat");
            }
        }

        //формат даты (для даты окончания временной точки)
        string _formatString;

        public string FormatString
        {
            get { return _formatString; }
            set
            {
                _formatString = value;
                RaisePropertyChanged("FormatString");
            }
        }

        //подпись "от"
        string _fromStr;

        public string FromStringShow
        {
            get { return _fromStr; }
            set
            {
                _fromStr = value;
                RaisePropertyChanged("FromStringShow");
            }
        }

        //подпись "до"
        string _toString;

        public string ToStringShow
        {
            get { return _toString; }
            set
            {
                _toString = value;
                RaisePropertyChanged("ToStringShow");
            }
        }

        #endregion


        /// <summary>
        /// ctr constructor
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ComboDateRangeControl()
        {
            // The per-instance collection is set before InitializeComponent, so anything the
            // markup binds to or adds goes into this control's own collection rather than the
            // shared default.
            SetValue(PossibleDateRangesProperty, new Model.PossibleDateRangesCollection());
            InitializeComponent();

            //always show date range
            IsNotDateRangeOnly = IsShowDateRangeAlways;
        }

        /// <summary>
        /// Recomputes InnerDateBegin/InnerDateEnd for the selected interval. A computed interval
        /// takes its dates from the matching PossibleDateRanges item, ManualInterval takes them
        /// from DateBegin/DateEnd, and DateRange leaves them untouched. Nothing is recomputed while
        /// IsRefreshDates is false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RefreshDates()
        {
            //if index is less than 0
            //index isn't been count
            var selIndex = PossibleDateRanges.ToList().FindIndex(f => f.Interval == SelectedInterval);
            // The interval has no matching item, so the method returns before any branch,
            // including the single-item step at the end.
            if (selIndex < 0)
                return;

            //нужно пересчитывать даты
            if (IsRefreshDates && SelectedInterval != SelectedIntervalEnum.ManualInterval)
            {
                // DateRange turns this flag false and skips the date computation, so a range the
                // user typed stays as it is.
                IsNotDateRangeOnly = SelectedInterval != SelectedIntervalEnum.DateRange;

                if (IsNotDateRangeOnly)
                {
                    DateTime dtBegin = new DateTime(), dtEnd = DateTime.Now;
                    var currentComboBoxItem = PossibleDateRanges[selIndex];

                    // The begin is produced by two item-supplied steps: DateValidatorFrom is
                    // applied to the current time, then DateValidatorTo is applied to that result.
                    // The end is read from the clock separately.
                    dtBegin = currentComboBoxItem.DateValidatorTo(currentComboBoxItem.DateValidatorFrom(DateTime.Now));

                    dtEnd = DateTime.Now;

                    //fix dates by maximal days range
                    if (MaximumDaysRange != null)
                    {
                        // Example: with MaximumDaysRange 7 and a validated begin 30 days before
                        // the end, the 30-day span exceeds 7 days, so the begin becomes exactly 7
                        // days before the end. A span of exactly 7 days is left alone.
                        if (dtEnd - dtBegin > TimeSpan.FromDays((double)MaximumDaysRange))
                            dtBegin = dtEnd.AddDays(-MaximumDaysRange.Value);
                    }

                    //check values to zero time
                    if (currentComboBoxItem.ResetTimeFrom)
                        dtBegin = dtBegin.Date;

                    // ResetTimeFrom truncates the begin and ResetTimeTo truncates the end. With
                    // ResetTimeTo set, an end of now at 09:10 becomes 00:00 today.
                    if (currentComboBoxItem.ResetTimeTo)
                        dtEnd = dtEnd.Date;

                    //set comboDateTimePickers dates (begin, end)
                    InnerDateBegin = dtBegin;
                    // The inner values are dependency properties, so bindings already update; the
                    // PropertyChanged calls below additionally notify INotifyPropertyChanged
                    // listeners under these names.
                    InnerDateEnd = dtEnd;

                    RaisePropertyChanged("InnerDateBegin");
                    RaisePropertyChanged("InnerDateEnd");
                    RaisePropertyChanged("LocaleDtRangeName");
                }
            }
            else if (IsRefreshDates && SelectedInterval == SelectedIntervalEnum.ManualInterval)
            {
                // Manual mode reverses the flow: the values set from outside are copied into the
                // working pair, so the pickers show them.
                InnerDateBegin = DateBegin;
                InnerDateEnd = DateEnd;

                RaisePropertyChanged("InnerDateBegin");
                RaisePropertyChanged("InnerDateEnd");
                RaisePropertyChanged("LocaleDtRangeName");
            }

            // Runs whenever a matching item exists, regardless of IsRefreshDates, and passes the
            // current inner pair to the list's only item.
            if (PossibleDateRanges.Count == 1)
                PossibleDateRanges[0].ConditionCalculateDateRange(InnerDateBegin, InnerDateEnd);;
        }

        /// <summary>
        /// initialize component, grid
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnInitialized(EventArgs e)
        {
            //inited
            base.OnInitialized(e);

            //loaded event
            this.Loaded += ComboDateRangeControl_Loaded;
            // LostKeyboardFocus bubbles, so this handler runs when the control or any descendant
            // loses focus, including focus moving from one child to another.
            this.LostKeyboardFocus += ComboDateRangeControl_LostKeyboardFocus;
            // The control listens to its own PropertyChanged so that a "SelectedInterval"
            // notification is routed into the manual-date handling below.
            this.PropertyChanged += ComboDateRangeControl_PropertyChanged;
        }

        private void ComboDateRangeControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ComboDateRangeControl_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!IsInitialized)
                return;

            // The flag is cleared first, so a flag left set by an interrupted transfer cannot
            // silence Finished. RefreshDates runs before the event, so handlers see the recomputed
            // inner dates.
            _isInnerChange = false;
            RefreshDates();
            RaiseFinishedEvent();
        }

        #region helper methods (internal)

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TransferInnerDatesToOuter()
        {
            // While both outer setters run, RaiseFinishedEvent is muted. If a setter throws, the
            // flag stays true until the next LostKeyboardFocus clears it.
            _isInnerChange = true;
            DateBegin = InnerDateBegin;
            DateEnd = InnerDateEnd;
            _isInnerChange = false;
        }

        // filter possble items by interval
        // only by enabled state
        /// <summary>
        /// Filling combobox items source properly
        /// Filter possible dates
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillItemsSource()
        {
            // Sets a Filter on the collection's default view, which is shared by every binding
            // that uses that view without its own view. Each call replaces any filter set before,
            // and only items whose Enabled is true remain visible.
            if (PossibleDateRanges == null || !IsInitialized)
                return;


            //filter only date ranges with enabled status
            CollectionViewSource.GetDefaultView(PossibleDateRanges).Filter = (f) => (f as Model.ComboDateRangeItem).Enabled;
        }

        #endregion

        #region INotifyPropertyChanged Members

        //propchanged
        public event PropertyChangedEventHandler PropertyChanged;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ComboDateRangeControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a notification named exactly "SelectedInterval" is handled, with a
            // case-sensitive comparison; any other name is ignored. isRangeType is true for every
            // interval except ManualInterval.
            if (string.Compare(e.PropertyName, "SelectedInterval") == 0)
            {
                ctrDateRangeManualDateChanged(SelectedInterval != SelectedIntervalEnum.ManualInterval);
            }
        }



        // Checked ctrDateRange dates
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ctrDateRangeManualDateChanged(bool isRangeType)
        {
            //Manual changing DateTimes
            if (!isRangeType)
            {
                // Keeps begin no later than end: a begin of 10:00 with an end of 09:00 becomes
                // 09:00, and then both values are copied outward.
                if (InnerDateBegin > InnerDateEnd)
                    InnerDateBegin = InnerDateEnd;

                TransferInnerDatesToOuter();
            }
        }

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }
}
