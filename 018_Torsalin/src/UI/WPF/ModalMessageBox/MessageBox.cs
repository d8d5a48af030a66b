using System.Linq;
using System.Windows;

namespace Torsalin.UI.WPF.ModalMessageBox
{
    /// <summary>
    /// Message box that is modal to the application's active window, and is shown on the
    /// application's UI thread whatever thread calls it.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, string.Empty, MessageBoxButton.OK, MessageBoxImage.None);

        public static MessageBoxResult Show(string messageBoxText, string caption) => Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) => Show(null, messageBoxText, caption, button, icon);

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            var app = Application.Current;
            if (app == null)
                return System.Windows.MessageBox.Show(messageBoxText, caption, button, icon);
            return app.Dispatcher.Invoke(() =>
            {
                var window = owner ?? app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app.MainWindow;
                return window != null && window.IsVisible
                    ? System.Windows.MessageBox.Show(window, messageBoxText, caption, button, icon)
                    : System.Windows.MessageBox.Show(messageBoxText, caption, button, icon);
            });
        }
    }
}
