using System.Linq.Expressions;

namespace ExpressionBuilder.Common
{
    /// <summary>
    /// Rewrites an expression with one parameter put in place of another (ExpressionHelper joins
    /// two lambdas over one shared parameter with it).
    /// </summary>
    public class ExpressionVisitor : System.Linq.Expressions.ExpressionVisitor
    {
        private readonly ParameterExpression from;
        private readonly ParameterExpression to;

        public ExpressionVisitor(ParameterExpression from, ParameterExpression to)
        {
            this.from = from;
            this.to = to;
        }

        public Expression Modify(Expression expression)
        {
            return Visit(expression);
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            return node == from ? to : base.VisitParameter(node);
        }
    }
}
