/*
 * Bridges a Snap TCP channel and the queue message service. Incoming packets are classified and
 * counted in statistics, and 72H data packets from a known device are published to the read or
 * write branch according to their destination mode. Sent messages are tracked in executingMessages
 * together with their start time. The channel's send callback, delivery tickets and resend
 * requests each remove an entry and publish ServerGotPack, ServerSendDataExceptionPack or
 * ServerNeedSendPack. Pings record the pinging device's address and port in DeviceCache, where
 * data packets are later looked up. Start launches a worker thread that calls DoIdle every three
 * seconds and then starts the channel, and Stop shuts both down in that same order.
 */
using System;
using System.Linq;
using System.Net;
using Torsalin.Server.Services.Queue;
using System.Threading;
using Torsalin.Common.Commands;
using System.Collections.Generic;
using Torsalin.Common.SnapProtocol;
using Torsalin.Common.Querying;
using Torsalin.Common.Logging;
using Torsalin.Common.Tools;
using Torsalin.Exceptions;


namespace Torsalin.Snap
{
	/// <summary>
	/// Представляет класс обработки пакетов Snap
	/// </summary>
	public partial class SnapPacketManager : IDisposable
	{
		private readonly object executingMessagesLock = new object();
		/// <summary>
		/// Maps each in-flight message to the time its sending began. That time is reported as Time
		/// in error notifications. Entries leave the map through the send callback, a ticket or a
		/// resend request, and every access holds executingMessagesLock.
		/// </summary>
		private readonly Dictionary<Message, DateTime> executingMessages = new Dictionary<Message, DateTime>();

		/// <summary>
		/// Set by the first Dispose, so later Dispose calls do not run Stop again.
		/// </summary>
		private bool disposed;
		/// <summary>
		/// Объект журнала
		/// </summary>
		private Logger log;
		/// <summary>
		/// Задействованый TCP-канал обмена информацией
		/// </summary>
		private readonly SnapTCPChannel tcpChannel;
		/// <summary>
		/// Canal used for write an income packages
		/// </summary>
		private readonly string branchToWriteData;
		/// <summary>
		/// Canal used for dictate fixed packages
		/// </summary>
		private readonly string branchToReadData;
		/// <summary>
		/// Ожидается ли ticket
		/// </summary>
		private readonly bool checkTickets;
		/// <summary>
		/// Сервис работы с очередями
		/// </summary>
		private readonly IMService messageService;

		/// <summary>
		/// Сигнал для останова потока
		/// </summary>
		private ManualResetEvent stopEvent;
		/// <summary>
		/// Поток разбора входного буффера
		/// </summary>
		private Thread workThread;

		private readonly Torsalin.Interfaces.Statistic.IStatistic statistic;

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="SnapPacketManager"/>
		/// </summary>
		/// <param name="tcpChannel">Задействованый TCP-канал обмена информацией</param>
		/// <param name="branchToReadData">Branch of topics for writing of dictate packages</param>
		/// <param name="branchToWriteData">Branch of topics for writing of income packages</param>
		/// <param name="checkTickets">Check </param>
		public SnapPacketManager(SnapTCPChannel tcpChannel, string branchToReadData, string branchToWriteData, bool checkTickets = true)
		{
			this.tcpChannel = tcpChannel;
			// Both handlers are attached before anything is started, so no channel event is missed
			// once Start runs.
			this.tcpChannel.SendDataCallback += SnapTCPChannelSendDataCallback;
			this.tcpChannel.DataReceived += SnapTCPChannelDataReceived;
			this.log = new Logger(this.GetType().Name);
			this.branchToWriteData = branchToWriteData;
			this.branchToReadData = branchToReadData;
			this.checkTickets = checkTickets;
			// Taken from MessageServiceFactory rather than passed in. All queue output of this
			// class goes through it.
			this.messageService = Torsalin.Server.Services.Queue.MessageServiceFactory.MessageService;

			this.statistic = new Torsalin.Statistic.Producer("Torsalin.Snap", "snap-statistic");
		}

		#region IDisposable Members

		/// <summary>
		/// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public void Dispose()
		{
			// Managed cleanup only: Dispose(true) runs Stop, and no finalizer work is left to do.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов
		/// </summary>
		/// <param name="disposing">Признак того, что необходимо выполнить освобождение ресурсов</param>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					this.Stop();
				}
			}

			this.disposed = true;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Запуск разбора входного буффера
		/// </summary>
		public void Start()
		{
			// The worker thread starts before the channel, so idle processing is already running
			// when packets can arrive.
			this.StartInternalThread();
			this.tcpChannel.Start();
		}

