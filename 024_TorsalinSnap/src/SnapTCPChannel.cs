using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Torsalin.Common.Logging;
using Torsalin.Exceptions;

namespace Torsalin.Snap
{
	/// <summary>
	/// Делегат завершения отправки данных: state - объект, переданный в Send, exception - null при успехе
	/// </summary>
	public delegate void SnapSendDataCallback(object state, TorsalinException exception);

	/// <summary>
	/// Представляет TCP-канал обмена SNAP-пакетами: слушает адрес и порт, принимает байты от подключенных
	/// клиентов (каждое подключение - <see cref="SnapTCPConnectionInfo"/>) и отправляет пакеты клиенту по его адресу и порту
	/// </summary>
	public class SnapTCPChannel : IDisposable
	{
		/// <summary>
		/// Ip адрес
		/// </summary>
		private readonly string address;
		/// <summary>
		/// Номер порта
		/// </summary>
		private readonly int port;
		/// <summary>
		/// Подключенные клиенты
		/// </summary>
		private readonly List<SnapTCPConnectionInfo> connections = new List<SnapTCPConnectionInfo>();
		private readonly object connectionsLock = new object();
		private readonly Logger log;
		private TcpListener listener;

		/// <summary>
		/// Завершение отправки данных (state - объект, переданный в Send)
		/// </summary>
		public event SnapSendDataCallback SendDataCallback;

		/// <summary>
		/// Получены байты от клиента; массив содержит только принятые байты
		/// </summary>
		public event Action<SnapTCPConnectionInfo, byte[]> DataReceived;

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="SnapTCPChannel"/>
		/// </summary>
		/// <param name="address">Ip адрес</param>
		/// <param name="port">Номер порта</param>
		public SnapTCPChannel(string address, int port)
		{
			this.address = address;
			this.port = port;
			this.log = new Logger(this.GetType().Name);
		}

		/// <summary>
		/// Запуск приема подключений
		/// </summary>
		public void Start()
		{
			if (this.listener != null)
				return;

			this.listener = new TcpListener(IPAddress.Parse(this.address), this.port);
			this.listener.Start();
			this.listener.BeginAcceptTcpClient(this.AcceptCallback, this.listener);
		}

		/// <summary>
		/// Останов канала: закрывает прием подключений и все подключения
		/// </summary>
		public void Stop()
		{
			TcpListener l = this.listener;
			this.listener = null;
			if (l != null)
				l.Stop();

			lock (this.connectionsLock)
			{
				foreach (var c in this.connections)
					c.Client.Close();
				this.connections.Clear();
			}
		}

		/// <summary>
		/// Отправляет пакет клиенту, подключенному с указанного адреса и порта; по завершении вызывает SendDataCallback(state, ошибка)
		/// </summary>
		public void Send(byte[] packet, IPAddress address, int port, object state = null)
		{
			TorsalinException error = null;
			string endPoint = new IPEndPoint(address, port).ToString();
			SnapTCPConnectionInfo connection;

			lock (this.connectionsLock)
				connection = this.connections.FirstOrDefault(c => c.RemoteEndPoint == endPoint);

			if (connection == null)
			{
				error = new TorsalinException("Нет подключения " + endPoint);
			}
			else
			{
				try
				{
					connection.Client.GetStream().Write(packet, 0, packet.Length);
				}
				catch (Exception e)
				{
					error = new TorsalinException("Ошибка отправки на " + endPoint, e);
					this.Close(connection);
				}
			}

			if (error != null)
				this.log.Warning(error.Message);

			var callback = this.SendDataCallback;
			if (callback != null)
				callback(state, error);
		}

		/// <summary>
		/// Отправляет пакет маршрутизируемой SNAP-сети клиенту, подключенному с указанного адреса и порта
		/// </summary>
		public void Send(Torsalin.Common.SnapProtocol.SnapPacket packet, IPAddress address, int port, object state = null)
		{
			this.Send(packet.ToArray(), address, port, state);
		}

		private void AcceptCallback(IAsyncResult ar)
		{
			TcpListener l = (TcpListener)ar.AsyncState;
			TcpClient client;
			try
			{
				client = l.EndAcceptTcpClient(ar);
			}
			catch (Exception)
			{
				// Listener stopped
				return;
			}

			if (this.listener == l)
				l.BeginAcceptTcpClient(this.AcceptCallback, l);

			try
			{
				var connection = new SnapTCPConnectionInfo(client) { LastGotPingOrDataTime = DateTime.Now };
				lock (this.connectionsLock)
					this.connections.Add(connection);
				this.log.Info("Подключение " + connection.RemoteEndPoint);
				this.BeginRead(connection);
			}
			catch (Exception e)
			{
				this.log.Warning("Ошибка подключения клиента", e);
				client.Close();
			}
		}

		private void BeginRead(SnapTCPConnectionInfo connection)
		{
			connection.Client.GetStream().BeginRead(connection.Buffer, 0, connection.Buffer.Length, this.ReadCallback, connection);
		}

		private void ReadCallback(IAsyncResult ar)
		{
			var connection = (SnapTCPConnectionInfo)ar.AsyncState;
			try
			{
				int count = connection.Client.GetStream().EndRead(ar);
				if (count <= 0)
				{
					this.Close(connection);
					return;
				}

				connection.LastGotPingOrDataTime = DateTime.Now;
				byte[] data = new byte[count];
				Buffer.BlockCopy(connection.Buffer, 0, data, 0, count);

				var handler = this.DataReceived;
				if (handler != null)
					handler(connection, data);

				this.BeginRead(connection);
			}
			catch (Exception e)
			{
				if (this.listener != null)
					this.log.Warning("Ошибка чтения от " + connection.RemoteEndPoint, e);
				this.Close(connection);
			}
		}

		private void Close(SnapTCPConnectionInfo connection)
		{
			lock (this.connectionsLock)
				this.connections.Remove(connection);
			connection.Client.Close();
		}

		/// <summary>
		/// Останавливает канал
		/// </summary>
		public void Dispose()
		{
			this.Stop();
		}
	}
}
