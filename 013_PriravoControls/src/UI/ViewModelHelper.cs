using System.Windows;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls
{
    /// <summary>
    /// The delete confirmation and delete error messages shared by the lists and cards.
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
    }
}