		/// <summary>
		/// Останов разбора входного буффера
		/// </summary>
		public void Stop()
		{
			// The order is the reverse of Start. The worker is stopped first, waiting up to 4000
			// ms for it, and then the channel is stopped.
			this.StopInternalThread(4000);
			this.tcpChannel.Stop();
		}

		/// <summary>
		/// Запуск внутреннего потока
		/// </summary>
		private void StartInternalThread()
		{
			// An existing event that is not closed means a worker is already running, so a second
			// Start does not create another thread. StopInternalThread sets stopEvent to null,
			// which allows a restart.
			if (this.stopEvent != null && this.stopEvent.SafeWaitHandle != null && !this.stopEvent.SafeWaitHandle.IsClosed)
				return;

			this.stopEvent = new ManualResetEvent(false);
			this.workThread = new Thread(this.ThreadProc) {Name = this.GetType().Name + "-Worker"};
			this.workThread.Start();
		}

		/// <summary>
		/// Остановка внутреннего потока
		/// </summary>
		/// <param name="waitTimeout">Таймаут ожидания, мсек</param>
		private void StopInternalThread(int waitTimeout)
		{
			if (this.stopEvent == null)
				return;

			// Signalling the event makes the worker's WaitOne return true and end its loop. Yield
			// gives the worker a chance to run before the join.
			this.stopEvent.Set();
			Thread.Yield();

			// The join is skipped when IsOnInternalThread is true, because the worker thread would
			// otherwise be waiting for itself.
			if (!IsOnInternalThread)
			{
				// After 4000 ms the stop goes on even if the worker has not finished; the event is
				// then left open for it.
				this.workThread.Join(waitTimeout);
			}

			// The event is closed only once the worker has ended. The field is cleared in either
			// case, because the worker holds its own reference to the event.
			if (!this.workThread.IsAlive)
				this.stopEvent.Close();
			this.stopEvent = null;
		}

		/// <summary>
		/// Метод выполнения задачи потока
		/// </summary>
		private void ThreadProc()
		{
			const int interval = 3000;
			// A local copy is kept so that StopInternalThread setting the field to null does not
			// take the event away from this loop.
			ManualResetEvent stop = this.stopEvent;
			if (stop == null)
				return;

			// WaitOne returns false after 3000 ms without a signal, which triggers one DoIdle
			// call. It returns true as soon as stop is set, which ends the loop.
			while (!stop.WaitOne(interval))
			{
				this.DoIdle();
			}
		}
		#endregion


		/// <summary>
		/// state is the Message whose sending finished, and exception is null on success. Only
		/// messages whose Destination is a non-empty List&lt;Device&gt; are handled.
		/// </summary>
		private void SnapTCPChannelSendDataCallback(object state, Torsalin.Exceptions.TorsalinException exception)
		{
			Message message = state as Message;
			if (message == null)
				return;

			List<Device> sns = message.Destination as List<Device>;

			if (sns == null || sns.Any() == false)
			{
				this.log.Error("Destination is empty");
				return;
			}

			lock (this.executingMessagesLock)
			{
				DateTime timeStart;

				// A message not found in the map produces only an error log. No queue message and
				// no response packet are sent for it.
				if (!this.executingMessages.TryGetValue(message, out timeStart))
				{
					this.log.Error("Asked data not found in cache");
					return;
				}

				// The entry is removed before any notifications go out, so a later ticket or
				// resend request with the same Id finds nothing.
				if (this.executingMessages.Remove(message) == false)
					this.log.Error("Unable remove message from list of executing");

				//статистика по исходящим пакетам ServerGotPack
				string loggerDataPackage = "Task#" + message.Id;
				foreach (var device in message.Destination as List<Device>)
				{
					this.statistic.WriteValues("Send", "Success", 1, loggerDataPackage);
					TorsalinMutableMessage outMessage;

					if (exception == null)
					{
						outMessage = new TorsalinMutableMessage(device, "ServerGotPack", new { idMessage = message.Id });
					}
					else
					{
						// Reads the ReSendCounter value tagged with this task before the error is
						// recorded. It is 0 when no matching statistic exists.
						int cont = this.statistic.GetValues("Send.Error.ReSendCounter").FirstOrDefault(c => c.Tags.Contains(loggerDataPackage))?.Value ?? 0;

						this.statistic.WriteValues("Send", "Error", 1, loggerDataPackage);

						outMessage = new TorsalinMutableMessage(
							device,
							"ServerSendDataExceptionPack",
							new
							{
								Time = timeStart,
								ExceptionSource = exception.Source,
								ExceptionMessage = exception.Message,
								ReSendCounter = cont,
								BeginOfOperation = exception.BeginTimeOfOperation,
								QueueAbsoluteName = message.DestinationQueueAbsoluteName
							}
						);
					}

					// Each destination device gets its own queue message on the write branch,
					// tagged "Task#" plus the message Id.
					this.messageService.ProduceMessage(this.branchToWriteData, outMessage, loggerDataPackage);

					// Describes a single-part response, part 1 of 1. The urgency value 180 is
					// passed to the packet exactly as given.
					ushort totalCount = 1;
					ushort currentNumber = 1;
					short urrgencyFlag = 180;

					//response on the server
					Torsalin.Common.SnapProtocol.SnapPacket p = new Torsalin.Common.SnapProtocol.SnapPacketResponseOnPacketInAllNetwork(
										device,
										totalCount,
										currentNumber,
										urrgencyFlag);


					// Sent while executingMessagesLock is still held. IPAddress.Parse throws
					// FormatException if device.Ip is not a valid address.
					this.tcpChannel.Send(p, IPAddress.Parse(device.Ip), device.Port);
				}
			}
		}

