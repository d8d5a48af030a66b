/*
 * Entity Framework object context that opens one model container and exposes its entity sets as
 * lazily created typed sets. Each constructor picks a connection source and then runs the same
 * setup, which turns off proxy creation and subscribes to the materialization event. Every entity
 * read from the store that implements the change-tracker interface is then marked unchanged and
 * has its reference key values stored before callers see it.
 */
namespace Data.Common.Model
{
    using System.Data.Objects;
    using System.Data.EntityClient;

    public class Entities : ObjectContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look up a connection string called Entities in
        /// the application's configuration, so the parameterless constructor depends on that entry
        /// being present.
        /// </summary>
        public const string ConnectionString = "name=Entities";
        public const string ContainerName = "Entities";

        #region Constructors
    
        /// <summary>
        /// All three constructors end in Initialize, so any added constructor must call it too or
        /// loaded entities would skip the materialization handling.
        /// </summary>
        public Entities()
            : base(ConnectionString, ContainerName)
        {
            Initialize();
        }

        public Entities(string connectionString)
            : base(connectionString, ContainerName)
        {
            Initialize();
        }
    
        public Entities(EntityConnection connection)
            : base(connection, ContainerName)
        {
            Initialize();
        }
        /// <summary>
        /// With proxy creation off, materialized objects are instances of the declared entity
        /// classes rather than runtime-generated subclasses.
        /// </summary>
        private void Initialize()
        {
            ContextOptions.ProxyCreationEnabled = false;

            ObjectMaterialized += HandleObjectMaterialized;
        }


        /// <summary>
        /// Runs once for each object the context materializes; objects that do not implement the
        /// interface are left untouched.
        /// </summary>
        private void HandleObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            var entity = e.Entity as IObjectWithChangeTracker;
            if (entity != null)
            {
                // The flag is captured before MarkAsUnchanged and restored in the finally block,
                // so it ends at its earlier value even if the call throws.
                var previousValue = entity.ChangeTracker.ChangeTrackingEnabled;
                try
                {
                    entity.MarkAsUnchanged();
                }
                finally
                {
                    entity.ChangeTracker.ChangeTrackingEnabled = previousValue;
                }
                // Called only after the tracking flag has been restored, and only for entities
                // that implement the interface.
                this.StoreReferenceKeyValues(entity);
            }
        }

        #endregion

        #region ObjectSet Properties

        /// <summary>
        /// Each set property follows this pattern: the first read creates the set for the named
        /// entity set and caches it in the field, and later reads return that same instance. The
        /// string must match an entity set name in the Entities container.
        /// </summary>
        private ObjectSet<AuditConfiguration> _auditConfiguration; 
        public ObjectSet<AuditConfiguration> AuditConfiguration
        {
            get { return  _auditConfiguration ?? (_auditConfiguration = CreateObjectSet<AuditConfiguration>("AuditConfiguration")); }
        }

        private ObjectSet<AccessList> _accessList; 
        public ObjectSet<AccessList> AccessList
        {
            get { return  _accessList ?? (_accessList = CreateObjectSet<AccessList>("AccessList")); }
        }

        private ObjectSet<AccessListPattern> _accessListPattern; 
        public ObjectSet<AccessListPattern> AccessListPattern
        {
            get { return  _accessListPattern ?? (_accessListPattern = CreateObjectSet<AccessListPattern>("AccessListPattern")); }
        }

        private ObjectSet<AccessListType> _accessListType; 
        public ObjectSet<AccessListType> AccessListType
        {
            get { return  _accessListType ?? (_accessListType = CreateObjectSet<AccessListType>("AccessListType")); }
        }

        private ObjectSet<DongleData> _dongleData; 
        public ObjectSet<DongleData> DongleData
        {
            get { return  _dongleData ?? (_dongleData = CreateObjectSet<DongleData>("DongleData")); }
        }

        private ObjectSet<User> _user; 
        public ObjectSet<User> User
        {
            get { return  _user ?? (_user = CreateObjectSet<User>("User")); }
        }

        private ObjectSet<UserGroup> _userGroup; 
        public ObjectSet<UserGroup> UserGroup
        {
            get { return  _userGroup ?? (_userGroup = CreateObjectSet<UserGroup>("UserGroup")); }
        }

        private ObjectSet<Notification> _notification; 
        public ObjectSet<Notification> Notification
        {
            get { return  _notification ?? (_notification = CreateObjectSet<Notification>("Notification")); }
        }

        private ObjectSet<Notification2User> _notification2User; 
        public ObjectSet<Notification2User> Notification2User
        {
            get { return  _notification2User ?? (_notification2User = CreateObjectSet<Notification2User>("Notification2User")); }
        }

        private ObjectSet<NotificationGroup> _notificationGroup; 
        public ObjectSet<NotificationGroup> NotificationGroup
        {
            get { return  _notificationGroup ?? (_notificationGroup = CreateObjectSet<NotificationGroup>("NotificationGroup")); }
        }

        private ObjectSet<EntityInfo> _entityInfo; 
        public ObjectSet<EntityInfo> EntityInfo
        {
            get { return  _entityInfo ?? (_entityInfo = CreateObjectSet<EntityInfo>("EntityInfo")); }
        }

        private ObjectSet<Adjustment> _adjustment; 
        public ObjectSet<Adjustment> Adjustment
        {
            get { return  _adjustment ?? (_adjustment = CreateObjectSet<Adjustment>("Adjustment")); }
        }

        private ObjectSet<Audit> _audit; 
        public ObjectSet<Audit> Audit
        {
            get { return  _audit ?? (_audit = CreateObjectSet<Audit>("Audit")); }
        }

        #endregion
    }
}
