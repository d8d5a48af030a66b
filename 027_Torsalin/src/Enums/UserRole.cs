using System.ComponentModel;


namespace Torsalin.Enums
{
    /// <summary>
    /// Роль пользователя
    /// </summary>
    public enum UserRole
    {
        /// <summary>
        /// Пользователь
        /// </summary>
        [Description("Пользователь")]
        User = 1,

        /// <summary>
        /// Администратор
        /// </summary>
        [Description("Администратор")]
        Administrator = 0,

        /// <summary>
        /// Разработчик
        /// </summary>
        [Description("Разработчик")]
        Developer = -1,
        
        /// <summary>
        /// Система (IAS)
        /// </summary>
        [Description("Система (IAS)")]
        System = 2,
        
        /// <summary>
        /// Веб сервис (IIS)
        /// </summary>
        [Description("Веб сервис (IIS)")]
        WebService = 3,

        /// <summary>
        /// Гость
        /// </summary>
        [Description("Гость")]
        Guest = 4,

        /// <summary>
        /// Создатель
        /// </summary>
        [Description("Создатель")]
        Creator = 5,

        /// <summary>
        /// Только чтение
        /// </summary>
        [Description("Только чтение")]
        ReadOnly = 6,

        /// <summary>
        /// Исполнитель
        /// </summary>
        [Description("Исполнитель")]
        Executor = 7,

        /// <summary>
        /// Гость-администратор
        /// </summary>
        [Description("Гость-администратор")]
        GuestAdministrator = 8

    }
}
