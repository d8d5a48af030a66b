/*
 * Keeps an editable date period that raises change notifications and reports validation errors
 * through IDataErrorInfo. The DateBegin and DateEnd getters fill unset fields from the current
 * time on first read, and their setters record a shared error message plus a per-property flag
 * that the indexer reads. Changing Range recomputes DateEnd2 through GetDateEnd, which steps back
 * by the unit of the stored mode. Moving the begin either shifts DateEnd2 or resets DateEnd,
 * depending on the numeric value of range.
 */
namespace Torsalin.Common.Data
{
    using Torsalin.MetaData.Configuration.UI.Enums;
    using System;
    using Torsalin.Common.Extensions;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract]
    public class DateTimeRange2 : INotifyPropertyChanged, IDataErrorInfo, IDateTimeRange
    {
        public event PropertyChangedEventHandler PropertyChanged;
        [DataMember]
        private DateTime dateBegin;
        [DataMember]
        private DateTime dateEnd;
        /// <summary>
        /// Starts as OneDay, so assigning OneDay to Range on a new instance changes nothing and
        /// leaves DateEnd2 at its default.
        /// </summary>
        [DataMember]
        private DateTimeRangeType range = DateTimeRangeType.OneDay;

        [DataMember]
        private DateTime dateEnd2;

        /// <summary>
        /// Shared by both date setters: each set clears it and may refill it, so Error shows only
        /// the latest DateBegin or DateEnd assignment, and it is null before the first one.
        /// </summary>
        [DataMember]
        private string error;

        private void RaisePropertyChanged(string propertyName)
        {
            // Copies the handler to a local so an unsubscribe on another thread between the null
            // test and the call cannot leave a null delegate to invoke.
            var pc = PropertyChanged;

            if (pc != null)
            {
                pc(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string Error
        {
            get
            {
                return error;
            }
        }
        /// <summary>
        /// Per-property results of the last set, read by the indexer; unlike error they are not
        /// data members, so they are not serialized with the instance.
        /// </summary>
        private bool errorDateBegin = false;
        private bool errorDateEnd = false;

        public string this[string columnName]
        {
            get
            {
                string result = null;

                // A flag reports only for its own column, but DateBegin > DateEnd reports for any
                // column name; reading both properties here can also fill unset fields from the
                // current time.
                if (
                    columnName == nameof(DateBegin) && errorDateBegin ||
                    columnName == nameof(DateEnd) && errorDateEnd ||
                    DateBegin > DateEnd)
                {
                    result = "Интервал дат задан неверно.";
                }

                return result;
            }
        }

        public DateTime DateBegin
        {
            get
            {
                DateTime result;

                // With dateBegin at MinValue the first comparison always holds, so the test
                // reduces to now being after the dateEnd field: an unset begin becomes now when
                // the end is unset or past, but stays MinValue while the end lies ahead, and no
                // notification is raised.
                try
                {
                    // Если начальная дата - нулевая дата
                    // И текущая дата не входит в интервал
                    // начальная дата = текущая дата.
                    if (dateBegin == DateTime.MinValue
                       && !(DateTime.Now >= dateBegin && DateTime.Now <= dateEnd))
                    {
                        dateBegin = DateTime.Now;
                    }

                    result = dateBegin;
                }
                catch
                {
                    result = DateTime.Now;
                }

                return result;
            }

            set
            {
                // Assigning the same value skips notification, validation and the DateEnd2 or
                // DateEnd update that follows.
                if (dateBegin != value)
                {
                    // oldValue lets DateEnd2 move by exactly the change: begin moved from 10:00 to
                    // 12:00 moves DateEnd2 two hours later when range's numeric value exceeds 1;
                    // otherwise DateEnd is set through its setter, which validates and notifies
                    // for the end.
                    DateTime oldValue = dateBegin;
                    error = String.Empty;
                    // Compares with the raw dateEnd field, so on a new instance the end is still
                    // MinValue and any begin other than MinValue is flagged.
                    if (value > dateEnd)
                    {
                        error = "Начальная дата больше конечной даты";
                    }

                    dateBegin = value;

                    // The event fires before errorDateBegin is updated, so a handler querying the
                    // indexer during it sees the previous flag.
                    RaisePropertyChanged(nameof(DateBegin));

                    if (error == String.Empty)
                    {
                        errorDateBegin = false;
                    }
                    else
                    {
                        errorDateBegin = true;
                    }


                    // При изменении диапазона и начало, и конец диапазона пропорционально смещаются.
                    if ((int)range > 1)
                        DateEnd2 += (dateBegin - oldValue);
                    else
                        DateEnd = dateBegin.EndOfDay();
                }
            }
        }

        public DateTime DateEnd
        {
            get
            {
                DateTime result;

                // With dateEnd at MinValue the second comparison holds only if EndOfDay of now is
                // MinValue, so an unset end takes EndOfDay of now on first read, without a
                // notification.
                try
                {
                    // Если конечная дата - нулевая дата
                    // И текущая дата не входит в интервал
                    // конечная дата = конец текущего дня.
                    if (dateEnd == DateTime.MinValue
                       && !
                       (
                           DateTime.Now.Date >= dateBegin
                           && DateTime.Now.EndOfDay() <= dateEnd
                       ))
                    {
                        dateEnd = DateTime.Now.EndOfDay();
                    }
                    result = dateEnd;
                }
                catch
                {
                    result = DateTime.Now.EndOfDay();
                }

                return result;
            }

            set
            {
                if (dateEnd != value)
                {
                    error = String.Empty;
                    // Checks the raw dateBegin field, so a begin still at MinValue never flags an
                    // error here.
                    if (dateBegin > value)
                    {
                        error = "Начальная дата больше конечной даты";
                    }
                    dateEnd = value;


                    RaisePropertyChanged(nameof(DateEnd));
                    if (error == String.Empty)
                    {
                        errorDateEnd = false;
                    }
                    else
                    {
                        errorDateEnd = true;
                    }
                }
            }
        }

        public DateTime DateEnd2
        {
            get
            {
                return dateEnd2;
            }
            set
            {
                // Stores without raising PropertyChanged, so bound views are not told when Range
                // or DateBegin moves DateEnd2.
                if (dateEnd2 != value)
                {
                    dateEnd2 = value;
                }
            }
        }


        public DateTimeRangeType Range
        {
            get
            {
                return range;
            }

            set
            {
                if (range != value)
                {
                    range = value;
                    // Measured before the new end is computed, so the DateRange (to date) branch can compare
                    // against the length the period had before.
                    var oldRange = dateEnd2.Subtract(dateBegin);

                    // range already holds the new mode, which GetDateEnd reads. Example Hour:
                    // begin 10:00 gives 11:00 minus one second, 10:59:59; Month: begin 31 January
                    // gives 28 February through AddMonths, then one day back, 27 February in a
                    // non-leap year.
                    switch (range)
                    {
                        case DateTimeRangeType.Hour:
                            DateEnd2 = GetDateEnd(dateBegin.AddHours(1));
                            break;
                        case DateTimeRangeType.OneDay:
                            DateEnd2 = GetDateEnd(dateBegin.AddDays(1));
                            break;
                        case DateTimeRangeType.Week:
                            // Week adds 7 days, then GetDateEnd takes off one hour. Example: begin
                            // 01 00:00 gives 07 23:00.
                            DateEnd2 = GetDateEnd(dateBegin.AddDays(7));
                            break;
                        case DateTimeRangeType.Month:
                            DateEnd2 = GetDateEnd(dateBegin.AddMonths(1));
                            break;
                        case DateTimeRangeType.DateRange:
                        default:
                            {
                                // When the length has not shrunk, the current end is kept and
                                // passed through GetDateEnd, which for this mode takes 1 ms off
                                // it.
                                var newRange = dateEnd2.Subtract(dateBegin);
                                // The DateRange (to date) branch never makes the period shorter than it was. It
                                // writes the field directly, bypassing the DateEnd2 setter.
                                if (newRange < oldRange)
                                    dateEnd2 = GetDateEnd(dateBegin.Add(oldRange));
                                else
                                    dateEnd2 = GetDateEnd(dateEnd2);
                            }
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Turns an exclusive boundary into an inclusive end by stepping back one unit for the
        /// current mode: Hour a second, OneDay a minute, Week an hour, Month a day. Any other mode
        /// steps back 1 ms. Example in OneDay mode: begin 10:00 plus 1 day gives 10:00 the next day,
        /// returned as 09:59.
        /// </summary>
        private DateTime GetDateEnd(DateTime dateTime)
        {
            var result = dateTime.AddMilliseconds(-1);

            switch (range)
            {
                case DateTimeRangeType.Hour:
                    result = dateTime.AddSeconds(-1);
                    break;
                case DateTimeRangeType.OneDay:
                    result = dateTime.AddMinutes(-1);
                    break;
                case DateTimeRangeType.Week:
                    result = dateTime.AddHours(-1);
                    break;
                case DateTimeRangeType.Month:
                    result = dateTime.AddDays(-1);
                    break;
            }

            return result;
        }
    }
}
