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
		/// Empty hook kept out of inlining together with the constructor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialize() { }    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public ObjectSet<StatClient> StatClient 
    {
       // Returns default(ObjectSet) as written.
       [MethodImpl(MethodImplOptions.NoInlining)]
       get { return default(ObjectSet<StatClient>); }
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public ObjectSet<StatEventInfo> StatEventInfo 
    {
       [MethodImpl(MethodImplOptions.NoInlining)]
       get { return default(ObjectSet<StatEventInfo>); }
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public ObjectSet<StatServer> StatServer 
    {
       [MethodImpl(MethodImplOptions.NoInlining)]
       get { return default(ObjectSet<StatServer>); }
    }
		
		/// <summary>
		/// Handler for materialized entities; it has no body.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleObjectMaterialized(object sender, ObjectMaterializedEventArgs e) { }
    }

}
