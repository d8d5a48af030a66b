namespace Torsalin.Common.Querying.Filters
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    /// Builds predicates over a property given by name and joins predicates.
    /// </summary>
    public static class ExpressionExtensions
    {
        /// <summary>
        /// x => x.Property (condition) value. The property is matched by name without regard to
        /// case. Between conditions need two values and are not built here.
        /// </summary>
        public static Expression<Func<T, bool>> CreateRuleExpression<T>(string propertyName, object value, FilterCondition condition)
        {
            ParameterExpression parameter = Expression.Parameter(typeof(T), "x");
            PropertyInfo prop = typeof(T).GetProperties().First(x => x.Name.ToLower() == propertyName.ToLower());
            Expression member = Expression.Property(parameter, prop);
            Expression constant = Expression.Constant(value, prop.PropertyType == typeof(string) || value == null ? prop.PropertyType : value.GetType());
            if (constant.Type != member.Type)
                constant = Expression.Convert(constant, member.Type);

            Expression body;
            switch (condition)
            {
                case FilterCondition.Equal: body = Expression.Equal(member, constant); break;
                case FilterCondition.NotEqual: body = Expression.NotEqual(member, constant); break;
                case FilterCondition.More: body = Expression.GreaterThan(member, constant); break;
                case FilterCondition.MoreOrEqual: body = Expression.GreaterThanOrEqual(member, constant); break;
                case FilterCondition.Less: body = Expression.LessThan(member, constant); break;
                case FilterCondition.LessOrEqual: body = Expression.LessThanOrEqual(member, constant); break;
                case FilterCondition.Contains: body = StringCall(member, "Contains", constant); break;
                case FilterCondition.NotContains: body = Expression.Not(StringCall(member, "Contains", constant)); break;
                case FilterCondition.StartsWith: body = StringCall(member, "StartsWith", constant); break;
                case FilterCondition.EndsWith: body = StringCall(member, "EndsWith", constant); break;
                case FilterCondition.NotEndsWith: body = Expression.Not(StringCall(member, "EndsWith", constant)); break;
                default: throw new NotSupportedException(string.Format("Condition {0} is not supported for a single value.", condition));
            }
            return Expression.Lambda<Func<T, bool>>(body, parameter);
        }

        /// <summary>
        /// x => x.Property is null; for a property that cannot be null, x.Property equals
        /// nullValue, the value that stands for null there (e.g. int.MinValue).
        /// </summary>
        public static Expression<Func<T, bool>> CreateRuleExpression<T>(string propertyName, object nullValue)
        {
            PropertyInfo prop = typeof(T).GetProperties().First(x => x.Name.ToLower() == propertyName.ToLower());
            bool canBeNull = !prop.PropertyType.IsValueType || Nullable.GetUnderlyingType(prop.PropertyType) != null;
            return CreateRuleExpression<T>(propertyName, canBeNull ? null : Convert.ChangeType(nullValue, prop.PropertyType), FilterCondition.Equal);
        }

        /// <summary>
        /// Joins two predicates over the same type with And (both) or Or (either); the second
        /// predicate's parameter is replaced by the first's, so the result stays translatable.
        /// </summary>
        public static Expression<Func<T, bool>> Combine<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second, ExpressionType operation)
        {
            Expression secondBody = new ParameterReplacer(second.Parameters[0], first.Parameters[0]).Visit(second.Body);
            Expression body = operation == ExpressionType.Or || operation == ExpressionType.OrElse
                ? Expression.OrElse(first.Body, secondBody)
                : Expression.AndAlso(first.Body, secondBody);
            return Expression.Lambda<Func<T, bool>>(body, first.Parameters);
        }

        private static Expression StringCall(Expression member, string method, Expression constant)
        {
            return Expression.Call(member, typeof(string).GetMethod(method, new[] { typeof(string) }), constant);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression from;
            private readonly ParameterExpression to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                this.from = from;
                this.to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == from ? to : base.VisitParameter(node);
            }
        }
    }
}
