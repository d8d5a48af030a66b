namespace Priravo.Controls.Model
{
    using System;

    using Data.Gis.Model.BaseObject;
    using Data.Galretia.Model.Old;

    using Torsalin.Enums;

    /// <summary>
    /// The point decorator.
    /// </summary>
    public class PointDecorator
    {
        #region Fields

        /// <summary>
        /// The coordinate format
        /// </summary>
        private CoordinatesFormatEnum coordinateFormat;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PointDecorator"/> class.
        /// </summary>
        /// <param name="pnt">
        /// The pnt.
        /// </param>
        public PointDecorator(gpsPoint pnt, GPSPoint GPSPoint, GPSEventBase gEv, CoordinatesFormatEnum coordinateFormat)
        {
            // pnt is used for Date and the coordinate values, and GPSPoint only for its static
            // formatter.
            this.Point = pnt;
            this.GPSPoint = GPSPoint;
            this.coordinateFormat = coordinateFormat;
            // Without an event, EventName stays null; the name is taken once here and does not
            // follow later changes to the event.
            if (gEv != null)
            {
                this.EventName = string.IsNullOrWhiteSpace(gEv.TextValue)
                                     ? gEv.ToString()
                                     : gEv.TextValue;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the point.
        /// </summary>
        public gpsPoint Point { get; set; }

        public GPSPoint GPSPoint { get; set; }

        /// <summary>
        /// Gets the date.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return this.Point.dDate;
            }
        }

        /// <summary>
        /// Gets or sets the name of the event.
        /// </summary>
        /// <value>
        /// The name of the event.
        /// </value>
        public string EventName { get; set; }

        /// <summary>
        /// Gets the coordinate.
        /// </summary>
        /// <value>
        /// The coordinate.
        /// </value>
        public string Coordinate
        {
            get
            {
                // nLat and nLon are nullable, and a point without either one throws when this is
                // read.
                return GPSPoint.GetFormatString(this.coordinateFormat.ToString(), this.Point.nLat.Value,
                                                this.Point.nLon.Value);
            }
        }

        #endregion
    }
}
