namespace Torsalin.Statistic
{
    /// <summary>
    /// Every method here leaves the item and its tracker untouched.
    /// </summary>
    public static class ObjectWithChangeTrackerExtensions
    {

        /// <summary>
        /// Returns the item unchanged, so calls can be chained; State is never set.
        /// </summary>
        public static T MarkAsDeleted<T>(this T trackingItem)
          where T : IObjectWithChangeTracker
        {
            return trackingItem;
        }

        public static T MarkAsAdded<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            return trackingItem;
        }

        public static T MarkAsModified<T>(this T trackingItem)
          where T : IObjectWithChangeTracker
        {
            return trackingItem;
        }

        public static T MarkAsUnchanged<T>(this T trackingItem)
          where T : IObjectWithChangeTracker
        {
            return trackingItem;
        }

        /// <summary>
        /// Has no effect; tracking stays reported as enabled.
        /// </summary>
        public static void StartTracking(this IObjectWithChangeTracker trackingItem)
        {
        }

        public static void StopTracking(this IObjectWithChangeTracker trackingItem)
        {
        }

        /// <summary>
        /// Does nothing; the tracker's own AcceptChanges must be called to clear its records.
        /// </summary>
        public static void AcceptChanges(this IObjectWithChangeTracker trackingItem)
        {
        }

    }
}
