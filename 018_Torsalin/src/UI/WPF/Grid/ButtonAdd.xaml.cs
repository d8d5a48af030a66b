/*
 * Toolbar button that sets its Label to the Russian word for "Add" once its XAML is loaded.
 */
using System.Windows;
namespace Torsalin.UI.WPF.Grid
{
    public class ButtonAdd : ButtonToolBar
    {   
        public ButtonAdd()
        {
            InitializeComponent();
            this.Label = "Добавить";
        }
    }
}
