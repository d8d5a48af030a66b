/*
 * Duplex WCF contract through which clients read, save, validate and process objects, manage
 * change subscriptions, fetch object definitions, views and configurations, pass messages and
 * record statistics. Every operation except SendMessage takes a UserInfo first. The callback
 * contract is IContextListener, so the binding must support duplex channels. Most operations
 * declare AuthorisationFault and ServerContextFault. SaveObjects, ValidateObjects and
 * ProcessObjects add ValidateFault.
 */
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Torsalin.Common.Environment;
using Torsalin.Common.Querying;
using Torsalin.Common.WCF;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.Statistic;

namespace Torsalin.Server.Services.Context {
    /// <summary>
    /// WCF calls the static RegisterKnownTypes method on WcfContextDataServiceKnownTypes to get
    /// extra types. The object, IList and Hashtable parameters and results can carry only runtime
    /// types listed there or in ServiceKnownType attributes.
    /// </summary>
    [ServiceKnownType("RegisterKnownTypes", typeof(WcfContextDataServiceKnownTypes))]
    [CyclicReferencesAware(true)]
    [ServiceContract(CallbackContract = typeof (IContextListener))] 
    public interface IWcfContextDataService
    {
        /// <summary>
        /// query is typed object, so whatever query class a client sends must be a known type. The
        /// declared faults reach the client as typed FaultException&lt;T&gt;.
        /// </summary>
        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        IList GetObjects(UserInfo user, string objectTypeString, object query);

        /// <summary>
        /// The result is object, so its runtime type also has to be known. A validation failure can
        /// reach the client as a typed ValidateFault.
        /// </summary>
        [FaultContract(typeof (ValidateFault))]
        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        object SaveObjects(UserInfo user, object obj);

        /// <summary>
        /// No faults are declared, so a server error here reaches the client as an untyped fault.
        /// </summary>
        [OperationContract]
        int Ping(UserInfo user, int val);

        /// <summary>
        /// WCF uses operation parameter names as message element names, so renaming
        /// clientSubscribtion changes the wire message.
        /// </summary>
        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        void Subscribe(UserInfo user, ClientSubscription clientSubscribtion); 

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        void Unsubscribe(UserInfo user, ClientSubscription clientSubscribtion); 

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        void UnsubscribeAll(UserInfo user); 

        [FaultContract(typeof(ValidateFault))]
        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        object ValidateObjects(UserInfo user, object obj);

        /// <summary>
        /// Hashtable values are object-typed, so each value passed in parameters must be a
        /// serializable known type.
        /// </summary>
        [FaultContract(typeof(ValidateFault))]
        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        object ProcessObjects(UserInfo user, object obj, string methodName, Hashtable parameters);

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        ObjectDefinition GetDOD(UserInfo user, string name);

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        ViewDefinition GetDODView(UserInfo user, string name);

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        // The configurations the clients ask for (Mono's WCF leaves the contract's known types out of
        // an answer typed as an interface).
        [ServiceKnownType(typeof(Torsalin.MetaData.Configuration.Arrangement.ArrangementItem))]
        [ServiceKnownType(typeof(Torsalin.MetaData.Configuration.Editor.EditorDefinition))]
        [ServiceKnownType(typeof(Torsalin.MetaData.Configuration.Part.PartDefinition))]
        IConfiguration Get(UserInfo user, ConfigurationConsumerType consumer, string dodName, string configurationName);

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        List<string> GetDODs(UserInfo user);
        
        /// <summary>
        /// The operation is not marked one-way, so the caller still waits for the reply even though
        /// it returns nothing. No faults are declared.
        /// </summary>
        [OperationContract]
        void Notify(UserInfo userInfo, EntityStateEntry entry);

        /// <summary>
        /// A message to the server part named by "to" (such as "MessageDrivenProcessingCenter.Yasen"),
        /// handled by the subject; the answer comes back to the client's subscriptions.
        /// </summary>
        [OperationContract]
        void SendMessage(string to, string from, string subject, TypedObject obj, string clientId);

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        List<string> GetStatisticSources(UserInfo user);

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        string GetStatistics(UserInfo user, string eventSourceName);

        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        [OperationContract]
        void SaveStatistic(UserInfo userInfo, string clientUniqId, StatEventInfo eventInfo, bool overwrite);

        /// <summary>
        /// WCF operation names must be unique within a contract, so this variant needs its own
        /// name. value is object and needs a known type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(ServerContextFault))]
        void SaveStatistic2(UserInfo userInfo, string clientUniqId, string eventType, string eventSource, string key, object value, bool overwrite);
        
    }
}
