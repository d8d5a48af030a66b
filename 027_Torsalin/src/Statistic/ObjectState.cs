using System;

namespace Torsalin.Statistic
{

    /// <summary>
    /// Flags with no zero member, so default(ObjectState) is 0 and matches no named state. Test
    /// states with HasFlag or a bitmask, for example Added | Modified is 6.
    /// </summary>
    [Flags()]
    public enum ObjectState
    {
        /// <summary>
        /// The object has been fetched from the data store and has not changed.
        /// </summary>
        Unchanged = 1,

        /// <summary>
        /// The object has been created and added to the object context, but does not yet exist in the data store.
        /// </summary>
        Added = 2,

        /// <summary>
        /// The object has been fetched from the data store and has been modified.
        /// </summary>
        Modified = 4,

        /// <summary>
        /// The object has been marked for deletion from the data store.
        /// </summary>
        Deleted = 8
    }
}
