using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.Loggers;
using Torsalin.Common.DataBase;
using Torsalin.Common.Logging;
using Torsalin.Common.Management;

namespace Torsalin.Server.Implementations
{
	/// <summary>
	/// Management object "DataBaseManager": runs the migrations of the given assemblies through the
	/// ELNOVIK migrator and reports their progress (AllMigrationCount, CurrentExecutingMigrationNumber,
	/// CurrentOperation) to the clients that poll it while the database is updated.
	/// </summary>
	public class DataBaseManager : MarshalByRefObject, IMigrationLogger
	{
		public const string ObjectName = "DataBaseManager";

		private readonly Logger log = Logger.GetLogger(typeof(DataBaseManager));
		private readonly Func<ITransformationProvider> providerFactory;
		private readonly string[] assemblyNames;
		private ELNOVIK.Migrator.Migrator migrator;
		private volatile bool updating;

		/// <param name="providerFactory">creates the provider over the database to update</param>
		/// <param name="connectionString">the database's connection string (database info, attach)</param>
		/// <param name="assemblyNames">the migration assemblies, in the order their keys run</param>
		public DataBaseManager(Func<ITransformationProvider> providerFactory, string connectionString, params string[] assemblyNames)
		{
			this.providerFactory = providerFactory;
			this.assemblyNames = assemblyNames;
			ConnectionString = connectionString;
		}

		[Manageable(false)]
		public string ConnectionString { get; private set; }

		/// <summary>How many migrations the running (or last) update applies.</summary>
		public int AllMigrationCount
		{
			get { return migrator == null ? 0 : migrator.AllMigrationCount; }
		}

		/// <summary>Number (from 1) of the migration running now.</summary>
		public int CurrentExecutingMigrationNumber
		{
			get { return migrator == null ? 0 : migrator.CurrentExecutingMigrationNumber; }
		}

		/// <summary>The migration running now; null when no update runs.</summary>
		public string CurrentOperation
		{
			get { return updating && migrator != null ? migrator.CurrentOperation ?? "" : null; }
		}

		/// <summary>Applies every pending migration of every migration assembly.</summary>
		public void UpdateDataBase()
		{
			Assembly[] assemblies = assemblyNames.Where(n => !String.IsNullOrWhiteSpace(n)).Select(n => Assembly.Load(n.Trim())).ToArray();
			ITransformationProvider provider = providerFactory();
			try
			{
				migrator = new ELNOVIK.Migrator.Migrator(provider, this, assemblies);
				updating = true;
				migrator.Migrate();
			}
			finally
			{
				updating = false;
				IDisposable disposable = provider as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		/// <summary>Name, size (MB) and last backup date of the database.</summary>
		public DataBaseInfo GetDataBaseInfo()
		{
			using (SqlConnection connection = new SqlConnection(ConnectionString))
			using (SqlCommand command = connection.CreateCommand())
			{
				connection.Open();
				command.CommandText = "SELECT DB_NAME(), (SELECT SUM(CAST(size AS bigint)) * 8 / 1024 FROM sys.database_files), " +
					"(SELECT MAX(backup_finish_date) FROM msdb.dbo.backupset WHERE database_name = DB_NAME())";
				using (SqlDataReader reader = command.ExecuteReader())
				{
					reader.Read();
					return new DataBaseInfo
					{
						Name = reader.GetString(0),
						Size = reader.IsDBNull(1) ? 0 : (int)reader.GetInt64(1),
						LastBackUpDate = reader.IsDBNull(2) ? DateTime.MinValue : reader.GetDateTime(2)
					};
				}
			}
		}

		/// <summary>
		/// Attaches the database files on the server; user null means integrated security.
		/// Returns null on success, else the error text.
		/// </summary>
		public string AttachDatabase(string dataSource, string user, string password, string databaseName, string mdfPath, string ldfPath)
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder { DataSource = dataSource, InitialCatalog = "master" };
			if (user == null)
				builder.IntegratedSecurity = true;
			else
			{
				builder.UserID = user;
				builder.Password = password;
			}
			try
			{
				using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
				using (SqlCommand command = connection.CreateCommand())
				{
					connection.Open();
					command.CommandText = "DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@name) + N' ON (FILENAME = ' + QUOTENAME(@mdf, '''') + " +
						"N'), (FILENAME = ' + QUOTENAME(@ldf, '''') + N') FOR ATTACH'; EXEC(@sql)";
					command.Parameters.AddWithValue("@name", databaseName);
					command.Parameters.AddWithValue("@mdf", mdfPath);
					command.Parameters.AddWithValue("@ldf", ldfPath);
					command.ExecuteNonQuery();
				}
				return null;
			}
			catch (SqlException ex)
			{
				log.Error("Attach database '" + databaseName + "'", ex);
				return ex.Message;
			}
		}

		[Manageable(false)]
		public void Info(string message)
		{
			log.Info(message);
		}

		[Manageable(false)]
		public void Error(string message, Exception exception)
		{
			log.Error(message, exception);
		}
	}
}
