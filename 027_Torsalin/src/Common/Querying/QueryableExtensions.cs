using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Tests a single entity against a subscription query compiled from
    /// Expression&lt;Func&lt;List&lt;T&gt;, IEnumerable&lt;T&gt;&gt;&gt;: the entity passes when the
    /// query run over a list holding only it gives it back.
    /// </summary>
    public static class QueryableExtensions<T> where T : class
    {
        public static bool IncludeEntity(object compiledQuery, object entity, bool checkType)
        {
            T item = entity as T;
            if (item == null)
            {
                return !checkType;
            }
            return ((Func<List<T>, IEnumerable<T>>)compiledQuery)(new List<T> { item }).Contains(item);
        }
    }

    /// <summary>
    /// Replaces the captured variables of a query (closure fields and properties) by constants of
    /// their present values, so the query no longer depends on the caller's objects.
    /// </summary>
    public static class InlineEvaluator
    {
        public static LambdaExpression Evaluate(LambdaExpression query)
        {
            return (LambdaExpression)new Inliner().Visit(query);
        }

        private class Inliner : ExpressionVisitor
        {
            protected override Expression VisitMember(MemberExpression node)
            {
                Expression inner = node.Expression;
                while (inner is MemberExpression)
                {
                    inner = ((MemberExpression)inner).Expression;
                }
                if (inner == null || inner is ConstantExpression)
                {
                    return Expression.Constant(Expression.Lambda(node).Compile().DynamicInvoke(), node.Type);
                }
                return base.VisitMember(node);
            }
        }
    }

    /// <summary>
    /// Type and expression helpers of the client subscriptions.
    /// </summary>
    public static class SubscriptionQueryExtensions
    {
        /// <summary>
        /// The query over the whole table of the type: every entity of the type passes.
        /// </summary>
        public static object GetTable(this Type type)
        {
            ParameterExpression list = Expression.Parameter(typeof(List<>).MakeGenericType(type), "q");
            return Expression.Lambda(typeof(Func<,>).MakeGenericType(list.Type, typeof(IEnumerable<>).MakeGenericType(type)), list, list).Compile();
        }

        /// <summary>
        /// The type whose table holds the entities of T.
        /// </summary>
        public static Type GetTableType<T>(this Type type, out T local) where T : class
        {
            local = default(T);
            return type;
        }

        public static LambdaExpression CreateExpression<T>(this Expression<Func<List<T>, IEnumerable<T>>> query)
        {
            return InlineEvaluator.Evaluate(query);
        }

        public static Delegate CompileExpression(this LambdaExpression expression, Type type)
        {
            return expression.Compile();
        }
    }
}
