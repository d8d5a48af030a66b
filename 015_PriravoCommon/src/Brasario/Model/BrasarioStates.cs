using System;
using System.ComponentModel;

namespace Priravo.Common.Brasario.Model
{
    // The codes below come from the outside Brasario service as numbers (Camera.State, Fire.State,
    // Pdo.Type). Its list of codes is not part of this program, so the enums name no code and a
    // code is shown as its number until a member with a Description is added for it.

    /// <summary>
    /// Состояние камеры Brasario
    /// </summary>
    public enum CameraStates
    {
    }

    /// <summary>
    /// Состояние пожара Brasario
    /// </summary>
    public enum FireStates
    {
    }

    /// <summary>
    /// Тип ПДО Brasario
    /// </summary>
    public enum PdoTypes
    {
    }

    public static class BrasarioEnumExtensions
    {
        /// <summary>
        /// Текст значения: Description члена перечисления, иначе его имя или число
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field != null ? (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) : null;
            return description != null ? description.Description : value.ToString();
        }
    }
}
