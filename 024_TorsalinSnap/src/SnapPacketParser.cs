using System;
using System.Collections.Generic;
using System.Net;
using Torsalin.Common.SnapProtocol;

namespace Torsalin.Snap
{
	/// <summary>
	/// Разбирает поток байт одного подключения на пакеты маршрутизируемой SNAP-сети (<see cref="SnapPacket"/>)
	/// и сообщает о каждом событием SnapDataGot, о ping, квитанциях и запросах повторной отправки - своими событиями
	/// </summary>
	public class SnapPacketParser
	{
		public event EventHandler<SnapDataGotEventArgs> SnapDataGot;
		public event EventHandler<PingInfoEventArgs> SnapGotPing;
		public event EventHandler<DataSendTicketEventArgs> SnapGotTicket;
		public event EventHandler<NeedSendSnapEventArgs> SnapNeedSendTicket;

		/// <summary>
		/// Принятые и еще не разобранные байты
		/// </summary>
		private byte[] buffer = new byte[0];

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="SnapPacketParser"/>
		/// </summary>
		/// <param name="address">Адрес, с которого пришли данные</param>
		/// <param name="port">Порт, с которого пришли данные</param>
		public SnapPacketParser(IPAddress address, int port)
		{
			this.PackageAddress = BitConverter.ToUInt32(address.GetAddressBytes(), 0);
			this.PackagePort = port;
		}

		/// <summary>
		/// Адрес отправителя пакетов (байты IPv4-адреса в сетевом порядке)
		/// </summary>
		public uint PackageAddress { get; private set; }

		/// <summary>
		/// Порт отправителя пакетов
		/// </summary>
		public int PackagePort { get; private set; }

		/// <summary>
		/// Начало текущего пакета в SourceBuffer события; каждый пакет отдается в своем буфере, поэтому 0
		/// </summary>
		public int Start { get; private set; }

		/// <summary>
		/// Добавляет принятые байты и разбирает все целые пакеты; незаконченный хвост ждет следующих байт
		/// </summary>
		public void GotData(byte[] data)
		{
			byte[] joined = new byte[this.buffer.Length + data.Length];
			Buffer.BlockCopy(this.buffer, 0, joined, 0, this.buffer.Length);
			Buffer.BlockCopy(data, 0, joined, this.buffer.Length, data.Length);

			int pos = 0;
			while (pos < joined.Length)
			{
				if (joined[pos] != SnapPacket.SyncByte)
				{
					pos++;
					continue;
				}

				int length = SnapPacket.GetLength(joined, pos, joined.Length);
				if (length < 0 || (length >= SnapPacket.MinLength && pos + length > joined.Length))
					break;

				SnapPacket packet = length >= SnapPacket.MinLength ? SnapPacket.Parse(joined, pos) : null;
				if (packet == null)
				{
					// Not a packet after all: look for the next sync byte.
					pos++;
					continue;
				}

				byte[] raw = new byte[length];
				Buffer.BlockCopy(joined, pos, raw, 0, length);
				pos += length;
				this.OnPacket(packet, raw);
			}

			this.buffer = new byte[joined.Length - pos];
			Buffer.BlockCopy(joined, pos, this.buffer, 0, this.buffer.Length);
		}

		private void OnPacket(SnapPacket packet, byte[] raw)
		{
			this.Start = 0;
			var e = new SnapDataGotEventArgs(this, packet.SourceAddress, packet.DestinationAddress, packet.Data)
			{
				Packet = raw,
				SourceBuffer = raw,
				Length = raw.Length,
				LengthWithoutService = (short)packet.Data.Length,
				PackType = packet.PackType,
				ttl = packet.Ttl,
				SourceOffset = packet.SourceOffset,
				SourceWithoutWriteMod = packet.SourceWithoutWriteMod,
				DestinationWithoutReadMod = packet.DestinationWithoutReadMod,
				DestinationAddress = packet.DestinationAddress,
				DestinationIndex = packet.DestinationIndex,
				SourceAddress = packet.SourceAddress,
				SourceIndex = packet.SourceIndex,
				RouteSource = packet.RouteSource,
				RouteDestination = packet.RouteDestination
			};
			this.SnapDataGot?.Invoke(this, e);

			if (packet.PackType == (byte)SnapPackTypes.SNAP_PING)
			{
				this.SnapGotPing?.Invoke(this, new PingInfoEventArgs(this, packet.SourceAddress, packet.DestinationAddress, raw));
			}
			else if (packet.PackType == (byte)SnapPackTypes.SNAP_SEND_PACK_TICKET)
			{
				this.SnapGotTicket?.Invoke(this, new DataSendTicketEventArgs(this, null, 0, packet.SourceAddress, packet.DestinationAddress) { Ids = ReadIds(packet.Data) });
			}
			else if (packet.PackType == (byte)SnapPackTypes.SNAP_NEED_SEND_PACK)
			{
				this.SnapNeedSendTicket?.Invoke(this, new NeedSendSnapEventArgs(this, raw) { Ids = ReadIds(packet.Data) });
			}
		}

		/// <summary>
		/// Номера сообщений из данных квитанции: Int32 каждый
		/// </summary>
		private static IList<int> ReadIds(byte[] data)
		{
			var ids = new List<int>();
			for (int i = 0; i + 4 <= data.Length; i += 4)
				ids.Add(BitConverter.ToInt32(data, i));
			return ids;
		}
	}
}
