using System;

namespace Torsalin.MetaData.Configuration.DOD.Rules
{
    /// <summary>
    /// Тексты сообщений правил проверки, по умолчанию (когда в правиле не задано Message).
    /// </summary>
    internal static class Translation
    {
        internal const string MessageValueRangeIs = "Значение должно быть в диапазоне от {0} до {1}";
        internal const string MessagePrecisionShouldBeLEDigits = "Число знаков после запятой должно быть не больше {0}";
        internal const string MessagePropertyValueCannotBeEmpty = "Значение не может быть пустым";
        internal const string MessagePropertyValueCannotBeA = "Значение не может иметь тип {0}";

        /// <summary>
        /// Подставляет аргументы в текст сообщения.
        /// </summary>
        internal static string PrepareString(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }

    internal static class TypeHelper
    {
        /// <summary>
        /// Type.IsAssignableFrom, false when either type is unknown (null).
        /// </summary>
        internal static bool IsAssignableFrom(Type type, Type fromType)
        {
            return type != null && fromType != null && type.IsAssignableFrom(fromType);
        }
    }
}
