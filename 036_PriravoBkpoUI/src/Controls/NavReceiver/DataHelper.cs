using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Data.Gis.Model.Gps;
using Priravo.Bkpo.UI.Controls.NavReceiver;
using Torsalin.ReferenceCollector;

namespace Data.Common.Client
{
    /// <summary>
    /// Данные мастера навигационных приёмников: источники GPS-менеджера, места приёмников в настройке
    /// и их приёмники
    /// </summary>
    public class DataHelper
    {
        private static readonly DataHelper instance = new DataHelper();
        private readonly Dictionary<string, NavDeviceConfigure> sources = new Dictionary<string, NavDeviceConfigure>();

        public static DataHelper Instance { get { return instance; } }

        public NavReceiverManager NavReceiverManager { get; private set; }

        public TorsalinPlatform ClientMode { get; set; }

        /// <summary>Записанные параметры: "раздел/имя/рабочее место" - значение</summary>
        public Dictionary<string, object> Settings { get; private set; }

        private DataHelper()
        {
            NavReceiverManager = new NavReceiverManager();
            ClientMode = TorsalinPlatform.ENGINE_COMPUTER;
            Settings = new Dictionary<string, object>();
        }

        public Task SaveToDb(NavReceiverSetting setting)
        {
            Torsalin.UI.Adjustment.TorsalinCommandHandler.Setting = setting;
            return Task.FromResult(0);
        }

        /// <summary>
        /// Источники GPS-менеджера (ключ - их строка) и приёмники для занятых мест настройки
        /// </summary>
        public void LoadNav()
        {
            sources.Clear();
            var manager = RC.GetUnsafe<IGpsSourceManager>();
            if (manager != null)
            {
                foreach (XElement device in XElement.Parse(manager.GetDevices()).Elements("device"))
                {
                    var source = new NavDeviceConfigure(device);
                    source.SourceKey = source.ToSettingsString();
                    sources[source.SourceKey] = source;
                }
            }

            if (NavReceiverSetting.BluetoothReconnectionInterval != 0)
                Register(NavReceiverSetting.BluetoothAdress, NavReceiverSetting.BluetoothPin, NavReceiverSetting.BluetoothCOMPort, NavReceiverSetting.BluetoothBaudRate);
            if (NavReceiverSetting.USBBluetoothReconnectionInterval != 0)
                Register(NavReceiverSetting.USBBluetoothAdress, NavReceiverSetting.USBBluetoothPin, NavReceiverSetting.USBBluetoothCOMPort, NavReceiverSetting.USBBluetoothBaudRate);
        }

        /// <summary>
        /// Источник по ключу; ключ рабочего места даёт его текущий (первый) источник
        /// </summary>
        public NavDeviceConfigure GetAccnrKv(string key)
        {
            NavDeviceConfigure source;
            if (sources.TryGetValue(key, out source))
                return source;
            if (key == ClientMode.ToString() && sources.Count > 0)
                return sources.Values.First();
            return new NavDeviceConfigure { Type = GpsSourceType.Undefined, SourceKey = key };
        }

        public List<string> GetAccnrDtcmb(string platform)
        {
            return sources.Keys.ToList();
        }

        /// <summary>Время ожидания данных приёмника, мс</summary>
        public IEnumerable<GPSReceiver> GetGpsFromCache()
        {
            return new[] { new GPSReceiver(0, "Не задано"), new GPSReceiver(1000, "1 с"), new GPSReceiver(3000, "3 с"), new GPSReceiver(5000, "5 с") };
        }

        public IEnumerable<GPSReceiver> GetGpsSourcesFromCache()
        {
            return new[] { new GPSReceiver(GpsSourceType.ComPort, "COM-порт"), new GPSReceiver(GpsSourceType.Bluetooth, "Bluetooth") };
        }

        /// <summary>Освобождает места приёмников в настройке</summary>
        public void ClearSetting()
        {
            Torsalin.UI.Adjustment.TorsalinCommandHandler.Setting = new NavReceiverSetting();
            NavReceiverSetting.HasNavReceiver = false;
            NavReceiverSetting.BluetoothReconnectionInterval = 0;
            NavReceiverSetting.USBBluetoothReconnectionInterval = 0;
        }

