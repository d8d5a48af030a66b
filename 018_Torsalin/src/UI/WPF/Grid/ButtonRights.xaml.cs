/*
 * Toolbar button labelled, in Russian, as a beta rights editor, set after its XAML is loaded.
 */
using System.Windows;
namespace Torsalin.UI.WPF.Grid
{
    public class ButtonRights : ButtonToolBar
    { 
        public ButtonRights()
        {
            InitializeComponent();
            this.Label = "Редактор прав. BETA";
        }
    }
}
