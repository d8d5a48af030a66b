/*
 * Names the operation an access check concerns. None is the zero value, so an unset field of this
 * type reads as None.
 */
using System.ComponentModel;



namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Действия над объектами.
    /// </summary>
    public enum AccessActionType
    {
        [Description("Не задано.")]
        None,
        [Description("Создание.")]
        Create,
        [Description("Чтение.")]
        Read,
        [Description("Изменение.")]
        Update,
        [Description("Удаление.")]
        Delete
    }
}
