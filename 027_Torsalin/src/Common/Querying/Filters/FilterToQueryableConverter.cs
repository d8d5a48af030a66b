/*
 * Maps each filter descriptor to its own predicate for T. It keeps input order and gives one
 * expression per descriptor without combining them; an empty input gives an empty list.
 */
namespace Torsalin.Common.Querying.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    public class FilterToQueryableConverter
    {
        public static List<Expression<Func<T, bool>>> ConvertToExpressions<T>(IList<FilterDescriptor> filters) where T : class
        {
            List<Expression<Func<T, bool>>> expressions =
                filters.Select(x => x.ToExpression<T>()).ToList();
            return expressions;
        }
    }
}
