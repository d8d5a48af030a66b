using System;
using System.Threading;
using ELNOVIK.Migrator.Providers;
using Torsalin.Common.Logging;
using Torsalin.Server.Management.Services;

namespace Torsalin.Server.Implementations
{
	/// <summary>
	/// The server's database service: registers the "DataBaseManager" management object and, on
	/// start, updates the database by the migrations of the configured assemblies (key "Common"
	/// first, then "Yasen"), while clients read the progress from the manager.
	/// </summary>
	public class ECM7DatabaseService : ServiceBasis
	{
		private Logger log = Logger.GetLogger(typeof(ECM7DatabaseService));
		private DataBaseManager manager;
		private Thread updateThread;

		public ECM7DatabaseService()
		{
			MigrationAssemblies = "UpdateDb.Common;UpdateDb.Galretia";
			UpdateOnStart = true;
			CommandTimeOut = 30;
		}

		/// <summary>Connection string of the database to update.</summary>
		public string ConnectionString { get; set; }

		/// <summary>Migration assemblies, ';'-separated, in the order their keys run.</summary>
		public string MigrationAssemblies { get; set; }

		/// <summary>Whether the pending migrations are applied when the service starts.</summary>
		public bool UpdateOnStart { get; set; }

		/// <summary>Command timeout of the migrations, seconds.</summary>
		public int CommandTimeOut { get; set; }

		/// <summary>The last update's error; null when it succeeded.</summary>
		public string LastError { get; private set; }

		protected override void InitializeService()
		{
			manager = new DataBaseManager(() => new SqlServerTransformationProvider(ConnectionString) { CommandTimeOut = CommandTimeOut },
				ConnectionString, (MigrationAssemblies ?? "").Split(';'));
		}

		protected override void StartService()
		{
			ManagementServer server = managementServer as ManagementServer;
			if (server != null)
				server.RegisterECM7Management(manager);

			if (UpdateOnStart)
			{
				// The clients poll the manager while the update runs, so it runs beside the start.
				updateThread = new Thread(UpdateDataBase) { IsBackground = true, Name = "DataBaseUpdate" };
				updateThread.Start();
			}
		}

		/// <summary>Applies the pending migrations; an error is logged and kept in LastError.</summary>
		public void UpdateDataBase()
		{
			try
			{
				LastError = null;
				manager.UpdateDataBase();
				log.Info("Database is updated: " + manager.AllMigrationCount + " migration(s) applied.");
			}
			catch (Exception ex)
			{
				LastError = ex.Message;
				log.Error("Database update failed", ex);
			}
		}

		protected override void StopService()
		{
			ManagementServer server = managementServer as ManagementServer;
			if (server != null && server.GetManageableObject(DataBaseManager.ObjectName) == manager)
				server.UnregisterManageableObject(DataBaseManager.ObjectName);
		}

		protected override void UnInitializeService()
		{
			manager = null;
		}
	}
}
