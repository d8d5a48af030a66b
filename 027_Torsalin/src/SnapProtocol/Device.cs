namespace Torsalin.Common.Commands
{
    /// <summary>
    /// Устройство SNAP-сети. Идентификатор устройства: старшие 4 бита - вид устройства, младшие 12 - адрес узла
    /// </summary>
    public class Device
    {
        /// <summary> Идентификатор устройства </summary>
        public ushort Id { get; set; }
        /// <summary> Индекс устройства на узле </summary>
        public ushort Index { get; set; }
        /// <summary> IP адрес, с которого устройство подключено </summary>
        public string Ip { get; set; }
        /// <summary> Порт, с которого устройство подключено </summary>
        public int Port { get; set; }

        /// <summary>
        /// Адрес узла из идентификатора устройства
        /// </summary>
        public static ushort GetNodeFromDeviceId(ushort deviceId)
        {
            return (ushort)(deviceId & 0x0FFF);
        }

        /// <summary>
        /// Имя очереди устройства: DEVICE_{вид}_{узел}_{индекс}, например DEVICE_14_5_0
        /// </summary>
        public static string GetDeviceQueue(ushort deviceId, ushort index)
        {
            return "DEVICE_" + (deviceId >> 12) + "_" + GetNodeFromDeviceId(deviceId) + "_" + index;
        }

        /// <summary>
        /// Копия устройства
        /// </summary>
        public Device Clone()
        {
            return (Device)this.MemberwiseClone();
        }
    }
}
