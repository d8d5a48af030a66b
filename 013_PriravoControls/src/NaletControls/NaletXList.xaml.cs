/*
 * Code-behind for a page that lists NaletModel rows in an Xceed grid and restores the selected
 * rows and the expanded detail rows after the view model reloads. The view model raises
 * WasRefreshed with the rows to select and the rows to expand. Those lists are stored in fields
 * and applied later through the dispatcher. The same stored lists are replayed whenever the grid
 * finishes changing its items source. The date range control and cell double-clicks forward to the
 * view model's commands.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Priravo.Client.ViewModel;
using Priravo.Controls.NaletControls.ViewModel.Grid;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;

using Xceed.Wpf.DataGrid;


namespace Priravo.Controls.NaletControls
{
    /// <summary>
    /// Interaction logic for NaletXList.xaml
    /// </summary>
    public partial class NaletXList : UIPageContent
    {
        List<NaletModel> selected;
        List<NaletModel> _opened;

        public NaletXList()
        {
            selected = new List<NaletModel>();
            _opened = new List<NaletModel>();
            this.InitializeComponent();
            ViewModelHelper.SwallowBeginEditKeys(dgwGrid);
            var model = (NaletListViewModel)FindResource("naletVm");
            // Gives the view model a delegate it can call to ask the grid whether a row's details
            // are expanded.
            model.CheckIsDetailsExpanded=new NaletListViewModel.AreDetailsExpanded(dgwGrid.AreDetailsExpanded);
            // Removing the handler before adding it leaves exactly one subscription.
            model.WasRefreshed -= this.model_WasRefreshed;
            model.WasRefreshed += this.model_WasRefreshed;
            dgwGrid.ItemsSourceChangeCompleted+=new EventHandler(dgwGrid_ItemsSourceChangeCompleted);

        }

        private void dgwGrid_ItemsSourceChangeCompleted(object sender, EventArgs e)
        { 
            // The lists are cleared once they have been applied, so a replay after that selects
            // and expands nothing.
            model_WasRefreshed(selected,_opened);
        }

        private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
        {
            // Does nothing when the grid's DataContext is not a NaletListViewModel.
            var naletListViewModel = dgwGrid.DataContext as NaletListViewModel;
            naletListViewModel?.RefreshCommand.Execute(null);
        }


        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
           // The command runs with no parameter, and only when CanExecute allows it.
           var dblClickCommand = ((NaletListViewModel) this.FindResource("naletVm")).DataGridDoubleClickCommand;
            if(dblClickCommand.CanExecute(null)) dblClickCommand.Execute(null);
        }

        private void model_WasRefreshed(List<NaletModel> list,List<NaletModel> opened)
        {
            _opened = opened;
            selected = list;
            NaletListViewModel model = (NaletListViewModel)this.FindResource("naletVm");
            if (model != null)
            {
                // The work is queued on the current thread's dispatcher rather than run at once,
                // so it happens after the code now running returns.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        // A null or empty list leaves the current selection as it is.
                        if (list != null&&list.Count>0)
                        {
                            // The grid selection and the view model selection are cleared and
                            // refilled together, so both hold the same rows.
                            dgwGrid.CurrentContext.SelectedItems.Clear();
                            model.SelectedItems.Clear();
                            foreach (var naletModel in list)
                            {
                                this.dgwGrid.CurrentContext.SelectedItems.Add(naletModel);
                                model.SelectedItems.Add(naletModel);
                            }

                            // selected refers to the list the caller passed in, so this also
                            // empties the caller's list, and a later replay finds it empty.
                            selected.Clear();
                        }
                        if (opened != null && opened.Count > 0)
                        {
                            foreach (var naletModel in _opened)
                            {
                                this.dgwGrid.ExpandDetails(naletModel);
                            }

                            // Clearing the shared list marks the expansions as applied, just as
                            // with the selection.
                            _opened.Clear();
                        }
                    }), null);
            }
        }

    }
}
