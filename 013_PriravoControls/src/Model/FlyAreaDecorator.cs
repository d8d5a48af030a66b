namespace Priravo.Controls.Model
{
    using System;
    using System.Linq;

    using Data.Gis.Model.BaseObject;

    /// <summary>
    /// The fly area decorator.
    /// </summary>
    public class FlyAreaDecorator
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FlyAreaDecorator"/> class.
        /// </summary>
        /// <param name="flyArea">
        /// The fly area.
        /// </param>
        public FlyAreaDecorator(GPSFlyArea flyArea)
        {
            this.FlyArea = flyArea;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the fly area.
        /// </summary>
        public GPSFlyArea FlyArea { get; set; }

        /// <summary>
        /// Gets the date.
        /// </summary>
        public DateTime Date
        {
            get
            {
                // Last() throws on a fly area with no track points; the date is that of the final
                // point.
                return this.FlyArea.TrackFlyArea.TrackPoints.Last().Value.DateTime;
            }
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        public double Area
        {
            get
            {
                // Rounded to two decimals with halves going up in magnitude, e.g. 1.235 becomes
                // 1.24.
                return Math.Round(this.FlyArea.Area, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Gets the time in area.
        /// </summary>
        public TimeSpan TimeInArea
        {
            get
            {
                // Elapsed time from the first to the last point; one point gives zero, no points
                // throw.
                return this.FlyArea.TrackFlyArea.TrackPoints.Last().Value.DateTime - this.FlyArea.TrackFlyArea.TrackPoints.First().Value.DateTime;
            }
        }

        /// <summary>
        /// Gets the lenght edge.
        /// </summary>
        public double LenghtEdge
        {
            get
            {
                // Length is divided by 1000 and kept to three decimals, e.g. 12345.6 becomes
                // 12.346.
                return Math.Round(this.FlyArea.TrackFlyArea.Length / 1000, 3, MidpointRounding.AwayFromZero);
            }
        }

        #endregion
    }
}
