/*
 * Lists MarkEventType dictionary entries. A double-click on a cell runs the double-click command
 * of the view model declared as the "viewModel" resource, but only when that command allows it.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Controls;

namespace Priravo.Controls.DictionaryControls
{
    public partial class MarkEventTypeDictionaryList : UIPageContent
    {
        public MarkEventTypeDictionaryList()
        {
            InitializeComponent();
        }

        void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (this.FindResource("viewModel") as MarkEventTypeDictionaryListViewModel);

            if (viewModel.DataGridDoubleClickCommand.CanExecute(null))
                viewModel.DataGridDoubleClickCommand.Execute(null);
        }
    }
}
