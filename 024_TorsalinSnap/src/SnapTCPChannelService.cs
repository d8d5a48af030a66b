using Torsalin.Common.Logging;
using Torsalin.Common.Tools;
using Torsalin.Server;

namespace Torsalin.Snap
{
	/// <summary>
	/// Представляет службу TCP-канала обмена информацией
	/// </summary>
	public class SnapTCPChannelService : ServiceBasis
	{
		/// <summary>
		/// Ip адрес
		/// </summary>
		private string address;
		/// <summary>
		/// Номер порта
		/// </summary>
		private int port;
		/// <summary>
		/// Branch of topics for writing of dictate packages
		/// </summary>
		private string branchToReadData;
		/// <summary>
		/// Branch of topics for writing of income packages
		/// </summary>
		private string branchToWriteData;

		/// <summary>
		/// Ожидается ли ticket
		/// </summary>
		private bool checkTickets;
		/// <summary>
		/// Количество занятых объектов
		/// </summary>
		private int poolSize;

		/// <summary>
		/// Задействованый TCP-канал обмена информацией
		/// </summary>
		private SnapTCPChannel tcpChannel;

		/// <summary>
		/// Задействованый объект обработки пакетов
		/// </summary>
		private SnapPacketManager packetManager;


		/// <summary>
		/// Never assigned in this class.
		/// </summary>
		private Logger log;

		/// <summary>
		/// Инициализирует новый экземпляр класса  <see cref="SnapTCPChannelService" />
		/// </summary>
		public SnapTCPChannelService()
		{
		}

		/// <summary>
		/// Ip адрес
		/// </summary>
		public string Address
		{
			get { return this.address; }
			set { this.address = value; }
		}

		/// <summary>
		/// Номер порта
		/// </summary>
		public int Port
		{
			get { return this.port; }
			set { this.port = value; }
		}

		/// <summary>
		/// Branch of topics for writing of dictate packages
		/// </summary>
		public string BranchToReadData
		{
			get { return this.branchToReadData; }
			set { this.branchToReadData = value; }
		}

		/// <summary>
		/// Branch of topics for writing of income packages
		/// </summary>
		public string BranchToWriteData
		{
			get { return this.branchToWriteData; }
			set { this.branchToWriteData = value; }
		}

		/// <summary>
		/// Ожидается ли ticket
		/// </summary>
		public bool CheckTickets
		{
			get { return this.checkTickets; }
			set { this.checkTickets = value; }
		}

		/// <summary>
		/// Количество занятых объектов
		/// </summary>
		public int PoolSize
		{
			get { return this.poolSize; }
			set { this.poolSize = value; }
		}


		#region ServiceBasis
		/// <summary>
		/// Метод выполняет инициализацию, необходимую для служб
		/// </summary>
		protected override void InitializeService()
		{}
		/// <summary>
		/// Метод выполняет запуск службы
		/// </summary>
		protected override void StartService()
		{
				// A new channel and manager are created on every start; the previous ones are not
				// disposed here.
				this.tcpChannel = new SnapTCPChannel(this.address, this.port);
				this.packetManager = new SnapPacketManager(this.tcpChannel, this.BranchToReadData, this.BranchToWriteData, this.CheckTickets);

				// Starts the manager's worker thread and then the channel.
				this.packetManager.Start();
		}
		/// <summary>
		/// Метод выполняет останов службы
		/// </summary>
		protected override void StopService()
		{
			// Stops the manager's worker thread and the channel.
			if (this.packetManager != null)
				this.packetManager.Dispose();
			if (this.tcpChannel != null)
				this.tcpChannel.Stop();
		}
		/// <summary>
		/// Метод выполняет деинициализацию, необходимую для служб
		/// </summary>
		protected override void UnInitializeService()
		{}
		#endregion
	}
}
