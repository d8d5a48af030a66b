namespace Torsalin.Common.Data.EntityDataAdapter
{
    /// <summary>
    /// Tracking state an entity exposes through its RIEntityDataAdapter property.
    /// </summary>
    public class RIEntityDataAdapter
    {
        public System.Data.EntityState EntityState { get; set; }
    }
}
