/*
 * Shows and edits, in an Xceed data grid, the per-user-group create, read, update and delete
 * rights for one object given by name, id and type code. Renovate, or the three-argument
 * constructor, stores that identity and calls RefreshDataGrid. RefreshDataGrid runs PrepareList,
 * which fetches all user groups and the object's access entries from two services and builds one
 * AccessListRow per group, with the anonymous group appended last. A group with no entry of its
 * own, or from an ancestor, may take its rights from fallback entries chosen by the object's type
 * code. Save, run through CommandSave, writes the grid back into srcAccessList, adds or marks a
 * header entry and sends the whole list to the service, then reloads on success or shows an error
 * text otherwise.
 */
using System;
using System.Windows.Controls;
using Data.Common.Model;
using System.Collections.ObjectModel;
using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.DataGrid;
using Torsalin.Server.Management;
using System.Windows;

namespace Torsalin.UI.Permission
{
    /// <summary>
    /// Interaction logic for ObjectAccessList.xaml
    /// </summary>
    public partial class ObjectAccessList : UserControl
    {
        #region commands
        /// <summary>
        /// One static instance is shared by every ObjectAccessList; what actually runs depends on
        /// the command bindings that attach SaveCommandHandler and CanExecuteSaveHandler to it.
        /// </summary>
        private static readonly RoutedCommand _saveCom = new RoutedCommand();

        public static RoutedCommand CommandSave
        {
            get { return _saveCom; }
        }

        #endregion commands

        /// <summary>
        /// The rows bound to the grid, rebuilt by each successful PrepareList. Until the first
        /// successful load this stays null, which keeps the save command disabled. If a service
        /// call fails, PrepareList returns before replacing it, so the previous collection remains.
        /// </summary>
        private ObservableCollection<AccessListRow> accessListRows;
        /// <summary>
        /// Holds only the non-anonymous groups from the last successful GetUserGroups call, in
        /// service order; the anonymous group is taken out and handled separately.
        /// </summary>
        private IList<UserGroup> srcUserGroupList;
        /// <summary>
        /// Access entries as read by PrepareList or returned by SaveAccessList. Save writes the
        /// grid's edits into this same list and may append a header entry before sending it.
        /// </summary>
        private IList<AccessList> srcAccessList;
        public IGenUIConfigurationManager configurationManager;

        private string objectName;
        /// <summary>
        /// Passed unchanged to both services and to LayerObjectInfo.Clone; Save also stores its
        /// ToString text in the ObjectId of a newly built header.
        /// </summary>
        private Object objectId;
        private string objectType;
        private string idAsString;
        /// <summary>
        /// Set only when objectId is a Guid, otherwise null; this is the id form that Save hands to
        /// the row converter.
        /// </summary>
        private Guid? idAsGuid;

        private bool isPatternObject = true;



        public ObjectAccessList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Rebinds the control to another object and reloads it at once. objectId is normalised:
        /// null gives an empty string and no Guid, a Guid fills both forms, and any other value is
        /// kept only as its ToString text. A null objectType becomes an empty string. The reload
        /// runs synchronously, so each call makes one round trip to the user service and one to the
        /// access-list service.
        /// </summary>
        public void Renovate(string objectName, Object objectId, string objectType)
        {
            this.objectName = objectName;
            this.objectId = objectId;
            if (objectId == null)
            {
                idAsString = "";
                idAsGuid = null;
            }
            else if (objectId is Guid)
            {
                idAsGuid = (Guid)objectId;
                idAsString = ((Guid)objectId).ToString();
            }
            else
            {
                idAsGuid = null;
                idAsString = objectId.ToString();
            }
            this.objectType = objectType ?? "";

            RefreshDataGrid();

        }

        /// <summary>
        /// Same as the default constructor followed by Renovate; InitializeComponent has to run
        /// first because the refresh reads and sets dgAccessList.
        /// </summary>
        public ObjectAccessList(string objectName, Object objectId, string objectType)
        {
            InitializeComponent();
            Renovate(objectName, objectId, objectType);
        }


        public bool IsPatternObject
        {
            get
            {
                return isPatternObject;
            }
            set
            {
            }
        }
        /// <summary>
        /// Returns the grid's current selection cast to a row: null when nothing is selected, and
        /// an InvalidCastException if the selection is some other kind of item.
        /// </summary>
        public AccessListRow SelectedItem
        {
            get
            {
                return (AccessListRow)dgAccessList.SelectedItem;
            }
        }
        /// <summary>
        /// PrepareList runs first so that ItemsSource gets the newly built collection. CommitEdit
        /// closes any pending cell edit before Items.Refresh re-reads the rows. If PrepareList
        /// returned early, the previous collection is bound again.
        /// </summary>
        public void RefreshDataGrid()
        {
            PrepareList();
            dgAccessList.ItemsSource = accessListRows;
            dgAccessList.CommitEdit();
            dgAccessList.Items.Refresh();
        }

