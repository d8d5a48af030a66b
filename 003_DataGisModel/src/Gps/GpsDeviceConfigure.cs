/*
 * Describes how to reach one GPS source, where Type picks which other fields matter: Port and
 * Speed for ComPort, BluetoothAddress for Bluetooth, IpAddress and Port for VirtualWcf, and a
 * nested BplaDevice for Bpla. Settings are loaded from a device XML element and written back by
 * GetXml, which emits only the attributes of the current Type; Equals and ToSettingsString make
 * the same per-type choice. Port names may end in NUL characters: the setter strips them and
 * remembers their count so PortToOpen can restore them. CheckIp and CheckPort return an error
 * message, or null when the value passes.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Torsalin.Common.Extensions;
using Torsalin.ReferenceCollector;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Данные о настройках периферийного устройства GPS
    /// </summary>
    [DataContract]
    public class GpsDeviceConfigure
    {
        /// <summary>
        /// Holds the port name without trailing NUL characters; only the Port setter writes it.
        /// </summary>
        private string port;

        /// <summary>
        /// Возращает или задает тип подключенного оборудования (см. GpsSourceType)
        /// </summary>
        [DataMember]
        public GpsSourceType Type { get; set; }

        /// <summary>
        /// Возвращает или задает имя порта
        /// </summary>
        [DataMember]
        public string Port
        {
            get { return port; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // A null or empty value is ignored and leaves the old name in place. Otherwise
                    // trailing '\0' characters are cut and their count stored, e.g. "COM3\0\0"
                    // gives port "COM3" and CountNInPortName 2. A value without them leaves the
                    // previous count unchanged.
                    port = value.TrimEnd('\0');
                    if (value.Length - port.Length != 0)
                        CountNInPortName = value.Length - port.Length;
                }
            }
        }

        /// <summary>
        /// Имя порта в виде, подходящем для открытия порта
        /// </summary>
        public string PortToOpen
        {
            get
            {
                // Re-appends CountNInPortName NUL characters, so port "COM3" with a count of 2
                // opens as "COM3\0\0"; a blank name yields null.
                if (!string.IsNullOrWhiteSpace(port))
                    return port.PadRight(port.Length + CountNInPortName, '\0');
                return null;
            }
        }

        /// <summary>
        /// Возвращает или задает код конца строки имени (определен числом нулевых символов после названия)
        /// </summary>
        [DataMember]
        public int CountNInPortName { get; set; }

        /// <summary>
        /// Возвращает или задает скорость работы порта
        /// </summary>
        [DataMember]
        public int Speed { get; set; }

        /// <summary>
        /// Возвращает или задает bluetooth адрес устройства
        /// </summary>
        [DataMember]
        public string BluetoothAddress { get; set; }

        /// <summary>
        /// Возвращает или задает пин к bluetooth устройству
        /// </summary>
        [DataMember]
        public string BluetoothPin { get; set; }

        /// <summary>
        /// Возвращает или задает ip адрес устройства
        /// </summary>
        [DataMember]
        public string IpAddress { get; set; }

        /// <summary>
        /// Возвращает или задает время переподключения
        /// </summary>
        [DataMember]
        public int ReconnectionTime { get; set; }

        /// <summary>
        /// Возвращает или задает настройки устройства
        /// </summary>
        [DataMember]
        public BplaDevice BplaDevice { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public GpsDeviceConfigure()
        {
            // Used by the parameterless constructor; the XML constructor then overwrites it from
            // the ReconnectionTime attribute.
            ReconnectionTime = 3000;
        }


        /// <summary>
        /// Конструктор
        /// </summary>
        public GpsDeviceConfigure(XElement configElem)
            : this()
        {
            Type = configElem.Attribute("Type").SafeValue<GpsSourceType>();
            Port = configElem.Attribute("Port").SafeValue();
            // Runs after Port is set, so the stored CountNullInPortName attribute replaces any
            // count the Port setter derived from NUL characters in the Port attribute.
            CountNInPortName = configElem.Attribute("CountNullInPortName").SafeValue<int>();
            Speed = configElem.Attribute("Speed").SafeValue<int>();
            BluetoothAddress = configElem.Attribute("BluetoothAddress").SafeValue();
            BluetoothPin = configElem.Attribute("BluetoothPin").SafeValue();
            ReconnectionTime = configElem.Attribute("ReconnectionTime").SafeValue<int>();
            IpAddress = configElem.Attribute("IpAddress").SafeValue();
            // Only the first bpladevice child is read; without one, BplaDevice stays null, which
            // GetXml accepts for the Bpla type.
            var bpladev = configElem.Element("bpladevice");
            if (bpladev != null)
                BplaDevice = new BplaDevice(bpladev);
        }

        /// <summary>
        /// Returns an error text for a bad address and null when it is accepted; "localhost" skips
        /// the check.
        /// </summary>
        public string CheckIp()
        {
            if (IpAddress != "localhost")
            {
                var regex = new System.Text.RegularExpressions.Regex(@"([01]?\d\d?|2[0-4]\d|25[0-5])\." +
                "([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\." +
                "([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\." +
                "([01]?\\d\\d?|2[0-4]\\d|25[0-5])");

                // Match succeeds if four dot-separated numbers from 0 to 255 appear anywhere in
                // the text, not only when they make up the whole string.
                if (!regex.Match(IpAddress).Success)
                    return "Некорректный IP-адрес";
            }
            return null;
        }

        /// <summary>
        /// Accepts only a Port that int.TryParse reads, such as "8080"; a null Port or a name such
        /// as "COM3" returns the error text.
        /// </summary>
        public string CheckPort()
        {
            int a;
            if (int.TryParse(Port, out a))
                return null;
            return "Некорректный порт";
        }

        /// <summary>
        /// Переопределение базового метода
        /// </summary>
        public override bool Equals(object obj)
        {
            // Anything that is not a GpsDeviceConfigure, including null, is unequal.
            var gpsdev = obj as GpsDeviceConfigure;
            if (gpsdev == null)
                return false;
            // Which fields count depends on Type. ComPort compares Port case-insensitively plus
            // Speed, and a null Port matches only a null Port. Bluetooth compares only the address. VirtualWcf
            // compares IP and port exactly. Bpla and any other type are equal whenever Type
            // matches.
            if (Type == gpsdev.Type)
            {
                switch (Type)
                {
                    case GpsSourceType.ComPort:
                        // With this comparison, "com3" and "COM3" at the same Speed count as
                        // equal.
                        if (string.Equals(Port, gpsdev.Port, StringComparison.CurrentCultureIgnoreCase) &&
                            Speed == gpsdev.Speed)
                            return true;
                        return false;
                    case GpsSourceType.Bluetooth:
                        if (BluetoothAddress == gpsdev.BluetoothAddress)
                            return true;
                        return false;

                    case GpsSourceType.VirtualWcf:
                        if (IpAddress == gpsdev.IpAddress && Port == gpsdev.Port)
                            return true;
                        return false;

                    default:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Переопределение базового метода
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Вернуть строковое представление настроек
        /// </summary>
        public string ToSettingsString()
        {
            switch (Type)
            {
                case GpsSourceType.ComPort:
                    // Uses PortToOpen, so any restored NUL characters appear in the text, e.g.
                    // "GpsDevice 'ComPort COM3 9600'" when none are recorded.
                    return String.Format("GpsDevice '{0} {1} {2}'", Type, PortToOpen, Speed);
                case GpsSourceType.Bluetooth:
                    return String.Format("GpsDevice '{0} {1}'", Type, BluetoothAddress);
                case GpsSourceType.VirtualWcf:
                    // Joins address and raw port as host:port, giving text such as "GpsDevice
                    // 'VirtualWcf localhost:8080'".
                    return String.Format("GpsDevice '{0} {1}'", Type, string.Format("{0}:{1}", IpAddress, port));
                default:
                    return String.Format("GpsDevice '{0}'", Type);
            }
        }

        /// <summary>
        /// Вернуть элемент xml с конфигурацией оборудования
        /// </summary>
        public XElement GetXml()
        {
            // Any exception while building is logged and null is returned, such as a null Port for
            // ComPort or a null BluetoothAddress for Bluetooth, both of which XAttribute rejects.
            try
            {
                XElement result = null;
                switch (Type)
                {
                    case GpsSourceType.ComPort:
                        // Writes the NUL-free Port plus the count under CountNullInPortName, the
                        // names the XML constructor reads, so the constructor can restore the NUL
                        // suffix.
                        result = new XElement("device",
                                              new XAttribute("Type", Type.ToString()),
                                              new XAttribute("Port", Port),
                                              new XAttribute("Speed", Speed.ToString()),
                                              new XAttribute("ReconnectionTime", ReconnectionTime.ToString()),
                                              new XAttribute("CountNullInPortName", CountNInPortName.ToString())
                            );
                        break;

                    case GpsSourceType.Bluetooth:
                        // A null BluetoothPin is written as an empty string, so only a missing
                        // address makes this case fail.
                        result = new XElement("device",
                                              new XAttribute("Type", Type.ToString()),
                                              new XAttribute("BluetoothAddress", BluetoothAddress),
                                              new XAttribute("BluetoothPin", BluetoothPin ?? string.Empty),
                                              new XAttribute("ReconnectionTime", ReconnectionTime.ToString())
                            );
                        break;
                    case GpsSourceType.Bpla:
                        // The nested element comes from BplaDevice.GetXml without its Id. When
                        // BplaDevice is null, or its GetXml returns null, XElement ignores the
                        // null content and the element carries only Type and ReconnectionTime.
                        result = new XElement("device",
                                              new XAttribute("Type", Type.ToString()),
                                              new XAttribute("ReconnectionTime", ReconnectionTime.ToString()),
                                              (BplaDevice != null ? BplaDevice.GetXml() : null));
                        break;
                    case GpsSourceType.VirtualWcf:
                        // Null IpAddress and port become empty strings, so this case still writes
                        // unset values.
                        result = new XElement("device",
                                              new XAttribute("Type", Type.ToString()),
                                              new XAttribute("IpAddress", IpAddress ?? string.Empty),
                                              new XAttribute("Port", port ?? string.Empty),
                                              new XAttribute("ReconnectionTime", ReconnectionTime.ToString())
                            );
                        break;
                    default:
                        result = new XElement("device",
                                              new XAttribute("Type", Type.ToString()),
                                              new XAttribute("ReconnectionTime", ReconnectionTime.ToString()));
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }

            return null;
        }
    }
}
