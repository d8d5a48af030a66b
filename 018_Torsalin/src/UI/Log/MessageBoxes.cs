using System.Windows;

namespace Torsalin.UI.Log
{
    /// <summary>
    /// Data a log viewer page is opened with: the folder of the log files.
    /// </summary>
    public class LogViewerInitData
    {
        public string LogDirectory { get; set; }
    }

    /// <summary>
    /// Questions the log viewer asks the user.
    /// </summary>
    public static class MessageBoxes
    {
        /// <summary>
        /// True when the user answers Yes.
        /// </summary>
        public static bool ShowYesNo(string text, string caption)
        {
            return Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
