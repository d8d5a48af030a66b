/*
 * Toolbar button that sets its Label to the Russian word for "Edit" after its XAML loads.
 */
using System.Windows;
namespace Torsalin.UI.WPF.Grid
{
    public class ButtonMod : ButtonToolBar
    {
        public ButtonMod()
        {
            InitializeComponent();
            this.Label = "Изменить";
        }
    }
}
