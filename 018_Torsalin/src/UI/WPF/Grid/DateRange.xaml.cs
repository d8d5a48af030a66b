/*
 * A user control that pairs two DateTimePicker elements as a from/to date range, with a text label
 * beside each. Most setters store their value in a field and push it to the pickers, labels or
 * Name only after EndInit has run. EndInit then reassigns the stored paths, labels and values so
 * that settings made from markup take effect. setInitialRangeDate then fills in any missing from
 * or to value, relative to the current time, according to DateRangeType. When the user edits a
 * picker, private handlers copy the new value into the cached field and forward the change to the
 * public events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Grid
{
    /// <summary>
    /// Логика взаимодействия для DateRange.xaml
    /// </summary>
    public partial class DateRange : UserControl
    {
        /// <summary>
        /// Stays false until EndInit; setters that check it only record their field before then,
        /// and EndInit reapplies those fields.
        /// </summary>
        private Boolean isBaseInitialization = false;          //Флаг инициализации базового класса

        /// <summary>
        /// Raised with the picker's own sender and arguments after the from picker's value changes,
        /// but only when the old and new values differ.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> FromDateValueChange;     //Событие на изменении значения От
        public event RoutedPropertyChangedEventHandler<object> ToDateValueChange;       //Событие на изменении значения По

        private Torsalin.UI.WPF.DateRangeType? dateRangeType;    //Тип диапазона
        private System.Nullable<Microsoft.Windows.Controls.DateTimeFormat> format;  //Формат 
        private String fromDatePath;    //Левая дата
        private String fromLabelText;   //Левая прочерк
        private String toDatePath;      //Правая дата
        private String toLabelText;     //Правый прочерк
        private String elementNameBinding;  //Имя компонента

        /// <summary>
        /// Cached picker values, refreshed by the ValueChanged handlers so the getters reflect the
        /// user's edits as well as assigned values.
        /// </summary>
        private System.Nullable<DateTime> fromDateValue;    //Значение левой даты в контроле
        private System.Nullable<DateTime> toDateValue;      //Значение правой даты в контроле
        private double widthDatePicker;     //Ширина левого и правого элемента

        /// <summary>
        /// Тип диапазона дат
        /// </summary>
        public Torsalin.UI.WPF.DateRangeType? DateRangeType
        {
            get
            {
                return dateRangeType;
            }
            set
            {
                dateRangeType = value;
            }
        }

        /// <summary>
        /// Формат времени
        /// </summary>
        public Microsoft.Windows.Controls.DateTimeFormat? Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
                // The cast from a nullable type throws InvalidOperationException when the value is
                // null, so only a non-null format can be assigned. It is applied to both pickers
                // at once, with no wait for EndInit.
                fromDatePicker.Format = (Microsoft.Windows.Controls.DateTimeFormat)format;
                toDatePicker.Format = (Microsoft.Windows.Controls.DateTimeFormat)format;
            }
        }

        /// <summary>
        /// Дата с минимальным значением
        /// </summary>
        public DateTime? FromDataMinValue
        {
            get
            {
                // Read-only view of the same lower bound that DateMin exposes.
                return fromDatePicker.SelectableDateStart;
            }
        }

        /// <summary>
        /// Левая дата
        /// </summary>
        public String FromDatePath
        {
            get
            {
                return fromDatePath;
            }
            set
            {
                fromDatePath = value;
                // Binds the picker's Value two-way, with the PropertyChanged trigger, so each
                // change is written to the source immediately. The path is resolved against the
                // DataContext because no source is given. Before EndInit, only the path is kept.
                if (isBaseInitialization)   //Если уже запускался Init
                    fromDatePicker.SetBinding(Microsoft.Windows.Controls.DateTimePicker.ValueProperty, new Binding(value) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            }
        }

        /// <summary>
        /// Значение в левой дате
        /// </summary>
        public DateTime? FromDateValue
        {
            get
            {
                return fromDateValue;
            }
            set
            {
                fromDateValue = value;
                // Before EndInit, only the field is set, and EndInit copies it to the picker
                // later.
                if (isBaseInitialization)   //Если уже запускался Init
                    fromDatePicker.Value = value;
            }
        }

        /// <summary>
        /// Левый прочерк
        /// </summary>
        public String FromLabel
        {
            get
            {
                return fromLabelText;
            }
            set
            {
                fromLabelText = value;
                // Before EndInit, the text is only stored, and EndInit reassigns it to the text
                // element.
                if (isBaseInitialization)   //Если уже запускался Init
                    fromLabel.Text = fromLabelText;
            }
        }

        /// <summary>
        /// Дата с максимальным значением
        /// </summary>
        public DateTime? ToDataMaxValue
        {
            get
            {
                return toDatePicker.SelectableDateEnd;
            }
        }

        /// <summary>
        /// Значение в правой дате
        /// </summary>
        public DateTime? ToDateValue
        {
            get
            {
                return toDateValue;
            }
            set
            {
                toDateValue = value;
                if (isBaseInitialization)   //Если уже запускался Init
                    toDatePicker.Value = value;
            }
        }

        /// <summary>
        /// Правая дата
        /// </summary>
        public String ToDatePath
        {
            get
            {
                return toDatePath;
            }
            set
            {
                toDatePath = value;
                if (isBaseInitialization)   //Если уже запускался Init
                    toDatePicker.SetBinding(Microsoft.Windows.Controls.DateTimePicker.ValueProperty, new Binding(value) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            }
        }

        /// <summary>
        /// Правый прочерк
        /// </summary>
        public String ToLabel
        {
            get
            {
                return toLabelText;
            }
            set
            {
                toLabelText = value;
                if (isBaseInitialization)   //Если уже запускался Init
                    toLabel.Text = toLabelText;
            }
        }

        /// <summary>
        /// Имя компонента, берется для связки
        /// </summary>
        public String ElementNameBinding 
        { get 
            { 
                return elementNameBinding; 
            }
            set 
            { 
                elementNameBinding = value; 
                // Renames the control itself, but only after EndInit. EndInit does not replay this
                // property, so a value assigned earlier stays only in the field.
                if(isBaseInitialization)
                    this.Name = value;
            }
        }


        //Дата с минимальным значением
        public System.Nullable<DateTime> DateMin
        {
            get
            {
                return fromDatePicker.SelectableDateStart;
            }
            set
            {
                // Applied at once, with no initialization check. A null value becomes 744 hours
                // (31 days) before the moment of assignment.
                fromDatePicker.SelectableDateStart = getMinDateTime(value);
            }
        }

        //Дата с максимальным значением
        public System.Nullable<DateTime> DateMax
        {
            get
            {
                return toDatePicker.SelectableDateEnd;
            }
            set
            {
                // A null value becomes five hours after the moment of assignment, which matches
                // the default that setInitialRangeDate uses.
                toDatePicker.SelectableDateEnd = getMaxDateTime(value);
            }
        }

        //Ширина левого и правого контролов
        public double WidthDatePicker
        {
            get
            {
                return widthDatePicker;
            }
            set
            {
                widthDatePicker = value;
                // Both pickers always share one width.
                fromDatePicker.Width = value;
                toDatePicker.Width = value;
            }
        }

        /// <summary>
        /// .ctor
        /// </summary>
        public DateRange()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Вызывает, когда контрол получим все свойства
        /// </summary>
        public override void EndInit()
        {
            // The order matters. The flag is set first so that the reassignments below reach the
            // pickers. The handlers are attached before the values are replayed.
            // setInitialRangeDate runs last, so its defaults fill only what is still null.
            base.EndInit();
            isBaseInitialization = true;
            fromDatePicker.ValueChanged += new RoutedPropertyChangedEventHandler<Object>(fromDatePicker_ValueChanged);
            toDatePicker.ValueChanged += new RoutedPropertyChangedEventHandler<Object>(toDatePicker_ValueChanged);
            // Assigning each stored value to its own property runs the setter again, now that the
            // flag is true.
            if (fromDatePath != null) FromDatePath = fromDatePath;
            if (toDatePath != null) ToDatePath = toDatePath;
            if (fromLabelText != null) FromLabel = fromLabelText;
            if (toLabelText != null) ToLabel = toLabelText;
            if (fromDateValue != null) FromDateValue = fromDateValue;
            if (toDateValue != null) ToDateValue = toDateValue;
            setInitialRangeDate();
        }

        /// <summary>
        /// Used by DateMax. For example, null at 10:00 gives 15:00 the same day.
        /// </summary>
        private DateTime? getMaxDateTime(System.Nullable<DateTime> dateTime)
        {
            if (dateTime == null)
                return DateTime.Now.AddHours(5);
            else
                return dateTime;
        }

        /// <summary>
        /// Used by DateMin. 744 hours equals 31 days, so null at noon gives noon 31 days earlier.
        /// </summary>
        private DateTime? getMinDateTime(System.Nullable<DateTime> dateTime)
        {
            if (dateTime == null)
                return DateTime.Now.AddHours(-744);
            else
                return dateTime;
        }

        /// <summary>
        /// Установка начальных значений в датах
        /// </summary>
        private void setInitialRangeDate()
        {
            // Runs only when no from value was supplied. Each case sets the value and the picker's
            // lower bound to the same offset back from now: OneDay 24 h, ThreeDay 72 h, OneWeek
            // 168 h, OneMonth 744 h. This replaces any DateMin set earlier. For example, ThreeDay
            // at 09:00 gives 09:00 three days earlier. A null or unlisted range type leaves both
            // unchanged.
            if (this.FromDateValue == null)
            {
                 switch(dateRangeType)
                 {
                     case Torsalin.UI.WPF.DateRangeType.OneDay:
                         // DateTime.Now is read separately for the value and the bound, so the two
                         // can differ by a few ticks.
                         this.FromDateValue = DateTime.Now.AddHours(-24);
                         fromDatePicker.SelectableDateStart = DateTime.Now.AddHours(-24);
                         break;
                     case Torsalin.UI.WPF.DateRangeType.ThreeDay:
                         this.FromDateValue = DateTime.Now.AddHours(-72);
                         fromDatePicker.SelectableDateStart = DateTime.Now.AddHours(-72);
                         break;
                     case Torsalin.UI.WPF.DateRangeType.OneWeek:
                         this.FromDateValue = DateTime.Now.AddHours(-168);
                         fromDatePicker.SelectableDateStart = DateTime.Now.AddHours(-168);
                         break;
                     case Torsalin.UI.WPF.DateRangeType.OneMonth:
                         this.FromDateValue = DateTime.Now.AddHours(-744);
                         fromDatePicker.SelectableDateStart = DateTime.Now.AddHours(-744);
                         break;
                 }
                
            }
            // A missing to value defaults to now, and the upper bound becomes now plus five hours,
            // replacing any DateMax set earlier.
            if(this.ToDateValue == null)
            {
                this.ToDateValue = DateTime.Now;
                toDatePicker.SelectableDateEnd = DateTime.Now.AddHours(5);
            }
        }

        private void fromDatePicker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // The as-cast yields null when NewValue is not a DateTime, which clears the cached
            // value.
            fromDateValue = e.NewValue as DateTime?;
            if (FromDateValueChange != null && e.OldValue != e.NewValue)
            {
                // Delegate equality compares both the target and the method. This fresh delegate
                // therefore matches any subscription of this same handler on this control, and the
                // loop skips it so the handler cannot call itself. Every other subscriber is
                // invoked in list order.
                RoutedPropertyChangedEventHandler<object> valueFromChange = new RoutedPropertyChangedEventHandler<object>(fromDatePicker_ValueChanged);
                foreach (Delegate d in FromDateValueChange.GetInvocationList())
                {
                    if (d != valueFromChange)
                        ((RoutedPropertyChangedEventHandler<object>)d)(sender, e);
                }
            }
        }

        private void toDatePicker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // Mirrors the from-picker handler. It refreshes the cached to value, or sets it to
            // null when NewValue is not a DateTime.
            toDateValue = e.NewValue as DateTime?;
            if (ToDateValueChange != null && e.OldValue != e.NewValue)
            {
                // Any subscription of this same handler on this control is skipped, and the
                // remaining ToDateValueChange subscribers are called in order with the picker's
                // sender and arguments.
                RoutedPropertyChangedEventHandler<object> valueToChange = new RoutedPropertyChangedEventHandler<object>(toDatePicker_ValueChanged);
                foreach ( Delegate d in ToDateValueChange.GetInvocationList())
                {
                    if (d != valueToChange)
                        ((RoutedPropertyChangedEventHandler<object>)d)(sender, e);
                }
            }
        }
    }
}
