using System.Windows.Input;

namespace Torsalin.UI.WPF.Controls.ComboDateRange.Interfaces
{
    /// <summary>
    /// Internal, so only types in this assembly can handle the mouse wheel through this interface.
    /// </summary>
    internal interface IMouseable
    {
        /// <summary>
        /// Реаугирует на прокрутку колесиком мыши.
        /// </summary>
        /// <param name="e">Данные о событии.</param>
        void DoMouseWheel(MouseWheelEventArgs e);
    }
}
