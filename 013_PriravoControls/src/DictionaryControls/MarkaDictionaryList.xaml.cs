/*
 * Lists Marka dictionary entries and forwards cell double-clicks to the command of the "viewModel"
 * resource. Each selection change decides whether the delete button is enabled.
 */
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Controls;
using Priravo.Controls.DictionaryControls.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.DictionaryControls
{
    public partial class MarkaDictionaryList : UIPageContent
    {

        public MarkaDictionaryList()
        {
            InitializeComponent();
        }

        void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (this.FindResource("viewModel") as MarkaDictionaryListViewModel);

            if (viewModel.DataGridDoubleClickCommand.CanExecute(null))
                viewModel.DataGridDoubleClickCommand.Execute(null);
        }

        private void ctrDataGrid_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var selectedItems = (sender as DataGridControl).SelectedItems;
            if (selectedItems != null)
            {
                // The button stays enabled only if no selected Marka is federal. For example, two
                // selected items with one IsFederal true disable it. An empty selection leaves it
                // enabled, because Any over no items is false.
                var items = selectedItems.Cast<Marka>().ToList();
                this.ButtonDel.IsEnabled = !items.Any(a => a.IsFederal);
            }
            else
            {
                this.ButtonDel.IsEnabled = false;
            }
        }
    }
}
