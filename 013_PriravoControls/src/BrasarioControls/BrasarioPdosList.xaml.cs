using System.Windows.Controls;
using System.Windows.Input;
using Torsalin.GenUI.Controls;
using Priravo.Controls.BrasarioControls.ViewModel;

namespace Priravo.Controls.BrasarioControls
{
    /// <summary>
    /// Grid page of the BrasarioPdosViewModel: selection and double click are handed to the view model.
    /// </summary>
    public partial class BrasarioPdosList : UIPageContent
    {
        public BrasarioPdosList()
        {
            InitializeComponent();
        }

        private BrasarioPdosViewModel ViewModel
        {
            get { return (BrasarioPdosViewModel)FindResource("viewModel"); }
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
