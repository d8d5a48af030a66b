/*
 * Toolbar button that sets its Label to the Russian word for "Delete" after its XAML loads.
 */
using System.Windows;
namespace Torsalin.UI.WPF.Grid
{
    public class ButtonDel : ButtonToolBar
    {
        public ButtonDel()
        {
            InitializeComponent();
            this.Label = "Удалить";
        }
    }
}
