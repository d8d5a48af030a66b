/*
 * Creates the object context for the GalnoLinEntities container and sets up every entity it loads
 * for self-tracking. Each constructor passes ContainerName to the base class and then runs
 * Initialize. Initialize turns off proxy creation and subscribes to ObjectMaterialized. As a
 * result, each entity read from the store that implements IObjectWithChangeTracker is marked
 * Unchanged and has its reference key values stored.
 */
namespace Data.GalnoLin.Model.Old
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public partial class GalnoLinEntities : ObjectContext
    {
        /// <summary>
        /// The "name=" form makes the base constructor look up the connection string with this name
        /// in the application's configuration.
        /// </summary>
        public const string ConnectionString = "name=GalnoLinEntities";
        public const string ContainerName = "GalnoLinEntities";
    
        #region Constructors
    
        public GalnoLinEntities()
            : base(ConnectionString, ContainerName)
        {
            this.Initialize();
        }
    
        public GalnoLinEntities(string connectionString)
            : base(connectionString, ContainerName)
        {
            this.Initialize();
        }
    
        public GalnoLinEntities(EntityConnection connection)
            : base(connection, ContainerName)
        {
            this.Initialize();
        }
        #endregion
        
        #region Initialization
    
        private void Initialize()
        {
            // With proxies off, queries return instances of the entity classes themselves, and the
            // entities' own change trackers are what record edits.
            ContextOptions.ProxyCreationEnabled = false;
            ObjectMaterialized += new ObjectMaterializedEventHandler(HandleObjectMaterialized);
        }
    
        private void HandleObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            var trackedEntity = e.Entity as IObjectWithChangeTracker;
            if (trackedEntity != null)
            {
                // MarkAsUnchanged may flip this flag. The finally block restores the value read
                // here, even if that call throws.
                bool trackingWasEnabled = trackedEntity.ChangeTracker.ChangeTrackingEnabled;
                try
                {
                    trackedEntity.MarkAsUnchanged();
                }
                finally
                {
                    trackedEntity.ChangeTracker.ChangeTrackingEnabled = trackingWasEnabled;
                }
                // This runs only after the entity has been marked Unchanged, so the stored keys
                // belong to the freshly loaded state.
                this.StoreReferenceKeyValues(trackedEntity);
            }
        }
    
        #endregion
    
    }
}