		void ParserSnapGotPing(object sender, PingInfoEventArgs e)
		{
			// A device announces itself by its ping: from then on it is known at the address and
			// port it pinged from, which is where ParserSnapDataGot looks its packets up.
			if (!(sender is SnapPacketParser parser))
				return;

			// As for data packets, a zero SourceOffset means the sender is in the destination fields.
			SnapPacket ping = SnapPacket.Parse(e.OriginalMessage, 0);
			// Example: a ping with SourceOffset 0 registers its DestinationAddress and
			// DestinationIndex as the device Id and Index, together with the parser's current
			// address and port.
			Device device = new Device
			{
				Id = ping.SourceOffset == 0 ? ping.DestinationAddress : ping.SourceAddress,
				Index = ping.SourceOffset == 0 ? ping.DestinationIndex : ping.SourceIndex,
				Ip = Converter.ToIPAddress(parser.PackageAddress).ToString(),
				Port = parser.PackagePort
			};
			DeviceCache.GetInstance().AddOrUpdate(device);
			this.log.Info("Device " + device.Id + " index " + device.Index + " pinged from " + device.Ip + ":" + device.Port);
		}

		void ParserSnapGotTicket(object sender, DataSendTicketEventArgs e)
		{
			// With ticket checking off, tickets are ignored and entries leave the map only through
			// the send callback.
			if (!this.checkTickets)
				return;

			foreach (int id in e.Ids)
			{
				lock (this.executingMessagesLock)
				{
					// The lookup is a linear scan by Id. When nothing matches, the default pair
					// has a null Key, so nothing is removed. Only the first match is removed for
					// each ticket Id.
					var keyValuePair = this.executingMessages.FirstOrDefault(x => x.Key.Id == id);
					if (keyValuePair.Key != null)
						this.executingMessages.Remove(keyValuePair.Key);
				}
			}
		}

		void ParserSnapNeedSendTicket(object sender, NeedSendSnapEventArgs e)
		{
			if (!this.checkTickets)
				return;

			// The lock is held across all Ids here, whereas ParserSnapGotTicket takes it
			// separately for each Id.
			lock (this.executingMessagesLock)
			{
				foreach (var id in e.Ids)
				{
					var keyValuePair = this.executingMessages.FirstOrDefault(x => x.Key.Id == id);
					if (keyValuePair.Key != null)
					{
						// Each destination device is told to resend, and the entry is then dropped
						// from the map.
						foreach (var device in keyValuePair.Key.Destination as List<Device>)
						{
							this.messageService.ProduceMessage(
								this.branchToWriteData,
								new TorsalinMutableMessage(device, "ServerNeedSendPack", new { idMessage = id }),
								"Task#" + id
							);
						}
						this.executingMessages.Remove(keyValuePair.Key);
					}
				}
			}
		}

