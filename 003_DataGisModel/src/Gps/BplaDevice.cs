/*
 * Holds the settings of one Bpla device: a VIP string, an Id string, a minimum interval, a
 * BplaType and a Guid, with each property raising PropertyChanged when set. An instance is made
 * either empty with a fresh Guid or from a bpladevice XML element. GetXml writes an element using
 * the same attribute names that constructor reads. GpsDeviceConfigure and NsuDevice build
 * instances from their bpladevice child elements and nest this GetXml output inside their own.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Torsalin.Common.Extensions;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// БПЛА устройство
    /// </summary>
    [DataContract]
    public class BplaDevice : INotifyPropertyChanged
    {
        #region Поля класса

        private string bplaVip;
        private string bplaId;
        private TimeSpan minTimeSpan;
        private BplaType bplaType;

        /// <summary>
        /// Starts as Guid.Empty, but both constructors replace it: the default one with a new Guid,
        /// and the XML one also with a parsed Id when one is present.
        /// </summary>
        private Guid id = new Guid();

        #endregion

        #region Свойства
        /// <summary>
        /// VIP указанного БПЛА
        /// </summary>
        [DataMember]
        public string BplaVip
        {
            get
            {
                return bplaVip;
            }
            set
            {
                bplaVip = value;
                OnPropertyChanged("BplaVip");
            }
        }

        /// <summary>
        /// Id Бпла
        /// </summary>
        [DataMember]
        public string BplaId
        {
            get
            {
                return bplaId;
            }
            set
            {
                bplaId = value;
                OnPropertyChanged("BplaId");
            }
        }

        /// <summary>
        /// Минимальный интервал
        /// </summary>
        [DataMember]
        public TimeSpan MinTimeSpan
        {
            get
            {
                return minTimeSpan;
            }
            set
            {
                minTimeSpan = value;
                OnPropertyChanged("MinTimeSpan");
            }
        }

        /// <summary>
        /// Тип бпла
        /// </summary>
        [DataMember]
        public BplaType BplaType
        {
            get
            {
                return bplaType;
            }
            set
            {
                bplaType = value;
                OnPropertyChanged("BplaType");
            }
        }


        /// <summary>
        /// Id
        /// </summary>
        [DataMember]
        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        #endregion
        #region Конструкторы
        /// <summary>
        /// конструктор
        /// </summary>
        public BplaDevice()
        {
            Id = Guid.NewGuid();

        }


        /// <summary>
        /// конструктор
        /// </summary>
        public BplaDevice(XElement configElem)
            : this()
        {
            BplaVip = configElem.Attribute("BplaVip").SafeValue();
            BplaId = configElem.Attribute("BplaId").SafeValue();
            // The attribute holds whole milliseconds, so a value of 250 gives a 250 ms interval;
            // GetXml writes TotalMilliseconds back under the same name.
            MinTimeSpan = TimeSpan.FromMilliseconds(configElem.Attribute("MinTimeSpan").SafeValue<int>());

            // The Guid from this() is kept unless an Id attribute is present; a non-empty value
            // that Guid.Parse rejects makes the constructor throw.
            string tId = configElem.Attribute("Id").SafeValue();
            if (!String.IsNullOrEmpty(tId))
                Id = Guid.Parse(tId);
            try
            {
                // Resetting to Unknown first means that if reading the attribute throws, the
                // property still ends as Unknown. Any exception here, including the one raised for
                // an Unknown value, is caught and only logged as info. So construction always gets
                // past this block, with BplaType either a known type or Unknown.
                BplaType = BplaType.Unknown;
                BplaType = configElem.Attribute("BplaType").SafeValue<BplaType>();
                if (BplaType == BplaType.Unknown)
                    throw new TorsalinException("Неизвестынй тип БПЛА");
            }
            catch
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Info("В конфигурации оборудования не указан тип БПЛА.", true);
               
            }

        }

        #endregion

        #region Методы

        /// <summary>
        /// Вернуть элемент xml с конфигурацией оборудования
        /// </summary>
        public XElement GetXml(bool includeId = false)
        {
            try
            {
                // XAttribute rejects a null value, so a null BplaVip or BplaId ends in the catch,
                // which logs the error and returns null instead of an element. The Id attribute is
                // added only when includeId is true.
                var result = new XElement("bpladevice",
                                          new XAttribute("BplaVip", BplaVip),
                                          new XAttribute("BplaId", BplaId),
                                          new XAttribute("MinTimeSpan", MinTimeSpan.TotalMilliseconds),
                                          new XAttribute("BplaType", BplaType.ToString()));

                if (includeId)
                    result.Add(new XAttribute("Id", Id.ToString()));

                return result;
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }

            return null;
        }
        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check keeps a subscriber removed on
            // another thread, between the check and the call, from causing a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
