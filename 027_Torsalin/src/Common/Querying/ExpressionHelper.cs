/*
 * Builds combined boolean predicates from expression trees so conditions can be assembled piece by
 * piece before a query runs. AndAlso and OrElse create one fresh parameter, pass each body through
 * a visitor with its old parameter and the new one, and join them with short-circuit operators. Or
 * and And instead call the second lambda through an invocation, and Combine rebinds with
 * ReplaceExpressionVisitor and joins with And.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ExpressionBuilder.Common;
using ExpressionBuilder.Generics;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Простой хелпер для работы с expression
    /// </summary>
    public static class ExpressionHelper
    {
        /// <summary>
        /// Set once in the static constructor to the first method named Where that reflection lists
        /// on Queryable, so which overload it holds depends on GetMethods order.
        /// </summary>
        private static readonly MethodInfo LambdaMethodInfo;

        static ExpressionHelper()
        {
            LambdaMethodInfo = typeof(Queryable).GetMethods().Where(mi => mi.Name == "Where").First();
        }

        /// <summary>
        /// And аля
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static Expression<Func<T, bool>> AndAlso<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            // A fresh parameter gives the combined lambda exactly one parameter; each body is
            // handed to a visitor together with its own old parameter and this one, and the
            // results are joined under pVisitor.
            ParameterExpression pVisitor = Expression.Parameter(typeof(T));

            Expression exprBodyLeft = new ExpressionBuilder.Common.ExpressionVisitor(left.Parameters[0], pVisitor).Modify(left.Body);
            Expression exprBodyRight = new ExpressionBuilder.Common.ExpressionVisitor(right.Parameters[0], pVisitor).Modify(right.Body);
            
            // AndAlso skips the right side when the left is false.
            var combined = Expression.AndAlso(exprBodyLeft, exprBodyRight);


            Expression<Func<T, bool>> exprNew = Expression.Lambda<Func<T, bool>>(combined, pVisitor);


            return exprNew;
        }

        /// <summary>
        /// Or аля
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static Expression<Func<T, bool>> OrElse<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            ParameterExpression pVisitor = Expression.Parameter(typeof(T));


            Expression exprBodyLeft = new ExpressionBuilder.Common.ExpressionVisitor(left.Parameters[0], pVisitor).Modify(left.Body);
            Expression exprBodyRight = new ExpressionBuilder.Common.ExpressionVisitor(right.Parameters[0], pVisitor).Modify(right.Body);


            // OrElse evaluates the right side only when the left is false.
            var combined = Expression.OrElse(exprBodyLeft, exprBodyRight);


            Expression<Func<T, bool>> exprNew = Expression.Lambda<Func<T, bool>>(combined, pVisitor);

            return exprNew;
        }

        /// <summary>
        /// Полезно при построение условных выражения
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static Expression<Func<T, bool>> True<T>()
        {
            // t => true is the neutral start for an And chain, since true And x equals x; False
            // plays that role for Or chains.
            return t => true;
        }

        /// <summary>
        /// Полезно при построение условных выражения
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static Expression<Func<T, bool>> False<T>()
        {
            return t => false;
        }

        /// <summary>
        /// Или аля
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expr1"></param>
        /// <param name="expr2"></param>
        /// <returns></returns>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1,
                                                          Expression<Func<T, bool>> expr2)
        {
            // expr2 is not rewritten but called through an InvocationExpression with expr1's
            // parameters, so the result keeps expr1's parameter list; Expression.Or on booleans
            // always evaluates both sides.
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters);
            return Expression.Lambda<Func<T, bool>>
                  (Expression.Or(expr1.Body, invokedExpr), expr1.Parameters);
        }

        /// <summary>
        /// And аля
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expr1"></param>
        /// <param name="expr2"></param>
        /// <returns></returns>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1,
                                                           Expression<Func<T, bool>> expr2)
        {
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters);

            return Expression.Lambda<Func<T, bool>>
                  (Expression.And(expr1.Body, invokedExpr), expr1.Parameters);
        }

        public static LambdaExpression Combine(this LambdaExpression queryExpression, LambdaExpression additionExpression)
        {
            // The new parameter takes the type of the query parameter, so both lambdas share it.
            var parameter = Expression.Parameter(queryExpression.Parameters[0].Type);

            // Each body is visited with its own first parameter and the shared one; only the first
            // parameter of each lambda is handled, and Expression.And throws if the two body types
            // have no And operator.
            var leftVisitor = new ReplaceExpressionVisitor(queryExpression.Parameters[0], parameter);
            var left = leftVisitor.Visit(queryExpression.Body);

            var rightVisitor = new ReplaceExpressionVisitor(additionExpression.Parameters[0], parameter);
            var right = rightVisitor.Visit(additionExpression.Body);

            return Expression.Lambda(Expression.And(left, right), parameter);
        }

    }
}
