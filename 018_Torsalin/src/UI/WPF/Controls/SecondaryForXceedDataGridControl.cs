/*
 * Exposes a command through the read-only SelectAllCommand property, which returns the private
 * selectAllCommand field.
 */
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Controls
{
    public class SecondaryForXceedDataGridControl
    {
        private System.Windows.Input.ICommand selectAllCommand;

        public System.Windows.Input.ICommand SelectAllCommand
        {
            get
            {
                return selectAllCommand;
            }
        }

        private void SelectAll(object o)
        {

        }
    }
}
