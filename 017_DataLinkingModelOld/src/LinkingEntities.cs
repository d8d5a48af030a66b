/*
 * Exposes the model's entity sets through an Entity Framework ObjectContext and adapts loading to
 * self-tracking entities. Every constructor calls Initialize, which turns off proxy creation and
 * hooks ObjectMaterialized. As a result, each entity read from the store passes through
 * HandleObjectMaterialized before the caller sees it. There, an entity implementing
 * IObjectWithChangeTracker is marked unchanged, its earlier tracking switch is restored and its
 * reference keys are stored. The ObjectSet properties each build their set on first read and reuse
 * it afterwards, keyed by a set name that has to exist in the model's container.
 */
namespace Data.Linking.Model.Old
{
    using System.Collections.Generic;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Diagnostics.CodeAnalysis;

    public class LinkingEntities : ObjectContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look up a connection string entry called
        /// LinkingEntities in the application configuration rather than treating this text as the
        /// connection itself. The constructors pass their own literals instead of these constants,
        /// so editing a constant alone does not change what the parameterless constructor uses.
        /// </summary>
        public const string ConnectionString = "name=LinkingEntities";
        /// <summary>
        /// Must equal the entity container name in the model metadata; it is the default container
        /// that lets the short set names below resolve.
        /// </summary>
        public const string ContainerName = "LinkingEntities";

        #region Constructors
    
        /// <summary>
        /// Connects through the configuration entry named LinkingEntities; a missing entry surfaces
        /// as an error from the base constructor.
        /// </summary>
        public LinkingEntities()
            : base("name=LinkingEntities", "LinkingEntities")
        {
            this.Initialize();
        }
        /// <summary>
        /// Accepts either a full entity connection string or another "name=" reference. The
        /// container name stays fixed, so the metadata behind the string must define a container
        /// with that name.
        /// </summary>
        public LinkingEntities(string connectionString)
            : base(connectionString, "LinkingEntities")
        {
            this.Initialize();
        }
    
        /// <summary>
        /// Wraps a connection the caller built. Initialize still runs, so entities load the same
        /// way as with the other constructors.
        /// </summary>
        public LinkingEntities(EntityConnection connection)
            : base(connection, "LinkingEntities")
        {
            this.Initialize();
        }
    
        /// <summary>
        /// Must run in every constructor; without it, HandleObjectMaterialized would never be
        /// called. Loaded entities would then keep whatever state their tracker starts with, which
        /// is Added in ObjectChangeTracker.
        /// </summary>
        private void Initialize()
        {
            // With proxy creation off, queries return instances of the declared entity classes
            // themselves, the types their DataContract attributes describe.
            this.ContextOptions.ProxyCreationEnabled = false;
            // ObjectMaterialized fires once for each entity the context builds from query results,
            // after its scalar properties are filled.
            this.ObjectMaterialized += HandleObjectMaterialized;
        }
    
