using System.Windows;
using System.Windows.Controls.Primitives;

namespace Torsalin.UI.WPF.Controls.Image
{
    /// <summary>
    /// Скрытие/показ кнопок панели ImageBox.
    /// </summary>
    public static class ButtonExtensions
    {
        public static void hideButton(this ButtonBase button, bool hide)
        {
            button.Visibility = hide ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
