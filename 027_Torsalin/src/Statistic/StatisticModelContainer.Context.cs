namespace Torsalin.Statistic {
    using System.Data.Objects;
    using System.Data.EntityClient;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class StatisticModelContainer : ObjectContext {
		/// <summary>
		/// Uses the connection string named StatisticModelContainer from configuration, with the
		/// same name as the default container. Renaming either entry breaks construction.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public StatisticModelContainer() : base("name=StatisticModelContainer", "StatisticModelContainer")
        {
            // Runs after the base constructor, so the context exists when Initialize runs.
            Initialize();
        }
                    
		/// <summary>
		/// Self-tracking entities load their navigation properties themselves, so lazy loading is
		/// off; materialized entities are marked Unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialize()
        {
            ContextOptions.LazyLoadingEnabled = false;
            ObjectMaterialized += HandleObjectMaterialized;
        }    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    private ObjectSet<StatClient> _statClient;
    public ObjectSet<StatClient> StatClient 
    {
       // Created on first use and kept.
       [MethodImpl(MethodImplOptions.NoInlining)]
       get { return _statClient ?? (_statClient = CreateObjectSet<StatClient>("StatClient")); }
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    private ObjectSet<StatEventInfo> _statEventInfo;
    public ObjectSet<StatEventInfo> StatEventInfo 
    {
       [MethodImpl(MethodImplOptions.NoInlining)]
       get { return _statEventInfo ?? (_statEventInfo = CreateObjectSet<StatEventInfo>("StatEventInfo")); }
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    private ObjectSet<StatServer> _statServer;
    public ObjectSet<StatServer> StatServer 
    {
       [MethodImpl(MethodImplOptions.NoInlining)]
       get { return _statServer ?? (_statServer = CreateObjectSet<StatServer>("StatServer")); }
    }
		
		/// <summary>
		/// An entity read from the store starts Unchanged; its tracking flag is kept as it was.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            var entity = e.Entity as IObjectWithChangeTracker;
            if (entity != null)
            {
                bool changeTrackingEnabled = entity.ChangeTracker.ChangeTrackingEnabled;
                try
                {
                    entity.MarkAsUnchanged();
                }
                finally
                {
                    entity.ChangeTracker.ChangeTrackingEnabled = changeTrackingEnabled;
                }
            }
        }
    }

}
