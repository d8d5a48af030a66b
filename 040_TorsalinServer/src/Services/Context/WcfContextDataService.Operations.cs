using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using Torsalin.Common.Environment;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Management;
using Torsalin.Server.Services.Permission;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Statistic;
using Torsalin.Statistic;

namespace Torsalin.Server.Services.Context
{
	/// <summary>
	/// The other half of the context data service: the calls go to the processing centre the
	/// service was made for (ExecQueryHelper), wrapped by clientOperation (invoker check, typed
	/// faults, the call's statistic in uiService).
	/// </summary>
	public partial class WcfContextDataService
	{
		private ClientOperationExecutor clientOperationExecutor;

		private ClientOperationExecutor clientOperation
		{
			get { return clientOperationExecutor ?? (clientOperationExecutor = new ClientOperationExecutor(processingCenter)); }
		}

		// The statistic collector of the server, when one runs.
		private IStatisticCollector uiService
		{
			get { return RC.IsRegistered<IStatisticCollector>() ? RC.Get<IStatisticCollector>() : null; }
		}

		private ExecQueryHelper execQueryHelper;

		private ExecQueryHelper ExecQueryHelper
		{
			get { return execQueryHelper ?? (execQueryHelper = new ExecQueryHelper(processingCenter)); }
		}
	}

	/// <summary>
	/// A result whose type the client does not know, carried as its value.
	/// </summary>
	public class UnknownEntity
	{
		public object Value { get; set; }
	}

	/// <summary>
	/// The calls of a client on the processing centre, with the user signed in on the session.
	/// </summary>
	internal class ExecQueryHelper
	{
		private readonly IProcessingCenter center;

		public ExecQueryHelper(IProcessingCenter center)
		{
			this.center = center;
		}

		internal static IUser CurrentUser()
		{
			// The session the client puts in the "Guid" message header (none gives no user).
			return RC.IsRegistered<IUserSession>() ? RC.Get<IUserSession>().TryGetUser(ManageableObject.Session(null)) : null;
		}

		public IList GetObjects(UserInfo userInfo, string objectTypeString, object query)
		{
			return center.GetObjects(userInfo, objectTypeString, query, CurrentUser(), false);
		}

		public object SaveObjects(UserInfo userInfo, object obj)
		{
			return center.SaveObjects(userInfo, obj, CurrentUser(), false);
		}

		public object ValidateObjects(UserInfo userInfo, object obj)
		{
			return center.ValidateObjects(userInfo, obj, CurrentUser(), false);
		}

		public object ProcessObjects(UserInfo userInfo, object obj, string methodName, Hashtable parameters)
		{
			return center.ProcessObjects(userInfo, obj, methodName, parameters, CurrentUser(), false);
		}

		public ObjectDefinition GetDOD(UserInfo userInfo, string name)
		{
			return center.GetDOD(userInfo, name, CurrentUser(), false);
		}

		public ViewDefinition GetDODView(UserInfo userInfo, string name)
		{
			return center.GetDODView(userInfo, name, CurrentUser(), false);
		}

		public IConfiguration GetConfiguration(UserInfo userInfo, ConfigurationConsumerType consumer, string dodName, string configurationName)
		{
			return center.Get(userInfo, consumer, dodName, configurationName, CurrentUser(), false);
		}

		public List<string> GetConfigurationNames(UserInfo userInfo)
		{
			return center.GetDODs(userInfo, CurrentUser(), false);
		}
	}

	/// <summary>
	/// Runs a client's call: checks the invoker, turns errors into the contract's faults and
	/// notes the call in the statistic; subscriptions go to the processing centre with the
	/// client's callback channel as listener.
	/// </summary>
	internal class ClientOperationExecutor
	{
		private readonly Logger log = Logger.GetLogger(typeof(ClientOperationExecutor));
		private readonly IProcessingCenter center;

		public ClientOperationExecutor(IProcessingCenter processingCenter)
		{
			center = processingCenter;
		}

		public void CheckUserInvoker(UserInfo userInfo)
		{
			if (userInfo == null)
				throw new FaultException<AuthorisationFault>(new AuthorisationFault(new UnauthorizedAccessException("No user info")), "No user info");
		}

		public void Execute<T>(UserInfo userInfo, IStatisticCollector statistic, Func<T> operation, out T result, Func<string, string> describe)
		{
			CheckUserInvoker(userInfo);
			string description = describe(userInfo.UserName);
			try
			{
				result = operation();
			}
			catch (FaultException)
			{
				throw;
			}
			catch (Torsalin.Exceptions.ValidationException ex)
			{
				log.Warning(description + ": " + ex.Message);
				throw new FaultException<ValidateFault>(new ValidateFault(ex), ex.Message);
			}
			catch (Exception ex)
			{
				log.Error(description + ": " + ex.Message, ex);
				throw new FaultException<ServerContextFault>(new ServerContextFault(ex), ex.Message);
			}
			if (statistic != null)
				statistic.SaveStatistic("ClientOperation", description, userInfo.UserName, DateTime.Now);
		}

