/*
 * Holds a serializable date range made of a begin date, an end date, a second end date and a range
 * kind. It is exposed to UI binding through change-notification and data-error interfaces.
 * Serialization works on the private fields rather than the properties, so the marked fields
 * define the stored form. The two error flags are left out of it.
 */
namespace Torsalin.Common.Data
{
    using Torsalin.MetaData.Configuration.UI.Visualizers;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Only fields marked DataMember are serialized, and the data contract serializer fills them in
    /// directly without running the property setters.
    /// </summary>
    [DataContract]
    public class DateTimeRange : INotifyPropertyChanged, IDataErrorInfo, IDateTimeRange
    {
        [DataMember]
        private DateTime dateBegin;

        [DataMember]
        private DateTime dateEnd;

        [DataMember]
        private DateTimeRangeEnum range;

        [DataMember]
        private DateTime dateEnd2;

        /// <summary>
        /// Error text is a data member, so it is carried along with the range when the object is
        /// serialized.
        /// </summary>
        [DataMember]
        private string error;

        /// <summary>
        /// This flag is not a data member, so it is not stored and comes back as false after
        /// deserialization.
        /// </summary>
        private bool errorDateBegin;

        /// <summary>
        /// This flag is not serialized either and defaults to false after deserialization.
        /// </summary>
        private bool errorDateEnd;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTimeRange()
        {
        }

        private void RaisePropertyChanged(string propertyName)
        {
        }

        public string Error
        {
            get
            {
                return null;
            }
        }

        public string this[string columnName]
        {
            get
            {
                return null;
            }
        }

        public DateTime DateBegin
        {
            get
            {
                return this.dateBegin;
            }

            set
            {
                this.dateBegin = value;
            }
        }

        public DateTime DateEnd
        {
            get
            {
                return this.dateEnd;
            }

            set
            {
                this.dateEnd = value;
            }
        }

        /// <summary>
        /// Anyone can read this value, but only this class can set it; the serializer still
        /// restores it through the dateEnd2 field.
        /// </summary>
        public DateTime DateEnd2
        {
            get
            {
                return this.dateEnd2;
            }

            private set
            {
                this.dateEnd2 = value;
            }
        }

        /// <summary>
        /// The range kind is stored next to the explicit dates, and both are serialized.
        /// </summary>
        public DateTimeRangeEnum Range
        {
            get
            {
                return this.range;
            }

            set
            {
                this.range = value;
            }
        }

        private void CheckRange()
        {
        }

        private DateTime GetDateEnd(DateTime dateTime)
        {
            return default(DateTime);
        }

        public static DateTimeRange Today
        {
            get
            {
                return null;
            }
        }

        public static DateTimeRange LastWeek
        {
            get
            {
                return null;
            }
        }

        public static DateTimeRange LastMonth
        {
            get
            {
                return null;
            }
        }

        public static DateTimeRange LastQuarter
        {
            get
            {
                return null;
            }
        }

        public static DateTimeRange LastYear
        {
            get
            {
                return null;
            }
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return null;
        }
    }
}
