/*
 * Code-behind for the work type list. A cell double-click invokes the DataGridDoubleClickCommand
 * of the WorkTypeListViewModel held under the "viewModel" resource key.
 */
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using System.Windows;
using System.Windows.Input;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для WorkTypeDictionaryXList.xaml
    /// </summary>
    public partial class WorkTypeDictionaryXList : UIPageContent
    {
        public WorkTypeDictionaryXList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(
            object sender,
            MouseButtonEventArgs e)
        {
            var command = (FindResource("viewModel")
                as WorkTypeListViewModel)?.DataGridDoubleClickCommand;
            // The command runs only when CanExecute(null) is true, and null is passed, so the cell
            // itself is not supplied.
            if (command.CanExecute(null))
                command.Execute(null);
        }
    }
}
