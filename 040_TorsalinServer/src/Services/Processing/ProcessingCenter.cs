using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.ServiceModel;
using Torsalin.Common.Environment;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;
using Torsalin.Server.MetaData.Interfaces;

namespace Torsalin.Server.Services.Processing
{
    /// <summary>
    /// Процессинговый центр: читает и сохраняет объекты своего источника данных (контексты EF из
    /// фабрики источника) и рассылает изменения объектов подписчикам, чьи запросы их принимают.
    /// Регистрируется в RC как IProcessingCenter под своим именем, по которому его находят модули.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class ProcessingCenter : IProcessingCenter, IProcessingCenterBridgeIn, IProcessingCenterManagement
    {
        private readonly Logger log = Logger.GetLogger(typeof(ProcessingCenter));
        private readonly List<Subscriber> subscribers = new List<Subscriber>();
        private ObjectContext perdurableContext;
        private bool registered;

        /// <summary>
        /// Подписка клиента вместе с её владельцем.
        /// </summary>
        private class Subscriber
        {
            public UserInfo UserInfo;
            public ClientSubscription Subscription;
            public bool RemoteClient;
        }

        public ProcessingCenter(ProcessingCenterService service)
        {
            Name = service.Name;
            DataSource = service.DataSource;
            UsePerdurableContext = service.UsePerdurableContext;
            Address = service.Address;
            MetadataConfigurationServiceName = service.MetadataConfigurationServiceName;
        }

        /// <summary>
        /// Имя точки обработки для кластера
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Источник данных
        /// </summary>
        public string DataSource { get; private set; }

        public bool UsePerdurableContext { get; set; }

        /// <summary>
        /// Базовый адрес WCF-точек центра (RemoteBridgeIn, Control)
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// Имя сервиса конфигурирования метаданных
        /// </summary>
        public string MetadataConfigurationServiceName { get; private set; }

        /// <summary>
        /// Фабрика контекстов источника данных (зарегистрированная в RC под именем источника)
        /// </summary>
        public IEfContextFactory EfContextFactory { get; set; }

        /// <summary>
        /// Находит фабрику контекстов источника и публикует центр в RC под его именем.
        /// </summary>
        public void Initialize()
        {
            if (EfContextFactory == null && !String.IsNullOrEmpty(DataSource) && RC.IsRegistered<IEfContextFactory>(DataSource))
                EfContextFactory = RC.Get<IEfContextFactory>(DataSource);
            if (EfContextFactory == null)
                log.Warning("Processing center '" + Name + "': data source '" + DataSource + "' is not registered; only subscriptions work.");

            RC.Register<IProcessingCenter>(this, Name);
            registered = true;
        }

        #region Subscriptions

        public void Subscribe(UserInfo userInfo, ClientSubscription clientSubscribtion, IUser user, bool fastCall, bool remoteClient = false)
        {
            lock (subscribers)
            {
                if (!subscribers.Any(s => ReferenceEquals(s.Subscription, clientSubscribtion)))
                    subscribers.Add(new Subscriber { UserInfo = userInfo, Subscription = clientSubscribtion, RemoteClient = remoteClient });
            }
        }

        public void Unsubscribe(UserInfo userInfo, ClientSubscription clientSubscribtion, IUser user, bool fastCall)
        {
            lock (subscribers)
                subscribers.RemoveAll(s => ReferenceEquals(s.Subscription, clientSubscribtion) || (s.Subscription.Equals(clientSubscribtion) && s.UserInfo == userInfo));
        }

        public void UnsubscribeAll(UserInfo userInfo, IUser user, bool fastCall)
        {
            lock (subscribers)
                subscribers.RemoveAll(s => s.UserInfo == userInfo);
        }

        /// <summary>
        /// Число подписок клиента на центре (клиент сравнивает его со своим и переподписывается).
        /// </summary>
        public int Ping(UserInfo userInfo, IUser user, int clientSubscriptionCount, bool fastCall)
        {
            lock (subscribers)
                return subscribers.Count(s => s.UserInfo == userInfo);
        }

        /// <summary>
        /// Рассылает изменение объекта подписчикам; сломанные подписки снимаются.
        /// </summary>
        public void Update(EntityStateEntry entry)
        {
            Subscriber[] current;
            lock (subscribers)
                current = subscribers.ToArray();
            foreach (Subscriber s in current)
            {
                bool alive;
                try
                {
                    alive = s.Subscription.Update(entry);
                }
                catch (Exception ex)
                {
                    log.Error("Processing center '" + Name + "': subscriber failed", ex);
                    alive = false;
                }
                if (!alive)
                    lock (subscribers)
                        subscribers.Remove(s);
            }
        }

        public void Notify(UserInfo userInfo, IUser user, EntityStateEntry entry, bool fastCall)
        {
            Update(entry);
        }

        #endregion

        #region Data

        public IEfContextFactory GetEfContextFactory()
        {
            return EfContextFactory;
        }

        public Selector.IDataSelector CreateSelector()
        {
            return new Selector.DataSelector(this);
        }

        public ObjectContext GetObjectContext()
        {
            if (EfContextFactory == null)
                throw new InvalidOperationException("Processing center '" + Name + "' has no data source '" + DataSource + "'.");
            if (!UsePerdurableContext)
                return EfContextFactory.GetContext();
            return perdurableContext ?? (perdurableContext = EfContextFactory.GetContext());
        }

        public Type GetContextType()
        {
            return EfContextFactory == null ? null : EfContextFactory.ContextType;
        }

        public Assembly GetTypeAssambly()
        {
            Type contextType = GetContextType();
            return contextType == null ? null : contextType.Assembly;
        }

        public bool IsTypeOwner(Type objectType)
        {
            return EfContextFactory != null && EfContextFactory.IsTypeOwner(objectType);
        }

        private void Release(ObjectContext context)
        {
            if (context != perdurableContext)
                context.Dispose();
        }

        public IList<T> GetObjects<T>(UserInfo userInfo, Expression<Func<ObjectQuery<T>, IQueryable<T>>> query, IUser user, bool fastCall) where T : class
        {
            ObjectContext context = GetObjectContext();
            try
            {
                ObjectQuery<T> set = context.CreateObjectSet<T>();
                set.MergeOption = MergeOption.NoTracking;
                IQueryable<T> result = query == null ? set : query.Compile()(set);
                return result.ToList();
            }
            finally
            {
                Release(context);
            }
        }

        /// <summary>
        /// Объекты типа по его имени; query - лямбда Func&lt;ObjectQuery&lt;T&gt;, IQueryable&lt;T&gt;&gt; или null (все).
        /// </summary>
        public IList GetObjects(UserInfo userInfo, string objectTypeString, object query, IUser user, bool fastCall)
        {
            Type type = ResolveType(objectTypeString);
            MethodInfo method = GetType().GetMethods().First(m => m.Name == "GetObjects" && m.IsGenericMethodDefinition).MakeGenericMethod(type);
            try
            {
                return (IList)method.Invoke(this, new[] { userInfo, query, user, fastCall });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Сохраняет объект или перечень объектов: новые добавляются, прочие сохраняются как изменённые;
        /// после сохранения изменения рассылаются подписчикам.
        /// </summary>
        public object SaveObjects(UserInfo userInfo, object obj, IUser user, bool fastCall)
        {
            if (obj == null)
                return null;
            List<object> entities = Entities(obj);
            var entries = new List<EntityStateEntry>();
            ObjectContext context = GetObjectContext();
            try
            {
                foreach (object entity in entities)
                {
                    IEntityWithKey withKey = entity as IEntityWithKey;
                    string set = EntitySetName(context, entity.GetType());
                    if (withKey == null || withKey.EntityKey == null || withKey.EntityKey.IsTemporary)
                    {
                        context.AddObject(set, entity);
                        entries.Add(new EntityStateEntry(entity, EntityState.Added));
                    }
                    else
                    {
                        context.AttachTo(set, entity);
                        context.ObjectStateManager.ChangeObjectState(entity, EntityState.Modified);
                        entries.Add(new EntityStateEntry(entity, EntityState.Modified));
                    }
                }
                context.SaveChanges();
                foreach (object entity in entities)
                    context.Detach(entity);
            }
            finally
            {
                Release(context);
            }
            foreach (EntityStateEntry entry in entries)
                Update(entry);
            return obj;
        }

        public void DeleteObjects<T>(UserInfo userInfo, Expression<Func<T, bool>> queryExpression, IUser user, bool fastCall) where T : class
        {
            var deleted = new List<T>();
            ObjectContext context = GetObjectContext();
            try
            {
                deleted.AddRange(context.CreateObjectSet<T>().Where(queryExpression));
                foreach (T entity in deleted)
                    context.DeleteObject(entity);
                context.SaveChanges();
            }
            finally
            {
                Release(context);
            }
            foreach (T entity in deleted)
                Update(new EntityStateEntry(entity, EntityState.Deleted));
        }

        /// <summary>
        /// Ошибки проверки объектов по их атрибутам (пустой список - объекты верны).
        /// </summary>
        public object ValidateObjects(UserInfo userInfo, object obj, IUser user, bool fastCall)
        {
            var errors = new List<string>();
            foreach (object entity in Entities(obj))
            {
                var results = new List<ValidationResult>();
                Validator.TryValidateObject(entity, new ValidationContext(entity, null, null), results, true);
                errors.AddRange(results.Select(r => r.ErrorMessage));
            }
            return errors;
        }

        /// <summary>
        /// Вызывает у объекта метод обработки methodName; параметры берутся по именам из parameters.
        /// </summary>
        public object ProcessObjects(UserInfo userInfo, object obj, string methodName, Hashtable parameters, IUser user, bool fastCall)
        {
            MethodInfo method = obj.GetType().GetMethod(methodName);
            if (method == null)
                throw new MissingMethodException(obj.GetType().FullName, methodName);
            object[] args = method.GetParameters().Select(p => parameters != null && parameters.ContainsKey(p.Name) ? parameters[p.Name] : null).ToArray();
            try
            {
                return method.Invoke(obj, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public EntityKey GetEntityKey(object entity)
        {
            IEntityWithKey withKey = entity as IEntityWithKey;
            if (withKey != null && withKey.EntityKey != null)
                return withKey.EntityKey;
            ObjectContext context = GetObjectContext();
            try
            {
                return context.CreateEntityKey(EntitySetName(context, entity.GetType()), entity);
            }
            finally
            {
                Release(context);
            }
        }

        private static List<object> Entities(object obj)
        {
            IEnumerable many = obj as IEnumerable;
            return many != null && !(obj is string) ? many.Cast<object>().ToList() : new List<object> { obj };
        }

        /// <summary>
        /// Полное имя набора сущностей, которому принадлежит тип (или его базовый тип).
        /// </summary>
        private static string EntitySetName(ObjectContext context, Type type)
        {
            EntityContainer container = context.MetadataWorkspace.GetEntityContainer(context.DefaultContainerName, DataSpace.CSpace);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                EntitySet set = container.BaseEntitySets.OfType<EntitySet>().FirstOrDefault(s => s.ElementType.Name == t.Name);
                if (set != null)
                    return container.Name + "." + set.Name;
            }
            throw new ArgumentException("Type '" + type.FullName + "' is not an entity of " + container.Name + ".");
        }

        private Type ResolveType(string typeString)
        {
            Assembly assembly = GetTypeAssambly();
            Type type = Type.GetType(typeString) ?? (assembly == null ? null : assembly.GetType(typeString));
            if (type == null)
                throw new ArgumentException("Type '" + typeString + "' is not found.");
            return type;
        }

        #endregion

        #region Metadata

        /// <summary>
        /// Описания объектов и конфигурации клиента даёт сервис метаданных, названный в
        /// MetadataConfigurationServiceName.
        /// </summary>
        private IConfigurationSteward Steward
        {
            get
            {
                if (String.IsNullOrEmpty(MetadataConfigurationServiceName) || !RC.IsRegistered<IConfigurationSteward>(MetadataConfigurationServiceName))
                    throw new NotSupportedException("Metadata service is not available in processing center '" + Name + "'.");
                return RC.Get<IConfigurationSteward>(MetadataConfigurationServiceName);
            }
        }

        public ObjectDefinition GetDOD(UserInfo userInfo, string name, IUser user, bool fastCall)
        {
            return Steward.GetDOD(name, user);
        }

        public ViewDefinition GetDODView(UserInfo userInfo, string name, IUser user, bool fastCall)
        {
            return Steward.GetDODView(name, user);
        }

        public IConfiguration Get(UserInfo userInfo, ConfigurationConsumerType consumer, string dodName, string configurationName, IUser user, bool fastCall)
        {
            return Steward.GetConfiguration(consumer, dodName, configurationName, user);
        }

        public List<string> GetDODs(UserInfo userInfo, IUser user, bool fastCall)
        {
            return Steward.GetDODs();
        }

        #endregion

        #region Remote bridge and control

        /// <summary>
        /// Изменение объекта, пришедшее от удалённого моста.
        /// </summary>
        public void BridgeUpdate(EntityStateEntry entry)
        {
            Update(entry);
        }

        public string GetName()
        {
            return Name;
        }

        public string GetDataSource()
        {
            return DataSource;
        }

        public int GetSubscriptionCount()
        {
            lock (subscribers)
                return subscribers.Count;
        }

        #endregion

        public void Dispose()
        {
            lock (subscribers)
                subscribers.Clear();
            if (perdurableContext != null)
            {
                perdurableContext.Dispose();
                perdurableContext = null;
            }
            if (registered && RC.IsRegistered<IProcessingCenter>(Name) && RC.Get<IProcessingCenter>(Name) == this)
                RC.Unregister<IProcessingCenter>(Name);
            registered = false;
        }
    }

    /// <summary>
    /// Точка, через которую удалённый мост передаёт центру изменения объектов.
    /// </summary>
    [ServiceContract]
    public interface IProcessingCenterBridgeIn
    {
        [OperationContract]
        void BridgeUpdate(EntityStateEntry entry);
    }

    /// <summary>
    /// Точка управления центром.
    /// </summary>
    [ServiceContract]
    public interface IProcessingCenterManagement
    {
        [OperationContract]
        string GetName();

        [OperationContract]
        string GetDataSource();

        [OperationContract]
        int GetSubscriptionCount();
    }

    /// <summary>
    /// WCF-хост центра на его базовом адресе (точки добавляет ProcessingCenterService).
    /// </summary>
    public class ProcessingCenterHost : ServiceHost
    {
        public ProcessingCenterHost(ProcessingCenter processingCenter)
            : base(processingCenter, new Uri(processingCenter.Address))
        {
        }

        /// <summary>
        /// Mono's net.tcp transport cannot share one port between endpoints: there the endpoints
        /// after the first listen on the next ports (their addresses stay as published).
        /// </summary>
        protected override void OnOpening()
        {
            base.OnOpening();
            if (Type.GetType("Mono.Runtime") == null)
                return;
            int shift = 0;
            foreach (System.ServiceModel.Description.ServiceEndpoint endpoint in Description.Endpoints)
                if (endpoint.ListenUri.Scheme == Uri.UriSchemeNetTcp && shift++ > 0)
                    endpoint.ListenUri = new UriBuilder(endpoint.Address.Uri) { Port = endpoint.Address.Uri.Port + shift - 1 }.Uri;
        }
    }
}
