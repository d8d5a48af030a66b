/*
 * Exposes one WCF endpoint through which clients read, save, validate and process entity objects,
 * fetch object definitions, views and configurations, manage change subscriptions, exchange
 * messages and record usage statistics. The service attribute makes one shared instance serve
 * concurrent calls, so its fields are shared by every caller. Most data methods follow one
 * pattern: they pass the user, uiService and a lambda calling the matching ExecQueryHelper method
 * to clientOperation.Execute, together with a function that builds a short label such as "Get
 * Customer". They then return the value that Execute writes to its out parameter. The statistics
 * methods go straight to StatisticsResourceHolder.Resource and skip the audit types that
 * statistics recording itself creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.ServiceModel;
using Torsalin.Common.Configuration;
using Torsalin.Common.Environment;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.Server.Services.Processing;
using Torsalin.Statistic;

namespace Torsalin.Server.Services.Context
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, MaxItemsInObjectGraph=int.MaxValue)]
	public partial class WcfContextDataService : IWcfContextDataService
	{
		#region Members
		/// <summary>
		/// Extra types for the DataContractSerializer built in GetObjects; it stays null until
		/// something in the assembly assigns KnownTypes.
		/// </summary>
		IEnumerable<Type> knownTypes;
		internal IEnumerable<Type> KnownTypes
		{
			get { return knownTypes; }
			set { knownTypes = value; }
		}
		private Logger log = Logger.GetLogger(typeof(WcfContextDataService));
		/// <summary>
		/// Set once by the constructor and never reassigned, so every caller of the single shared
		/// instance sees the same processing center.
		/// </summary>
		private readonly IProcessingCenter processingCenter;
		#endregion

		#region Constructors
		public WcfContextDataService(IProcessingCenter processingCenter)
		{
			this.processingCenter = processingCenter;
		}
		#endregion
		
		#region IContextDataService Members
		/// <summary>
		/// The result may arrive wrapped in an UnknownEntity, whose Value is returned as an IList.
		/// A bare IList is returned as is. Anything else, including a null result or a non-list
		/// Value, yields null rather than an exception.
		/// </summary>
		public IList GetObjects(UserInfo userInfo, string objectTypeString, object query)
		{
			object res = null;
			var ser = new DataContractSerializer(typeof(List<EntityObject>), KnownTypes);
			clientOperation.Execute(userInfo, uiService, () => ExecQueryHelper.GetObjects(userInfo, objectTypeString, query), out res, s => string.Format("Get {0}", objectTypeString));
			if (res is UnknownEntity)
				return (res as UnknownEntity).Value as IList;
			else if (res is IList)
				return (res as IList);
			else
				return null;
		}
		/// <summary>
		/// Сохраняет объекты
		/// </summary>
		/// <param name="userInfo">Информация о пользователе</param>
		/// <param name="obj">Объекты для сохранения. Объект притивоположный тому, который был получен при выполнениии метода GetObjects</param>
		/// <returns>Сохраненные объекты, но без ссылок</returns>
		public object SaveObjects(UserInfo userInfo, object obj)
		{
			object res = null;
			// The null check comes before Execute because the label lambda calls obj.GetType(),
			// and there is nothing to save anyway.
			if (obj == null)
				return null;
			clientOperation.Execute(userInfo, uiService, () => ExecQueryHelper.SaveObjects(userInfo, obj), out res, s => string.Format("Save {0}", obj.GetType().Name));
			return res;
		}
		public void Subscribe(UserInfo userInfo, ClientSubscription clientSubscribtion)
		{
			clientOperation.Subscribe(userInfo, clientSubscribtion);
		}
		public void Unsubscribe(UserInfo userInfo, ClientSubscription clientSubscribtion)
		{
			clientOperation.Unsubscribe(userInfo, clientSubscribtion);
		}
		/// <summary>
		/// Reuses the single-subscription Unsubscribe call, passing a null subscription rather than
		/// a separate method.
		/// </summary>
		public void UnsubscribeAll(UserInfo userInfo)
		{
			clientOperation.Unsubscribe(userInfo, null);
		}
		public int Ping(UserInfo userInfo, int clientSubscriptionCount)
		{
			// The invoker check runs before the ping, so an unknown caller is handled there before
			// any ping bookkeeping is done.
			clientOperation.CheckUserInvoker(userInfo);
			return clientOperation.Ping(userInfo, clientSubscriptionCount);
		}
		#region IQueryableService Members
		/// <summary>
		/// Валидация объекта
		/// </summary>
		/// <param name="obj">Объект для валидации</param>
		/// <returns>Лист строк, где строки являются ошибками валидации объекта</returns>
		public object ValidateObjects(UserInfo userInfo, object obj)
		{
			object res = null;
			// Goes through the same Execute path as the other data calls; per its summary, the
			// returned object is the list of validation error strings.
			clientOperation.Execute(userInfo, uiService, () => ExecQueryHelper.ValidateObjects(userInfo, obj), out res, (s) => string.Format("Validate {0}", obj.GetType().Name));
			return res;
		}
		public object ProcessObjects(UserInfo userInfo, object obj, string methodName, Hashtable parameters)
		{
			object res = null;
			clientOperation.Execute(userInfo, uiService, () => ExecQueryHelper.ProcessObjects(userInfo, obj, methodName, parameters), out res, (s) => string.Format("Process {0}", obj.GetType().Name));
			// A custom method's result is unwrapped from UnknownEntity just as in GetObjects, but
			// here any Value is returned, list or not.
			if (res is UnknownEntity)
				return (res as UnknownEntity).Value;
			return res;
		}

		public Torsalin.MetaData.Configuration.DOD.ObjectDefinition GetDOD(UserInfo userInfo, string name)
		{
			Torsalin.MetaData.Configuration.DOD.ObjectDefinition res = null;
			clientOperation.Execute(userInfo, uiService, () => ExecQueryHelper.GetDOD(userInfo, name), out res, s => string.Format("Get Definition {0}", name));
			// (this version's ObjectDefinition has no Owner to clear before sending)
			return res;
		}

		public ViewDefinition GetDODView(UserInfo userInfo, string name)
		{
			ViewDefinition res = null;
			clientOperation.Execute(userInfo, uiService, () => ExecQueryHelper.GetDODView(userInfo, name), out res, (s) => string.Format("Get View {0}", name));
			return res;
		}

		/// <summary>
		/// Fetches the configuration named by configurationName for the given consumer type and
		/// object definition.
		/// </summary>
		public Torsalin.MetaData.Interfaces.IConfiguration Get(UserInfo userInfo, ConfigurationConsumerType consumer, string dodName, string configurationName)
		{
			Torsalin.MetaData.Interfaces.IConfiguration res = null;
			clientOperation.Execute(userInfo, uiService, () => ExecQueryHelper.GetConfiguration(userInfo, consumer, dodName, configurationName), out res, s => string.Format("Get Configuration {0}", dodName, configurationName));
			return res;
		}
		public List<string> GetDODs(UserInfo userInfo)
		{
			List<string> res = null;
			clientOperation.Execute(userInfo, uiService, () => ExecQueryHelper.GetConfigurationNames(userInfo), out res, s => string.Format("Get configuration names"));
			return res;
		}
		#endregion IQueryableService Members

		#region ISubscribable Members

		/// <summary>
		/// Passes the changed entity's state entry straight to clientOperation, which owns the
		/// subscriber bookkeeping.
		/// </summary>
		public void Notify(UserInfo userInfo, EntityStateEntry entry)
		{
			clientOperation.Notify(userInfo, entry);
		}

		public void SendMessage(string to, string from, string subject, TypedObject obj, string clientId)
		{
			// The four routing and content fields go into a DataContractMessage, and clientId is
			// passed alongside it rather than inside it.
			clientOperation.SendMessage(new DataContractMessage { ToHandlerAddress = to, FromHandlerAddress = from, Subject = subject, ObjectBody = obj }, clientId);
		}
		#endregion ISubscribable Members

		#region Statictics
		/// <summary>
		/// Проверяем: если это объекты, создаваемые при статистическом учете, то не ведем их статистику
		/// </summary>
		/// <param name="objectTypeString"></param>
		/// <returns></returns>
		private bool CheckStatisticObjects(string objectTypeString)
		{
			// (the audit and employee-work models are not in this program: their types are matched by name)
			if (objectTypeString != null && (objectTypeString.EndsWith(".AuditHistory") || objectTypeString.EndsWith(".l_EmployeeWorkInfo")))
				return false;
			// True means the source should be recorded. A null source is not filtered and also
			// returns true.
			return true;
		}

		public List<string> GetStatisticSources(UserInfo user)
		{
			// The sources are copied into a new List so the contract returns a concrete list
			// whatever sequence the resource gives back.
			var ss = StatisticsResourceHolder.Resource.GetStatisticSources(user);
			return new List<string>(ss);
		}

		public string GetStatistics(UserInfo user, string eventSourceName)
		{
			return StatisticsResourceHolder.Resource.GetStatisticsAsXmlString(user, eventSourceName);
		}

		public void SaveStatistic(UserInfo userInfo, string clientUniqId, StatEventInfo eventInfo, bool overwrite)
		{
			// Filters on EventSource: for example, "X.AuditHistory" makes CheckStatisticObjects
			// return false, so nothing is stored. Other sources are added or, when overwrite is
			// set, replaced.
			if (CheckStatisticObjects(eventInfo.EventSource))
				StatisticsResourceHolder.Resource.AddOrUpdateStatInfo(userInfo, clientUniqId, eventInfo, overwrite);
		}

		public void SaveStatistic2(	UserInfo userInfo, string clientUniqId, string eventType, string eventSource, string key, object value, bool overwrite)
		{
			// Same filter as SaveStatistic, applied to the loose eventSource argument before the
			// key/value form of AddOrUpdateStatInfo is called.
			if (CheckStatisticObjects(eventSource))
				StatisticsResourceHolder.Resource.AddOrUpdateStatInfo(userInfo, clientUniqId, eventType, eventSource, key, value, overwrite);
		}

		#endregion
	}
	#endregion IContextDataService Members
}