		void ParserSnapDataGot(object sender, SnapDataGotEventArgs e)
		{
			if (!(sender is SnapPacketParser parser))
				return;

			string loggerOperation = "Custom";

			// CollectStatistic returns the operation tag that the later statistic calls and
			// warning logs reuse.
			loggerOperation = this.statistic.CollectStatistic(loggerOperation, this.GetType().Name, "Received", e);

			//statistic log по входящим пакетам SnapPing
			if (e.PackType == (byte)SnapPackTypes.SNAP_PING)
			{
				this.statistic.CollectStatistic(loggerOperation, this.GetType().Name, "SnapPing");
			}
			else if (e.PackType == (byte)SnapPackTypes.SNAP_OK)
			{
				this.statistic.CollectStatistic(loggerOperation, this.GetType().Name, "SnapOk");
			}
			else if (e.PackType == (byte)SnapPackTypes.SNAP_SEND_PACK_TICKET)
			{
				this.statistic.CollectStatistic(loggerOperation, this.GetType().Name, "SnapSendPackTicket");
			}
			else
			{
				// The check is written as Length > buffer length − Start so that no sum can
				// overflow. Example: a 100-byte buffer with Start 90 and Length 20 fails, because
				// 20 > 10.
				if (e.SourceBuffer == null || parser.Start < 0 || e.Length < 0 || e.Length > e.SourceBuffer.Length - parser.Start)
				{
					this.log.Warn("Invalid snap-packet length " + e.Length + " at offset " + parser.Start + ". " + loggerOperation);
					return;
				}

				byte[] data = new byte[e.Length];
				Buffer.BlockCopy(e.SourceBuffer, parser.Start, data, 0, e.Length);

				// Packets that are not 72H are only counted as NotSnap72H.
				if (this.Is72HPacket(data, out string info, e.LengthWithoutService))
				{
					this.statistic.CollectStatistic(loggerOperation, this.GetType().Name, "Snap72H");

					// The sender is chosen the same way as for pings: when SourceOffset is 0, the
					// destination fields hold the sender.
					ushort deviceIdFrom = e.SourceOffset == 0 ? e.DestinationAddress : e.SourceAddress;
					ushort deviceIndexFrom = e.SourceOffset == 0 ? e.DestinationIndex : e.SourceIndex;

					IPAddress parserAdress = Converter.ToIPAddress(parser.PackageAddress);

					var queue = Device.GetDeviceQueue(deviceIdFrom, deviceIndexFrom);
					Device device = DeviceCache.GetInstance().FindDevice(parserAdress, parser.PackagePort);
					// The fallback lookup by device Id and index is used only when the sender's
					// queue name contains "_14_". Otherwise the lookup is by address and port
					// alone.
					if (device == null && queue.Contains("_14_"))
						device = DeviceCache.GetInstance().FindDeviceByDeviceId(deviceIdFrom, deviceIndexFrom);

					if (device == null)
					{
						log.Warn($"Unknown sender of snap-packet {parserAdress}:{parser.PackagePort}. Package: {UDPStaticMethods.PacketToStringHard(data)}");
						return;
					}
					else
					{
						// The queue messages are built from this clone, not from the instance
						// returned by DeviceCache.
						device = device.Clone();
					}

					// Built from the whole SourceBuffer, not from the copied slice in data.
					DataPacket dataPackage = new DataPacket(e.SourceBuffer);

					// This start announcement depends on the source mode and is sent in addition
					// to the destination-mode message that follows.
					if (e.SourceWithoutWriteMod == (byte)Modes.ToDevice)
					{
						ushort address = Device.GetNodeFromDeviceId(deviceIdFrom);

						this.log.Info("Device " + device.Id + " started with new address=" + address);

						if (device != null)
						{
							//statistic log по входящим пакетам ServerGotStartedDevice
							this.messageService.ProduceMessage(
								this.branchToWriteData,
								new TorsalinMutableMessage(device, "ServerGotStartedDevice", info),
								"Device#" + device.Id
							);
						}
					}

					// The receiver queue name, built from the cached device's Id and Index, tags
					// every message produced below.
					string receiver = Device.GetDeviceQueue(device.Id, device.Index);

					// Only FromDevice goes to the read branch, and only there is an empty
					// DataPacket replaced with an IsEmpty JSON string. Every other known mode goes
					// to the write branch with dataPackage unchanged.
					if (e.DestinationWithoutReadMod == (byte)Modes.FromDevice)
					{
						this.messageService.ProduceMessage(
							this.branchToReadData,
							new TorsalinMutableMessage(
								device,
								"ServerGotData",
								new
								{
									Info = info,
									PackageData = Converter.ToHexStringWithSpaces(data),
									PackageCreatedDateTime = dataPackage.IsEmpty ? (dynamic)("{\"IsEmpty\": \"true\"}") : dataPackage,
									TransportParameters =
										new
									{
										Source = Device.GetNodeFromDeviceId(e.SourceAddress),
										Destination = Device.GetNodeFromDeviceId(e.DestinationAddress),
										TTL = e.ttl,
										RouteSource = Device.GetNodeFromDeviceId(e.RouteSource),
										RouteDestination = Device.GetNodeFromDeviceId(e.RouteDestination)
									}
								}
							),
							receiver
						);
					}
					else if (e.DestinationWithoutReadMod == (byte)Modes.ToDevice)
					{
						//statistic log по входящим пакетам ServerGotOwnData
						this.messageService.ProduceMessage(
							this.branchToWriteData,
							new TorsalinMutableMessage(
								device,
								"ServerGotOwnData",
								new
								{
									Info = info,
									PackageData = Converter.ToHexStringWithSpaces(data),
									PackageCreatedDateTime = dataPackage,
									Source = parserAdress,
									Destination = Device.GetNodeFromDeviceId(e.DestinationAddress),
									TransportParameters =
										new
										{
											Source = Device.GetNodeFromDeviceId(e.SourceAddress),
											Destination = Device.GetNodeFromDeviceId(e.DestinationAddress),
											TTL = e.ttl,
											RouteSource = Device.GetNodeFromDeviceId(e.RouteSource),
											RouteDestination = Device.GetNodeFromDeviceId(e.RouteDestination)
										}
								}
							),
							receiver
						);
					}
					else if (e.DestinationWithoutReadMod == (byte)Modes.PriorityProcessing)
					{
						//statistic log по входящим пакетам ServerGotDataPriority
						this.messageService.ProduceMessage(
							this.branchToWriteData,
							new TorsalinMutableMessage(
							device,
							"ServerGotDataPriority",
								new
								{
									Info = info,
									PackageData = Converter.ToHexStringWithSpaces(data),
									PackageCreatedDateTime = dataPackage,
									Source = parserAdress,
									Destination = Device.GetNodeFromDeviceId(e.DestinationAddress),
									TransportParameters =
										new
										{
											Source = Device.GetNodeFromDeviceId(e.SourceAddress),
											Destination = Device.GetNodeFromDeviceId(e.DestinationAddress),
											TTL = e.ttl,
											RouteSource = Device.GetNodeFromDeviceId(e.RouteSource),
											RouteDestination = Device.GetNodeFromDeviceId(e.RouteDestination)
										}
								}
							),
							receiver
						);
					}
					else if (e.DestinationWithoutReadMod == (byte)Modes.CommandToAnketaModule)
					{
						// This message and the CommandToModule one below carry only Info, the hex
						// dump and the DataPacket, without source or transport fields.
						this.messageService.ProduceMessage(
							this.branchToWriteData,
							new TorsalinMutableMessage(device, "ServerGotCommandToAnketaModule", new { Info = info, PackageData = Converter.ToHexStringWithSpaces(data), PackageCreatedDateTime = dataPackage }),
							receiver
						);
					}
					else if (e.DestinationWithoutReadMod == (byte)Modes.CommandToModule)
					{
						this.messageService.ProduceMessage(
							this.branchToWriteData,
							new TorsalinMutableMessage(device, "ServerGotCommandToModule", new { Info = info, PackageData = Converter.ToHexStringWithSpaces(data), PackageCreatedDateTime = dataPackage }),
							receiver
						);
					}
					else if (e.DestinationWithoutReadMod == (byte)Modes.FromAnketaModule)
					{
						this.messageService.ProduceMessage(
							this.branchToWriteData,
							new TorsalinMutableMessage(
								device,
								"ServerGotAnketaModuleData",
								new
								{
									Info = info,
									PackageData = Converter.ToHexStringWithSpaces(data),
									PackageCreatedDateTime = dataPackage,
									Source = parserAdress,
									Destination = Device.GetNodeFromDeviceId(e.DestinationAddress),
									TransportParameters =
										new
										{
											Source = Device.GetNodeFromDeviceId(e.SourceAddress),
											Destination = Device.GetNodeFromDeviceId(e.DestinationAddress),
											TTL = e.ttl,
											RouteSource = Device.GetNodeFromDeviceId(e.RouteSource),
											RouteDestination = Device.GetNodeFromDeviceId(e.RouteDestination)
										}
								}
							),
							receiver
						);
					}
					else
					{
						// An unrecognised destination mode is logged and the packet is dropped.
						this.log.Warn("Invalid ID - " + e.DestinationWithoutReadMod + ". " + loggerOperation);
					}
				}
				else
				{
					this.statistic.CollectStatistic(loggerOperation, this.GetType().Name, "NotSnap72H");
				}
			}
		}

		private bool Is72HPacket(byte[] bData, out string info, short nEndByte)
		{
			// A 72H packet carries type 0x72 in byte 3; info describes it for the queue messages.
			info = "72H, data length " + nEndByte;

			// The length check ensures index 3 exists. A 3-byte array returns false without being
			// indexed.
			return bData.Length > 3 && bData[3] == (byte)SnapPackTypes.SNAP_DATA_72H;
		}
	}
}
