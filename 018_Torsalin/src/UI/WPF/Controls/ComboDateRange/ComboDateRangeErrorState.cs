namespace Torsalin.UI.WPF.Controls.ComboDateRange
{
    /// <summary>
    /// Кодовый номер состояния ошибки ComboDateRange.
    /// </summary>
    public enum ComboDateRangeErrorState
    {
        /// <summary>
        /// Нет ошибок.
        /// </summary>
        OK = 0,

        /// <summary>
        /// Перехлест дат.
        /// </summary>
        CrossDates = 1,

        /// <summary>
        /// Превышено максимальное количество дней.
        /// </summary>
        MaximumDaysOveres = 2
    }
}
