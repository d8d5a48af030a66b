using System;

namespace Torsalin.Common.Querying.Condition
{
    /// <summary>
    /// A condition that keeps state (e.g. a cache) for the life of a subscription; the
    /// subscription creates it by type name and disposes of it.
    /// </summary>
    public interface IConditionWithMemory : ICondition, IDisposable
    {
        /// <summary>
        /// Name of the object type the condition applies to.
        /// </summary>
        string TypeString { get; }
    }
}
