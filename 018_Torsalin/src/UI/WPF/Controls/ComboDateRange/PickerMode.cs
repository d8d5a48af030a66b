namespace Torsalin.UI.WPF.Controls.ComboDateRange
{
    /// <summary>
    /// Режим работы выбора даты: одиночный или начало диапазона (сравнивается с датой конца).
    /// </summary>
    public enum PickerMode
    {
        Single = 0,

        fromBigger = 1
    }
}
