/*
 * Forwards a double-click on a ground cover grid cell to the list view model's
 * DataGridDoubleClickCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Torsalin.GenUI.Controls;

using Priravo.Controls.DictionaryControls.ViewModels;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для GroundCoverDictionaryXList.xaml
    /// </summary>
    public partial class GroundCoverDictionaryXList : UIPageContent
    {
        public GroundCoverDictionaryXList()
        {
            InitializeComponent();
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Reads the view model from the resource keyed "viewModel" instead of DataContext.
            GroundCoverListViewModel viewModel = FindResource("viewModel") as GroundCoverListViewModel;
            // Both calls get null, so the command is not told which cell was clicked.
            if (viewModel.DataGridDoubleClickCommand.CanExecute(null))
                viewModel.DataGridDoubleClickCommand.Execute(null);
        }
    }
}