        private void HandleObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            // Entities that do not implement IObjectWithChangeTracker pass through untouched.
            var entity = e.Entity as IObjectWithChangeTracker;
            if (entity != null)
            {
                // Saved because MarkAsUnchanged may change the tracking switch. Restoring it in
                // finally returns the entity to its earlier setting, even if MarkAsUnchanged
                // throws. Example: a freshly built tracker starts with tracking off, so the entity
                // leaves this handler with tracking off even if marking turned it on.
                var savedChangeTrackingState = entity.ChangeTracker.ChangeTrackingEnabled;
                try
                {
                    entity.MarkAsUnchanged();
                }
                finally
                {
                    // The finally block restores the switch but does not catch; an exception from
                    // MarkAsUnchanged still propagates to the query.
                    entity.ChangeTracker.ChangeTrackingEnabled = savedChangeTrackingState;
                }
                // Reached only when MarkAsUnchanged returned normally; if it throws, no key values
                // are stored for that entity.
                this.StoreReferenceKeyValues(entity);
            }
        }

        #endregion

        #region ObjectSet Properties
    
        /// <summary>
        /// Each set getter calls CreateObjectSet with the set name on the first read, caches the
        /// result in its backing field and returns the cached set on later reads. A null field is
        /// the only trigger for creation.
        /// </summary>
        public ObjectSet<Abonent> Abonent
        {
            // The string must match the model's entity set name character for character. Renaming
            // only the property is harmless, but changing only the string breaks the first read of
            // the property.
            get  { return _abonent  ?? (_abonent  = CreateObjectSet<Abonent>("Abonent")); }
        }
        private ObjectSet<Abonent> _abonent;
    
        public ObjectSet<AbonentChannel> AbonentChannel
        {
            get  { return _abonentChannel  ?? (_abonentChannel  = CreateObjectSet<AbonentChannel>("AbonentChannel")); }
        }
        private ObjectSet<AbonentChannel> _abonentChannel;
    
        public ObjectSet<AbonentGroup> AbonentGroup
        {
            get  { return _abonentGroup  ?? (_abonentGroup  = CreateObjectSet<AbonentGroup>("AbonentGroup")); }
        }
        private ObjectSet<AbonentGroup> _abonentGroup;
    
        public ObjectSet<AbonentRouting> AbonentRouting
        {
            get  { return _abonentRouting  ?? (_abonentRouting  = CreateObjectSet<AbonentRouting>("AbonentRouting")); }
        }
        private ObjectSet<AbonentRouting> _abonentRouting;
    
        public ObjectSet<Channel> Channel
        {
            get  { return _channel  ?? (_channel  = CreateObjectSet<Channel>("Channel")); }
        }
        private ObjectSet<Channel> _channel;
    
        public ObjectSet<ChannelSub> ChannelSub
        {
            get  { return _channelSub  ?? (_channelSub  = CreateObjectSet<ChannelSub>("ChannelSub")); }
        }
        private ObjectSet<ChannelSub> _channelSub;
    
        public ObjectSet<DataEvent> DataEvent
        {
            get  { return _dataEvent  ?? (_dataEvent  = CreateObjectSet<DataEvent>("DataEvent")); }
        }
        private ObjectSet<DataEvent> _dataEvent;
    
        public ObjectSet<DataFormatter> DataFormatter
        {
            get  { return _dataFormatter  ?? (_dataFormatter  = CreateObjectSet<DataFormatter>("DataFormatter")); }
        }
        private ObjectSet<DataFormatter> _dataFormatter;
    
        public ObjectSet<DataOwner> DataOwner
        {
            get  { return _dataOwner  ?? (_dataOwner  = CreateObjectSet<DataOwner>("DataOwner")); }
        }
        private ObjectSet<DataOwner> _dataOwner;
    
        public ObjectSet<DataProtect> DataProtect
        {
            get  { return _dataProtect  ?? (_dataProtect  = CreateObjectSet<DataProtect>("DataProtect")); }
        }
        private ObjectSet<DataProtect> _dataProtect;
    
        /// <summary>
        /// Entities queried from this set go through the same materialization handler as every
        /// other set, so each arrives with its tracker already marked unchanged.
        /// </summary>
        public ObjectSet<FileContent> FileContent
        {
            get  { return _fileContent  ?? (_fileContent  = CreateObjectSet<FileContent>("FileContent")); }
        }
        private ObjectSet<FileContent> _fileContent;
    
        /// <summary>
        /// This is the context-wide set of stored messages; it is distinct from
        /// FileContent.Message, which holds only the messages linked to one file.
        /// </summary>
        public ObjectSet<Message> Message
        {
            get  { return _message  ?? (_message  = CreateObjectSet<Message>("Message")); }
        }
        private ObjectSet<Message> _message;
    
        public ObjectSet<MessageType> MessageType
        {
            get  { return _messageType  ?? (_messageType  = CreateObjectSet<MessageType>("MessageType")); }
        }
        private ObjectSet<MessageType> _messageType;
    
        public ObjectSet<MessageTypeAbonent> MessageTypeAbonent
        {
            get  { return _messageTypeAbonent  ?? (_messageTypeAbonent  = CreateObjectSet<MessageTypeAbonent>("MessageTypeAbonent")); }
        }
        private ObjectSet<MessageTypeAbonent> _messageTypeAbonent;
    
        public ObjectSet<Queue> Queue
        {
            get  { return _queue  ?? (_queue  = CreateObjectSet<Queue>("Queue")); }
        }
        private ObjectSet<Queue> _queue;
    
        public ObjectSet<QueueBad> QueueBad
        {
            get  { return _queueBad  ?? (_queueBad  = CreateObjectSet<QueueBad>("QueueBad")); }
        }
        private ObjectSet<QueueBad> _queueBad;
    
        public ObjectSet<QueueChannel> QueueChannel
        {
            get  { return _queueChannel  ?? (_queueChannel  = CreateObjectSet<QueueChannel>("QueueChannel")); }
        }
        private ObjectSet<QueueChannel> _queueChannel;
    
        public ObjectSet<QueueInPart> QueueInPart
        {
            get  { return _queueInPart  ?? (_queueInPart  = CreateObjectSet<QueueInPart>("QueueInPart")); }
        }
        private ObjectSet<QueueInPart> _queueInPart;
    
        public ObjectSet<QueuePart> QueuePart
        {
            get  { return _queuePart  ?? (_queuePart  = CreateObjectSet<QueuePart>("QueuePart")); }
        }
        private ObjectSet<QueuePart> _queuePart;
    
        /// <summary>
        /// Set names are passed exactly as the model spells them; the property name mirrors the
        /// string, which keeps the lookup working.
        /// </summary>
        public ObjectSet<RecievedDataCopy> RecievedDataCopy
        {
            get  { return _recievedDataCopy  ?? (_recievedDataCopy  = CreateObjectSet<RecievedDataCopy>("RecievedDataCopy")); }
        }
        private ObjectSet<RecievedDataCopy> _recievedDataCopy;
    
        public ObjectSet<RecievedTempTable> RecievedTempTable
        {
            get  { return _recievedTempTable  ?? (_recievedTempTable  = CreateObjectSet<RecievedTempTable>("RecievedTempTable")); }
        }
        private ObjectSet<RecievedTempTable> _recievedTempTable;
    
        public ObjectSet<RecivedDataModify> RecivedDataModify
        {
            get  { return _recivedDataModify  ?? (_recivedDataModify  = CreateObjectSet<RecivedDataModify>("RecivedDataModify")); }
        }
        private ObjectSet<RecivedDataModify> _recivedDataModify;
    
        public ObjectSet<RPA> RPA
        {
            get  { return _rPA  ?? (_rPA  = CreateObjectSet<RPA>("RPA")); }
        }
        private ObjectSet<RPA> _rPA;
    
        public ObjectSet<RPC> RPC
        {
            get  { return _rPC  ?? (_rPC  = CreateObjectSet<RPC>("RPC")); }
        }
        private ObjectSet<RPC> _rPC;
    
        public ObjectSet<ServerEmailOpts> ServerEmailOpts
        {
            get  { return _serverEmailOpts  ?? (_serverEmailOpts  = CreateObjectSet<ServerEmailOpts>("ServerEmailOpts")); }
        }
        private ObjectSet<ServerEmailOpts> _serverEmailOpts;
    
        public ObjectSet<ServerLogin> ServerLogin
        {
            get  { return _serverLogin  ?? (_serverLogin  = CreateObjectSet<ServerLogin>("ServerLogin")); }
        }
        private ObjectSet<ServerLogin> _serverLogin;
    
        public ObjectSet<ServerLoginAbonent> ServerLoginAbonent
        {
            get  { return _serverLoginAbonent  ?? (_serverLoginAbonent  = CreateObjectSet<ServerLoginAbonent>("ServerLoginAbonent")); }
        }
        private ObjectSet<ServerLoginAbonent> _serverLoginAbonent;
    
        public ObjectSet<ServerLoginChannel> ServerLoginChannel
        {
            get  { return _serverLoginChannel  ?? (_serverLoginChannel  = CreateObjectSet<ServerLoginChannel>("ServerLoginChannel")); }
        }
        private ObjectSet<ServerLoginChannel> _serverLoginChannel;
    
        public ObjectSet<ServerOperations> ServerOperations
        {
            get  { return _serverOperations  ?? (_serverOperations  = CreateObjectSet<ServerOperations>("ServerOperations")); }
        }
        private ObjectSet<ServerOperations> _serverOperations;
    
        public ObjectSet<ServerSchedule> ServerSchedule
        {
            get  { return _serverSchedule  ?? (_serverSchedule  = CreateObjectSet<ServerSchedule>("ServerSchedule")); }
        }
        private ObjectSet<ServerSchedule> _serverSchedule;
    
        public ObjectSet<ServerScheduleAbonent> ServerScheduleAbonent
        {
            get  { return _serverScheduleAbonent  ?? (_serverScheduleAbonent  = CreateObjectSet<ServerScheduleAbonent>("ServerScheduleAbonent")); }
        }
        private ObjectSet<ServerScheduleAbonent> _serverScheduleAbonent;
    
        public ObjectSet<ServerScheduleParameter> ServerScheduleParameter
        {
            get  { return _serverScheduleParameter  ?? (_serverScheduleParameter  = CreateObjectSet<ServerScheduleParameter>("ServerScheduleParameter")); }
        }
        private ObjectSet<ServerScheduleParameter> _serverScheduleParameter;
    
        public ObjectSet<ServerServer> ServerServer
        {
            get  { return _serverServer  ?? (_serverServer  = CreateObjectSet<ServerServer>("ServerServer")); }
        }
        private ObjectSet<ServerServer> _serverServer;
    
        public ObjectSet<ServerZone> ServerZone
        {
            get  { return _serverZone  ?? (_serverZone  = CreateObjectSet<ServerZone>("ServerZone")); }
        }
        private ObjectSet<ServerZone> _serverZone;
    
        public ObjectSet<ServiceMessage> ServiceMessage
        {
            get  { return _serviceMessage  ?? (_serviceMessage  = CreateObjectSet<ServiceMessage>("ServiceMessage")); }
        }
        private ObjectSet<ServiceMessage> _serviceMessage;
    
        public ObjectSet<ServiceMessageType> ServiceMessageType
        {
            get  { return _serviceMessageType  ?? (_serviceMessageType  = CreateObjectSet<ServiceMessageType>("ServiceMessageType")); }
        }
        private ObjectSet<ServiceMessageType> _serviceMessageType;
    
        public ObjectSet<UnstructuredData> UnstructuredData
        {
            get  { return _unstructuredData  ?? (_unstructuredData  = CreateObjectSet<UnstructuredData>("UnstructuredData")); }
        }
        private ObjectSet<UnstructuredData> _unstructuredData;
    
        /// <summary>
        /// Names containing underscores are passed through unchanged; CreateObjectSet takes the
        /// string as written.
        /// </summary>
        public ObjectSet<C_TempTable> C_TempTable
        {
            get  { return _c_TempTable  ?? (_c_TempTable  = CreateObjectSet<C_TempTable>("C_TempTable")); }
        }
        private ObjectSet<C_TempTable> _c_TempTable;
    
        public ObjectSet<DataOwnerQuery> DataOwnerQuery
        {
            get  { return _dataOwnerQuery  ?? (_dataOwnerQuery  = CreateObjectSet<DataOwnerQuery>("DataOwnerQuery")); }
        }
        private ObjectSet<DataOwnerQuery> _dataOwnerQuery;
    
        public ObjectSet<DataOwnerQueryAbonent> DataOwnerQueryAbonent
        {
            get  { return _dataOwnerQueryAbonent  ?? (_dataOwnerQueryAbonent  = CreateObjectSet<DataOwnerQueryAbonent>("DataOwnerQueryAbonent")); }
        }
        private ObjectSet<DataOwnerQueryAbonent> _dataOwnerQueryAbonent;
    
        public ObjectSet<DataOwnerQueryValue> DataOwnerQueryValue
        {
            get  { return _dataOwnerQueryValue  ?? (_dataOwnerQueryValue  = CreateObjectSet<DataOwnerQueryValue>("DataOwnerQueryValue")); }
        }
        private ObjectSet<DataOwnerQueryValue> _dataOwnerQueryValue;
    
        /// <summary>
        /// A new entity set follows the same pattern: a property plus a backing field, with a
        /// string naming a set that exists in the container.
        /// </summary>
        public ObjectSet<TempData> TempData
        {
            get  { return _tempData  ?? (_tempData  = CreateObjectSet<TempData>("TempData")); }
        }
        private ObjectSet<TempData> _tempData;

        #endregion
    }
}
