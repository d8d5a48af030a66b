using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Torsalin.Common.Reporting.Framework
{
    /// <summary>
    /// Атрибут класса-заполнителя SelectionStub, содержащего group-выражение
    /// </summary>
    internal class SelectingExpressionAttribute : Attribute
    {
        /// <summary>
        /// конструктор
        /// </summary>
        public SelectingExpressionAttribute()
        {
        }
    }

    /// <summary>
    /// Класс для camp-выражения
    /// </summary>
    public class SelectionStub
    {
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="exps">цепочка выражений</param>
        public SelectionStub(IEnumerable<Expression> exps)
        {
        }
    }
}
