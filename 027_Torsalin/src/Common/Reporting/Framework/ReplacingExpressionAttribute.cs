/*
 * Carries a LambdaExpression for report criteria forms, either handed over directly or read by
 * reflection from a static field of a given type. The reflection constructor runs a chain of
 * Ensure checks in order: the name is non-empty, the type is present, the field exists and is
 * static and public, its type is a closed Expression<> type, and its value is set. It then reads
 * the value once and requires the lambda to have at least one parameter.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Torsalin.Common.Reporting.Framework
{
    /// <summary>
    /// Атрибут класса-сущности, для которых генерируются формы для выбора критериев построения отчетов.
    /// Указывает на класс и поле, содержащие replace-выражение в виде System.Linq.Expressions.Expression<Func<Entity, ReplacedEntity>>
    /// </summary>
    public sealed class ReplacingExpressionAttribute : Attribute
    {
        /// <summary>
        /// лямбда replace-выражеиня
        /// </summary>
        public LambdaExpression Expression { get; internal set; }

        /// <summary>
        /// конструктор с параметрами replace-выражения
        /// </summary>
        /// <param name="holderType">класс, содержащий replace-выражение</param>
        /// <param name="expressionFieldName">имя поля, содержащего replace-выражение</param>
        public ReplacingExpressionAttribute(Type holderType, string expressionFieldName)
        {
            string fieldMissedEx = "В указанном классе " + holderType.Name + " статического поля " + expressionFieldName + " не существует!";

            Ensure.ItsAboveZero(expressionFieldName.Length, "Длина имени поля для replace-выражения " + expressionFieldName + " = 0");
            Ensure.IsNotNull(holderType, "Класс с replace-выражением " + expressionFieldName + " не должен быть равен null!");
            // Type.GetField(string) searches only public fields, so a non-public static field is
            // reported as missing rather than as non-public.
            Ensure.IsNotNull(holderType.GetField(expressionFieldName), fieldMissedEx);
            var holderField = holderType.GetField(expressionFieldName);
            Ensure.IsNotNull(holderField, fieldMissedEx);
            Ensure.That(holderField.IsStatic, "Replace-выражение " + expressionFieldName + " должно быть статическими!");
            Ensure.That(holderField.IsPublic, "Replace-выражение " + expressionFieldName + " должно быть публичным!");
            // The generic check has to come first, because GetGenericTypeDefinition on a
            // non-generic type throws InvalidOperationException instead of reaching the Ensure
            // message.
            Ensure.That(holderField.FieldType.IsGenericType, "Replace-выражение " + expressionFieldName + " типа " +
                holderField.FieldType.FullName + " не является экземпляром LambdaExpression!");
            // A field declared as Expression<Func<Entity, ReplacedEntity>> has the generic
            // definition Expression<>, so it passes, while a field typed as plain LambdaExpression
            // fails the previous check.
            Ensure.That(holderField.FieldType.GetGenericTypeDefinition() == typeof(Expression<>), "Replace-выражение " + expressionFieldName + " типа " + holderField.FieldType.
                FullName + " не является экземпляром LambdaExpression!");
            Ensure.That(holderField.GetValue(null) != null, "Значение replace-выражения " + expressionFieldName + " изначально должно быть установлено!");

            // The cast holds because every Expression<TDelegate> derives from LambdaExpression,
            // and the value is captured once, so later reassigning the static field does not
            // change this attribute.
            Expression = (LambdaExpression)holderField.GetValue(null);

            Ensure.ItsAboveZero(Expression.Parameters.Count, "Replace-выражение должно содержать как минимум 1 параметр!");
        }

        /// <summary>
        /// конструктор с параметром - expression tree, реализующим replace-выражение
        /// </summary>
        /// <param name="expressionFieldName"></param>
        public ReplacingExpressionAttribute(LambdaExpression expressionFieldName)
        {
            // This constructor runs no checks at all, and because C# attribute arguments cannot be
            // expression trees, it can only be reached by creating the attribute in code.
            Expression = expressionFieldName;
        }
    }
}