        /// <summary>
        /// Null until PrepareList has loaded groups successfully once; it never contains the
        /// anonymous group.
        /// </summary>
        public IList<UserGroup> SrcUserGroupList
        {
            get
            {
                return srcUserGroupList;
            }
        }

        /// <summary>
        /// Writes the grid edits back into srcAccessList, makes sure there is a header entry whose
        /// group is Guid.Empty for this object, and saves the whole list in a single service call.
        /// </summary>
        public void Save()
        {
            // Closes an in-progress cell edit so that the last typed value reaches its row before
            // the rows are converted.
            dgAccessList.CommitEdit();

            // Copies the row checkboxes into the matching entries of srcAccessList. It uses
            // objectType and the Guid form of the id, so a non-Guid objectId passes null here.
            Converters.AccessListRowsToAccessList(dgAccessList.ItemsSource, srcAccessList, objectType, idAsGuid);

            AccessListResult response = null;

            using (var permService = ServiceFactory.AccessListService())
            {
                // The header is only handled when Clone returns object info; otherwise the
                // converted list is saved without one.
                var list = LayerObjectInfo.Clone(objectName, objectId, objectType);
                if (list != null)
                {
                    // An entry whose UserGroupId is Guid.Empty stands for the object's list header
                    // rather than for a user group.
                    var header = srcAccessList.FirstOrDefault(sp => sp.UserGroupId == Guid.Empty);
                    if (header == null)
                    {
                        // A new header grants all four rights and copies the pattern and core ids
                        // from the cloned info; blank or whitespace core ids are stored as null.
                        header = new AccessList();
                        header.UserGroupId = Guid.Empty;
                        header.AccessListTypeId = AccessListType.List;
                        header.ObjectId = objectId.ToString();
                        header.ObjectName = objectName;
                        header.PatternObjectId = list.PatternObjectId;
                        header.Creation = true;
                        header.Reading = true;
                        header.Updating = true;
                        header.Deleting = true;
                        header.ObjectType = objectType;
                        header.CoreObjectId = !string.IsNullOrWhiteSpace(list.CoreObjectId) ? list.CoreObjectId : null;
                        header.CoreTypeObjectId = !string.IsNullOrWhiteSpace(list.CoreTypeObjectId) ? list.CoreTypeObjectId : null;
                    }
                    // A header without an Id yet, the one just built included, is marked Deleted,
                    // and so is one with all four rights off. Any other header is marked Modified.
                    // Example: an existing header with a non-empty Id and only Reading true
                    // becomes Modified.
                    header.SetState(
                        header.Id == Guid.Empty || (!header.Creation && !header.Reading && !header.Updating && !header.Deleting)
                            ? ObjectState.Deleted
                            : ObjectState.Modified
                        );
                    // Contains keeps an existing header from being added twice; a new header is
                    // appended so the service receives it.
                    if (!srcAccessList.Contains(header))
                        srcAccessList.Add(header);
                }

                // The service is disposed when the using block ends, before the response is
                // inspected below.
                response = permService.SaveAccessList(srcAccessList);
            }
            if (response.Result == AccessListActionResult.Success)
            {
                // On success the returned list replaces the local copy, and RefreshDataGrid then
                // fetches groups and entries from the services again to rebuild the rows.
                srcAccessList = response.AccessList;
                RefreshDataGrid();
            }
            else
            {
                string responseMessage = "";
                // Every branch picks the same localized error label, so the message shown does not
                // tell a duplicate row apart from any other failure.
                switch(response.Result)
                {
                    case AccessListActionResult.Error:
                        responseMessage = MetaData.Localization.Labels.Error;
                        break;
                    case AccessListActionResult.DuplicateRowFound:
                        responseMessage = MetaData.Localization.Labels.Error;
                        break;
                    default:
                        responseMessage = MetaData.Localization.Labels.Error;
                        break;
                }

                ctrError.Text = responseMessage;
                ctrError.Visibility = Visibility.Visible;
            }
        }

        #region Helper methods

