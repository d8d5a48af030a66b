using System.Xml.Serialization;
using Data.Gis.Model.Gps;
using Torsalin.Gps.Grabber;

namespace Torsalin.Gps.Manager
{
    public enum GpsDeviceState
    {
        /// <summary>
        /// Start stops a device in this state before starting it again.
        /// </summary>
        Initializing, // устройство в процессе конфигурации
        Connected, // устройство подключено
        Disconnected, // устройство отключено
        /// <summary>
        /// Start restarts a device in this state; HasGpsData reports a known device in this state
        /// as not working.
        /// </summary>
        Error, // ошибка в работе устройтсва
    }
}
