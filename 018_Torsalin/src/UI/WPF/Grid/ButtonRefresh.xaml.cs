/*
 * Toolbar button that sets its Label to the Russian word for "Refresh" once its XAML is loaded.
 */
using System.Windows;
namespace Torsalin.UI.WPF.Grid
{
    public class ButtonRefresh : ButtonToolBar
    {
        public ButtonRefresh()
        {
            InitializeComponent();
            this.Label = "Обновить";
        }
    }
}
