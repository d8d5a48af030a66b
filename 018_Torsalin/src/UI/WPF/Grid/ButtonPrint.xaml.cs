/*
 * Toolbar button that sets its Label to the Russian word for "Print" once its XAML is loaded.
 */
using System.Windows;
namespace Torsalin.UI.WPF.Grid
{
    public class ButtonPrint : ButtonToolBar
    {    

        public ButtonPrint()
        {
            InitializeComponent();
            this.Label = "Распечатать";
        }
    }
}
