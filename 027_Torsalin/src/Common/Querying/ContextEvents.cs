using System;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Which changes of a context's entries a subscriber hears of (the EntityState of the entry).
    /// </summary>
    [Flags]
    public enum ContextEvents
    {
        None = 0,
        Added = 1,
        Modified = 2,
        Deleted = 4,
        All = Added | Modified | Deleted
    }
}
