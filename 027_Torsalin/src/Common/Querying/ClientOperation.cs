using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// An operation run through IClientContext.PerformOperation.
    /// </summary>
    public abstract class ClientOperation<TResult>
    {
        protected internal abstract TResult Perform(IClientContext context);
    }

    /// <summary>
    /// Saves one object.
    /// </summary>
    public class SaveOperation : ClientOperation<object>
    {
        private readonly object obj;

        public SaveOperation(object obj)
        {
            this.obj = obj;
        }

        protected internal override object Perform(IClientContext context)
        {
            context.SaveObject(obj);
            return obj;
        }
    }

    /// <summary>
    /// Reads the objects of type T that match every filter.
    /// </summary>
    public class ReadListOperation<T> : ClientOperation<IEnumerable<T>> where T : class
    {
        private readonly Expression<Func<T, bool>>[] filters;

        public ReadListOperation(params Expression<Func<T, bool>>[] filters)
        {
            this.filters = filters;
        }

        protected internal override IEnumerable<T> Perform(IClientContext context)
        {
            // Builds q => q.Where(f1).Where(f2)..., so the filters go to the server with the query.
            ParameterExpression q = Expression.Parameter(typeof(ObjectQuery<T>), "q");
            Expression body = filters.Aggregate((Expression)q, (e, f) =>
                Expression.Call(typeof(Queryable), "Where", new[] { typeof(T) }, e, Expression.Quote(f)));
            return context.GetList<T>(Expression.Lambda<Func<ObjectQuery<T>, IQueryable<T>>>(body, q));
        }
    }
}
