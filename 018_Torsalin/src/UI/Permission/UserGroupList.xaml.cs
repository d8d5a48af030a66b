/*
 * Lets an administrator list, create, edit and delete user groups and open the access rights of
 * one group, all against the shared UserStorage of the client context. The grid shows UserGroup
 * objects straight from storage, while edits go through a UserGroupModel held in EditedUserGroup.
 * That field also picks the mode: null means the edit panel creates a new group, non-null means it
 * edits that model. The grid, the edit panel and the rights container are swapped by Visibility.
 * Save pushes the storage and grant changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Data.Common.Model;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Interfaces.Common;
using Torsalin.Interfaces.Environment;
using Torsalin.UI.WPF.Grid;
using Microsoft.Win32;
using System.Xml.Schema;
using Torsalin.Common.Logging;
using Torsalin.GenUI;
using Stimulsoft.Report;

namespace Torsalin.UI.Permission
{
	/// <summary>
	/// Path: [Torsalin.UI.WPF/Torsalin.UI.WPF.Permission/UserGroupList.xaml.cs]
	/// Interaction logic for UserGroupList.xaml
	/// Тут будут управлятся группы
	/// </summary>
	public partial class UserGroupList : GenUI.Controls.PersistablePageContent
	{

		/// <summary>
		/// Rebuilt as a new collection on every updateList call, so references to the old instance
		/// stop tracking the grid.
		/// </summary>
		public ObservableCollection<UserGroup> srcUsersGrp;

	    private IClientContext clientContext;

	    private IUser currentUser;

		/// <summary>
		/// Null while creating or when nothing is chosen. ctrSaveBut_Click, Save and
		/// ctrButtonRights_Click all branch on this.
		/// </summary>
		private UserGroupModel EditedUserGroup;

		public UserGroupList() : base()
		{
            this.clientContext = CommonServices.ClientContextContainerSvc.Context;

			this.currentUser = this.clientContext.CurrentUser;
			
		    InitializeComponent();

		    updateList();

		    // Cleared after the first updateList, so the initial load does not count as a change.
		    this.isDirty = false;
		}

		public override void Initialize(object data, GenUI.Enums.CardEditMode editMode, Dictionary<string, object> args)
		{
			base.Initialize(data, editMode, args);
			// Outside Create mode, data must be a UserGroupModel, because its fields are read
			// without a null check.
			if (editMode != GenUI.Enums.CardEditMode.Create)
			{
				var item = data as UserGroupModel;
				this.EditedUserGroup = item;
				this.ctrGroupNameBox.Text = item.Name;
				this.groupActivity.IsChecked = item.Active;
				this.ctrDescription.Text = item.Description;
				// Drops any rights page left over from an earlier group.
				this.ctrRightsContainer.Content = null;
				return;
			}
			this.ctrGroupNameBox.Text = "";
			this.groupActivity.IsChecked = true;
			this.ctrDescription.Text = "";
		}
		/// <summary>
		/// Returns false and changes nothing when no group is being edited. Otherwise it copies
		/// storage data for the edited group's id, applies pending grant changes, and then applies
		/// the storage. After that it marks the page Complete.
		/// </summary>
		public override bool Save()
		{
		    ApplicationLogging.Log("Enter UserGroupList.Save " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

		    if (this.EditedUserGroup == null) return false;

            this.clientContext.UserStorage.CopyTo(this.EditedUserGroup.UserGroupId);

		    this.clientContext.AccessScope.Grants.ApplyChanges();

			this.clientContext.UserStorage.Apply();

			this.Status = UIElementStatus.Complete;

            ApplicationLogging.Log("Exit UserGroupList.Save " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

		    return true;
		}

		private void o_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			this.isDirty = true;
		}

		private void updateList()
		{
		    ApplicationLogging.Log("Enter UserGroupList.UpdateList " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

			// Each group is wrapped in a model and then looked up again by matching the storage Id
			// against the model's UserGroupId. With three groups in storage, the grid gets those
			// three objects in the same order. First throws if any group has no match.
			var usgr = (from UserGroup o in this.clientContext.UserStorage.UserGroups select new UserGroupModel(o)).ToList();

			this.srcUsersGrp = new ObservableCollection<UserGroup>();
			foreach (var itemx in usgr)
			{
                UserGroup ux = this.clientContext.UserStorage.UserGroups.First(x => x.Id == itemx.UserGroupId);
                this.srcUsersGrp.Add(ux);
			}

			this.ctrGrid.ItemsSource = this.srcUsersGrp;

            ApplicationLogging.Log("Exit UserGroupList.UpdateList " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));
		}

	    private void addUserGroup()
		{
		    ApplicationLogging.Log("Enter UserGroupList.AddUserGroup " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

			String txt = this.ctrGroupNameBox.Text;
			// An empty name throws instead of returning. The caller, ctrSaveBut_Click, then stops
			// before it hides the edit panel.
			if (txt.Length == 0)
			{
				throw new Exception("Название группы не может быть пустым");
			}
			
			// IsChecked is nullable, and an indeterminate checkbox counts as inactive.
			bool active = (this.groupActivity.IsChecked != null) && (bool)this.groupActivity.IsChecked;

			var o = new UserGroupModel(txt, active, this.ctrDescription.Text);
			// The model gets a new Guid from its constructor before it is handed to storage.
			this.clientContext.UserStorage.CreateUserGroup(o);
		    updateList();
            ApplicationLogging.Log("Exit UserGroupList.AddUserGroup " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));
		}

		private void editUserGroup()
		{
		    ApplicationLogging.Log("Enter UserGroupList.EditUserGroup " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

			if (this.EditedUserGroup == null) return;

			String txt = this.ctrGroupNameBox.Text;
			if (txt.Length == 0)
			{
				throw new Exception("Название группы не может быть пустым");
			}

			bool active = (this.groupActivity.IsChecked != null) && (bool)this.groupActivity.IsChecked;

			// Only the held model is written here. The storage copy is not touched in this method.
			this.EditedUserGroup.Name = txt;
			this.EditedUserGroup.Active = active;
			this.EditedUserGroup.Description = this.ctrDescription.Text;
		    updateList();
            ApplicationLogging.Log("Exit UserGroupList.EditUserGroup " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));
		}

		private void add_Click(object sender, RoutedEventArgs e)
		{
		    ApplicationLogging.Log("Enter UserGroupList.Add_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

			// Add, edit, delete and double-click all return silently unless the role has
			// CanAdministrate.
			if (!this.currentUser.Role.HasPermission(UserPermissionBit.CanAdministrate))
				return;

			this.ctrGroupNameBox.Text = "";
			this.groupActivity.IsChecked = true;
			this.ctrDescription.Text = "";

		    // Setting this to null is what makes the next save create a group. The rights button
		    // is dimmed to 0.30 opacity because rights need an existing group id.
		    this.EditedUserGroup = null;
		    this.ctrEditPanel.Visibility = Visibility.Visible;
		    this.ctrGrid.Visibility = Visibility.Hidden;
		    this.ctrButtonRights.IsEnabled = false;
		    this.ctrButtonRights.Opacity = 0.30;
            ApplicationLogging.Log("Exit UserGroupList.Add_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

		}

		private void edt_Click(object sender, RoutedEventArgs e)
		{
		    ApplicationLogging.Log("Enter UserGroupList.Edt_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

		    if (!this.currentUser.Role.HasPermission(UserPermissionBit.CanAdministrate))
		        return;

            UserGroup tItem = (UserGroup)this.ctrGrid.SelectedItem;
            if (tItem == null)
            {
                MessageBox.Show(@"Не выбрана группа пользователей для редактирования", @"Редактирование", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

		    // Edits go to a copy, so the grid's UserGroup keeps its values until storage is
		    // changed.
		    UserGroupModel item = new UserGroupModel(tItem);
		    this.EditedUserGroup = item;
		    this.ctrGroupNameBox.Text = item.Name;
			this.groupActivity.IsChecked = item.Active;
			this.ctrDescription.Text = item.Description;
			this.ctrEditPanel.Visibility = Visibility.Visible;
			this.ctrGrid.Visibility = Visibility.Hidden;
			this.ctrButtonRights.IsEnabled = true;
			this.ctrButtonRights.Opacity = 1.0;
            ApplicationLogging.Log("Exit UserGroupList.Edt_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));
			return;
		}

		private void del_Click(object sender, RoutedEventArgs e)
		{
		    ApplicationLogging.Log("Enter UserGroupList.Del_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

			if (!this.currentUser.Role.HasPermission(UserPermissionBit.CanAdministrate))
				return;

            UserGroup tItem = (UserGroup)this.ctrGrid.SelectedItem;
            if (tItem == null)
            {
                MessageBox.Show(@"Не выбрана группа пользователей для редактирования", @"Редактирование", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

			// The model is built only for its name in the prompt and as the argument to
			// DeleteUserGroup.
			UserGroupModel item = new UserGroupModel(tItem);
		    var result = MessageBox.Show($"Вы уверены, что хотите удалить группу пользователей '{item.Name}'?",
		        @"Редактирование", MessageBoxButton.YesNo, MessageBoxImage.Warning);
		    // Any answer other than Yes, including closing the dialog, leaves the group in place.
		    if (result != MessageBoxResult.Yes) return;
		    this.clientContext.UserStorage.DeleteUserGroup(item);
		    updateList();
            ApplicationLogging.Log("Exit UserGroupList.Del_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

		}

		private void groupList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (!this.currentUser.Role.HasPermission(UserPermissionBit.CanAdministrate))
				return;
			// Repeats the permission check that edt_Click also makes, then reuses it so a
			// double-click acts like the edit button.
			this.edt_Click(sender, e);
		}

		private void ctrButtonRefresh_Click(object sender, RoutedEventArgs e)
		{
			this.updateList();
		}

		private void ctrSaveBut_Click(object sender, RoutedEventArgs e)
		{
		    ApplicationLogging.Log("Enter UserGroupList.ctrSaveBut_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

		    // The mode was set earlier by add_Click (null) or edt_Click (a model).
		    if (this.EditedUserGroup == null)
			{
				this.addUserGroup();
			}
			else
			{
				this.editUserGroup();
			}

			this.ctrEditPanel.Visibility = Visibility.Hidden;
			this.ctrGrid.Visibility = Visibility.Visible;
			this.ctrButtonRights.IsEnabled = true;
			this.ctrButtonRights.Opacity = 1.0;
		    ApplicationLogging.Log("Exit UserGroupList.ctrSaveBut_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));
        }

		/// <summary>
		/// Leaves EditedUserGroup as it is. A later rights click still opens the last group that
		/// was edited.
		/// </summary>
		private void ctrCancBut_Click(object sender, RoutedEventArgs e)
		{
			this.ctrEditPanel.Visibility = Visibility.Hidden;
			this.ctrGrid.Visibility = Visibility.Visible;
			this.ctrButtonRights.IsEnabled = true;
			this.ctrButtonRights.Opacity = 1.0;
		}

		private void ctrButtonRights_Click(object sender, RoutedEventArgs e)
		{
		    ApplicationLogging.Log("Enter UserGroupList.ctrButtonRights_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

			// Rights can only be opened for a group picked through edit. In create mode the button
			// is disabled and this returns.
			UserGroupModel item = this.EditedUserGroup;
			if (item == null)
				return;
			this.ctrGrid.Visibility = Visibility.Hidden;
			this.ctrEditPanel.Visibility = Visibility.Hidden;
			this.ctrRightsContainer.Content = new ObjectAccessList(item.Name, item.UserGroupId);


		    ApplicationLogging.Log("Exit UserGroupList.ctrButtonRights_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));
        }

		private void ctrRightsButtonSave_Click(Object sender, RoutedEventArgs e)
		{
		    ApplicationLogging.Log("Enter UserGroupList.ctrRightsButtonSave_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

			this.ctrGrid.Visibility = Visibility.Visible;
			// A null container means no rights page was opened, so nothing is saved.
			if (this.ctrRightsContainer.Content != null)
			{
                // The id is read before Save, and afterwards the grid re-selects the storage
                // object with that id. First throws if the group is no longer in storage.
                Guid id = this.EditedUserGroup.UserGroupId;
				this.Save();
				UserGroup orr = (from UserGroup o in this.clientContext.UserStorage.UserGroups where o.Id == id select o).First();
				this.ctrGrid.SelectedItem = orr;

				this.Save();
			}
			this.Status = UIElementStatus.Complete;
		    ApplicationLogging.Log("Exit UserGroupList.ctrRightsButtonSave_Click " + System.DateTime.Now.ToString("HH:mm:ss.fffffff"));

		}

		private void ctrRightsButtonCancel_Click(Object sender, RoutedEventArgs e)
		{
			this.ctrGrid.Visibility = Visibility.Visible;

			if (this.EditedUserGroup != null)
			{
				Guid userGroupId = this.EditedUserGroup.UserGroupId;
				// Reloads the model from storage, which drops unsaved edits to the name, activity
				// or description.
				var userGroup = this.clientContext.UserStorage.GetUserGroup(userGroupId);
				this.EditedUserGroup =new UserGroupModel(userGroup);
			}
			this.ctrRightsContainer.Content = null;
		}
	}
}//namespace Torsalin.UI.Permission
