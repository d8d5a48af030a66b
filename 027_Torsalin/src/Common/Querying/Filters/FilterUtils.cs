using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Common.Querying.Filters
{
    public static class FilterUtils
    {
        /// <summary>
        /// Filters a list in memory; an empty group keeps every item.
        /// </summary>
        public static List<T> ApplyFilters<T>(IList list, FilterGroup filters) where T : class
        {
            var items = list.Cast<T>();
            if (filters == null || filters.Count == 0)
                return items.ToList();
            return items.Where(filters.ToExpression<T>().Compile()).ToList();
        }
    }
}
