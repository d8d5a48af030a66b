using System;

namespace Torsalin.Common.Caching
{
    /// <summary>
    /// Condition that SimpleCache.Find tests each cached item against.
    /// </summary>
    public class FindCondition
    {
        private readonly Func<object, bool> predicate;

        public FindCondition(Func<object, bool> predicate)
        {
            this.predicate = predicate;
        }

        /// <summary>
        /// True when the item satisfies the condition.
        /// </summary>
        public object Evaluate(object item)
        {
            return predicate(item);
        }
    }
}
