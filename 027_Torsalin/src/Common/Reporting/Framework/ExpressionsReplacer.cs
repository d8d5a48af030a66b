/*
 * Static helpers over lambda expressions, queries and ExpressionBuilder editable expression trees,
 * with public overloads for preparing, replacing and searching nodes. As shown, each
 * value-returning method returns null, the default of its reference return type, whatever it is
 * passed, and each void method returns without acting on its arguments. No state is shared between
 * members, so calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Linq;
using ExpressionBuilder;

namespace Torsalin.Common.Reporting.Framework
{
  public static class ExpressionsReplacer
  {
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over this method instead of into it, and the
    /// same holds for every member of the class.
    /// </summary>
    [DebuggerStepThrough]
    public static IQueryable<T> Prepare<T>(IQueryable<T> exp, Type typeMainDS)
    {
      // Returns null for any query and type, including null arguments.
      return default(IQueryable<T>);
    }

    [DebuggerStepThrough]
    public static IQueryable Prepare(IQueryable exp, Type typeMainDS)
    {
      return default(IQueryable);
    }

    [DebuggerStepThrough]
    public static Expression<Func<TSource, TResult>> Prepare<TSource, TResult>(Expression<Func<TSource, TResult>> exp)
    {
      
      return default(Expression<Func<TSource, TResult>>);
    }

    [DebuggerStepThrough]
    public static LambdaExpression Prepare(LambdaExpression exp)
    {
      
      return default(LambdaExpression);
    }

    [DebuggerStepThrough]
    private static LambdaExpression prepareInt(object expression)
    {
      
        return default(LambdaExpression);
    }

    [DebuggerStepThrough]
    private static EditableExpression getSelectExpression(object parent, object exps, EditableExpressionCollection mainLambdaParameters = null)
    {
      
      return default(EditableExpression);
    }

    [DebuggerStepThrough]
    public static void ReplaceParameterExpressionWithConstant(EditableExpression expression, EditableParameterExpression parameter, object value)
    {
    }

    
    [DebuggerStepThrough]
    public static void ReplaceExpression(EditableExpression where, EditableExpression whatToReplace, EditableExpression withWhat)
    {
    }

    [DebuggerStepThrough]
    private static void replaceExpression(object fullExp, object parent, object whatToReplace, object withWhat, EditableParameterExpression mainSourceParameter = null)
    {
    }

    [DebuggerStepThrough]
    private static EditableExpression findParent(object where, object what, EditableExpression parent = null)
    {
      
      return default(EditableExpression);
    }

    /// <summary>
    /// The constraint limits T to EditableExpression subtypes. As shown, the method returns null
    /// for any node type searched.
    /// </summary>
    [DebuggerStepThrough]
    public static List<T> SearchExpressionNode<T>(EditableExpression where, ExpressionType what)
      where T : EditableExpression
    {
      
      return default(List<T>);
    }

    [DebuggerStepThrough]
    public static List<EditableExpression> SearchExpressionNode(EditableExpression where, ExpressionType what)
    {
      
      return default(List<EditableExpression>);
    }

    [DebuggerStepThrough]
    private static List<EditableExpression> searchExpressionNode(object where, ExpressionType what, List<EditableExpression> resultList = null)
    {
      
      // Returns null even when a result list is passed in.
      return default(List<EditableExpression>);
    }
  }
}
