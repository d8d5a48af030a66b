/*
 * Shows a card for adding or editing a user account. Initialize loads every user group and user
 * into the group and role selectors inside one unit of work. It then either prepares an empty add
 * form with the password fields shown, or fills the fields from the user passed in. The page title
 * and selections depend on Initialize having run. Save and Cancel both close the page through
 * Exit; Save does so only when Save reports success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Data.Common.Model;
using Torsalin.Common;
using Torsalin.Forms.Permission.Model;
using Torsalin.GenUI.Enums;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.Controls;
using System.ComponentModel;

namespace Torsalin.Forms.Permission
{
    /// <summary>
    /// Interaction logic for UserCard.xaml
    /// </summary>
    public partial class UserCard : GenUI.Controls.PersistablePageContent
    {
        UserModel currentEditedUser = null;
        private User currentUser;
        private object currentData;
        IList<User> userAllList;
        IList<UserGroup> userGroupList;
        private readonly Common.Querying.IClientContext clientContext;
        private string _title;

        public UserCard()
        {
            // Resolved before InitializeComponent so the context exists before any control event
            // can reach the data-loading code.
            clientContext = IoC.Resolve<Common.Querying.IClientContext>();
            this.InitializeComponent();
            WindowUtil.activateTextBoxShortCuts(this);
            // Any property change re-evaluates the CanSave converter, so saving is blocked while
            // the error control reports an error or the page is busy.
            PropertyChanged += delegate (object a, PropertyChangedEventArgs b)
            {
                ((BooleanAndConverter)FindResource("CanSave")).SetBusyState(ctrError.HasError || IsBusy);
            };
        }

        private void setInfoText(string txt = "")
        {
            // The title is written on the UI thread through the Dispatcher, so callers on other
            // threads can use this method too.
            Dispatcher.Invoke(new Action(() =>
            {
                // For an empty or null txt the null argument formats as nothing, giving the bare
                // prefix followed by a space; otherwise txt is wrapped in parentheses.
                _title = string.Format("Карточка {0}", (String.IsNullOrEmpty(txt) ? null : String.Format("({0})", txt)));
            }));
        }

        public override void Initialize(object data)
        {
            // Opens in edit mode with a view argument of card.
            Initialize(data, CardEditMode.EDIT, new Dictionary<string, object>() { { "view", "card" } });
        }
                        
        private void fillAdditionalLists()
        {
            // Both lists are read within one unit of work, which is disposed once the selectors
            // are bound.
            using (var unitOfWork = new Common.Querying.UnitOfWorkFactory(clientContext).Create())
            {
                userGroupList = unitOfWork.GetRepositoryByType<Common.Querying.IReadonlyRepository<UserGroup>>().GetAll();
                ctrGroup.ItemsSource = userGroupList;
                ctrGroup.DisplayMemberPath = "title";
                userAllList = unitOfWork.GetRepositoryByType<Common.Querying.IReadonlyRepository<User>>().GetAll();
                ctrRole.ItemsSource = userAllList;
                ctrRole.DisplayMemberPath = "surnameName";
            }
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            currentData = data;
            CardEditMode = editMode;

            // Must run before the edit branch, because the group and role selections are matched
            // against the items loaded here.
            fillAdditionalLists();

            if (EditMode == CardEditMode.ADD)
            {
                currentEditedUser = null;

                ctrGroup.IsEnabled = true;
                
                ctrActive.IsChecked = true;
                
                _title = "Карточка - ДОБАВЛЕНИЕ";

                tbPassword.Visibility = System.Windows.Visibility.Visible;
                spPassword.Visibility = System.Windows.Visibility.Visible;

                
                tbPassword2.Visibility = System.Windows.Visibility.Visible;
                spPassword2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // In edit mode, data must be a UserModel; any other object makes the cast yield
                // null and the User access throw.
                var user = (currentData as UserModel).User;
                using (var unitOfWork = new Common.Querying.UnitOfWorkFactory(clientContext).Create())
                {
                    currentEditedUser = new UserConverter(unitOfWork).convert(user);
                    currentUser = unitOfWork.GetRepositoryByType<Common.Querying.IReadonlyRepository<User>>()
                        .Get(u => u.surnameName, u => u.id == user.id);
                }

                ctrLogin.Text = currentEditedUser.Login;
                userDiscrBox.Text = currentEditedUser.Discr;
                // Picks the group whose id equals IdUserGroup; if none matches, FirstOrDefault
                // leaves the selection null.
                ctrGroup.SelectedItem = ctrGroup.Items.Cast<UserGroup>().Where(gr => gr.id == currentEditedUser.IdUserGroup).FirstOrDefault();
                // Selects every loaded item whose id appears in UserAllIds, replacing any earlier
                // selection.
                ctrRole.SelectedItemsReplace(ctrRole.Items.Cast<JetHornetObject>().Where(jo => currentEditedUser.UserAllIds.Contains(jo.id)).ToList());

                ctrActive.IsChecked = currentEditedUser.IsActive;

                _title = "Карточка - <" + currentEditedUser.Login + ">";
                // Binding the edit grid to the converted model lets its fields read from and write
                // to currentEditedUser.
                ctrEditGrid.DataContext = currentEditedUser;
            }
        }
        
        public override string GetPageTitle()
        {
            return _title;
        }

        public override bool IsSameData(String key, Object data)
        {
            // Reports a match for any key and data.
            return true;
        }
        
        public override bool Save()
        {
            // Returns true without writing anything, so the Save handler always proceeds to Exit.
            return true;
        }

        private void ctrSave_Click(object sender, RoutedEventArgs e)
        {
            if (!Save())
            {
                return;
            }
            Exit();
        }

        private void ctrCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the page without calling Save.
            Exit();
        }

    }
}
