/*
 * Code-behind for the fire type list. It turns a cell double-click into the
 * DataGridDoubleClickCommand of the FireTypeListViewModel found under the "viewModel" resource
 * key.
 */
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using System.Windows;
using System.Windows.Input;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для FireTypeDictionaryXList.xaml
    /// </summary>
    public partial class FireTypeDictionaryXList : UIPageContent
    {
        public FireTypeDictionaryXList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(
            object sender,
            MouseButtonEventArgs e)
        {
            var command = (FindResource("viewModel") 
                as FireTypeListViewModel)?.DataGridDoubleClickCommand;
            // Runs only if CanExecute allows it. Null is passed as the parameter, so the clicked
            // cell is never handed to the command.
            if (command.CanExecute(null))
                command.Execute(null);
        }
        
    }
}
