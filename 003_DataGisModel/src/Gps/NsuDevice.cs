/*
 * Holds the settings of one Nsu device: a local port, the Nsu port and address, a Guid and a list
 * of BplaDevice settings, raising PropertyChanged on each property set. Instances come from the
 * default constructor, from an nsudevice XML element, or from GetDefaultNsuDevice. GetXml writes
 * an nsudevice element with every BplaDevice nested as a bpladevice child. Equality depends only
 * on the Guid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Torsalin.Common.Extensions;
using Torsalin.ReferenceCollector;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// НСУ устройство
    /// </summary>
    [DataContract]
    public class NsuDevice : INotifyPropertyChanged
    {
        #region Поля класса

        private Guid id;
        private int localPort;
        private int nsuPort;
        private IPAddress nsuAddress;
        private IList<BplaDevice> bplaDevices;

        #endregion

        #region Свойства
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
            // Only code inside this class can assign Id: the constructors and GetDefaultNsuDevice.
            private set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }
        /// <summary>
        /// порт компьютера выделенный под uhp
        /// </summary>
        [DataMember]
        public int LocalPort
        {
            get
            {
                return localPort;
            }
            set
            {
                localPort = value;
                OnPropertyChanged("LocalPort");
            }
        }

        /// <summary>
        /// порт нсу
        /// </summary>
        [DataMember]
        public int NsuPort
        {
            get
            {
                return nsuPort;
            }
            set
            {
                nsuPort = value;
                OnPropertyChanged("NsuPort");
            }
        }

        /// <summary>
        /// адрес нсу
        /// </summary>
        [DataMember]
        public IPAddress NsuAddress
        {
            get
            {
                return nsuAddress;
            }
            set
            {
                nsuAddress = value;
                OnPropertyChanged("NsuAddress");
            }
        }

        /// <summary>
        /// БПЛА устройства
        /// </summary>
        [DataMember]
        public IList<BplaDevice> BplaDevices
        {
            get
            {
                return bplaDevices;
            }
            set
            {
                bplaDevices = value;
                OnPropertyChanged("BplaDevices");
            }
        }

        #endregion
        #region Конструкторы
        /// <summary>
        /// конструктор
        /// </summary>
        public NsuDevice()
        {
            Id = Guid.NewGuid();
            // Starting with an empty list lets the XML constructor add to it without a null check.
            BplaDevices = new List<BplaDevice>();
        }


        /// <summary>
        /// конструктор
        /// </summary>
        public NsuDevice(XElement configElem)
            : this()
        {
            LocalPort = configElem.Attribute("LocalPort").SafeValue<int>();
            NsuPort = configElem.Attribute("NsuPort").SafeValue<int>();
            // IPAddress.Parse throws when the address text cannot be parsed, so such an element
            // fails to construct.
            NsuAddress = IPAddress.Parse(configElem.Attribute("NsuAddress").SafeValue());

            // The Guid from this() stays unless an Id attribute is present; a non-empty value that
            // Guid.Parse rejects throws.
            string tId = configElem.Attribute("Id").SafeValue();
            if (!String.IsNullOrEmpty(tId))
                Id = Guid.Parse(tId);

            // Every bpladevice child is added, in document order, to the list from this(); with
            // none, the list stays empty.
            var tbpladevice = configElem.Elements("bpladevice");
            foreach (var bpladevice in tbpladevice)
            {
                BplaDevices.Add(new BplaDevice(bpladevice));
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
                // A null NsuAddress makes this throw; the catch logs it and the method returns
                // null.
                var result = new XElement("nsudevice",
                                          new XAttribute("LocalPort", LocalPort.ToString()),
                                          new XAttribute("NsuPort", NsuPort.ToString()),
                                          new XAttribute("NsuAddress", NsuAddress.ToString()));

                if (includeId)
                    result.Add(new XAttribute("Id", Id.ToString()));

                // Each BplaDevice is nested with the same includeId choice; a child whose GetXml
                // returns null is skipped, since XElement.Add ignores null.
                foreach (var item in BplaDevices)
                {
                    result.Add(item.GetXml(includeId));
                }

                return result;
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }

            return null;
        }
        
        /// <summary>
        /// Переопределение базового метода
        /// </summary>
        public override bool Equals(object obj)
        {
            var nsudev = obj as NsuDevice;
            if (nsudev == null)
                return false;
            // Two instances with the same Guid are equal even when their ports, address or
            // BplaDevices differ.
            if (Id == nsudev.Id)
                return true;

            return false;
        }

        /// <summary>
        /// Переопределение базового метода
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        public static NsuDevice GetDefaultNsuDevice()
        {
            // The initializer runs after the default constructor, so its Id and single-item list
            // replace the Guid and empty list that constructor made. The one BplaDevice has an
            // empty BplaId and BplaType Unknown.
            var result = new NsuDevice()
            {
                Id = Guid.NewGuid(),
                LocalPort = 4020,
                NsuPort = 3000,
                NsuAddress = IPAddress.Parse("127.0.0.1"),
                BplaDevices = new List<BplaDevice>() {new BplaDevice()
                    {
                        BplaId = "",
                        BplaType = BplaType.Unknown,
                        BplaVip = "10000",
                        Id = Guid.NewGuid()
                    }
                }

            };
            return result;

        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a subscriber removed on another thread, between the
            // check and the call, from causing a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
