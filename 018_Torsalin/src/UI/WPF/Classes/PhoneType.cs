namespace Torsalin.UI.WPF.Classes
{
    /// <summary>
    /// Типы телефонов
    /// </summary>
    public enum PhoneType
    {
        /// <summary>
        /// Основной
        /// </summary>
        Company = 0,

        /// <summary>
        /// Технический
        /// </summary>
        TechnicalSupport = 1
    }
}
