using System.Windows.Threading;
using Torsalin.UI.Adjustment.Controls;
using Torsalin.UI.WPF.Converters;
using Xceed.Wpf.DataGrid;
using Torsalin.UI.WPF.Controls;
using System.Windows;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// OnlineWithoutAfterwards is 3, which is numerically Afterwards | Online. The enum has no
    /// Flags attribute, so compare values with equality rather than HasFlag.
    /// </summary>
    public enum FitInputType
    {
        /// <summary>
        /// Выключить работу компонента.
        /// </summary>
        Nope = 0,

        /// <summary>
        /// Контрол формируется после ввода текста для заполнения.
        /// </summary>
        Afterwards = 1,

        /// <summary>
        /// Контрол формируется вмести с вводом текста.
        /// </summary>
        Online = 2,

        /// <summary>
        /// Нет смысла использовать, поскольку еще не реализован алгоритм фильтрации у выпадоющего списка.
        /// </summary>
        OnlineWithoutAfterwards = 3
    }

    /// <summary>
    /// Номер формата отображения.
    /// </summary>
    public enum FormatsDegree
    {
        /// <summary>
        /// Задать широту/долготу в градусах, минутах и секундах.
        /// </summary>
        DMS = 0,

        /// <summary>
        /// Задать широту/долготу в градусах и минутах.
        /// </summary>
        DM = 1,

        /// <summary>
        /// Задать широту/долготу в градусах.
        /// </summary>
        D = 2
    }

    /// <summary>
    /// Разновидность сторон.
    /// </summary>
    public enum FormatsSide
    {
        /// <summary>
        /// Долгота.
        /// </summary>
        Logitude = 0,

        /// <summary>
        /// Широта.
        /// </summary>
        Latitude = 1,

        /// <summary>
        /// Не задано.
        /// </summary>
        Undefine = 2
    }

    /// <summary>
    /// Returns the Xceed grid settings model. Whether it is cached is left to the implementation.
    /// </summary>
    public interface IXceedSettingsAdjustmentCache
    {
        XceedSettingsAdjustmentModel GetXceedSettings();
    }
}
