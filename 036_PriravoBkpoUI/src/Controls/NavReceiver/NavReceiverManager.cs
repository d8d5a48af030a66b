using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Data.Gis.Model.Gps;

namespace Priravo.Bkpo.UI.Controls.NavReceiver
{
    /// <summary>
    /// Рабочее место, для которого настраиваются приёмники
    /// </summary>
    public enum TorsalinPlatform
    {
        ENGINE_COMPUTER
    }

    public static class TorsalinConsts
    {
        /// <summary>Приёмников не больше, чем мест в настройке (Bluetooth и USB Bluetooth)</summary>
        public const int GpsDeviceMaxCount = 2;
        public const string gpsDeviceSetting = "GpsDevice";
    }

    public static class ConstStrings
    {
        /// <summary>Устройства Chromecast в списке Bluetooth не показываются</summary>
        public const string Chrome = "Chrome";

        public static class Nav
        {
            /// <summary>Назначение временного приёмника, которым мастер проверяет порт</summary>
            public const string TestBkpo = "TestBkpo";
            public const string Bkpo = "Bkpo";
        }
    }

    public static class Localization
    {
        public static class UserInterface
        {
            public const string SaveDeviceCount = "Добавлено наибольшее число приёмников";
            public const string GPSEmptyAntennaSignal = "Нет сигнала от антенны GPS";
            public const string GPSNotFound = "GPS-приёмник не найден";
            public const string NavServerDialogCaption = "Настройка навигации";
            public const string NodeException = "Приёмник не принял время ожидания данных";
        }
    }

    /// <summary>
    /// Строка справочника мастера: код и описание
    /// </summary>
    public class GPSReceiver
    {
        public object Code { get; private set; }
        public string Description { get; private set; }

        public GPSReceiver(object code, string description)
        {
            Code = code;
            Description = description;
        }
    }

    /// <summary>
    /// Настройки приёмника с его именем устройства и ключом источника в мастере
    /// </summary>
    public class NavDeviceConfigure : GpsDeviceConfigure
    {
        public string DeviceName { get; set; }
        public string SourceKey { get; set; }

        public NavDeviceConfigure() { }

        public NavDeviceConfigure(XElement configElem) : base(configElem) { }
    }

    /// <summary>
    /// Чтение строк NMEA из последовательного порта
    /// </summary>
    public class SerialPortReceiver : IDisposable
    {
        private readonly SerialPort port;
        private string buffer = string.Empty;

        public event EventHandler<string> ReceivData;

        public string DeviceName { get; set; }

        public SerialPortReceiver(string portName, int speed)
        {
            port = new SerialPort(portName, speed);
            port.DataReceived += (s, e) => OnData(port.ReadExisting());
        }

        public int ReadTimeout
        {
            set { port.ReadTimeout = value; }
        }

        public bool TryOpen()
        {
            try
            {
                port.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Части строк копятся, пока не придёт перевод строки</summary>
        internal void OnData(string text)
        {
            buffer += text;
            int end;
            while ((end = buffer.IndexOf('\n')) >= 0)
            {
                string line = buffer.Substring(0, end).Trim();
                buffer = buffer.Substring(end + 1);
                if (line.Length > 0 && ReceivData != null)
                    ReceivData(this, line);
            }
        }

        public void Dispose()
        {
            if (port.IsOpen)
                port.Close();
            port.Dispose();
        }
    }

    /// <summary>
    /// Приёмник, зарегистрированный в менеджере: источник, рабочее место и время ожидания данных (GpsKey, мс)
    /// </summary>
    public class NavReceiver
    {
        private readonly ManualResetEventSlim gotData = new ManualResetEventSlim();

        public NavReceiver(NavReceiverManager manager, SerialPortReceiver source, string deviceName, TorsalinPlatform platform, string purpose)
        {
            Manager = manager;
            DeviceSource = source;
            source.DeviceName = deviceName;
            Platform = platform;
            Purpose = purpose;
            GpsKey = 3000;
        }

        public NavReceiverManager Manager { get; private set; }
        public SerialPortReceiver DeviceSource { get; private set; }
        public TorsalinPlatform Platform { get; private set; }
        public string Purpose { get; private set; }
        public int GpsKey { get; private set; }
        public bool HasGpsData { get; private set; }

        public bool SetReceiveTimeout(int timeout)
        {
            if (timeout <= 0)
                return false;
            try
            {
                DeviceSource.ReadTimeout = timeout;
            }
            catch (Exception)
            {
                return false;
            }
            GpsKey = timeout;
            return true;
        }

        /// <summary>Ждёт верную строку NMEA не дольше времени ожидания</summary>
        public bool WaitReceiveGetData()
        {
            return gotData.Wait(GpsKey);
        }

        internal void OnData(string line)
        {
            if (IsNmea(line))
            {
                HasGpsData = true;
                gotData.Set();
            }
        }

        /// <summary>$...*hh, где hh - исключающее ИЛИ символов между $ и *</summary>
        private static bool IsNmea(string line)
        {
            int star = line.LastIndexOf('*');
            if (!line.StartsWith("$") || star < 0 || star + 3 > line.Length)
                return false;
            int sum = 0;
            for (int i = 1; i < star; i++)
                sum ^= line[i];
            return string.Equals(sum.ToString("X2"), line.Substring(star + 1, 2), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Приёмники рабочего места по именам устройств
    /// </summary>
    public class NavReceiverManager
    {
        private readonly List<NavReceiver> receivers = new List<NavReceiver>();

        public List<string> DeviceNames
        {
            get { lock (receivers) return receivers.Select(x => x.DeviceSource.DeviceName).ToList(); }
        }

        public void AddReceiver(NavReceiver receiver)
        {
            lock (receivers) receivers.Add(receiver);
        }

        public NavReceiver GetReceiver(string deviceName, TorsalinPlatform platform)
        {
            lock (receivers) return receivers.FirstOrDefault(x => x.DeviceSource.DeviceName == deviceName && x.Platform == platform);
        }

        public NavReceiver GetSourceInfo(string deviceName, TorsalinPlatform platform)
        {
            return GetReceiver(deviceName, platform);
        }

        public void RemoveReceiver(string deviceName, TorsalinPlatform platform)
        {
            NavReceiver receiver = GetReceiver(deviceName, platform);
            if (receiver == null)
                return;
            lock (receivers) receivers.Remove(receiver);
            receiver.DeviceSource.Dispose();
        }

        /// <summary>Убирает приёмники, оставшиеся от проверки портов</summary>
        public void ResetList()
        {
            foreach (NavReceiver receiver in receivers.ToList().Where(x => x.Purpose == ConstStrings.Nav.TestBkpo))
                RemoveReceiver(receiver.DeviceSource.DeviceName, receiver.Platform);
        }

        public void NavReceiverManager_ReceivData(object sender, string line)
        {
            List<NavReceiver> owners;
            lock (receivers) owners = receivers.Where(x => x.DeviceSource == sender).ToList();
            foreach (NavReceiver receiver in owners)
                receiver.OnData(line);
        }
    }
}