        /// <summary>
        /// Занимает первое свободное место настройки, передаёт приёмник GPS-менеджеру и регистрирует его
        /// </summary>
        public void AddReceiver(GpsDeviceConfigure device)
        {
            if (device.Type == GpsSourceType.ComPort)
                NavReceiverSetting.HasNavReceiver = true;
            if (NavReceiverSetting.BluetoothReconnectionInterval == 0)
            {
                NavReceiverSetting.BluetoothAdress = device.BluetoothAddress;
                NavReceiverSetting.BluetoothPin = device.BluetoothPin;
                NavReceiverSetting.BluetoothCOMPort = device.Port;
                NavReceiverSetting.BluetoothBaudRate = device.Speed;
                NavReceiverSetting.BluetoothReconnectionInterval = device.ReconnectionTime;
            }
            else
            {
                NavReceiverSetting.USBBluetoothAdress = device.BluetoothAddress;
                NavReceiverSetting.USBBluetoothPin = device.BluetoothPin;
                NavReceiverSetting.USBBluetoothCOMPort = device.Port;
                NavReceiverSetting.USBBluetoothBaudRate = device.Speed;
                NavReceiverSetting.USBBluetoothReconnectionInterval = device.ReconnectionTime;
            }

            var manager = RC.GetUnsafe<IGpsSourceManager>();
            if (manager != null)
                manager.AddGpsDevice(device.GetXml().ToString());

            if (device.Type == GpsSourceType.ComPort)
                Register(device.Port, null, device.Port, device.Speed);
            else
                Register(device.BluetoothAddress, device.BluetoothPin, device.Port, device.Speed);
        }

        public void WriteSetting(string name, string section, object value, TorsalinPlatform platform)
        {
            Settings[string.Format("{0}/{1}/{2}", section, name, platform)] = value;
        }

        /// <summary>Имя приёмника как в списке мастера: порт или "адрес-пин"</summary>
        private void Register(string address, string pin, string port, int speed)
        {
            string name = pin == null ? address : string.Format("{0}-{1}", address, pin);
            if (string.IsNullOrEmpty(port) || NavReceiverManager.GetReceiver(name, ClientMode) != null)
                return;
            var source = new SerialPortReceiver(port, speed == 0 ? 9600 : speed);
            source.ReceivData += NavReceiverManager.NavReceiverManager_ReceivData;
            NavReceiverManager.AddReceiver(new NavReceiver(NavReceiverManager, source, name, ClientMode, ConstStrings.Nav.Bkpo));
            source.TryOpen();
        }
    }
}

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Настройка навигационных приёмников БКПО: два места (Bluetooth и USB Bluetooth); место с
    /// интервалом переподключения 0 свободно
    /// </summary>
    public class NavReceiverSetting
    {
        public const string Empty_ReceiveTimeout = "Не задано время ожидания данных приёмника";

        public bool ResetSetting { get; set; }

        public static bool HasNavReceiver { get; set; }

        public static string BluetoothAdress { get; set; }
        public static string BluetoothPin { get; set; }
        public static string BluetoothCOMPort { get; set; }
        public static int BluetoothBaudRate { get; set; }
        public static int BluetoothReconnectionInterval { get; set; }

        public static string USBBluetoothAdress { get; set; }
        public static string USBBluetoothPin { get; set; }
        public static string USBBluetoothCOMPort { get; set; }
        public static int USBBluetoothBaudRate { get; set; }
        public static int USBBluetoothReconnectionInterval { get; set; }
    }
}

namespace Torsalin.UI.Adjustment
{
    /// <summary>
    /// Настройка, которую открывает панель настроек
    /// </summary>
    public static class TorsalinCommandHandler
    {
        public static object Setting { get; set; }
    }
}

namespace Torsalin.Common.Report.Misc
{
    public class KeyValuePair
    {
        public string Key { get; private set; }
        public string Value { get; private set; }

        public KeyValuePair(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }

    public class KeyValuePairList : List<KeyValuePair>
    {
        public KeyValuePairList(IEnumerable<KeyValuePair> items) : base(items) { }
    }
}
