using System.Windows;
using System.Windows.Controls;

namespace Selmenia
{
    /// <summary>
    /// Окно ввода одной строки (адрес сервера приложений).
    /// </summary>
    internal static class ConnectionStringWindow
    {
        /// <summary>Returns the entered connection string, or null when cancelled.</summary>
        public static string Ask(Window owner, string current, string title = "Строка подключения к базе данных")
        {
            var text = new TextBox { Text = current ?? string.Empty, Margin = new Thickness(6), MinWidth = 420 };
            var ok = new Button { Content = "ОК", IsDefault = true, Width = 80, Margin = new Thickness(6) };
            var cancel = new Button { Content = "Отмена", IsCancel = true, Width = 80, Margin = new Thickness(6) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } };
            var window = new Window
            {
                Title = title,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Owner = owner,
                Content = new StackPanel { Children = { text, buttons } }
            };
            ok.Click += (s, e) => window.DialogResult = true;
            return window.ShowDialog() == true ? text.Text : null;
        }
    }
}
