using System.Windows.Controls;
using System.Windows.Input;
using Torsalin.GenUI.Controls;
using Priravo.Controls.IvaControls.ViewModel;

namespace Priravo.Controls.IvaControls
{
    /// <summary>
    /// Grid page of the IvaPdoListViewModel: selection and double click are handed to the view model.
    /// </summary>
    public partial class IvaPdoList : UIPageContent
    {
        public IvaPdoList()
        {
            InitializeComponent();
        }

        private IvaPdoListViewModel ViewModel
        {
            get { return (IvaPdoListViewModel)FindResource("viewModel"); }
        }

        private void ctrGrid_SelectionChanged(object sender, Xceed.Wpf.DataGrid.DataGridSelectionChangedEventArgs e)
        {
            ViewModel.DataGridSelectionChangedCommand.Execute(ctrGrid.SelectedItems);
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var command = ViewModel.DataGridDoubleClickCommand;
            if (command.CanExecute(null))
                command.Execute(null);
        }
    }
}
