/*
 * Lets a user grant and revoke access between user groups and object definition types through two
 * WPF grids: the group grid holds the groups and the type grid holds the access list types being
 * edited. The add and delete buttons pair every selected group with every selected type. For each
 * pair they create an AccessList link marked for insertion, turn a pending deletion back into an
 * insertion, or mark an existing link for deletion. Each change sets IsChanged and is followed by
 * one grid refresh. Two text boxes filter the type grid, and selecting a type row opens a pattern
 * editor after a confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Data.Common.Model;
using Torsalin.Common.Collections;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.UI.Permission
{
    /// <summary>
    /// UI - Перспектива - Группы - Пользовательные группы
    /// </summary>
    public partial class GroupAccessList : PersistablePageContent
    {
        private NotifyPropertyChangedObservableCollection<GroupAccessListTypeRow> accessTypeListRows;

        /// <summary>
        /// Rows for the group grid; PrepareGroupList clears it each time it recomputes the group's
        /// links.
        /// </summary>
        private NotifyPropertyChangedObservableCollection<GroupAccessListRow> accessGroupAccessTypeListRows;

        /// <summary>
        /// Cache behind SrcDodList, filled on the first read and filled again on any read while it
        /// is null or empty.
        /// </summary>
        private IList<String> srcDodList;

        /// <summary>
        /// All access list types. Every link query here flattens their AccessList collections, so
        /// this list feeds PrepareTypeList, PrepareGroupList and SrcDodList.
        /// </summary>
        private IList<AccessListType> srcAccessListTypes;

        /// <summary>
        /// Links for the current group selection. PrepareTypeList and PrepareGroupList replace this
        /// list on each run rather than adding to it.
        /// </summary>
        private IList<AccessList> srcGroupAccessLists;

        /// <summary>
        /// Supplies DomainModel, which SrcDodList reads each time its cache is rebuilt.
        /// </summary>
        public IGenUIConfigurationManager configurationManager;

        /// <summary>
        /// Backing list for SrcUserGroupList; while it is null, PrepareTypeList and
        /// PrepareGroupList do nothing.
        /// </summary>
        private IList<UserGroup> srcUserGroupList;

        public GroupAccessList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exposes the type grid, not the group grid, to callers.
        /// </summary>
        public DataGrid DataGrid
        {
            get
            {
                return dgTypeList;
            }
        }

        /// <summary>
        /// Result query src of UserGroups
        /// </summary>
        public IList<UserGroup> SrcUserGroupList
        {
            get
            {
                try
                {
                    // When the list is a query proxy, ExecuteQuery runs on every read of this
                    // property. An AggregateException is shown in the snack bar, and the list is
                    // still returned as it stands.
                    if (srcUserGroupList as OverloadedApplicationProxy<IList<UserGroup>> != null)
                    {
                        (srcUserGroupList as OverloadedApplicationProxy<IList<UserGroup>>).ExecuteQuery();
                    }
                }
                catch (AggregateException ae)
                {
                    SnackBarMessage.ShowException(ae);
                }
                return srcUserGroupList;
            }
        }

        /// <summary>
        /// Refresh DataGrid on action
        /// </summary>
        public void RefreshDataGrid()
        {
            // Refreshes the views of both grids so their rows are redrawn; every button below
            // that changes data relies on this to redraw.
            dgGroupList.Items.Refresh();
            dgTypeList.Items.Refresh();
        }

        /// <summary>
        /// Keeps the links whose object definition name starts with the selected group's
        /// DataObjectDefName and whose AccessedGroup is that group's ID. For example, a group with
        /// DataObjectDefName "GN" keeps its own link on "GN.Order" but drops another group's link
        /// on the same type. Any exception becomes a warning and leaves srcGroupAccessLists as it
        /// was.
        /// </summary>
        private void PrepareTypeList()
        {
            if (srcUserGroupList != null)
            {
                var ug = dgGroupList.SelectedItem as UserGroup;

                try
                {
                    // A null or empty prefix leaves the previous links in place instead of
                    // matching every type.
                    if (!String.IsNullOrEmpty(ug.DataObjectDefName))
                    {
                        srcGroupAccessLists = srcAccessListTypes.SelectMany(at => at.AccessList).Where(q =>
                            q.DataObjectDefName.StartsWith(ug.DataObjectDefName) &&
                            q.AccessedGroup == ug.ID).ToList();
                    }
                }
                catch (OverflowException oe)
                {
                    SnackBarMessage.ShowWarning(oe.Message);
                }
                catch (System.Collections.Generic.KeyNotFoundException kfe)
                {
                    SnackBarMessage.ShowWarning(kfe.Message);
                }
                catch (Exception e)
                {
                    SnackBarMessage.ShowWarning(e.Message);
                }
            }
        }

        /// <summary>
        /// With a group selected, keeps only the links whose AccessedGroup equals its ID; with no
        /// selection, takes every link of every type. The row collection is cleared before the
        /// query runs, so after an exception it stays empty.
        /// </summary>
        private void PrepareGroupList()
        {
            if (srcUserGroupList != null)
            {
                var ug = dgGroupList.SelectedItem as UserGroup;

                try
                {
                    accessGroupAccessTypeListRows.Clear();
                    if (ug != null)
                    {
                        srcGroupAccessLists = srcAccessListTypes.SelectMany(at => at.AccessList).Where(q =>
                            q.AccessedGroup == ug.ID).ToList();
                    }
                    else
                    {
                        srcGroupAccessLists = srcAccessListTypes.SelectMany(at => at.AccessList).ToList();
                    }
                }
                catch (OverflowException oe)
                {
                    SnackBarMessage.ShowWarning(oe.Message);
                }
                catch (System.Collections.Generic.KeyNotFoundException kfe)
                {
                    SnackBarMessage.ShowWarning(kfe.Message);
                }
                catch (Exception e)
                {
                    SnackBarMessage.ShowWarning(e.Message);
                }
            }
        }

        /// <summary>
        /// Names of the object definitions that belong to the configured domain model.
        /// </summary>
        public IList<String> SrcDodList
        {
            get
            {
                try
                {
                    // The list is rebuilt only when it is null or empty, so an empty result is
                    // computed again on every read.
                    if (srcDodList == null || srcDodList.Count == 0)
                    {
                        // Uses the "GN" prefix when no domain model is configured. For example,
                        // DomainModel "HR" keeps only the types whose DataObjectDefName starts
                        // with "HR".
                        var dod = String.IsNullOrEmpty(configurationManager.DomainModel) ? "GN" : configurationManager.DomainModel;
                        srcDodList = (from se in srcAccessListTypes
                                      where se.DataObjectDefName.StartsWith(dod)
                                      select se.DataObjectDefName).ToList();
                    }
                }
                catch (Exception ex)
                {
                    // On any error the exception is shown and whatever srcDodList held before is
                    // returned.
                    SnackBarMessage.ShowException(ex);
                }
                return srcDodList;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Form Initialization event
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            base.Initialize(data, editMode, args);

            // Refreshes after base initialization so both grids redraw with the data just bound.
            RefreshDataGrid();
        }

        /// <summary>
        /// Saves the form
        /// </summary>
        public override bool Save()
        {
            // Returns success without writing anything; the pending edits remain as RequestState
            // marks on the AccessList objects.
            return true;
        }

        /// <summary>
        /// Event On Properties Changed
        /// </summary>
        private void o_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Marks the page dirty on any property change of an object this handler is attached
            // to.
            IsChanged = true;
        }

        /// <summary>
        /// Event On Type List Selected Cell Changed
        /// </summary>
        protected virtual void OnTypeSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // The error text is hidden first, but a failure appends its message to ctrError.Text,
            // so messages from repeated failures pile up.
            ctrError.Visibility = Visibility.Hidden;

            var typeSelectedItem = dgTypeList.SelectedItem != null ? dgTypeList.SelectedItem as GroupAccessListTypeRow : null;

            var objectName = typeSelectedItem != null ? typeSelectedItem.AccessListType.Name : null;

            // Because && short-circuits, the dialog appears only when a row is selected. Answering
            // No takes the same path as having no selection.
            bool confirmed = typeSelectedItem != null && MessageBox.Show("Are you sure you want to Edit this " + objectName + "?",
              "Edit " + objectName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;

            if (typeSelectedItem != null && confirmed)
            {
                try
                {
                    // Types that are object definitions open the pattern editor in owner mode and
                    // all other types turn owner mode off, so the flag is set again for every
                    // edit.
                    if (typeSelectedItem.AccessListType.IsDOD)
                    {
                        ctrPatternAccess.patternObjectOwner = true;
                    }
                    else
                    {
                        ctrPatternAccess.patternObjectOwner = false;
                    }

                    // The pattern editor's own type grid is given the same row object that was
                    // selected here.
                    ctrPatternAccess.dgTypeList.SelectedItem = typeSelectedItem;

                    ctrPatternAccessContainer.Visibility = Visibility.Visible;
                    ctrError.Visibility = Visibility.Hidden;
                }
                catch (Exception ex)
                {
                    // show error
                    ctrError.Visibility = Visibility.Visible;
                    ctrError.Text += ex.Message;
                }
            }
            else
            {
                // Declined or empty selections mark the event handled so it goes no further.
                e.Handled = true;
            }
        }
        #endregion

        #region Button Events
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            RefreshDataGrid();
            // Hides the card after the redraw; nothing is saved here.
            ctrCardHider.Visibility = System.Windows.Visibility.Hidden;
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshDataGrid();
        }
        #endregion

        #region Commands

        private void SaveCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Sends the save command on to OnSave from the base page.
            OnSave();
        }

        private void CanExecuteSaveHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save stays enabled whatever the value of IsChanged.
            e.CanExecute = true;
        }

        public static RoutedCommand CommandSave { get; set; }
        #endregion

        private void CanCreateClick(object sender, RoutedEventArgs e)
        {
            var selection = dgGroupList.SelectedItems;
            if (selection.Count > 0)
            {
                // Runs only when at least one group is selected. The nameof argument picks the
                // permission property that AvailableToggle works on in the type grid.
                AvailableToggle(dgTypeList, nameof(AccessListType.AccessListTypeCanCreate));
            }
        }

        private void CanReadClick(object sender, RoutedEventArgs e)
        {
            var selection = dgGroupList.SelectedItems;
            if (selection.Count > 0)
            {
                // Same pattern as the create handler, for the read permission.
                AvailableToggle(dgTypeList, nameof(AccessListType.AccessListTypeCanRead));
            }
        }

        private void CanUpdateClick(object sender, RoutedEventArgs e)
        {
            var selection = dgGroupList.SelectedItems;
            if (selection.Count > 0)
            {
                AvailableToggle(dgTypeList, nameof(AccessListType.AccessListTypeCanUpdate));
            }
        }

        private void CanDeleteClick(object sender, RoutedEventArgs e)
        {
            var selection = dgGroupList.SelectedItems;
            if (selection.Count > 0)
            {
                AvailableToggle(dgTypeList, nameof(AccessListType.AccessListTypeCanDelete));
            }
        }


        #region Filter Events
        private bool filterAction(object obj)
        {
            return true;
        }

        private void ctrObjectTypeDescriptionFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both filter boxes install the same predicate, which reads the current text of both
            // boxes, so editing either box applies the name and description filters together. For
            // example, name "ord" with an empty description keeps every type whose name contains
            // "ord", ignoring case. A type with a null Description passes the description test.
            dgTypeList.Items.Filter = (obj) =>
            {
                var dod = obj as AccessListType;
                return
                (dod.Name.ToLower().Contains(ctrObjectTypeFilter.Text.ToLower())) &&
                (dod.Description != null ? dod.Description.ToLower().Contains(ctrObjectTypeDescriptionFilter.Text.ToLower()) : true);
            };
        }

        private void ctrObjectTypeFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Identical to the description box handler, so the result does not depend on which box
            // was typed in last.
            dgTypeList.Items.Filter = (obj) =>
            {
                var dod = obj as AccessListType;
                return
                (dod.Name.ToLower().Contains(ctrObjectTypeFilter.Text.ToLower())) &&
                (dod.Description != null ? dod.Description.ToLower().Contains(ctrObjectTypeDescriptionFilter.Text.ToLower()) : true);
            };
        }

        #endregion

        #region Permission Events

        private void ctrHyperlinkSet_Click(object sender, RoutedEventArgs e)
        {
            // Sets all four permissions on every row in the grid's view. While a filter is active,
            // that means only the visible rows.
            foreach (var item in dgTypeList.Items)
            {
                var gal_cast = item as GroupAccessListTypeRow;
                gal_cast.AccessListType.AccessListTypeCanCreate = true;
                gal_cast.AccessListType.AccessListTypeCanRead = true;
                gal_cast.AccessListType.AccessListTypeCanUpdate = true;
                gal_cast.AccessListType.AccessListTypeCanDelete = true;
            }
        }

        private void ctrHyperlinkClear_Click(object sender, RoutedEventArgs e)
        {
            // Clears all four permissions on the same set of rows that the set link covers.
            foreach (var item in dgTypeList.Items)
            {
                var gal_cast = item as GroupAccessListTypeRow;
                gal_cast.AccessListType.AccessListTypeCanCreate = false;
                gal_cast.AccessListType.AccessListTypeCanRead = false;
                gal_cast.AccessListType.AccessListTypeCanUpdate = false;
                gal_cast.AccessListType.AccessListTypeCanDelete = false;
            }
        }
        #endregion

        #region Object Events
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            var selection = dgGroupList.SelectedItems;
            if (selection.Count > 0)
            {
                // Every selected group is paired with every selected type; for example, two groups
                // and three types give six checks.
                foreach (UserGroup ug in selection)
                {
                    if (ug != null)
                    {
                        var selections = dgTypeList.SelectedItems;
                        foreach (AccessListType at in selections)
                        {
                            if (at != null)
                            {
                                AccessList q;
                                // A new link is created only when the type has no link for this
                                // group, so a group never gets a second link to the same type.
                                if (at.AccessList.Count(aclist => aclist.AccessedGroup == ug.ID) == 0)
                                {
                                    q = new AccessList(ug.ID, at.DataObjectDefName);
                                    q.AccessedGroupNavigation = ug;
                                    q.DataObjectDefNameNavigation = at;
                                    q.RequestState = ObjectRequestState.Insert;
                                    // The link is added to both sides so the group and the type
                                    // each hold the pending insertion.
                                    ug.AccessList.Add(q);
                                    at.AccessList.Add(q);
                                    this.IsChanged = true;
                                }
                                else
                                {
                                    // An existing link marked for deletion is marked for
                                    // insertion again, which turns a pending revoke back into
                                    // a grant.
                                    q = at.AccessList.FirstOrDefault(acl => acl.AccessedGroup == ug.ID);
                                    // A link in any state other than Delete is left as it is, so
                                    // repeated clicks do not change it.
                                    if (q.RequestState == ObjectRequestState.Delete)
                                    {
                                        q.RequestState = ObjectRequestState.Insert;
                                        this.IsChanged = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // Redraws once after all pairs are processed rather than after each link.
                RefreshDataGrid();
            }
            else
            {
                // With no group selected nothing changes, and a localized notice is shown instead.
                SnackBarMessage.ShowInformation("GroupAccessLists.UserGroup.NotSelected".Localize(), "Exception.Message".Localize());
            }
        }

        private void LookButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var row = dgTypeList.SelectedItem as AccessListType;
                if (row != null)
                {
                    // Lists the links on the selected type that are pending insertion, adding ".*"
                    // to names that lack it. For example, "GN.Order" shows as "GN.Order.*", while
                    // "GN.*" is kept as it is.
                    var l = String.Join(",", row.AccessList.Where(q => q.RequestState == ObjectRequestState.Insert).Select(q => !q.DataObjectDefName.EndsWith(".*") ? q.DataObjectDefName + ".*" : q.DataObjectDefName).ToList());
                    SnackBarMessage.ShowInformation(l, "Objects");
                }
            }
            catch (ArgumentException ae)
            {
                SnackBarMessage.ShowWarning(ae.Message);
            }
            catch (Exception exception)
            {
                SnackBarMessage.ShowException(exception);
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var selection = dgGroupList.SelectedItems;
            if (selection.Count > 0)
            {
                foreach (UserGroup ug in selection)
                {
                    if (ug != null)
                    {
                        var selections = dgTypeList.SelectedItems;
                        foreach (AccessListType at in selections)
                        {
                            if (at != null)
                            {
                                // Only the first link for the group is marked, and nothing is
                                // removed from either collection, so a later Add can turn it back
                                // into an insertion.
                                var q = at.AccessList.FirstOrDefault(acl => acl.AccessedGroup == ug.ID);
                                if (q != null)
                                {
                                    // A link that was only just created for insertion is re-marked
                                    // the same way, with no separate handling.
                                    q.RequestState = ObjectRequestState.Delete;
                                    this.IsChanged = true;
                                }
                            }
                        }
                    }
                }
                // Redraws once after every selected pair has been marked.
                RefreshDataGrid();
            }
            else
            {
                SnackBarMessage.ShowInformation("GroupAccessLists.UserGroup.NotSelected".Localize(), "Exception.Message".Localize());
            }
        }
        #endregion
    }
}
