/*
 * Shows a grid of access-list types with one row per valid utilization of each valid type, with
 * Create, Read, Update and Delete levels taken from the utilization's operation type, and writes
 * those levels back to the access-list type store. PageContentLoaded creates the row collection
 * and binds it to the grid, so it must run before PrepareList or any button handler uses the rows.
 * PrepareList rebuilds all rows from the configuration store and runs again on refresh, on a
 * filter-text change and on a filter selection change, while a collection-view filter hides rows
 * by their description. The bulk buttons act only on checked rows outside modules 3 and 4. Save
 * sends each row's levels through updateAccessActionTypeListRow.
 */
using Data.Common.Model;
using Torsalin.Common.Collections;
using Torsalin.Common.Helpers;
using Torsalin.Common.Querying;
using Torsalin.Common.Reporting;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Helpers;
using Torsalin.MetaData.Interfaces;
using Stimulsoft.Report;
using Stimulsoft.Report.Print;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Torsalin.UI.Permission
{
    public partial class AccessListTypeList : PersistablePageContent
    {
        #region Data members

        /// <summary>
        /// The grid's item source and the one list every handler reads and edits. It stays null
        /// until PageContentLoaded, and PrepareList clears and refills it rather than replacing it,
        /// so the grid binding stays intact.
        /// </summary>
        private NotifyPropertyChangedObservableCollection<AccessActionTypeListRow> accessActionTypeListRows;

        private IList<string> srcDodList;
        private IList<AccessListType> srcAccessListTypes;

        /// <summary>
        /// Single static command shared by every instance of this page and exposed through
        /// CommandSave.
        /// </summary>
        private static readonly RoutedCommand _comSave = new RoutedCommand();
        public IGenUIConfigurationManager configurationManager;
        private List<DictionaryEntry> sourceAccessTypeList;
        #endregion

        #region Properties

        public DataGrid DataGrid
        {
            get { return this.dgAccessListTypeList; }
        }

        /// <summary>
        /// Null when nothing is selected or when the selected item is not a row of this type,
        /// because of the 'as' cast.
        /// </summary>
        public AccessActionTypeListRow SelectedItem
        {
            get { return DataGrid.SelectedItem as AccessActionTypeListRow; }
        }


        /// <summary>
        /// Computed again from ModelUtilities on every read. The backing field srcDodList is not
        /// used by this getter.
        /// </summary>
        public IList<string> SrcDodList
        {
            get { return ModelUtilities.GetFilteredHierarchicDetailsList().ToList(); }
        }

        public static RoutedCommand CommandSave
        {
            get { return _comSave; }
        }

        #endregion

        #region Constructor

        public AccessListTypeList()
        {
            InitializeComponent();

        }

        #endregion

        #region PersistablePageContent Members

        /// <summary>
        /// Does no setup; the rows are only built once the page content is loaded.
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
     
        }

        #endregion

        /// <summary>
        /// The collection has to exist and be bound before PrepareList, which clears and fills it
        /// and reads the grid's ItemsSource to find the default view.
        /// </summary>
        public override void PageContentLoaded()
        {
            accessActionTypeListRows = new NotifyPropertyChangedObservableCollection<AccessActionTypeListRow>();
            accessActionTypeListRows.PropertyChanged += new PropertyChangedEventHandler(o_PropertyChanged);
            dgAccessListTypeList.ItemsSource = accessActionTypeListRows;

            PrepareList();
        }

        /// <summary>
        /// Passes each row's own four levels, so the store ends up with what the grid shows, except
        /// for levels of None, which updateAccessActionTypeListRow skips. Always returns true.
        /// </summary>
        public override bool Save()
        {
            foreach (AccessActionTypeListRow selectedItem in accessActionTypeListRows)
            {
                updateAccessActionTypeListRow(selectedItem, selectedItem.CreateAccess, selectedItem.ReadAccess, selectedItem.UpdateAccess, selectedItem.DeleteAccess);
            }

            return true;
        }

        void o_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {


        }

        private List<DictionaryEntry> SourceAccessTypeList()
        {
            return ModelUtilities.AccessTypeList().ToList();
        }

        /// <summary>
        /// Rebuilds the whole list from scratch on each call, so rows that were checked and levels
        /// that were edited but not saved are lost on refresh or on a filter change.
        /// </summary>
        private void PrepareList()
        {
            accessActionTypeListRows.BeginNotification();
            accessActionTypeListRows.Clear();

            #region Create AccessTypes in ACL list of Action's

            // Only types flagged Valid in the configuration store are listed. The module checks
            // below drop whole types, so those modules never get rows and never reach Save.
            foreach (var r in Utilities.ConfigurationMgr.AccessListTypeStore.Values.Where(q => q.Valid))
            {

                if (r.DmsModul == 4) // gis
                    continue;

                if (r.DmsModul == 5) // adm
                    continue;

                if (r.DmsModul == 7) // koms
                    continue;

                if (r.DmsModul == 8) // ewing
                    continue;

                if (r.DmsModul == 9) // hhtl
                    continue;

                if (r.DmsModul == 11) // gvha
                    continue;

                if (r.DmsModul == 13) // gvrs
                    continue;

                if (r.DmsModul == 15) // offline
                    continue;

                if (r.DmsModul == 97) // EXPORT
                    continue;

                // Only valid utilizations that are not marked for deletion are turned into levels.
                // Each one sets the role and raises the levels named by its operation type to
                // Full. Each utilization gets its own row, so levels it does not name keep the
                // row's default.
                foreach (AccessListUtilizerType acltUtilization in r.AccessListUtilizerTypeList
                    .Where(q => q.Valid && q.StateDesigner != StateDesigner.Delete))
                {
                 
                      var row = new AccessActionTypeListRow();
                      row.DodName = r.DictionaryObjectDescription;
                      row.DodIdentifier = r.DictionaryObjectDescriptionIdentifier;
                      row.AccessActionType = string.Format("{0} ({1})", r.Description, r.DictionaryObjectDescription);
                      row.DmsModul = r.DmsModul;
                      row.DmsIdentifier = r.Identifier;
                      // First throws if no role has the utilization's RoleID, which aborts the
                      // rebuild partway through.
                      row.Role = PermissionDataProvider.GetAllRoles().First(w => w.ID == acltUtilization.RoleID).Description;

                      switch (acltUtilization.ACLOperationType)
                       {
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.CREATE_READ_UPDATE_DELETE:
                                        row.CreateAccess = ACLType.Full; row.ReadAccess = ACLType.Full; row.UpdateAccess = ACLType.Full; row.DeleteAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.CREATE:
                                        row.CreateAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.READ:
                                        row.ReadAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.UPDATE:
                                        row.UpdateAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.DELETE:
                                        row.DeleteAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.CREATE_READ_UPDATE:
                                        row.CreateAccess = ACLType.Full; row.ReadAccess = ACLType.Full; row.UpdateAccess = ACLType.Full; 
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.CREATE_READ:
                                        row.CreateAccess = ACLType.Full; row.ReadAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.CREATE_DELETE:
                                        row.CreateAccess = ACLType.Full; row.DeleteAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.READ_DELETE:
                                        row.ReadAccess = ACLType.Full; row.DeleteAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.READ_UPDATE:
                                        row.ReadAccess = ACLType.Full; row.UpdateAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.READ_UPDATE_DELETE:
                                        row.ReadAccess = ACLType.Full; row.UpdateAccess = ACLType.Full; row.DeleteAccess = ACLType.Full;
                                        break;
                                    case (int)ModelTorsalinEnum.AclPermission_OpTyp.UPDATE_DELETE:
                                        row.UpdateAccess = ACLType.Full; row.DeleteAccess = ACLType.Full;
                                        break;
                                    // Any operation type not listed above, including an unknown
                                    // value, grants Create only.
                                    default:
                                        row.CreateAccess = ACLType.Full;
                                        break;
                                }

                 

                    accessActionTypeListRows.Add(row);
                }

                // The filter is attached to the grid's default collection view, which is shared by
                // every call and keeps its filter between calls, so it is attached only once.
                ICollectionView iCollView = CollectionViewSource.GetDefaultView(dgAccessListTypeList.ItemsSource);
                // This line runs inside the outer loop, so the filter is attached only after some
                // type has passed the module checks.
                if (iCollView.Filter == null)
                    iCollView.Filter = new Predicate<object>(filterAction);

            }

            #endregion

            #region COMBOX
            // Fills the level dropdown with every ACLType value, None included.
            this.dgCreateComboBox.ItemsSource = Enum.GetValues(typeof(ACLType));
            this.dgAccessListTypeList.BeginEdit();

            // Closes the BeginNotification opened at the start of the method, after all rows have
            // been added.
            accessActionTypeListRows.EndNotification();
            #endregion
        }

        /// <summary>
        /// Keeps every row when the trimmed filter text is empty, and keeps rows whose
        /// AccessActionType is null. Otherwise it compares the text case-insensitively by
        /// upper-casing both sides, so a filter of " lic " matches a row labelled "License (Doc)".
        /// </summary>
        private bool filterAction(object obj)
        {
            AccessActionTypeListRow q = (AccessActionTypeListRow)obj;

            if (ctrObjectTypeDescriptionFilter.Text.Trim() != string.Empty)
                if (q.AccessActionType != null)
                    if (q.AccessActionType.ToUpper().Trim().Contains(ctrObjectTypeDescriptionFilter.Text.ToUpper().Trim()) != true)
                        return false;


            return true;
        }

        #region THE GUI EVENTS

        /// <summary>
        /// Clears any shown error state before saving. The result of Save is ignored.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            ShowErrorState(false);
            Save();
        }

        /// <summary>
        /// Reloads from the configuration store and discards unsaved edits in the grid.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            PrepareList();
        }

        private void ctrACLTypeFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PrepareList();
        }

        /// <summary>
        /// Resets checked rows to the levels held by their stored access-list type.
        /// </summary>
        private void ctrUpdateAccessTypeListByType_Click(object sender, RoutedEventArgs e)
        {


            // The list is re-read on each click, so the levels copied come from the current store,
            // not from the state when the page was loaded.
            this.srcAccessListTypes = Utilities.ConfigurationMgr.AccessListTypeStore.Values.Where(q => q.Valid).ToList();

            // Only rows whose check is true are handled; false or unset checks are skipped.
            foreach (AccessActionTypeListRow r in this.accessActionTypeListRows.Where(q => q.IsChecked == true))
            {
                if (r.DmsModul == 3) // PERMISSION
                    continue;

                if (r.DmsModul == 4) // GIS
                    continue;

                // Matches on both the object identifier and the type identifier, the same pair
                // PrepareList copied into the row.
                AccessListType src = this.srcAccessListTypes.FirstOrDefault(q => q.DictionaryObjectDescriptionIdentifier == r.DodIdentifier && q.Identifier == r.DmsIdentifier);

                updateAccessActionTypeListRow(r, src.CreateAccess, src.ReadAccess, src.UpdateAccess, src.DeleteAccess);

            }

            // Passes the same checked rows the loop visited, including any from the skipped
            // modules.
            accessActionTypeListRows.NotifyAggregatedObjects(accessActionTypeListRows.Where(q => q.IsChecked == true).ToList());

        }

        /// <summary>
        /// Copies onto each checked row the levels of the first row in the list that belongs to the
        /// same object.
        /// </summary>
        private void ctrUpdateAccessTypeListByObject_Click(object sender, RoutedEventArgs e)
        {

            foreach (AccessActionTypeListRow r in this.accessActionTypeListRows.Where(q => q.IsChecked == true))
            {
                if (r.DmsModul == 3) // PERMISSION
                    continue;

                if (r.DmsModul == 4) // GIS
                    continue;

                // The source is looked up in the whole list, checked or not, and may be the row
                // itself. For example, if rows A (Create Full) and B (all None) share an object
                // and A comes first, B receives A's levels and A keeps its own.
                AccessActionTypeListRow src = this.accessActionTypeListRows.FirstOrDefault(q => q.DodIdentifier == r.DodIdentifier);
                updateAccessActionTypeListRow(r, src.CreateAccess, src.ReadAccess, src.UpdateAccess, src.DeleteAccess);

            }

            accessActionTypeListRows.NotifyAggregatedObjects(accessActionTypeListRows.Where(q => q.IsChecked == true).ToList());
        }

        /// <summary>
        /// Sends None for all four levels of each checked row outside modules 3 and 4.
        /// </summary>
        private void ctrUpdateAccessTypeListClear_Click(object sender, RoutedEventArgs e)
        {

            foreach (AccessActionTypeListRow r in this.accessActionTypeListRows.Where(q => q.IsChecked == true))
            {
                if (r.DmsModul == 3) // PERMISSION
                    continue;

                if (r.DmsModul == 4) // GIS
                    continue;

                updateAccessActionTypeListRow(r, ACLType.None, ACLType.None, ACLType.None, ACLType.None);
            }

            accessActionTypeListRows.NotifyAggregatedObjects(accessActionTypeListRows.Where(q => q.IsChecked == true).ToList());
        }

        private void ctrPrint_Click(object sender, RoutedEventArgs e)
        {


            // Builds the report from the embedded acltype_list template for this page's reference
            // module.
            StiReport report = ReportUtilities.CreateReport(Torsalin.UI.Common.Properties.Resources.acltype_list, this.ReferenceModul);
            report.ReferenceReportMode = Torsalin.Common.Reporting.ReportMode.Report;
            // Registers every access-list type from the data layer under the data-source name
            // "k_acltype", not just the rows shown in the grid.
            ReportUtilities.RegisterData(Data.Common.Model.AccessListType.GetList<AccessListType>().ToList(), "k_acltype", report);
            StiPreviewWpf print = new StiPreviewWpf(report);
            // Sends the report to the printer first, then shows the preview window on top.
            print.rptViewer.PrintReport();
            print.Topmost = true;
            print.Show();
        }

        #endregion

        /// <summary>
        /// Each keystroke rebuilds the whole list, and the view filter then reads the current text.
        /// </summary>
        private void ctrObjectTypeDescriptionFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            PrepareList();
        }

        /// <summary>
        /// Writes only the entries the object's type actually has in the store, and only for levels
        /// other than None, so passing None leaves that store entry untouched. A null row does
        /// nothing.
        /// </summary>
        private void updateAccessActionTypeListRow(AccessActionTypeListRow selectedItem, ACLType createACLType, ACLType readACLType, ACLType updateACLType, ACLType deleteACLType)
        {
            if (selectedItem == null) return;

            var objectIdentifier = selectedItem.DodIdentifier;

            // Finds the entity type from the row's object identifier; the four existence checks
            // below depend on it.
            var objectType = ModelUtilities.GetEntityTypeByIdentifier(objectIdentifier);

            if (AccessListType.ExistInAccessListTypeStore(objectType, ACLEntryType.CREATE) && createACLType != ACLType.None)
            {
                UpdateAccessListTypeStore(objectType, selectedItem, ACLEntryType.CREATE, createACLType);
            }

            if (AccessListType.ExistInAccessListTypeStore(objectType, ACLEntryType.READ) && readACLType != ACLType.None)
            {
                UpdateAccessListTypeStore(objectType, selectedItem, ACLEntryType.READ, readACLType);
            }

            if (AccessListType.ExistInAccessListTypeStore(objectType, ACLEntryType.UPDATE) && updateACLType != ACLType.None)
            {
                UpdateAccessListTypeStore(objectType, selectedItem, ACLEntryType.UPDATE, updateACLType);
            }

            if (AccessListType.ExistInAccessListTypeStore(objectType, ACLEntryType.DELETE) && deleteACLType != ACLType.None)
            {
                UpdateAccessListTypeStore(objectType, selectedItem, ACLEntryType.DELETE, deleteACLType);
            }
        }
    }
}
