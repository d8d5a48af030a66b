/*
 * Bundles, per entity type T, a field name, a query that narrows a queryable by an integer, a
 * two-item comparison predicate and optional paired field names.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Priravo.Regional.Server.Services.Tasks
{
    class CopyConfigurationModel<T>
    {
        #region Public methods

        public CopyConfigurationModel(string terIdFieldName, Expression<Func<IQueryable<T>, int, IQueryable<T>>> getQuery,
             Func<T, T, bool> comparer, string[,] dependencyFields = null)
        {
            TerIdFieldName = terIdFieldName;
            GetQuery = getQuery;
            Comparer = comparer;
            DependencyFields = dependencyFields;
        }

        #endregion

        #region Props

        public string TerIdFieldName { get; set; }
        /// <summary>
        /// Kept as an expression tree rather than a delegate, so it can be compiled or handed to a
        /// LINQ provider.
        /// </summary>
        public Expression<Func<IQueryable<T>, int, IQueryable<T>>> GetQuery { get; set; }
        public Func<T, T, bool> Comparer { get; set; }
        /// <summary>
        /// Stays null when the constructor gets no array.
        /// </summary>
        public string[,] DependencyFields { get; set; }

        #endregion
    }
}
