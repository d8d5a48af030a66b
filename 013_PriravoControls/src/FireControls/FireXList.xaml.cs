/*
 * Hosts the fires page: a grid whose columns and filtered rows are handed to a view model taken
 * from the page resources, with the grid's UI events forwarded to that view model. Cell clicks
 * update the selection count and first selected item, and double-clicks run the view model's
 * double-click command. The date range control, the refresh button and the filter check boxes each
 * trigger a reload or a filter update. Row size changes recolor a few cells by their values.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Priravo.Common.ViewModel;
using Priravo.Controls.FireControls.ViewModels;
using Torsalin.GenUI.Controls;
using Torsalin.UI.WPF.Behaviors;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Логика взаимодействия для FireXList.xaml
    /// </summary>
    public partial class FireXList : UIPageContent
    {
        FireXListViewModel viewModel;

        public FireXList()
        {
            InitializeComponent();

            // FindResource must come after InitializeComponent, since the resource is declared in
            // the XAML that call loads; it throws if the key is not found.
            viewModel = (FireXListViewModel)FindResource("viewModel");
            viewModel.Columns = ctrGrid.Columns;
            // The rows the grid shows, after its own filters: export to Excel takes them.
            viewModel.ShowedFiresList = ctrGrid.Items;
        }

        private void onDataRowSizeChanged(object sender, RoutedEventArgs e)
        {
            var row = sender as Xceed.Wpf.DataGrid.DataRow;
            var item = row.DataContext as DataRowView;
            // The checks are independent, so one row can get several colored cells; values are
            // compared as text, so a zero matches only if its string form is exactly "0".
            if (item["equity"].ToString() == "0")
            {
                row.Cells["equity"].Background = Brushes.Red;
            }
            if (item["balance"].ToString() == "0")
            {
                row.Cells["balance"].Background = Brushes.LightGreen;
            }
            if (item["longvalue"].ToString() == "2282508")
            {
                row.Cells["longvalue"].Background = Brushes.Green;
                row.Cells["longvalue"].Foreground = Brushes.Blue;
            }
        }

        public override string GetPageTitle()
        {
            return "Пожары";
        }

        private void Cell_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var cmd = viewModel.DataGridDoubleClickCommand;
            // CanExecute is asked first with the same null parameter, so the command runs only
            // when the view model allows it.
            if (cmd.CanExecute(null))
            {
                cmd.Execute(null);
            }
        }

        private void Cell_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only selected items of type DinamikaViewModel count; with none selected the count is
            // 0 and the selected item is null.
            var dinamikaze = ctrGrid.GlobalSelectedItems.OfType<DinamikaViewModel>().ToList();
            viewModel.SelectedDinamikaCount = dinamikaze.Count();
            viewModel.SelectedDinamika = dinamikaze.FirstOrDefault();
        }

        private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
        {
            viewModel.RefreshCommand.Execute(null);
        }

        private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Column filters are not saved before the reload here: the settings behavior that
            // saved them (XceedSettingsAdjustmentBehavior) is of a later grid and is not attached
            // to this list.
            viewModel.RefreshCommand.Execute(null);
        }
        private void FilterCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            viewModel.UpdateCheckBoxFilters();
        }

        private void FilterCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            viewModel.UpdateCheckBoxFilters();
        }

        private void StateFilterCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            viewModel.UpdateCheckBoxStateFilters();
        }

        private void StateFilterCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            viewModel.UpdateCheckBoxStateFilters();
        }
    }
}
