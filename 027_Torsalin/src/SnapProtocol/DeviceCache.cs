using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Torsalin.Common.Commands
{
    /// <summary>
    /// Кэш известных устройств SNAP-сети
    /// </summary>
    public class DeviceCache
    {
        private static readonly DeviceCache instance = new DeviceCache();
        private readonly object sync = new object();
        private readonly List<Device> devices = new List<Device>();

        public static DeviceCache GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Добавляет устройство или заменяет устройство с тем же идентификатором и индексом
        /// </summary>
        public void AddOrUpdate(Device device)
        {
            lock (this.sync)
            {
                this.devices.RemoveAll(d => d.Id == device.Id && d.Index == device.Index);
                this.devices.Add(device);
            }
        }

        /// <summary>
        /// Устройство, подключенное с данного адреса и порта; null, если такого нет
        /// </summary>
        public Device FindDevice(IPAddress address, int port)
        {
            lock (this.sync)
                return this.devices.FirstOrDefault(d => d.Port == port && IPAddress.TryParse(d.Ip, out var ip) && ip.Equals(address));
        }

        /// <summary>
        /// Устройство по идентификатору и индексу; null, если такого нет
        /// </summary>
        public Device FindDeviceByDeviceId(ushort deviceId, ushort index)
        {
            lock (this.sync)
                return this.devices.FirstOrDefault(d => d.Id == deviceId && d.Index == index);
        }
    }
}
