/*
 * A WPF card for creating or editing a notification group that belongs to the current user's
 * company. The constructor loads that company's groups once, then either fills the form from the
 * given group or starts a new active group authored by the current user. For an existing group it
 * also fills ctrToCopyGroups: other groups that have users for a non-mass group, or other users
 * for a mass group. On load, a background check shows a hint when the user has no active
 * subscription. Save validates the form, writes it back into the group, flushes through the client
 * context and reports the result in ctrInfo; Cancel raises ClosingGroupCard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Data.Common.Model;
using Torsalin.Common.Querying;
using Torsalin.UI.Interfaces;
using Torsalin.UI.Notification;

namespace Torsalin.UI.Notification
{
    /// <summary>
    /// Логика взаимодействия для NotificationGroupCard.xaml
    /// </summary>
    public partial class NotificationGroupCard : UserControl
    {
        public event Action ClosingGroupCard;

        /// <summary>
        /// Group being edited: the one passed in, or a new instance whose Company is only assigned
        /// on save.
        /// </summary>
        NotificationGroup _currentGroup;

        IClientContext _clCont;

        INotificationManager _manager;

        /// <summary>
        /// Filled once in the constructor and not reloaded after a save; both the copy list and the
        /// Loaded check read it.
        /// </summary>
        IList<NotificationGroup> _notiGroups;

        public NotificationGroupCard(IClientContext commonContext, NotificationGroup notGroup = null)
        {
            InitializeComponent();
            _clCont = commonContext;
            _manager = Session.SClient.Manager.GetNotificationManager();

            _notiGroups = _manager
                .QueryNotificationGroups()
                .Where(a => a.Company.Guid == _clCont.User.Company.Guid)
                .ToList();


            // The default arguments clear the label and set its colour to green.
            setInfoLabelText();

            if (notGroup != null)
            {
                _currentGroup = notGroup;
                ctrGroupNameTxt.Text = _currentGroup.Description;
                ctrIsMassCheck.IsChecked = _currentGroup.IsMass;
                // The combo's item order is the seriousness level itself; save writes
                // SelectedIndex back unchanged.
                ctrLvlCombo.SelectedIndex = _currentGroup.SeriousnessLevel;
                ctrMessageTxt.Text = _currentGroup.Message;

                if (_currentGroup.IsMass == false)
                {
                    // Lists groups with at least one user, excluding the edited group as judged by
                    // NotificationGroup's Equals.
                    ctrToCopyGroups.ItemsSource = _notiGroups
                        .Where(a => a.ListUsers.Any() && !Equals(a, _currentGroup));
                }
                else
                {
                    // A mass group offers every other user of the context; the current user is
                    // excluded.
                    var users = _clCont
                        .QueryUsers()
                        .Where(a => a.Guid != _clCont.User.Guid)
                        .ToList();

                    var usersGroup = _clCont.CreateQuery<UserGroup>().ToList();

                    // Each user's group is replaced by the instance loaded from the full group
                    // query, matched by Guid; an unmatched Guid or a user without a group leaves
                    // it null.
                    users.ForEach(user => user.UserGroup = user.UserGroup == null ? null : usersGroup.SingleOrDefault(a => a.Guid == user.UserGroup.Guid));

                    ctrToCopyGroups.ItemsSource = users;
                }
            }
            else
            {
                _currentGroup = new NotificationGroup();
                _currentGroup.Author = commonContext.User;
                _currentGroup.IsActive = true;
            }
            
            Loaded += NotificationGroupCard_Loaded;
        }

        /// <summary>
        /// Errors are shown in red and all other messages in green.
        /// </summary>
        void setInfoLabelText(string txt = "", bool isError = false)
        {
            ctrInfo.Text = txt;
            if (isError)
            {
                ctrInfo.Foreground = Brushes.Red;
            }
            else
            {
                ctrInfo.Foreground = Brushes.LightGreen;
            }
        }

        void NotificationGroupCard_Loaded(object sender, RoutedEventArgs e)
        {
            var thread = Session.CreateThread();
            // The scan runs on the thread from Session.CreateThread, and the label is updated
            // through that thread's Dispatcher.Invoke.
            thread.Execute(() =>
            {
                // True only if some active group lists the current user among its ListUsers.
                bool hasGroups = _notiGroups.Any(a =>
                a.ListUsers.Any(b => b.User.Guid == _clCont.User.Guid) &&
                a.IsActive);

                thread.Dispatcher.Invoke(new Action(() =>
                {
                    // When a subscription exists, the label keeps the empty text set in the
                    // constructor.
                    if (!hasGroups)
                    {
                        var txt = "У вас нет ни одной подписки на рассылки, вы можете создать новую";
                        setInfoLabelText(txt, false);
                    }
                }));
            });
        }

        private void ctrCancelBut_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers, Cancel does nothing.
            if (ClosingGroupCard != null)
                ClosingGroupCard();
        }

        private void ctrSavebut_Click(object sender, RoutedEventArgs e)
        {
            // The name is checked before the level, and each failure returns before any field of
            // the group is changed.
            if (string.IsNullOrWhiteSpace(ctrGroupNameTxt.Text))
            {
                setInfoLabelText("Название группы не должно быть пустым", true);
                return;
            }
            if (ctrLvlCombo.SelectedIndex == -1)
            {
                setInfoLabelText("Необходимо выбрать уровень серьёзности", true);
                return;
            }

            _currentGroup.Description = ctrGroupNameTxt.Text;
            // An unchecked or indeterminate (null) box both save as false.
            _currentGroup.IsMass = ctrIsMassCheck.IsChecked ?? false;
            _currentGroup.SeriousnessLevel = ctrLvlCombo.SelectedIndex;
            _currentGroup.Message = ctrMessageTxt.Text;
            _currentGroup.Company = _clCont.User.Company;

            if (_currentGroup.IsActive == false)
                _currentGroup.IsActive = true;

            _currentGroup.DeactivationDate = DateTime.Now;

            // If this flush returns any change, the settings-changed message is shown and the copy
            // list is not read.
            bool modified = _clCont.FlushChanges().Any();

            if (modified == false)
            {
                // ItemsSource is never set for a new group, so an empty sequence is used then.
                foreach (var item in ctrToCopyGroups.ItemsSource ?? new object[0])
                {
                    if (item is NotificationGroup)
                    {
                        // Users are loaded into the context at the first NotificationGroup item,
                        // and the loop then stops; user items are skipped.
                        _clCont.CreateQuery<User>().ToList();
                        break;
                    }
                }

                // The result of this second flush alone decides between the created message and
                // the no-participant error.
                if (_clCont.FlushChanges().Any())
                {
                    setInfoLabelText("Новая группа успешно создана");
                }
                else
                {
                    setInfoLabelText("Не удалось создать новую группу, ни один участник не был выбран", true);
                }
            }
            else
            {
                setInfoLabelText("Настройки успешно изменены");
            }
        }
    }
}
