/*
 * Page that lists fire records in a grid, each with its possible local matches, and mirrors the
 * grid's selection into its IsdmListViewModel. When no master row is selected but rows are
 * selected inside a detail context, the master row that owns the first selected match is taken as
 * the selection instead.
 */
namespace Priravo.Controls.IsdmControls
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    using Priravo.Common.ViewModel;
    using Priravo.Controls.IsdmControls.ViewModel;
    using Priravo.Controls.Model;

    using Torsalin.GenUI.Controls;
    using Torsalin.UI.Controls;


    using Xceed.Wpf.DataGrid;

    /// <summary>
    /// Логика взаимодействия для CompareIsdmLocalList.xaml
    /// </summary>
    public partial class CompareIsdmLocalList
    {
        #region Constructors and Destructors

        public CompareIsdmLocalList()
        {
            this.InitializeComponent();
            // Uses the Loaded event because the grid's DataContext is set by then, so the view
            // model can be told to expand its rows.
            this.Loaded += this.CompareIsdmLocalList_Initialized;
        }

        private void CompareIsdmLocalList_Initialized(object sender, System.EventArgs e)
        {
            var vm = (this.dgwGrid.DataContext as IsdmListViewModel);
            if (vm != null)
            {
                vm.IsExpanded = true;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Copies the grid selection into the view model and then, if no master row is selected,
        /// uses only the first selected context.
        /// </summary>
        private void DataGridControlSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            var vm = (this.dgwGrid.DataContext as IsdmListViewModel);
            if (vm != null)
            {
                vm.SelectedItems = this.dgwGrid.SelectedItems;
                if (this.dgwGrid.SelectedItems == null || this.dgwGrid.SelectedItems.Count == 0)
                {
                    if (this.dgwGrid.SelectedContexts != null && this.dgwGrid.SelectedContexts.Count>0)
                    {
                        var context = this.dgwGrid.SelectedContexts[0];
                        // Adds the first row whose PossibleLocalFires includes an item selected in
                        // that context.
                        foreach (IsdmFireDecorator isdm in this.dgwGrid.Items)
                        {
                            foreach (FireViewModel local in isdm.PossibleLocalFires)
                            {
                                if (context.SelectedItems.Contains(local))
                                {
                                    vm.SelectedItems.Add(isdm);
                                    break;
                                }
                            }
                            
                            // Stops the outer loop once a row has been added, so at most one row
                            // is picked this way.
                            if(vm.SelectedItems.Count>0) break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Interface Implementations

        #region IIndentableUIPage

        #region IUIPageContent

        /// <summary>
        /// Получение содержимого страницы для заголовка
        /// </summary>
        public override string GetPageTitle()
        {
            // Title shown in the page header.
            return "Сопоставление пожаров";
        }

        #endregion

        #endregion

        #endregion
    }
}
