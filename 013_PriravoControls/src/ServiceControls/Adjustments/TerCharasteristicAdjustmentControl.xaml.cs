/*
 * Shows territory rows (Ter) in TerCharacteristicGrid, with an optional territory filter in
 * terFilter. PageContentLoaded resolves the data context and association and fills the filter
 * list. Only then does it hook terFilter's handler and call UpdateData, so filling the combo box
 * does not start a second load. UpdateData clears the grid and queries the database
 * asynchronously; UpdateDataCallback hands the results to FilterDataAsync, which adds matching
 * rows through the dispatcher and then queues FilterDataCallback. UpdateDataByFilter filters the
 * already loaded rows again on a background task, without a new query. The sort order in force
 * before each reload is kept in oldSorting and reapplied when loading ends.
 */
namespace Priravo.Controls.ServiceControls.Adjustments
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using System.Collections.ObjectModel;
    using System.Data.Objects;

    using Torsalin.UI.WPF.Grid;
    using Torsalin.GenUI.Interfaces;


    using Data.Galretia.Model.Old;
    using Torsalin.ReferenceCollector;
    using Torsalin.Common.Querying;
    using Torsalin.Interfaces.Logging;
    using Torsalin.Exceptions;
    using Torsalin.GenUI.Controls;
    using Torsalin.Common.Data;

    using System.ComponentModel.DataAnnotations;
    using Torsalin.Common.Collections;
    using System.Collections;

    using Priravo.Common.Model;
    using Priravo.Common.Interfaces;

    public partial class TerCharasteristicAdjustmentControl : UIPageContent
    {
        /// <summary>
        /// Null until PageContentLoaded succeeds; UpdateData does nothing while it is null.
        /// </summary>
        private IClientContext context = null;

        /// <summary>
        /// Code of the territory to show. It starts as the association's SubjectCode and is then
        /// taken from terFilter's selected value, where an empty string means all rows.
        /// </summary>
        private string territoryCode;
        private IPriravoAssociation priravoAssoc;
        /// <summary>
        /// Rows from the last completed database query; UpdateDataByFilter filters this list again
        /// without querying.
        /// </summary>
        private IList<Ter> territoryCharacteristics;
        /// <summary>
        /// Territories offered in terFilter, already sorted by name.
        /// </summary>
        private IList<Ter> territory;
        /// <summary>
        /// Cleared by UpdateData and set again by FilterDataCallback; while it is false,
        /// filter_SelectionChanged ignores changes.
        /// </summary>
        private bool filterIsLoaded = true;
        private string okrugCode;
        /// <summary>
        /// Sort descriptions captured just before the grid gets a new items source;
        /// FilterDataCallback restores them.
        /// </summary>
        private List<SortDescription> oldSorting;
        public TerCharasteristicAdjustmentControl() : base()
        {
            this.InitializeComponent();
            // Initial sort puts the newest Year first, then territory names in ascending order.
            this.TerCharacteristicGrid.Items.SortDescriptions.Add(new SortDescription("Year", ListSortDirection.Descending));
            this.TerCharacteristicGrid.Items.SortDescriptions.Add(new SortDescription("Ter.name_ter", ListSortDirection.Ascending));
        }

        public override void PageContentLoaded()
        {
            try
            {
                this.context = RC.GetContext<YasenOldEntities>();
                this.priravoAssoc = RC.Get<IPriravoAssociation>();
                this.territoryCode = this.priravoAssoc.SubjectCode;
                this.okrugCode = this.priravoAssoc.OkrugCode;
                // Outside the Gas branch every territory is offered. In the Gas branch only
                // territories whose trimmed okrug code equals OkrugCode are offered, so okrug code
                // "12 " matches "12".
                if (RC.Get<IPriravoAssociation>().BranchType != PriravoBranchType.Gas)
                {
                    this.territory = context.GetList<Ter>().OrderBy(x => x.name_ter).ToList();
                } else
                {
                    var idOkrug = RC.Get<IPriravoAssociation>().OkrugCode;
                    this.territory = context.GetList<Ter>().Where(x => x.Okrug.cod.Trim() == idOkrug).OrderBy(x => x.name_ter).ToList();
                }
                this.FillTerFilter();

                // The handler is attached after FillTerFilter sets the initial selection, so that
                // selection does not start a load; the single initial load comes from the call
                // below.
                this.terFilter.SelectionChanged += new SelectionChangedEventHandler(this.terFilter_SelectionChanged);
                this.UpdateData();
            }
            catch (ClientContextException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка заполнения формы");
            }
            catch (Exception ex)
            {
                MessageBox.Show("При открытии формы произошла ошибка, обратитесь к программисту. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error("При открытии формы произошла ошибка", ex, true);
            }
        }

        #region Events' handlers

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.UpdateData();
        }

        private void btnViewDistrict_Click(object sender, RoutedEventArgs e)
        {
            this.ShowDistrictCard();
        }

        private void TerCharacteristicGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this.ShowDistrictCard();
        }

        private void TerCharacteristicGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        #endregion Events' handlers

        private void FillTerFilter()
        {
            var territories = this.territory.ToList();
            // The "(All)" entry at index 0 has a null code. Choosing it makes UpdateData use an
            // empty code, and FilterDataAsync then shows all loaded rows.
            territories.Insert(0, new Ter() { ter1 = null, name_ter = "(Все)" });
            this.terFilter.ItemsSource = territories;
            this.terFilter.SelectedValuePath = "ter1";
            this.terFilter.DisplayMemberPath = "name_ter";

            // Codes are compared trimmed, and a subject code with no matching territory falls back
            // to the (All) entry.
            if (!string.IsNullOrWhiteSpace(this.territoryCode))
            {
                var territory = territories.FirstOrDefault(x => x.ter1 != null && x.ter1.Trim() == this.territoryCode.Trim());
                if (territory == null)
                {
                    this.terFilter.SelectedIndex = 0;
                }
                else
                {
                    this.terFilter.SelectedItem = territory;
                }
            }
            else
            {
                this.terFilter.SelectedIndex = 0;
            }
            // Only the Gas branch shows the territory filter. Elsewhere the label and combo box
            // are hidden but still supply the selected value read by UpdateData.
            if (this.priravoAssoc.BranchType != PriravoBranchType.Gas)
            {
                this.txtTerFilter.Visibility = Visibility.Hidden;
                this.terFilter.Visibility = Visibility.Hidden;
            }

        }

        private void ShowDistrictCard()
        {
        }

        private void UpdateData()
        {
            if (context == null)
            {
                return;
            }

            try
            {
                // Blocks filter_SelectionChanged until FilterDataCallback runs at the end of this
                // load.
                this.filterIsLoaded = false;

                if (this.ctrWait.Visibility != Visibility.Visible)
                {
                    this.ctrWait.Content = new SplashWaitControl();
                    this.ctrWait.Visibility = Visibility.Visible;
                }

                // A fresh empty collection is bound first and filled later, one item at a time,
                // through the dispatcher. It also travels to the callback as the async state.
                ObservableCollection<Ter> itemsSource = new ObservableCollection<Ter>();
                this.TerCharacteristicGrid.ItemsSource = itemsSource;
                this.oldSorting = this.TerCharacteristicGrid.Items.SortDescriptions.ToList();


                // A null selected value, as for the (All) entry, becomes an empty string.
                if (terFilter.SelectedValue != null)
                {
                    territoryCode = terFilter.SelectedValue.ToString();
                }
                else
                {
                    territoryCode = "";
                }
                // Outside the Gas branch the query itself matches ter1 to the code. In the Gas
                // branch it loads every territory of the okrug, with the include path loading
                // related data, and FilterDataAsync later narrows the rows by code.
                if (RC.Get<IPriravoAssociation>().BranchType != PriravoBranchType.Gas)
                {
                    context.GetListBegin(
                    (ObjectQuery<Ter> rn) => rn.Where<Ter>(iw => iw.ter1 == territoryCode), new AsyncCallback(UpdateDataCallback), itemsSource);
                } else
                {
                    context.GetListBegin(
                    (ObjectQuery<Ter> rn) => rn.Include("GalnoLin.Okrug").Where<Ter>(iw => iw.Okrug.cod == okrugCode), new AsyncCallback(UpdateDataCallback), itemsSource);
                }
            }
            catch (ClientContextException ex)
            {
                // Queuing FilterDataCallback on failure restores sorting, hides the wait indicator
                // and sets filterIsLoaded again, so the page does not stay blocked.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(this.FilterDataCallback));
                MessageBox.Show(ex.UIMessage, "Ошибка загрузки данных");
            }
            catch (Exception ex)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(this.FilterDataCallback));
                MessageBox.Show("Ошибка при загрузке данных из базы, обратитесь к программисту. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error("При открытии формы произошла ошибка", ex, true);
            }
        }

        private void UpdateDataCallback(IAsyncResult ar)
        {
            try
            {
                // This is the collection passed as state in UpdateData; without it there is
                // nowhere to put rows, so its absence is reported as an error.
                ObservableCollection<Ter> items = ar.AsyncState as ObservableCollection<Ter>;
                if (items == null)
                {
                    throw new InvalidOperationException("Не передана коллекция для заполнения (IAsyncResult.AsyncState пустой).");
                }
                // Replaces the stored result set that UpdateDataByFilter later reuses.
                territoryCharacteristics = context.GetListEnd<Ter>(ar);
                this.FilterDataAsync(items, territoryCode);
            }
            catch (ClientContextException ex)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(this.FilterDataCallback));
                MessageBox.Show(ex.UIMessage, "Ошибка загрузки данных");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при загрузке данных из базы, обратитесь к программисту. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(this.FilterDataCallback));
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("При открытии формы произошла ошибка", ex, true);
            }
        }

        /// <summary>
        /// Also started through Task.Factory.StartNew in UpdateDataByFilter. It only reads the
        /// stored list and leaves every change to the bound collection to the dispatcher.
        /// </summary>
        private void FilterDataAsync(ObservableCollection<Ter> items, string ter)
        {
            try
            {
                // An empty or null code gives all rows.
                var filteredData = (ter != null && ter.Length > 0) ? this.territoryCharacteristics.Where(x => x.ter1 == ter).ToList() : this.territoryCharacteristics.ToList();
                // The filter above compares codes exactly, with no trimming, so ter "05" keeps
                // only rows whose ter1 is "05". Each row is added in its own dispatcher call at
                // Loaded priority.
                foreach (Ter item in filteredData)
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action<IList<Ter>, Ter>(this.AddItemToList), items, item);
                }
            }
            finally
            {
                // Queued after all the adds, at the same priority, so it runs once they are in.
                // Because it sits in finally, it is queued even if filtering throws.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(this.FilterDataCallback));
            }
        }

        private void filter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //При вычислении полей - триггеры срабатывают (не обязательно пользователем) по фильтру и оно запрещает работу фильтра
            if (filterIsLoaded)
            {
                this.UpdateDataByFilter();
            }
        }

        /// <summary>
        /// A null selection becomes a null code here; UpdateData then reads the selection again and
        /// turns null into an empty string.
        /// </summary>
        private void terFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.territoryCode = terFilter.SelectedValue != null ? (string)terFilter.SelectedValue : null;
            this.UpdateData();
        }

        /// <summary>
        /// Filters the rows already held in territoryCharacteristics for the current selection, on
        /// a background task, without a database query.
        /// </summary>
        private void UpdateDataByFilter()
        {
            if (this.ctrWait.Visibility != Visibility.Visible)
            {
                this.ctrWait.Content = new SplashWaitControl();
                this.ctrWait.Visibility = Visibility.Visible;
            }

            // The code is read here on the UI thread and captured, so the task never touches
            // terFilter.
            string ter = "";
            if (terFilter.SelectedValue != null)
            {
                ter = terFilter.SelectedValue.ToString();
            }

            this.oldSorting = this.TerCharacteristicGrid.Items.SortDescriptions.ToList();
            ObservableCollection<Ter> itemsSource = new ObservableCollection<Ter>();
            this.TerCharacteristicGrid.ItemsSource = itemsSource;
            Task.Factory.StartNew(() =>
                {
                    this.FilterDataAsync(itemsSource, ter);
                });
        }

        private void AddItemToList(IList<Ter> items, Ter item)
        {
            items.Add(item);
        }

        private void FilterDataCallback()
        {
            // Runs on the UI thread after the queued adds, and rebuilds the sort descriptions for
            // the new collection.
            this.TerCharacteristicGrid.Items.SortDescriptions.Clear();
            if (this.oldSorting != null && this.oldSorting.Count > 0)
            {
                foreach (SortDescription sd in this.oldSorting)
                {
                    this.TerCharacteristicGrid.Items.SortDescriptions.Add(sd);
                    // Sets the header sort arrow on the first column whose SortMemberPath matches
                    // the description's property.
                    foreach (DataGridColumn col in this.TerCharacteristicGrid.Columns)
                    {
                        if (col.SortMemberPath == sd.PropertyName)
                        {
                            col.SortDirection = sd.Direction;
                            break;
                        }
                    }
                }
            }
            else
            {
                // With no saved sorting, the default is name ascending, then Year descending.
                this.TerCharacteristicGrid.Items.SortDescriptions.Add(new SortDescription("Ter.name_ter", ListSortDirection.Ascending));
                this.TerCharacteristicGrid.Items.SortDescriptions.Add(new SortDescription("Year", ListSortDirection.Descending));
            }

            // Selects the first row in the sorted view when there is one.
            if (this.TerCharacteristicGrid.Items != null && this.TerCharacteristicGrid.Items.Count > 0)
            {
                this.TerCharacteristicGrid.SelectedIndex = 0;
            }

            this.ctrWait.Visibility = Visibility.Hidden;
            // Lets filter_SelectionChanged work again now that loading has finished.
            filterIsLoaded = true;
        }
    }
}
