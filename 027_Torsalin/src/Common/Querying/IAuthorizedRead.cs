/*
 * Hook for reads: it takes the object context, the set being read, the user, an access context and
 * the base expression, and returns the query to run in modifyedExpression.
 */
using System;
using System.Linq;
using Torsalin.Interfaces.Environment;
using System.Data.Objects;
using System.Linq.Expressions;
using System.ServiceModel;

namespace Torsalin.Common.Querying
{
    public interface IAuthorizedRead
    {
        void PrepareRead(ObjectContext objectContext, object objectSetPropertyValue, Torsalin.Interfaces.Environment.IUser user,
            AccesssContext pattern, Expression baseExpression, out IQueryable modifyedExpression);
    }
}