		public void Subscribe(UserInfo userInfo, ClientSubscription clientSubscription)
		{
			CheckUserInvoker(userInfo);
			if (OperationContext.Current != null)
				clientSubscription.Listener = OperationContext.Current.GetCallbackChannel<IContextListener>();
			center.Subscribe(userInfo, clientSubscription, ExecQueryHelper.CurrentUser(), false, true);
		}

		// A null subscription drops all of the user's subscriptions.
		public void Unsubscribe(UserInfo userInfo, ClientSubscription clientSubscription)
		{
			CheckUserInvoker(userInfo);
			if (clientSubscription == null)
				center.UnsubscribeAll(userInfo, ExecQueryHelper.CurrentUser(), false);
			else
				center.Unsubscribe(userInfo, clientSubscription, ExecQueryHelper.CurrentUser(), false);
		}

		public int Ping(UserInfo userInfo, int clientSubscriptionCount)
		{
			return center.Ping(userInfo, ExecQueryHelper.CurrentUser(), clientSubscriptionCount, false);
		}

		public void Notify(UserInfo userInfo, EntityStateEntry entry)
		{
			center.Notify(userInfo, ExecQueryHelper.CurrentUser(), entry, false);
		}

		/// <summary>
		/// The message goes to the centre's subscribers as a new entry: the server part its address
		/// names (a message-driven processing centre) takes it by its subject.
		/// </summary>
		public void SendMessage(DataContractMessage message, string clientId)
		{
			message.MessageHeader.ClientId = clientId;
			message.MessageHeader.SessionId = ManageableObject.Session(null);
			message.MessageHeader.UniqueMessageId = Guid.NewGuid().ToString();
			center.Update(new EntityStateEntry(message, System.Data.EntityState.Added));
		}
	}

	/// <summary>
	/// The statistics that clients send, kept by event source, and passed on to the server's
	/// statistic collector when one runs.
	/// </summary>
	public static class StatisticsResourceHolder
	{
		public static readonly StatisticsResource Resource = new StatisticsResource();
	}

	public class StatisticsResource
	{
		private readonly Dictionary<string, List<StatEventInfo>> bySource = new Dictionary<string, List<StatEventInfo>>();

		public IEnumerable<string> GetStatisticSources(UserInfo user)
		{
			lock (bySource)
				return bySource.Keys.ToList();
		}

		public string GetStatisticsAsXmlString(UserInfo user, string eventSourceName)
		{
			List<StatEventInfo> events;
			lock (bySource)
				events = bySource.TryGetValue(eventSourceName ?? string.Empty, out events) ? events.ToList() : new List<StatEventInfo>();
			return new XElement("Statistics", new XAttribute("EventSource", eventSourceName ?? string.Empty),
				events.Select(e => new XElement("Event",
					new XAttribute("EventType", e.EventType ?? string.Empty),
					new XAttribute("Key", e.Key ?? string.Empty),
					new XAttribute("Value", e.Value ?? string.Empty),
					new XAttribute("Time", e.Time)))).ToString();
		}

		/// <summary>
		/// With overwrite an event of the same type and key replaces the one kept.
		/// </summary>
		public void AddOrUpdateStatInfo(UserInfo userInfo, string clientUniqId, StatEventInfo eventInfo, bool overwrite)
		{
			string source = eventInfo.EventSource ?? string.Empty;
			lock (bySource)
			{
				List<StatEventInfo> events;
				if (!bySource.TryGetValue(source, out events))
					bySource[source] = events = new List<StatEventInfo>();
				if (overwrite)
					events.RemoveAll(e => e.EventType == eventInfo.EventType && e.Key == eventInfo.Key);
				events.Add(eventInfo);
			}
			if (RC.IsRegistered<IStatisticCollector>())
				RC.Get<IStatisticCollector>().SaveStatistic(eventInfo, clientUniqId, overwrite);
		}

		public void AddOrUpdateStatInfo(UserInfo userInfo, string clientUniqId, string eventType, string eventSource, string key, object value, bool overwrite)
		{
			AddOrUpdateStatInfo(userInfo, clientUniqId, new StatEventInfo { EventType = eventType, EventSource = eventSource, Key = key, Value = Convert.ToString(value), Time = DateTime.Now }, overwrite);
		}
	}
}
