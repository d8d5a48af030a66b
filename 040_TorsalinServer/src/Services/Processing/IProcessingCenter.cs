/*
 * Contract for a server processing centre that mirrors the WCF context operations (query, save,
 * validate, process, subscribe, definitions, configurations, notify, ping). Each of these also
 * takes an IUser and a fastCall flag. It further exposes its data source, context type and
 * assembly, Entity Framework context, factory and entity keys. It listens as an IContextListener
 * and must be disposed.
 */
using System;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.Environment;
using System.Collections;
using System.Linq.Expressions;
using System.Linq;
using System.Data.EntityClient;
using Torsalin.MetaData.Configuration;
using System.ServiceModel;
using System.Reflection;
using System.Collections.Generic;
using System.Data.Objects;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.Server.Services.Context;

namespace Torsalin.Server.Services.Processing {
    public interface IProcessingCenter : IContextListener, IDisposable {
        /// <summary>
        /// Имя точки обработки для кластера
        /// </summary>
        String Name { get; set; }

        /// <summary>
        /// query is object here. The generic overload below instead takes a typed expression that
        /// shapes an ObjectQuery&lt;T&gt;.
        /// </summary>
        IList GetObjects(UserInfo userInfo, string objectTypeString, Object query, IUser user, bool fastCall);
        IList<T> GetObjects<T>(UserInfo userInfo, Expression<Func<ObjectQuery<T>, IQueryable<T>>> query, IUser user, bool fastCall) where T : class;
        object SaveObjects(UserInfo userInfo, object obj, IUser user, bool fastCall);
        object ValidateObjects(UserInfo userInfo, object obj, IUser user, bool fastCall);
        object ProcessObjects(UserInfo userInfo, object obj, string methodName, Hashtable parameters, IUser user, bool fastCall);
        /// <summary>
        /// remoteClient is optional: callers through this interface that omit it pass false,
        /// whatever default an implementation declares.
        /// </summary>
        void Subscribe(UserInfo userInfo, ClientSubscription clientSubscribtion, IUser user, bool fastCall, bool remoteClient = false);
        void Unsubscribe(UserInfo userInfo, ClientSubscription clientSubscribtion, IUser user, bool fastCall);
        void UnsubscribeAll(UserInfo userInfo, IUser user, bool fastCall);
        Type GetContextType();
        Assembly GetTypeAssambly();
        ObjectDefinition GetDOD(UserInfo userInfo, string name, IUser user, bool fastCall);
        ViewDefinition GetDODView(UserInfo userInfo, string name, IUser user, bool fastCall);
        IConfiguration Get(UserInfo userInfo, ConfigurationConsumerType consumer, string dodName, string configurationName, IUser user, bool fastCall);
        List<string> GetDODs(UserInfo userInfo, IUser user, bool fastCall);
        void Notify(UserInfo userInfo, IUser user, EntityStateEntry entry, bool fastCall);
        /// <summary>
        /// Unlike the WCF Ping, which passes an int value, this takes a clientSubscriptionCount.
        /// </summary>
        int Ping(UserInfo userInfo, IUser user, int clientSubscriptionCount, bool fastCall);
        /// <summary>
        /// Returns the Entity Framework EntityKey for the given entity object.
        /// </summary>
        System.Data.EntityKey GetEntityKey(object entity);

        /// <summary>
        /// Источник данных
        /// </summary>
        string DataSource { get; }

        /// <summary>
        /// Попадает ли тип объекта в компетенцию обработка центра 
        /// На проверку попадают типы объектов только из базового DOD
        /// </summary>
        bool IsTypeOwner(Type objectType);

        /// <summary>
        /// Both this factory and GetObjectContext below give access to the centre's Entity
        /// Framework context.
        /// </summary>
        IEfContextFactory GetEfContextFactory();

        ObjectContext GetObjectContext();

        /// <summary>
        /// Selects what to delete by a predicate expression over T rather than by an object
        /// argument.
        /// </summary>
        void DeleteObjects<T>(UserInfo userInfo, Expression<Func<T, bool>> queryExpression, IUser user, bool fastCall) where T : class;

        bool UsePerdurableContext { get; set; }

        /// <summary>
        /// A selector that hands the centre's changes to its observers.
        /// </summary>
        Selector.IDataSelector CreateSelector();
    }
}
