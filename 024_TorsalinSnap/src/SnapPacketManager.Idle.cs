using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;

namespace Torsalin.Snap
{
	/// <summary>
	/// Разбор входного буфера: байты, принятые TCP-каналом, копятся в очереди и разбираются рабочим потоком
	/// (DoIdle), по одному SnapPacketParser на подключение
	/// </summary>
	public partial class SnapPacketManager
	{
		/// <summary>
		/// Принятые и еще не разобранные байты по подключениям
		/// </summary>
		private readonly ConcurrentQueue<KeyValuePair<SnapTCPConnectionInfo, byte[]>> receivedData = new ConcurrentQueue<KeyValuePair<SnapTCPConnectionInfo, byte[]>>();
		/// <summary>
		/// Разборщики пакетов по удаленному адресу подключения; используются только рабочим потоком
		/// </summary>
		private readonly Dictionary<string, SnapPacketParser> parsers = new Dictionary<string, SnapPacketParser>();

		/// <summary>
		/// Выполняется ли код в рабочем потоке
		/// </summary>
		private bool IsOnInternalThread
		{
			get { return System.Threading.Thread.CurrentThread == this.workThread; }
		}

		/// <summary>
		/// Байты от клиента: ставятся в очередь входного буфера
		/// </summary>
		private void SnapTCPChannelDataReceived(SnapTCPConnectionInfo connection, byte[] data)
		{
			this.receivedData.Enqueue(new KeyValuePair<SnapTCPConnectionInfo, byte[]>(connection, data));
		}

		/// <summary>
		/// Разбирает все накопленные байты входного буфера
		/// </summary>
		private void DoIdle()
		{
			KeyValuePair<SnapTCPConnectionInfo, byte[]> item;
			while (this.receivedData.TryDequeue(out item))
			{
				SnapPacketParser parser;
				if (!this.parsers.TryGetValue(item.Key.RemoteEndPoint, out parser))
				{
					// RemoteEndPoint is "address:port".
					string endPoint = item.Key.RemoteEndPoint;
					int colon = endPoint.LastIndexOf(':');
					parser = new SnapPacketParser(IPAddress.Parse(endPoint.Substring(0, colon)), int.Parse(endPoint.Substring(colon + 1)));
					parser.SnapDataGot += this.ParserSnapDataGot;
					parser.SnapGotPing += this.ParserSnapGotPing;
					parser.SnapGotTicket += this.ParserSnapGotTicket;
					parser.SnapNeedSendTicket += this.ParserSnapNeedSendTicket;
					this.parsers.Add(endPoint, parser);
				}

				try
				{
					parser.GotData(item.Value);
				}
				catch (System.Exception e)
				{
					this.log.Error("Snap-packet handling error from " + item.Key.RemoteEndPoint, e);
				}
			}
		}
	}
}
