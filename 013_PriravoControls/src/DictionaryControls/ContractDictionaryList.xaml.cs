/*
 * Code-behind for the contract dictionary list. A cell double-click is passed to the
 * DataGridDoubleClickCommand of the view model stored under the resource key "viewModel", and runs
 * only if that command allows it.
 */
using Priravo.Client.ViewModel;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using System.Windows;
using System.Windows.Input;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для ContractDictionaryList.xaml
    /// </summary>
    public partial class ContractDictionaryList : UIPageContent
    {
        public ContractDictionaryList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(
            object sender,
            MouseButtonEventArgs e)
        {
            // FindResource searches this control's resources and then its ancestors' resources, so
            // the command belongs to the view model instance registered under that key.
            var command = (FindResource("viewModel")
                as ContractDictionaryListViewModel)?.DataGridDoubleClickCommand;
            // Null is passed as the parameter, so the clicked cell is never handed to the command.
            if (command.CanExecute(null))
                command.Execute(null);
        }
    }
}
