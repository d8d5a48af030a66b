namespace Priravo.Controls.Model
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;

    using Priravo.Client.Logic;
    using Priravo.Client.Model;

    using Data.Gis.Model.GeoObject.Geometries;

    /// <summary>
    /// The track decorator.
    /// </summary>
    public class TrackDecorator : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The draw track.
        /// </summary>
        private TrackingUnit drawTrack;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackDecorator"/> class.
        /// </summary>
        public TrackDecorator()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackDecorator"/> class.
        /// </summary>
        /// <param name="drawTrack">
        /// The draw track.
        /// </param>
        public TrackDecorator(TrackingUnit drawTrack)
        {
            this.DrawTrack = drawTrack;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Event property changed on changed one of prtoperties of this class. (attribute bindings).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the draw track.
        /// </summary>
        public TrackingUnit DrawTrack
        {
            get
            {
                return this.drawTrack;
            }

            set
            {
                this.drawTrack = value;
                // Setting the track raises change events for these four properties only; Date,
                // AbonentName and Comment are not refreshed for bound views.
                this.NotifyPropertyChanged("Lenght");
                this.NotifyPropertyChanged("LenghtText");
                this.NotifyPropertyChanged("TimeInTrack");
                this.NotifyPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        public DateTime Date
        {
            get
            {
                // dDate is nullable, so a track without a date throws here.
                return this.DrawTrack.BKPOTrack.dDate.Value;
            }
        }

        /// <summary>
        /// Gets the lenght (length).
        /// </summary>
        public double Lenght
        {
            get
            {
                // The cast assumes Track is a Curve; kilometres to three decimals, e.g. 4567.8
                // becomes 4.568.
                return Math.Round(((Curve)this.DrawTrack.Track).Length / 1000, 3, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Gets the lenght text.
        /// </summary>
        public string LenghtText
        {
            get
            {
                // Until the track is fully loaded, a prompt is shown instead of a length computed
                // from partial data.
                if (!this.DrawTrack.IsCompleteLoaded)
                {
                    // В кратком формате этот параметр не передается
                    return "нажмите для уточнения";
                }
                // The invariant culture always gives a dot as the decimal separator, whatever the
                // user's locale.
                return this.Lenght.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the time in track.
        /// </summary>
        public TimeSpan TimeInTrack
        {
            get
            {
                // The points are read under the track's own lock, so First and Last come from one
                // consistent state while other code may be adding to it.
                lock (DrawTrack.Track.LockObject)
                {
                    return
                        (this.DrawTrack.Track.TrackPoints.Values.Count > 0)
                            ? this.DrawTrack.Track.TrackPoints.Values.Last().DateTime
                              - this.DrawTrack.Track.TrackPoints.Values.First().DateTime
                            : default(TimeSpan);
                }
            }
        }

        /// <summary>
        /// Gets the abonent name.
        /// </summary>
        public string AbonentName
        {
            get
            {
                // Uses IsNullOrEmpty, so a whitespace nick is shown as is, unlike QueueDecorator.
                if (!string.IsNullOrEmpty(this.drawTrack.Abonent.Nick))
                {
                    return this.drawTrack.Abonent.Nick;
                }

                return this.drawTrack.Abonent.Name;
            }
        }

        /// <summary>
        /// Get status of track in readable format.
        /// </summary>
        public string Status
        {
            get
            {
                // Each known status maps to its own text; any other value shows "Ошибка".
                if (this.DrawTrack.Status == TrackStatus.Incorrect)
                {
                    return "Некорректый трек. Необходимо удалить.";
                }

                if (this.DrawTrack.Status == TrackStatus.Uncorrect)
                {
                    return "Некорректый трек. Необходимо закрыть вручную.";
                }

                if (this.DrawTrack.Status == TrackStatus.Completed)
                {
                    return "Завершен";
                }

                if (this.DrawTrack.Status == TrackStatus.Running)
                {
                    return "Выполняется";
                }

                if (this.DrawTrack.Status == TrackStatus.Unranned)
                {
                    return "Не завершен";
                }

                return "Ошибка";
            }
        }

        /// <summary>
        /// Gets the comment of track.
        /// </summary>
        public string Comment
        {
            get
            {
                // A missing comment shows as an empty string, never null.
                return this.DrawTrack.BKPOTrack.cComment ?? "";
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Notify the observer about changing the properties of object,
        /// that are needed.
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
