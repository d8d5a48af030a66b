using System;
using Torsalin.Common.Commands;

namespace Torsalin.Common.SnapProtocol
{
    /// <summary>
    /// Ответ сервера устройству о том, что его пакет принят во всей сети.
    /// Данные: общее число пакетов (2 байта), номер текущего (2 байта), флаг срочности (2 байта)
    /// </summary>
    public class SnapPacketResponseOnPacketInAllNetwork : SnapPacket
    {
        public SnapPacketResponseOnPacketInAllNetwork(Device device, ushort totalCount, ushort currentNumber, short urgencyFlag)
        {
            this.PackType = (byte)SnapPackTypes.SNAP_RESPONSE_ON_PACKET_IN_ALL_NETWORK;
            this.DestinationMode = (byte)Modes.ToDevice;
            this.DestinationAddress = device.Id;
            this.DestinationIndex = device.Index;
            this.RouteDestination = Device.GetNodeFromDeviceId(device.Id);

            var data = new byte[6];
            BitConverter.GetBytes(totalCount).CopyTo(data, 0);
            BitConverter.GetBytes(currentNumber).CopyTo(data, 2);
            BitConverter.GetBytes(urgencyFlag).CopyTo(data, 4);
            this.Data = data;
        }
    }
}
