namespace Priravo.Controls.Model
{
    using System;
    using System.ComponentModel;

    using Data.Gis.Model.BaseObject;
    using Data.Galretia.Model.Old;

    using Torsalin.Enums;

    /// <summary>
    /// The event decorator.
    /// </summary>
    public class EventDecorator : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The coordinate format
        /// </summary>
        private CoordinatesFormatEnum coordinateFormat;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDecorator"/> class.
        /// </summary>
        /// <param name="gEvent">
        /// The g event.
        /// </param>
        /// <param name="gpsEvent">
        /// The gps event.
        /// </param>
        public EventDecorator(GPSEventBase gEvent, gpsEvent gpsEvent, CoordinatesFormatEnum coordinateFormat)
        {
            // The names cross over: the GPSEventBase goes into GpsEvent and the gpsEvent into
            // GEvent.
            this.GpsEvent = gEvent;
            this.GEvent = gpsEvent;
            this.coordinateFormat = coordinateFormat;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Property changed event of bind object information.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the g psevent.
        /// </summary>
        public GPSEventBase GpsEvent { get; set; }

        /// <summary>
        /// Gets the date.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return this.GpsEvent.Date;
            }
        }

        /// <summary>
        /// Gets or sets the event name.
        /// </summary>
        public string EventName
        {
            get
            {
                // A blank or whitespace-only TextValue falls back to the event's own ToString().
                if (!string.IsNullOrWhiteSpace(this.GpsEvent.TextValue))
                {
                    return this.GpsEvent.TextValue;
                }

                return this.GpsEvent.ToString();
            }

            set
            {
                // Setting the name writes into the wrapped event; setting null or whitespace makes
                // the getter show the ToString() fallback again.
                this.GpsEvent.TextValue = value;
                this.NotifyPropertyChanged("EventName");
            }
        }

        /// <summary>
        /// Gets the coordinate.
        /// </summary>
        public string Coordinate
        {
            get
            {
                // The enum member name is passed as the format string, so the member names must
                // match what GPSLocation.ToString accepts.
                return this.GpsEvent.GPSLocation.ToString(this.coordinateFormat.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the g event.
        /// </summary>
        public gpsEvent GEvent { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// The notify property changed.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        public void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
