using System.Windows;
using Torsalin.UI.WPF.Controls;

namespace Torsalin.GenUI.Controls
{
    /// <summary>
    /// Заставка ожидания, которую экран кладёт в свою область ожидания на время долгой работы:
    /// видна сразу.
    /// </summary>
    public class SplashWaitControl : WaitControl
    {
        public SplashWaitControl()
        {
            this.WaitText = "Подождите...";
            this.Visibility = Visibility.Visible;
        }
    }
}
