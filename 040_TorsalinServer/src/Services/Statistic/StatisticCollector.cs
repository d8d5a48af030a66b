/*
 * Records key/value statistics for this machine in a database table and sends machine, process and
 * server summaries as JSON to a parent aggregator. Saves and reads go through a fresh DataContext
 * per call, and every row is matched on event type, event source, client id and key. The reports
 * for the parent are built from UniqId, Config, OS and application settings, then handed to
 * Accessors. The constructor sets up a StatServer record once, and the later calls do not depend
 * on one another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Windows.Forms;

using Management;

using Newtonsoft.Json;

using Torsalin.Common;
using Torsalin.Common.Environment;
using Torsalin.Server.Services.Queue;

using Torsalin.Common.Logging;
using Torsalin.Statistic;
using Torsalin.Statistic.Calculation;

namespace Torsalin.Server.Services.Statistic
{
	/// <summary>
	/// Contract for saving and reading statistics by type, source and key, and for pushing server
	/// and client summaries to a parent server.
	/// </summary>
	public interface IStatisticCollector
	{
		void SaveStatistic(StatEventInfo eventInfo, string clientUniqId = null, bool overwrite = true);
		void SaveStatistic(string eventType, string eventSource, string key, object value, string clientUniqId = null, bool overwrite = true);
		object GetStatistic(string eventType, string eventSource, string key);
		T GetStatistic<T>(string eventType, string eventSource, string key);
		void SaveServerStatistic(IList<StatEventInfo> eventInfos, bool sendToParentServer = false);
		void SaveClientStatistic(StatClient statClient, bool sendToParentServer = false);
		void Dispose();
	}

	/// <summary>
	/// Reads and writes StatisticDTO rows directly and sends reports to the aggregator through
	/// Accessors, without any queue in between.
	/// </summary>
	public class StatisticCollector : IStatisticCollector, IDisposable
	{
		Logger log = new Logger();
		UserInfo userInfo = new UserInfo(Config.ServerUserId, "", "", true, "", "", DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
		/// <summary>
		/// Built once by CreateCurrentStatServer; its ID and ConnectionID are set to the same
		/// value.
		/// </summary>
		Torsalin.Statistic.StatServer currentStatServer;

		public Processing.IProcessingCenter ProcessingCenter { get;
			private set; }

		public string ServerName { get; set; }
		/// <summary>
		/// Only the processing center is stored, and the StatServer record is created right away.
		/// </summary>
		public StatisticCollector(Processing.IProcessingCenter processingCenter, int flushInterval, int casheSize)
		{
			log.AddCurrentThread();

			ProcessingCenter = processingCenter;
			CreateCurrentStatServer();
		}

		/// <summary>
		/// The connection id starts at 1 and is replaced by the ID of the StatClient row whose
		/// ComputerUniqId matches this machine, when such a row exists.
		/// </summary>
		private void CreateCurrentStatServer()
		{
			uint connectionId = 1;

			try
			{
				// Seconds from 1 Jan 2011 to the current UTC time, truncated to uint; for example,
				// one day after that date gives 86400.
				uint curTime = (uint)(DateTime.Now.ToUniversalTime() - new DateTime(2011, 1, 1)).TotalSeconds;
				currentStatServer = new StatServer
				{
					Server = ServerName,
					ClientsConnectTime = curTime,
					Type = IntegrationServerSupport.Common.Statistic.StatServerTypeConstants.ServerType
				};


				var uniqId = GetCopmuterUniqId();

				using (DataContext dataContext = new DataContext())
				{
					// SingleOrDefault throws if more than one row has the same id, and the catch
					// below then logs that error.
					var statClient = dataContext.GetTable<StatClient>().SingleOrDefault(q => q.ComputerUniqId == uniqId);
					if (statClient != null)
					{
						connectionId = statClient.ID;
					}

				}
			}
			catch (Exception e)
			{
				if (log.IsErrorEnabled) log.ErrorFormat("CreateCurrentStatServer failed: {0}{1}", e.Message, e.StackTrace);
			}

			// Reached on success and after a logged failure alike, so ID and ConnectionID still
			// get the default of 1 when the lookup fails.
			currentStatServer.ConnectionID = currentStatServer.ID = connectionId;
		}
		/// <summary>
		/// Returns the hardware id wrapped in square brackets, which is the form compared against
		/// StatClient.ComputerUniqId.
		/// </summary>
		public string GetCopmuterUniqId()
		{
			string str = "";
			try
			{
				str = UniqId.GetUniqID();
			}
			catch (Exception e)
			{
				// A failure is logged as fatal but not rethrown, so the caller still gets a
				// bracketed string.
				if (log.IsFatalEnabled) log.Fatal(string.Format("StatisticCollector Constructor GetUniqID() : {0}", e.Message), new StackTrace());
			}
			return "[" + str + "]";
		}
		/// <summary>
		/// Nothing is stored locally here; the method only sends a report when sendToParentServer
		/// is true and the list holds the service start event.
		/// </summary>
		public void SaveServerStatistic(IList<StatEventInfo> eventInfos, bool sendToParentServer = false)
		{
			if (sendToParentServer)
			{
				// The start event must have "Service" as both source and type, and its "event" key
				// must equal the start marker; its Time becomes ServerStartTime.
				var ss = eventInfos.FirstOrDefault(q => q.EventSource == "Service" && q.EventType == "Service" && q.GetWithKey("event") == "#+++++ Start");
				if (ss != null)
				{
					try
					{
						// The hardware id is sent here as GetUniqID returns it, without the
						// brackets that GetCopmuterUniqId adds.
						var clientStatJson = JsonConvert.SerializeObject(new
						{
							ClientDateTime = DateTime.UtcNow,
							IasUrl = AppSettingsManager.ReadAppSetting<string>("IasUrl"),
							ClientHardwareGeneratedInstanceID = UniqId.GetUniqID(),
							UPGVersion = Config.CurrentApplicationVersion,
							UPGName = Config.CurrentApplicationName,
							ServerStartTime = ss.Time.ToUniversalTime(),
							OSBitness = OS.Bitness,
							OSFriendlyName = OS.FriendlyName,
							OSEdition = OS.Edition,
							OSKernelVersion = OS.KernelVersion,
							OSVersion = OS.Version,
						});
						Accessors.UpdateComputerStatisticOnAggregator(clientStatJson); // do not wait
					}
					catch (Exception e)
					{
						if (log.IsErrorEnabled) log.ErrorFormat("UpdateClientMachineOnAggregator failed: {0}{1}", e.Message, e.StackTrace);
					}
				}
			}

		}

		/// <summary>
		/// The statClient argument is never read; the report describes the current machine and
		/// process.
		/// </summary>
		public void SaveClientStatistic(StatClient statClient, bool sendToParentServer = false)
		{

			if (sendToParentServer)
			{
				try
				{

					// CPU times of the first process are sent as they are, and its processor usage
					// for the current day is sent as a count of seconds.
					ProcessCreationTimeSource ss = ProcessingApi.GetFirstProcess();
					TimeSpan processorUsageOfCurrentDay = ProcessingApi.GetUserProcessorUsageForCurrentDay(ss);

					var clientStatJson = JsonConvert.SerializeObject(new
					{
						ClientDateTime = DateTime.UtcNow,
						IasUrl = AppSettingsManager.ReadAppSetting<string>("IasUrl"),
						ClientHardwareGeneratedInstanceID = UniqId.GetUniqID(),
						UPGVersion = Config.CurrentApplicationVersion,
						UPGName = Config.CurrentApplicationName,
						ServerStartTime = System.Diagnostics.Process.GetCurrentProcess().StartTime.ToUniversalTime(),
						OSBitness = OS.Bitness,
						OSFriendlyName = OS.FriendlyName,
						OSEdition = OS.Edition,
						OSKernelVersion = OS.KernelVersion,
						OSVersion = OS.Version,
						KernelTime = ss.KernelTime,
						UserTime = ss.UserTime,
						ProcessTime = ss.ProcessTime,
						ServerProcessorUsageOfCurrentDay = processorUsageOfCurrentDay.TotalSeconds,
					});
					Accessors.UpdateComputerStatisticOnAggregator(clientStatJson); // do not wait
				}
				catch (Exception e)
				{
					if (log.IsErrorEnabled) log.ErrorFormat("UpdateClientMachineOnAggregator failed: {0}{1}", e.Message, e.StackTrace);
				}

			}

		}

		public void SaveStatistic(StatEventInfo eventInfo, string clientUniqId = null, bool overwrite = true)
		{
			using (DataContext dataContext = new DataContext())
			{
				// The existence check and the write share one unit of work, so a key is inserted
				// when no row has the same type, source, client id and key, and updated otherwise.
				new UnitOfWork(dataContext).Do(() =>
				{
					// With no client id given, rows are stored under this machine's unbracketed
					// UniqId, which is the id that GetStatistic reads back.
					var uniqId = clientUniqId;
					if (uniqId == null)
					{
						uniqId = UniqId.GetUniqID();
					}
					// When a matching row exists its values are replaced only if overwrite is set.
					var existing = dataContext.GetTable<StatisticDTO>().FirstOrDefault(q => q.EventType == eventInfo.EventType
						&& q.EventSource == eventInfo.EventSource
						&& q.ClientStatUniqID == uniqId
						&& q.Key == eventInfo.Key);
					if (existing == null)
					{
						dataContext.GetTable<StatisticDTO>().InsertOnSubmit(new StatisticDTO
						{
							EventType = eventInfo.EventType,
							EventSource = eventInfo.EventSource,
							ClientStatUniqID = uniqId,
							Key = eventInfo.Key,
							Value = eventInfo.Value,
							Time = eventInfo.Time,
							LocalOffsetFromUTC = eventInfo.LocalOffsetFromUTC,
							LocalTimeZoneOffsetMinutes = eventInfo.LocalTimeZoneOffsetMinutes,
							NumericValue = eventInfo.NumericValue,
							ThreadID = eventInfo.ThreadID,
							InvocationTimeSpan = eventInfo.InvocationTimeSpan,
							RowCreationDate = DateTime.UtcNow
						});
						// Each branch submits its own change; when a row exists and overwrite is
						// false, nothing is submitted.
						dataContext.SubmitChanges();
					}
					else if (overwrite)
					{
						existing.Value = eventInfo.Value;
						existing.Time = eventInfo.Time;
						existing.LocalOffsetFromUTC = eventInfo.LocalOffsetFromUTC;
						existing.LocalTimeZoneOffsetMinutes = eventInfo.LocalTimeZoneOffsetMinutes;
						existing.NumericValue = eventInfo.NumericValue;
						existing.ThreadID = eventInfo.ThreadID;
						existing.InvocationTimeSpan = eventInfo.InvocationTimeSpan;
						dataContext.SubmitChanges();
					}

				});
			}
		}
		public void SaveStatistic(string eventType, string eventSource, string key, object value, string clientUniqId = null, bool overwrite = true)
		{
			// Value is stored as value.ToString(), so a null value throws NullReferenceException;
			// Time is set to the current UTC time and the other event fields keep their defaults.
			SaveStatistic(new StatEventInfo { EventType = eventType, EventSource = eventSource, Key = key, Value = value.ToString(), Time = DateTime.UtcNow }, clientUniqId, overwrite);

		}

		/// <summary>
		/// Always reads rows stored under this machine's UniqId and returns the stored string, or
		/// null when no row matches.
		/// </summary>
		public object GetStatistic(string eventType, string eventSource, string key)
		{
			var clientUniqId = UniqId.GetUniqID();

			using (DataContext dataContext = new DataContext())
			{
				var statisticDTO = dataContext.GetTable<StatisticDTO>().FirstOrDefault(stat =>
					stat.ClientStatUniqID == clientUniqId
					&& stat.EventType == eventType
					&& stat.EventSource == eventSource
					&& stat.Key == key);

				if (statisticDTO != null)
				{
					return statisticDTO.Value;
				}
			}

			return null;
		}

		public T GetStatistic<T>(string eventType, string eventSource, string key)
		{
			var clientUniqId = UniqId.GetUniqID();

			using (DataContext dataContext = new DataContext())
			{
				var statisticDTO = dataContext.GetTable<StatisticDTO>().FirstOrDefault(stat =>
					stat.ClientStatUniqID == clientUniqId
					&& stat.EventType == eventType
					&& stat.EventSource == eventSource
					&& stat.Key == key);

				if (statisticDTO != null)
				{
					// The stored string is converted with the type's TypeConverter; for T = int,
					// "42" becomes 42, and a string that cannot be converted throws.
					return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(statisticDTO.Value);
				}
			}

			// With no matching row the caller gets the type's default, for example 0 for int or
			// null for string.
			return default(T);
		}

		/// <summary>
		/// Builds a full session report from the counters in statServer and the stored registration
		/// values, sends it, and logs every failure instead of throwing.
		/// </summary>
		public void SendServerStatToParentIas(StatServer statServer)
		{
			try
			{
				// The registration fields are read back through GetStatistic; Convert.ToBoolean
				// turns a missing IsProfessional value (null) into false.
				var clientStatJson = JsonConvert.SerializeObject(new
				{
					ComputerUniqId = UniqId.GetUniqID(),
					ComputerHostName = System.Environment.MachineName,
					IasUrl = AppSettingsManager.ReadAppSetting<string>("IasUrl"),
					RowCreationDate = DateTime.UtcNow,
					RowUpdationDate = DateTime.UtcNow,

					ReportingUpgVersion = Config.CurrentApplicationVersion,
					ReportingUpgName = Config.CurrentApplicationName,
					ReportingTimeZone = TimeZone.CurrentTimeZone.StandardName,
					ReportingOSBitness = OS.Bitness,
					ReportingOSFriendlyName = OS.FriendlyName,
					ReportingOSEdition = OS.Edition,
					ReportingOSKernelVersion = OS.KernelVersion,
					ReportingOSVersion = OS.Version,

					ReportingUserIsProfessional = Convert.ToBoolean(GetStatistic("User", "RISRegistration", "IsProfessional")),
					ReportingUserName = (string)GetStatistic("User", "RISRegistration", "Username"),
					ReportingUserRef = (string)GetStatistic("User", "RISRegistration", "UserRef"),
					ReportingUserPersonId = (string)GetStatistic("User", "RISRegistration", "PersonId"),

					SessionDateTime = DateTime.UtcNow,

					OutputStreamDecompressedLength = statServer.OutputStreamDecompressedLength,
					OutputStreamCompressedLength = statServer.OutputStreamCompressedLength,

					InputStreamDecompressedLength = statServer.InputStreamDecompressedLength,
					InputStreamCompressedLength = statServer.InputStreamCompressedLength,

					ConnectionCount = (ulong)statServer.ConnectionCount,
					InDTOCount = (ulong)statServer.InDTOCount,
					OutDTOCount = (ulong)statServer.OutDTOCount,

					MinConnectionTicks = (uint)statServer.MinConnectionTicks,
					MaxConnectionTicks = (uint)statServer.MaxConnectionTicks,
					UnsuccessfulConnections = (uint)statServer.UnSuccessfulConnections,

					ClientsConnectTime = statServer.ClientsConnectTime,
					ClientDisconnectTime = DateTime.UtcNow,

					KernelTime = statServer.KernelTime,
					UserTime = statServer.UserTime,
					ProcessTime = statServer.ProcessTime,

					ServerProcessorUsageOfCurrentDay = statServer.ServerProcessorUsageOfCurrentDay,

					UIDDecountAggregate = 0,
					UIDMisses = 0,
					UIDDecountMisses = 0,
					UIDDecountCounter = 0,
					UIDServiceTimerMisses = 0,

					UserDownloadMaximumSpeed = 0,
					UserUploadMaximumSpeed = 0,

					LocalDateTimeDifference = 0,

					LocalTimeZoneOffsetMinutes = TimeSpan.FromTicks(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Ticks).TotalMinutes,

					ServerID = (ulong)statServer.Server.GetHashCode(),
					ServerUpgVersion = statServer.ServerVersion
				});


				// Unlike the other methods, this one calls the aggregator method by name and
				// inspects the ServiceCallResult that comes back.
				ServiceCallResult<string> sendResult = Accessors.InvokeMethodOnAggregator("UpdateComputerStatisticOnAggregator", clientStatJson);

				if (log.IsTraceEnabled) log.Trace("SendServerStatToParentIas OK");

				// The reply is parsed only when the call did not time out; after a timeout the
				// method ends silently.
				if (!sendResult.IsTimedOut)
				{
					if (log.IsTraceEnabled) log.Trace("SendServerStatToParentIas didn't time out");
					try
					{
						// The reply is read as dynamic JSON, and an eventType equal to the error
						// marker is logged together with the reply's message.
						var evR = (dynamic)JsonConvert.DeserializeObject(sendResult.Result);
						if (evR != null && evR["eventType"] == "#+++++ Error")
						{
							if (log.IsErrorEnabled) log.Error(string.Format("SendServerStatToParentIas function error {0}", evR["message"]));
						}

					}
					catch (Exception e)
					{
						// Parse failures are logged here, apart from send failures, which reach
						// the outer catch.
						if (log.IsErrorEnabled) log.Error(string.Format("SendServerStatToParentIas parse error {0}", e.Message));
					}
				}
			}
			catch (Exception e)
			{
				if (log.IsErrorEnabled) log.Error(string.Format("SendServerStatToParentIas error {0} {1}", e.Message, e.StackTrace));
			}
		}

		/// <summary>
		/// Runs the standard dispose pattern; since no finalizer exists, SuppressFinalize has
		/// nothing to skip.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);

		}

		/// <summary>
		/// Only sets the disposed flag; nothing is released, and repeated calls have no further
		/// effect.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				// Indicate that the instance has been disposed.
				disposed = true;
			}

		}
		// Track whether Dispose has been called.
		private bool disposed = false;
	}
}
