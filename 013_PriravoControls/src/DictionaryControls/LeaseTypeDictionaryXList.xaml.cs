/*
 * Code-behind for the lease type list. A cell double-click runs the DataGridDoubleClickCommand of
 * the LeaseTypeDictionaryListViewModel held as the "viewModel" resource.
 */
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using System.Windows;
using System.Windows.Input;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для LeaseTypeDictionaryXList.xaml
    /// </summary>
    public partial class LeaseTypeDictionaryXList : UIPageContent
    {
        public LeaseTypeDictionaryXList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(
            object sender,
            MouseButtonEventArgs e)
        {
            var command = (FindResource("viewModel")
                as LeaseTypeDictionaryListViewModel)?.DataGridDoubleClickCommand;
            // The command executes only if CanExecute(null) returns true, and the clicked cell is
            // not passed to it.
            if (command.CanExecute(null))
                command.Execute(null);
        }
    }
}
