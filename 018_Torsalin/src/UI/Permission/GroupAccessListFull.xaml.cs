/*
 * Edits which user groups each access list type applies to, using a type grid (dgTypeList) and a
 * group grid (dgGroupList) backed by two observable collections of GroupAccessListFullRow.
 * PrepareTypeList builds one row per type from editorAccessType, filling it with the group ids
 * found in editorGroup's access lists and, for pattern types, the trimmed pattern values;
 * PrepareGroupList builds one row per user group. Once Loaded has attached the handler, selecting
 * a type cell selects the first group that type applies to and shows or hides the pattern editor.
 * Add and delete buttons change the type rows, and a view button opens a read-only editor. Save
 * pushes editorGroup through edata.SaveChanges, and btnSave_Click also copies edited pattern
 * values back and closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Input;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data;
using Torsalin.Common;
using Data.Common.Model;
using Torsalin.Common.Querying;
using Torsalin.MetaData;
using Torsalin.Common.Collections;
using Torsalin.MetaData.Interfaces;
using Torsalin.Server.Management;

namespace Torsalin.UI.Permission
{
    /// <summary>
    /// Interaction logic for GroupAccessListFull.xaml
    /// </summary>
    public partial class GroupAccessListFull : UserControl
    {
        private bool isLoaded;

        /// <summary>
        /// Type-grid rows, one per access list type; the selection, add, delete and save handlers
        /// all search or change this collection.
        /// </summary>
        private NotifyPropertyChangedObservableCollection<GroupAccessListFullRow> accessTypeListRows;
        /// <summary>
        /// Group-grid rows, one per user group; here the UserGroup matters and SelectedUserGroupIds
        /// stays empty.
        /// </summary>
        private NotifyPropertyChangedObservableCollection<GroupAccessListFullRow> accessGroupAccessTypeListRows;
        /// <summary>
        /// Lazy cache for SrcDodList; null until first read.
        /// </summary>
        private IList<string> srcDodList = null;
        /// <summary>
        /// Types as loaded by PrepareTypeList; the selection handler looks types up here by Dod.
        /// </summary>
        private IList<AccessListType> srcAccessListTypes = null;
        private IList<AccessListType> srcGroupAccessListTypes;
        #region Команда сохранения
        /// <summary>
        /// Static, so every instance of the control shares one command, and the public setter
        /// replaces it for all of them.
        /// </summary>
        private static RoutedCommand _saveCommand = new RoutedCommand();

        public static RoutedCommand CommandSave
        {
            get { return GroupAccessListFull._saveCommand; }
            set { GroupAccessListFull._saveCommand = value; }
        }
        #endregion
        /// <summary>
        /// Stays null with the parameterless constructor; AddButton_Click and LookButton_Click pass
        /// it on to the editors they open.
        /// </summary>
        public IGenUIConfigurationManager configurationManager = null;

        #region Constructors

        public GroupAccessListFull()
        {
            InitializeComponent();
            this.configurationManager = null;
        }


        /// <summary>
        /// Resolves the configuration manager for the named metadata context once, at construction.
        /// </summary>
        public GroupAccessListFull(string contextName)
        {
            InitializeComponent();
            this.configurationManager = MetaDataConfigurationManager.GetConfigurationManager(contextName);
        }

        #endregion

        /// <summary>
        /// The selection handler is attached here rather than in the constructor, so selection
        /// changes before the first Loaded are not handled.
        /// </summary>
        private void GroupAccessList_Loaded(object sender, RoutedEventArgs e)
        {
            isLoaded = true;
            dgTypeList.SelectedCellsChanged += new SelectedCellsChangedEventHandler(this.OnTypeSelectedCellsChanged);

        }
        protected virtual void OnTypeSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // With nothing selected, the group selection and the pattern editor stay as they were.
            if (dgTypeList.SelectedCells.Count == 0)
                return;

            // Only the first selected cell counts; other selected cells are ignored.
            DataGridCellInfo cellInfo = dgTypeList.SelectedCells[0];

            GroupAccessListFullRow cellRow = cellInfo.Item as GroupAccessListFullRow;
            string accessListTypeDod = cellRow != null && cellRow.Type != null ? cellRow.Type.Dod : null;

            // Cells are matched by Dod: the Dod is taken from the row's type, so a row without a
            // type yields null and nothing matches; SingleOrDefault throws if two types share a Dod.
            AccessListType typeSelected = srcAccessListTypes.Where(q => q.Dod == accessListTypeDod).SingleOrDefault();
            // Finds the row holding that list entry as its Type; SingleOrDefault throws if two
            // rows hold it.
            GroupAccessListFullRow typeSelectedItem = this.accessTypeListRows.Where(q => q.Type == typeSelected).SingleOrDefault();

            if (typeSelectedItem != null)
            {
                // Selects the first group the selected type applies to; with no matching group
                // the selection is cleared.
                dgGroupList.SelectedItem = accessGroupAccessTypeListRows.Where(q => typeSelectedItem.SelectedUserGroupIds.Contains(q.UserGroup.UserGroupId)).FirstOrDefault();

                // Non-null only for pattern types; PrepareTypeList and AddButton_Click set it to
                // null otherwise.
                if (typeSelectedItem.PatternAccessListValues != null)
                {

                    PatternAccessContainer.Visibility = Visibility.Visible;

                    // The page size is AccessTypeFilterTop, which PrepareTypeList copies from the
                    // type's FilterTop; paging starts at the first item.
                    SapFilter filter = new SapFilter();
                    filter.Top = typeSelectedItem.AccessTypeFilterTop;
                    filter.Skip = 0;

                    // Loads the type's current pattern values into the editor; btnSave_Click later
                    // reads the edited set back through EditItems.
                    PatternAccess.Initialize(filter, FilterType.IN, "PatternAccess", "*", typeSelectedItem.PatternAccessListValues);
                }
                else
                {
                    // Hidden keeps the container's layout space, unlike Collapsed.
                    PatternAccessContainer.Visibility = Visibility.Hidden;
                }
            }

        }

        /// <summary>
        /// Exposes only the type grid.
        /// </summary>
        public DataGrid DataGrid
        {
            get { return this.dgTypeList; }
        }

        public GroupAccessListFullRow SelectedItem
        {
            get
            {
                // Null when nothing is selected or the new-item placeholder is selected.
                return dgTypeList.SelectedItem as GroupAccessListFullRow;
            }
        }

        /// <summary>
        /// Rebuilds both grids' views from their current items, so changed row values show without
        /// replacing ItemsSource.
        /// </summary>
        public void RefreshDataGrid()
        {
            dgTypeList.Items.Refresh();

            dgGroupList.Items.Refresh();
        }
        private IList<UserGroup> srcUserGroupList;
        public IList<UserGroup> SrcUserGroupList
        {
            get
            {
                // Reads the srcUserGroupEntity resource's Source, not the srcUserGroupList field
                // that PrepareGroupList iterates; the cast throws if Source is some other
                // collection type.
                return (IList<UserGroup>)((CollectionViewSource)this.Resources["srcUserGroupEntity"]).Source;
            }
        }
        /// <summary>
        /// Returns false instead of throwing, so btnSave_Click can stop before closing; on failure
        /// the message appears in ctrError.
        /// </summary>
        public bool Save()
        {
            try
            {
                edata.SaveChanges(editorGroup);
                return true;
            }
            catch (DbEntityValidationException ex)
            {
                // Validation failures are shown but not traced, unlike other errors.
                ctrError.Text = ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                ctrError.Text = ex.Message;
                GlobalSettings.Trace(this, ex);
                return false;
            }
        }




        private void PrepareTypeList()
        {
            // Requires edata, editorGroup and editorAccessType to be set before it runs.
            srcAccessListTypes = new List<AccessListType>(editorAccessType.GetItems());

            accessTypeListRows = new NotifyPropertyChangedObservableCollection<GroupAccessListFullRow>();

            foreach (var srcAccessListType in srcAccessListTypes)
            {
                // For pattern types, AsEnumerable makes the AccessListTypeId filter run in memory,
                // so the whole AccessPatternListSet is enumerated once per pattern type.
                // Non-pattern types get null, which hides the pattern editor.
                GroupAccessListFullRow listRow = new GroupAccessListFullRow()
                {
                    SelectedUserGroupIds = new List<Guid>(),
                    Type = srcAccessListType,
                    IsPatternAccessListType = srcAccessListType.PatternAccess,

                    PatternAccessListValues = !srcAccessListType.PatternAccess ? null : edata.AccessPatternListSet.AsEnumerable().Where(q => q.AccessListTypeId == srcAccessListType.AccessListTypeId).Select(q => q.PatternValue.Trim()).ToList(),
                    AccessTypeFilterTop = srcAccessListType.FilterTop
                };

                // Replaces the initializer's empty list with the ids of groups whose access lists
                // have this type's Dod, skipping entries without a type. Example: access lists for
                // groups A and B with Dod X give the row for X the ids [A, B]; a group with two
                // such lists appears twice.
                listRow.SelectedUserGroupIds = (new List<AccessList>(editorGroup.GetItems())).Where(q => q.AccessListType != null && q.AccessListType.Dod == listRow.Type.Dod)
                    .Select(q => q.UserGroupId)
                    .ToList();


                accessTypeListRows.Add(listRow);
            }

            dgTypeList.ItemsSource = accessTypeListRows;


        }

        /// <summary>
        /// Each row carries one group and its PatternAccess flag; OnTypeSelectedCellsChanged picks
        /// from these rows by UserGroupId.
        /// </summary>
        private void PrepareGroupList()
        {
            accessGroupAccessTypeListRows = new NotifyPropertyChangedObservableCollection<GroupAccessListFullRow>();

            foreach (var srcUserGroup in srcUserGroupList)
            {
                GroupAccessListFullRow listRow = new GroupAccessListFullRow()
                {
                    SelectedUserGroupIds = new List<Guid>(),
                    UserGroup = srcUserGroup,
                    IsPatternAccessListType = srcUserGroup.PatternAccess,

                };
                accessGroupAccessTypeListRows.Add(listRow);
            }

            dgGroupList.ItemsSource = accessGroupAccessTypeListRows;
        }
        private void dgACLTList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The blank row for adding items has no data to check.
            if (e.Row.Item == CollectionView.NewItemPlaceholder)
                return;
            AccessListType accessType = e.Row.Item as AccessListType;
            if (accessType != null)
            {
                // Only items that are both AccessListType and IDataErrorInfo get marked; a null
                // Error leaves the row unchanged, while any non-null text, even an empty one,
                // turns it red with that tooltip.
                if (accessType != null && e.Row.Item is IDataErrorInfo)
                {
                    var erroString = ((IDataErrorInfo)e.Row.Item).Error;
                    if (erroString != null)
                    {
                        e.Row.ToolTip = erroString;
                        e.Row.Foreground = Brushes.Red;
                    }
                }
            }
        }


        public IList<String> SrcDodList
        {
            get
            {
                // Computed once, from the querier when edata has one and otherwise from the global
                // metadata cache; a null result is recomputed on the next read.
                return srcDodList ?? (srcDodList = edata.Querier == null
                    ? GlobalSettings.MetaDataCacheManager.GetDodList<AccessListType>()
                    : edata.Querier.GetDodList<AccessListType>());
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            // A failed save leaves the control open with the error shown.
            if (!this.Save())
                return;
            var selectedItem = this.SelectedItem;

            if (selectedItem != null)
            {
                // Searches the type rows again, matching the selected row by reference or by
                // AccessListTypeId.
                var updatedSelectedItem =
                    ((IList<GroupAccessListFullRow>)this.accessTypeListRows)
                    .Where(q => q.Type == selectedItem.Type || (q.Type != null && selectedItem.Type != null && selectedItem.Type.AccessListTypeId == q.Type.AccessListTypeId))
                    .FirstOrDefault();

                // Skipped if no row matched, because updatedSelectedItem is then null.
                if (updatedSelectedItem != null && updatedSelectedItem.IsPatternAccessListType)
                {
                    // Copies the pattern editor's edited values into the row; this runs after Save
                    // has returned.
                    updatedSelectedItem.PatternAccessListValues = PatternAccess.EditItems;
                }
                // Reached only when a type row is selected; with no selection the save still
                // happens but the control does not close.
                this.FireClosed(true);

            }

        }



        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The result is ignored; a failure still shows in ctrError.
        /// </summary>
        private void SaveCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            this.Save();
        }

        private void CanExecuteSaveHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save is enabled at all times.
            e.CanExecute = true;
        }


        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens a picker for the AccessTypeLReduce data object with an empty filter; the
            // command receives the chosen item.
            var vm = new Torsalin.UI.Commands.ViewForEditorAsyncPR(this.configurationManager)
            {
                Filter = new SapFilter(),
                Dod = "AccessTypeLReduce",
                Command = new DelegateCommand(o =>
                {
                    // The cast throws InvalidCastException if the editor passes anything other
                    // than an AccessListType.
                    AccessListType accessListType = (AccessListType)o;

                    // Built the same way as a PrepareTypeList row; the type is added only to
                    // accessTypeListRows, not to srcAccessListTypes.
                    var listRow = new GroupAccessListFullRow
                    {
                        Type = accessListType,
                        IsPatternAccessListType = accessListType.PatternAccess,
                        PatternAccessListValues = !accessListType.PatternAccess ? null 
                            : edata.AccessPatternListSet.AsEnumerable().Where(q => q.AccessListTypeId == accessListType.AccessListTypeId).Select(q => q.PatternValue.Trim()).ToList(),
                        SelectedUserGroupIds = new List<Guid>( (new List<AccessList>(editorGroup.GetItems())).Where(q => q.AccessListType != null && q.AccessListType.Dod == accessListType.Dod)
                                                                                                                         .Select(q => q.UserGroupId).ToList() )

                    };

                    this.accessTypeListRows.Add(listRow);

                })
            };
            vm.ShowEditor();
        }
        private void LookButton_Click(object sender, RoutedEventArgs e)
        {
            string dod = "AccessTypeL";

            Button btn = sender as Button;
            AccessListType id = null;
            if (btn != null)
            {
                // CommandParameter carries the grid row; a viewer opens only if the row's item is
                // an AccessListType.
                DataGridRow row = btn.CommandParameter as DataGridRow;
                id = row.Item as AccessListType;
            }

            if (id != null)
            {
                // Opens the AccessTypeL editor read-only for this type, keyed by its
                // DetailKeyString and showing its AccessList; the empty command ignores any
                // choice.
                ViewForEditorAsyncPR svm = new ViewForEditorAsyncPR(dod, "main")
                {
                    SelectedKeySet = new EntityKeySet { Val = id.DetailKeyString },
                    ConfigurationManager = configurationManager,
                    SelectedDataContext = id.AccessList,
                    CanSelectItems = false,
                    Command = new DelegateCommand((o) =>
                    {
                    })
                };
                svm.ShowEditor();
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            AccessListType accessListType = null;
            GroupAccessListFullRow listRow = null;
            Button btn = sender as Button;

            if (btn != null)
            {
                // Here CommandParameter is a ListRowWithProperty, not a DataGridRow as in
                // LookButton_Click.
                ListRowWithProperty row = btn.CommandParameter as ListRowWithProperty;
                if (row != null)
                {
                    listRow = row.Item as GroupAccessListFullRow;

                    if (listRow != null)
                    {
                        // Refuses to delete the currently selected type while a group is also
                        // selected.
                        if (dgTypeList.SelectedItem == listRow && dgGroupList.SelectedItem != null)
                        {
                            MessageBox.Show(  "Access list (AccessListType) is selected for modification"
                                            , "Delete error"
                                            , MessageBoxButton.OK
                                            , MessageBoxImage.Exclamation
                                            , MessageBoxResult.OK);
                            return;
                        }

                        accessListType = listRow.Type;
                        edata.Delete(accessListType);

                        // Ends any pending cell edit first, because WPF refuses Remove on a
                        // collection view while an edit transaction is open.
                        dgTypeList.CancelEdit();
                        accessTypeListRows.Remove(listRow);
                        dgTypeList.Items.Refresh();

                    }
                }
            }
        }
    }
}
