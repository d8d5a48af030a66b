/*
 * Bindable row of a PDO list that holds an identifier, a camera name, image, preview and video
 * links, a discovery time, coordinates in numeric and display form, and a manual-entry flag. Every
 * setter compares the incoming value with the stored one and raises PropertyChanged with the
 * property name only when they differ, so bound WPF controls refresh without redundant events. The
 * numeric coordinates and their display strings are separate fields that the class never derives
 * from one another; whoever fills the item has to keep them in step.
 */
namespace Priravo.Controls.IvaControls.Model
{
    using Data.Galretia.Model.Old;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Элемент списка ПДО.
    /// </summary>
    public class IvaPdoListItem : INotifyPropertyChanged
    {
        private Guid pdoId;

        private string cameraName;

        private string imageUrl;

        private string previewUrl;

        private string videoUrl;

        private DateTime discovered;

        /// <summary>
        /// Null means no coordinate is known; the same holds for longitude.
        /// </summary>
        private decimal? latitude;

        private decimal? longitude;

        private bool isManual;

        /// <summary>
        /// Not computed from latitude; it holds whatever text was last assigned.
        /// </summary>
        private string latitudeView;

        private string longitudeView;

        /// <summary>
        /// Идентификатор ПДО.
        /// </summary>
        public Guid PdoId 
        {
            get
            {
                return pdoId;
            }

            set
            {
                // Guid comparison is by value, so assigning an equal Guid raises nothing.
                if (pdoId != value)
                {
                    pdoId = value;
                    RaisePropertyChanged("PdoId");
                }
            }
        }

        /// <summary>
        /// Наименование.
        /// </summary>
        public string CameraName
        {
            get
            {
                return cameraName;
            }

            set
            {
                // String inequality compares text ordinally, so assigning equal text from another
                // instance raises nothing, while a change of letter case does raise an event.
                if (cameraName != value)
                {
                    cameraName = value;
                    RaisePropertyChanged("CameraName");
                }
            }
        }

        /// <summary>
        /// Ссылка на изображение.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                return imageUrl;
            }

            set
            {
                if (imageUrl != value)
                {
                    imageUrl = value;
                    RaisePropertyChanged("ImageUrl");
                }
            }
        }

        /// <summary>
        /// Ссылка на превью изображения.
        /// </summary>
        public string PreviewUrl
        {
            get
            {
                return previewUrl;
            }

            set
            {
                if (previewUrl != value)
                {
                    previewUrl = value;
                    RaisePropertyChanged("PreviewUrl");
                }
            }
        }

        /// <summary>
        /// Ссылка на видео.
        /// </summary>
        public string VideoUrl
        {
            get
            {
                return videoUrl;
            }

            set
            {
                if (videoUrl != value)
                {
                    videoUrl = value;
                    RaisePropertyChanged("VideoUrl");
                }
            }
        }

        /// <summary>
        /// Дата обнаружения.
        /// </summary>
        public DateTime Discovered
        {
            get
            {
                return discovered;
            }

            set
            {
                // DateTime equality compares ticks only, so a value differing only in Kind is
                // treated as unchanged and raises nothing.
                if (discovered != value)
                {
                    discovered = value;
                    RaisePropertyChanged("Discovered");
                }
            }
        }

        /// <summary>
        /// Широта.
        /// </summary>
        public decimal? Latitude
        {
            get
            {
                return latitude;
            }

            set
            {
                // The lifted comparison treats null and null as equal. Decimal comparison is
                // numeric, so replacing 55.70 with 55.7 raises nothing, even though the scale
                // differs.
                if (latitude != value)
                {
                    latitude = value;
                    RaisePropertyChanged("Latitude");
                }
            }
        }

        /// <summary>
        /// Долгота.
        /// </summary>
        public decimal? Longitude
        {
            get
            {
                return longitude;
            }

            set
            {
                if (longitude != value)
                {
                    longitude = value;
                    RaisePropertyChanged("Longitude");
                }
            }
        }

        /// <summary>
        /// Признак ручного ввода данных.
        /// </summary>
        public bool IsManual 
        {
            get
            {
                return isManual;
            }
            
            set
            {
                if (isManual != value)
                {
                    isManual = value;
                    RaisePropertyChanged("IsManual");
                }
            }
        }

        /// <summary>
        /// Широта для отображения.
        /// </summary>
        public string LatitudeView
        {
            get
            {
                return latitudeView;
            }

            set
            {
                // Assigning Latitude does not update this string; it changes only through this
                // setter.
                if (latitudeView != value)
                {
                    latitudeView = value;
                    RaisePropertyChanged("LatitudeView");
                }
            }
        }

        /// <summary>
        /// Долгота для отображения.
        /// </summary>
        public string LongitudeView
        {
            get
            {
                return longitudeView;
            }

            set
            {
                if (longitudeView != value)
                {
                    longitudeView = value;
                    RaisePropertyChanged("LongitudeView");
                }
            }
        }

        /// <summary>
        /// Событие изменения свойства.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Уведомление об изменении свойства.
        /// </summary>
        /// <param name="propertyName">Имя изменившегося свойства.</param>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                // The sender is this item, and the argument carries the property name passed by
                // the setter.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
