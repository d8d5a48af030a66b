using System;

namespace Torsalin.Common.SnapProtocol
{
    /// <summary>
    /// Данные пакета 72H: первые 4 байта данных - время создания пакета устройством (секунды Unix, UTC)
    /// </summary>
    public class DataPacket
    {
        /// <summary>
        /// Разбирает данные из целого SNAP-пакета
        /// </summary>
        public DataPacket(byte[] packetBuffer)
        {
            SnapPacket packet = packetBuffer == null ? null : SnapPacket.Parse(packetBuffer, 0);
            if (packet == null || packet.Data.Length < 4)
                return;

            uint seconds = BitConverter.ToUInt32(packet.Data, 0);
            if (seconds != 0)
                this.CreatedDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        /// <summary>
        /// Время создания пакета устройством (null - в пакете его нет)
        /// </summary>
        public DateTime? CreatedDateTime { get; private set; }

        /// <summary>
        /// В пакете нет времени создания
        /// </summary>
        public bool IsEmpty { get { return this.CreatedDateTime == null; } }
    }
}