        /// <summary>
        /// Подготовка списков. Вычитываем все группы пользователей и все права для текущего объекта.
        /// Для каждой группы пользователей заполняем отсутсвующие для данного объекта права
        /// (нулями). Все полученные результаты собираем в accessListRows.
        /// </summary>
        protected internal void PrepareList()
        {
            // If either service call fails, the method returns at once and leaves accessListRows
            // and the other fields as they were. The anonymous group is held aside so that its row
            // is appended after all the others.
            UserGroup anonymousUserGroup = null;
            using (var userService = ServiceFactory.UserManagementService())
            {
                var getUserGroupsResult = userService.GetUserGroups();
                if (getUserGroupsResult.Result == UserManagementActionResult.Success)
                {

                    srcUserGroupList = getUserGroupsResult.UserGroups;
                    anonymousUserGroup = srcUserGroupList.FirstOrDefault(ug => ug.IsAnonymous);
                    // Only the first anonymous group found gets its own row; all anonymous groups
                    // are dropped from the list used for the main rows.
                    srcUserGroupList = srcUserGroupList.Where(ug => !(ug.IsAnonymous)).ToList();
                }
                else
                {
                    return;
                }
            }

            LayerObjectInfo accListInfo = null;
            using (var permService = ServiceFactory.AccessListService())
            {
                // Info describes the object's place in the hierarchy (type code, core, parent and
                // pattern ids) and drives the fallback lookups below; when it is null, those
                // lookups are skipped.
                var getAccessListResult = permService.GetAccessList(objectName, objectId, objectType);
                if (getAccessListResult.Result == AccessListActionResult.Success)
                {
                    srcAccessList = getAccessListResult.AccessList;
                    accListInfo = getAccessListResult.Info;
                }
                else
                {
                    return;
                }
            }

            // Builds one row per non-anonymous group. Each right starts at false and stays false
            // when no entry is found.
            accessListRows = new ObservableCollection<AccessListRow>();
            AccessListRow accessListRow;
            foreach (var ug in srcUserGroupList)
            {
                AccessList accessLists = null;
                Int32 accessListCrtegoryId = 3; // none
                bool? creation = false;
                bool? reading = false;
                bool? updating = false;
                bool? deleting = false;

                if (ug != null)
                {
                    // First looks for an entry for the group itself, then follows the
                    // ParentGroupId links until an ancestor has one. The walk stops at null or
                    // Guid.Empty, or when the parent is not in the non-anonymous list. Example: C
                    // has parent B, B has parent A, and only A has an entry. C misses, B misses
                    // and A matches, so C's row shows A's rights.
                    accessLists = srcAccessList.FirstOrDefault(al => al.UserGroupId == ug.Id);
                    Guid? parentGroup = ug.ParentGroupId;
                    while (parentGroup != null && parentGroup != Guid.Empty && accessLists == null)
                    {
                        accessLists = srcAccessList.FirstOrDefault(al => al.UserGroupId == parentGroup);
                        var parentGroupObj = srcUserGroupList.FirstOrDefault(ug2 => ug2.Id == parentGroup);
                        parentGroup = parentGroupObj == null ? null : parentGroupObj.ParentGroupId;
                    }

                    // The type-based fallback applies only when IsAnyRegistredUser is true; any
                    // other group that has no entry keeps all its rights false.
                    if (accessLists == null && accListInfo != null)
                    {
                        #region Попытка провалиться по категориям

                        if (ug.IsAnyRegistredUser == true)
                        {
                            // The type codes are compared as they stand. A code not listed here
                            // goes straight to the final lookup after the switch.
                            switch (accListInfo.ObjectType)
                            {
                                case "L":

                                    // For code L every step needs CoreTypeObjectId. The steps run
                                    // in order, and each later one runs only if the earlier ones
                                    // found nothing.
                                    if (accListInfo.CoreTypeObjectId != null)
                                    {
                                        //1. Смотрим на объект того же типа, от которого наследуем его ACL
                                        accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.CoreTypeObjectId && al.ObjectType == accListInfo.ObjectType);
                                        if (accessLists != null)
                                        {
                                            accessListCrtegoryId = 1;
                                        }

                                        //2. Смотрим на список от родительского набора объектов, связанного с данным объектом, его типом
                                        if (accessLists == null && accListInfo.ParentCoreTypeObjectId != null)
                                        {
                                            accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.ParentCoreTypeObjectId && al.ObjectType == accListInfo.ObjectType);
                                            if (accessLists != null)
                                            {
                                                accessListCrtegoryId = 2;
                                            }

                                        }
                                        //3. Смотрим на список от объекта того же типа
                                        if (accessLists == null && accListInfo.ParentCoreTypeObjectId != null)
                                        {
                                            accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.CoreTypeObjectId && al.ObjectType == accListInfo.ObjectType);
                                            if (accessLists != null)
                                            {
                                                accessListCrtegoryId = 4;
                                            }

                                        }

                                        //4. идем на уровень выше - уровень полного списка объектов

                                        if (accessLists == null)
                                        {
                                            // Matches an entry whose ObjectId is the text form of
                                            // the info Id, with type L and no pattern.
                                            accessLists = srcAccessList
                                                .FirstOrDefault(al => al.ObjectId == accListInfo.Id.ToString()
                                                                    && al.ObjectType == "L"
                                                                    && al.PatternObjectId == null);
                                            if (accessLists != null)
                                            {
                                                accessListCrtegoryId = 3;
                                            }

                                        }
                                    }


                                    break;
                                case "I":
                                case "O":
                                case "V":
                                case "R":
                                    // These four codes try only the inherited-type entry, then an
                                    // entry keyed by the info Id with the same type code and no
                                    // pattern.
                                    if (accListInfo.CoreTypeObjectId != null)
                                    {
                                        //1. Смотрим на объект того же типа, от которого наследуем его ACL
                                        accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.CoreTypeObjectId && al.ObjectType == accListInfo.ObjectType);
                                        if (accessLists != null)
                                        {
                                            accessListCrtegoryId = 1;
                                        }


                                        //4. идем на уровень выше - уровень типа объекта

                                        if (accessLists == null)
                                        {
                                            accessLists = srcAccessList
                                                .FirstOrDefault(al => al.ObjectId == accListInfo.Id.ToString()
                                                                    && al.ObjectType == accListInfo.ObjectType
                                                                    && al.PatternObjectId == null);
                                            if (accessLists != null)
                                            {
                                                accessListCrtegoryId = 3;
                                            }

                                        }

                                    }

                                    break;
                            }

                            //6 На самый крайний случай идем в список
                            if (accessLists == null)
                            {
                                // The last resort for every type code, and also the case where
                                // CoreTypeObjectId was null: an entry of type A keyed by the info
                                // Id and not tied to a pattern.
                                accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.Id.ToString()
                                                                    && al.ObjectType == "A"
                                                                    && al.PatternObjectId == null);
                                if (accessLists != null)
                                {
                                    accessListCrtegoryId = 5;
                                }
                            }
                        }
                        #endregion
                    }


                    // Copies the found entry's rights into the row. It also sets IsPatternObject
                    // on that same entry object inside srcAccessList, to true only for an L entry
                    // with a pattern id.
                    if (accessLists != null)
                    {
                        // считаем, что объект может быть назначен для определенного типа (паттерна)
                        accessLists.IsPatternObject = accessLists.PatternObjectId != null && accessLists.ObjectType == "L";
                        creation = accessLists.Creation;
                        reading = accessLists.Reading;
                        updating = accessLists.Updating;



                        #region Обнуление COU_ACL.DELETING для всех устройств, кроме единичных
                        
                        // Deleting comes from the entry only when the object's type code is R. For
                        // every other code, or when there is no info, the row shows false whatever
                        // the entry holds.
                        if (accListInfo != null && accListInfo.ObjectType == "R")
                        {
                            deleting = accessLists.Deleting;
                        }
                        #endregion Обнуление COU_ACL.DELETING кроме единичных

                        
                    }
                }

                // Every group gets exactly one row, whether its rights come from its own entry, an
                // ancestor's, a fallback entry or the false defaults.
                accessListRow = new AccessListRow
                {
                    UserGroupId = ug.Id,
                    Name = ug.Name,
                    Description = ug.Description,
                    AccessCreation = creation,
                    AccessReading = reading,
                    AccessUpdating = updating,
                    AccessDeleting = deleting,
                };

                accessListRows.Add(accessListRow);
            }

            if (anonymousUserGroup != null)
            {
                // The anonymous row uses FillAccessList, whose fallback runs only for groups with
                // IsAnyRegistredUser false. With no entry, the rights are null rather than false
                // and the plain group name is shown. A type A entry shows its ObjectName followed
                // by an asterisk, and any other entry shows the localized anonymous-users label.
                var accessList = FillAccessList(accListInfo, anonymousUserGroup);
                accessListRow = new AccessListRow
                {
                    UserGroupId = anonymousUserGroup.Id,
                    Name = (accessList == null) ? anonymousUserGroup.Name : (accessList.ObjectType == "A") ? accessList.ObjectName + "*" : MetaData.Localization.Resources.АнонимныеПользователи,
                    Description = anonymousUserGroup.Description,
                    AccessCreation = (accessList == null) ? null : accessList.Creation,
                    AccessReading = (accessList == null) ? null : accessList.Reading,
                    AccessUpdating = (accessList == null) ? null : accessList.Updating,
                    AccessDeleting = (accessList == null) ? null : accessList.Deleting,
                };

                accessListRows.Add(accessListRow);

            }

        }
        /// <summary>
        /// Returns the group's own entry, or, when there is none, the info is present and
        /// IsAnyRegistredUser is exactly false, the first match from the same type-based fallback
        /// order that PrepareList uses. It does not walk parent groups. Step 3 here also requires
        /// no pattern, and Deleting is not filtered. The result is null when nothing matches.
        /// </summary>
        private AccessList FillAccessList(LayerObjectInfo accListInfo, UserGroup ug)
        {
            AccessList accessLists = srcAccessList.FirstOrDefault(al => al.UserGroupId == ug.Id);
            if (accessLists == null && accListInfo != null && ug.IsAnyRegistredUser == false)
            {
                #region Попытка провалиться по категориям

                switch (accListInfo.ObjectType)
                {
                    case "L":
                        if (accListInfo.CoreTypeObjectId != null)
                        {
                            //1. Смотрим на объект того же типа, от которого наследуем его ACL
                            accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.CoreTypeObjectId && al.ObjectType == accListInfo.ObjectType);

                            //2. Смотрим на список от родительского набора объектов, связанного с данным объектом, его типом
                            if (accessLists == null && accListInfo.ParentCoreTypeObjectId != null)
                            {
                                accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.ParentCoreTypeObjectId && al.ObjectType == accListInfo.ObjectType);
                            }
                            //3. Смотрим на список от объекта того же типа, но с patternId равным NULL
                            if (accessLists == null && accListInfo.ParentCoreTypeObjectId != null)
                            {
                                accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.CoreTypeObjectId && al.ObjectType == accListInfo.ObjectType && al.PatternObjectId == null);
                            }

                            //4. идем на уровень выше - уровень полного списка объектов

                            if (accessLists == null)
                            {
                                accessLists = srcAccessList
                                    .FirstOrDefault(al => al.ObjectId == accListInfo.Id.ToString()
                                                        && al.ObjectType == "L"
                                                        && al.PatternObjectId == null);

                            }
                        }


                        break;
                    case "I":
                    case "O":
                    case "V":
                    case "R":
                        if (accListInfo.CoreTypeObjectId != null)
                        {
                            //1. Смотрим на объект того же типа, от которого наследуем его ACL
                            accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.CoreTypeObjectId && al.ObjectType == accListInfo.ObjectType);


                            //4. идем на уровень выше - уровень типа объекта

                            if (accessLists == null)
                            {
                                accessLists = srcAccessList
                                    .FirstOrDefault(al => al.ObjectId == accListInfo.Id.ToString()
                                                        && al.ObjectType == accListInfo.ObjectType
                                                        && al.PatternObjectId == null);

                            }

                        }

                        break;
                }

                //6 На самый крайний случай идем в список
                if (accessLists == null)
                {
                    // Also reached for type codes outside the switch and when CoreTypeObjectId is
                    // null, so any object can end up with an entry of type A.
                    accessLists = srcAccessList.FirstOrDefault(al => al.ObjectId == accListInfo.Id.ToString()
                                                        && al.ObjectType == "A"
                                                        && al.PatternObjectId == null);
                }
                #endregion
            }
            return accessLists;
        }

        #endregion

        #region Event handlers

        private void SaveCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
                // Runs Save directly; an exception thrown by a service call passes out of this
                // handler.
                Save();
        }
        private void CanExecuteSaveHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save stays enabled from the first successful load onward, because a later failed
            // reload keeps the previous rows.
            e.CanExecute = accessListRows != null;
        }

        private void dg_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }
        private void CanCreateClick(object sender, RoutedEventArgs e)
        {
        }

        private void CanReadClick(object sender, RoutedEventArgs e)
        {
        }

        private void CanUpdateClick(object sender, RoutedEventArgs e)
        {
        }

        private void CanDeleteClick(object sender, RoutedEventArgs e)
        {
        }


        #endregion Event handlers
    }
}
