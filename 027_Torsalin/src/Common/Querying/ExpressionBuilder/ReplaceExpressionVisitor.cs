using System.Linq.Expressions;

namespace ExpressionBuilder.Generics
{
    /// <summary>
    /// Rewrites an expression with every occurrence of one node replaced by another.
    /// </summary>
    public class ReplaceExpressionVisitor : System.Linq.Expressions.ExpressionVisitor
    {
        private readonly Expression oldValue;
        private readonly Expression newValue;

        public ReplaceExpressionVisitor(Expression oldValue, Expression newValue)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public override Expression Visit(Expression node)
        {
            return node == oldValue ? newValue : base.Visit(node);
        }
    }
}
