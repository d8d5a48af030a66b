using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls
{
    /// <summary>
    /// The delete confirmation and delete error messages shared by the lists and cards, and the lists'
    /// guard against starting a cell edit by key.
    /// </summary>
    internal static class ViewModelHelper
    {
        public static MessageBoxResult AskDeleteRecords()
        {
            return MessageBox.Show("Вы действительно хотите удалить выделенные записи?", "Подтверждение...",
                MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        /// <summary>Without a message the user is sent to the log for the details.</summary>
        public static void DeleteMessageError(string message = null)
        {
            MessageBox.Show(message ?? "Ошибка при удалении объекта. Подробности в логе.", "Ошибка при удалении.",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Keys matching the BeginEdit gestures are swallowed on this grid only, so they do not start an
        /// edit here while other grids keep them (the gestures are static and shared by every grid).
        /// </summary>
        public static void SwallowBeginEditKeys(UIElement grid)
        {
            grid.PreviewKeyDown += (s, e) =>
            {
                foreach (InputGesture gesture in DataGridCommands.BeginEdit.InputGestures)
                    if (gesture.Matches(grid, e)) { e.Handled = true; return; }
            };
        }
    }
}
