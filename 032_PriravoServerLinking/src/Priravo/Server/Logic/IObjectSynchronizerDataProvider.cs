/*
 * Declares reading change-tracked entities from a source and a target repository, and saving one
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using Data.Galretia.Model.Old;

namespace Priravo.Server.Logic
{
    public interface IObjectSynchronizerDataProvider
    {
        /// <summary>
        /// The query is an expression tree that takes the typed ObjectQuery and returns a filtered
        /// IQueryable.
        /// </summary>
        IList<T> GetDataFromSourceRepository<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query)
            where T : class, IObjectWithChangeTracker;
        IList<T> GetDataFromTargetRepository<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query)
            where T : class, IObjectWithChangeTracker;
        void Save<T>(T objForSave) where T : class, IObjectWithChangeTracker;
    }
}
