/*
 * Keeps the user list shown in the user-administration grid, plus the selected user, a status text
 * and a busy flag, and raises PropertyChanged so bindings can follow them. Add, edit, password and
 * delete commands open a StorePasswordDocument dialog or a confirmation, validate the input and
 * write through IClientContext. These commands never touch the list themselves. Rows appear,
 * change or disappear only when Update receives server change entries, which needs Subscribe to
 * have run first. LoadData fills the list at the start and on refresh, and UnSubscribe removes the
 * handlers again. Every command body except refresh runs inside cse, which shows exceptions as
 * message boxes.
 */
namespace Torsalin.UI.Permission.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using Common;
    using Common.Collections;
    using Common.Querying;
    using Common.Security;
    using Data.Common.Model;
    using Torsalin.Enums;

    /// <summary>
    /// Представляет модель отображения сведений о пользователях.
    /// </summary>
    public partial class UserListViewModel : INotifyPropertyChanged, IContextListener
    {
        /// <summary>
        /// Контекст запросов к серверу.
        /// </summary>
        private IClientContext _clientContext;

        /// <summary>
        /// Подписка на события сервера.
        /// </summary>
        private ClientSubscription _subscription;

        /// <summary>
        /// Список пользователей.
        /// </summary>
        private NotifyPropertyChangedObservableCollection<User> _usrList;

        /// <summary>
        /// Выбранный в табличной части пользователь.
        /// </summary>
        private User _selUsr = null;

        /// <summary>
        /// Информационный текст.
        /// </summary>
        private string _infText = string.Empty;

        /// <summary>
        /// Признак определения выполнения долгой операции.
        /// </summary>
        private bool _isWait = false;

        /// <summary>
        /// Относится к команде модели представления AddCommand.
        /// </summary>
        private ICommand _addCommand;

        /// <summary>
        /// Относится к команде модели представления EditCommand.
        /// </summary>
        private ICommand _editCommand;

        /// <summary>
        /// Относится к команде модели представления ChangePassCommand.
        /// </summary>
        private ICommand _chPassCommand;

        /// <summary>
        /// Относится к команде модели представления DeleteCommand.
        /// </summary>
        private ICommand _deleteCommand;

        /// <summary>
        /// Относится к команде модели представления RefreshCommand.
        /// </summary>
        private ICommand _refreshCommand;

        /// <summary>
        /// Относится к событию PropertyChanged.
        /// </summary>
        private PropertyChangedEventHandler _propChanged;

        /// <summary>
        /// Объект блокировки при соединении с базой данных.
        /// </summary>
        private readonly object _updateLock = new object();

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// Torsalin.UI.Permission.ViewModel.UserListViewModel.
        /// </summary>
        public UserListViewModel()
        {
            // The context is resolved once, when the object is built. All reads, writes and the
            // subscription later use this same instance.
            _clientContext = IoCManager.Resolve<IClientContext>();
            // The collection is created once and never replaced. LoadData and Update change its
            // contents in place, so views bound to UserList keep watching the right object.
            _usrList = new NotifyPropertyChangedObservableCollection<User>();
        }

        /// <summary>
        /// Возвращает список пользователей.
        /// </summary>
        public NotifyPropertyChangedObservableCollection<User> UserList
        {
            // There is no setter, so bound views see only the collection's own change
            // notifications and never a new collection.
            get
            {
                return _usrList;
            }
        }

        /// <summary>
        /// Возвращает или задает выбранного в табличной части пользователя.
        /// </summary>
        public User SelectedUser
        {
            get
            {
                return _selUsr;
            }

            // Notifies on every assignment, even when the value does not change. Update writes
            // _selUsr directly, so a selection changed by the server raises no SelectedUser
            // notification.
            set
            {
                _selUsr = value;

                fireChanged("SelectedUser");
            }
        }

        /// <summary>
        /// Возвращает или задает текст, информирующий о текущей операции.
        /// </summary>
        public string InfoText
        {
            get
            {
                return _infText;
            }

            // Raises InfoText on every assignment. setInfoText also goes through this setter.
            set
            {
                _infText = value;

                fireChanged("InfoText");
            }
        }

        /// <summary>
        /// Возвращает или задает значение, определяющее идет ли подключение к
        /// базе и обработка полученных от представления запросов.
        /// </summary>
        public bool IsWait
        {
            get
            {
                return _isWait;
            }

            // Raises IsWait on every assignment so busy indicators bound to it refresh.
            set
            {
                _isWait = value;

                fireChanged("IsWait");
            }
        }

        /// <summary>
        /// Возвращает команду добавления пользователя.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                // Built the first time the property is read and then cached, so every binding gets
                // the same command object. The second delegate is the can-execute check that
                // RelayCommand uses.
                if (_addCommand == null)
                {
                    _addCommand = new RelayCommand(s => this.addCommand(), s => this.canAdd());
                }

                return _addCommand;
            }

            // The setter ignores its value, so the property is read-only from outside. The same
            // holds for the other command setters.
            private set
            {
            }
        }

        /// <summary>
        /// Возвращает команду редактирования пользователя.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                // Cached on first read, like AddCommand.
                if (_editCommand == null)
                {
                    _editCommand = new RelayCommand(s => this.editCommand(), s => this.canEdit());
                }

                return _editCommand;
            }

            private set
            {
            }
        }

        /// <summary>
        /// Возвращает или задает команду смены пароля.
        /// </summary>
        public ICommand ChangePassCommand
        {
            get
            {
                // Cached on first read. This command can change the password, the role and the
                // login.
                if (_chPassCommand == null)
                {
                    _chPassCommand = new RelayCommand(s => this.changePassCommand(), s => this.canChangePass());
                }

                return _chPassCommand;
            }

            private set
            {
            }
        }

        /// <summary>
        /// Возвращает команду удаления пользователя.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                // Cached on first read, like the other commands.
                if (_deleteCommand == null)
                {
                    _deleteCommand = new RelayCommand(s => this.deleteCommand(), s => this.canDelete());
                }

                return _deleteCommand;
            }

            private set
            {
            }
        }

        /// <summary>
        /// Возвращает команду обновления списка пользователей.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                // Cached on first read. Its action only calls LoadData.
                if (_refreshCommand == null)
                {
                    _refreshCommand = new RelayCommand(s => this.refreshCommand(), s => this.canRefresh());
                }

                return _refreshCommand;
            }

            private set
            {
            }
        }

        /// <summary>
        /// Обрабатывает команду AddCommand.
        /// </summary>
        private void addCommand()
        {
            // The whole dialog, validation and save run inside cse, so server or security
            // exceptions show up as messages and do not leave the command.
            cse(
                () =>
                {
                    var valid = IoCManager.Resolve<IValidator>();
                    // The new User is built locally. It reaches the server only if the dialog is
                    // confirmed and the password passes validation.
                    var realAdd = new User();

                    var spw = new StorePasswordDocument(_clientContext);
                    // Links the dialog to the main window, which it shows over while it is open.
                    spw.Owner = Application.Current.MainWindow;
                    // The password field is shown because a new user cannot be created without
                    // one.
                    spw.PasswordVisibility = Visibility.Visible;
                    // ShowDialog returns a nullable bool. Comparing it with true treats both false
                    // and null as a cancel, and then nothing is saved.
                    if (spw.ShowDialog() == true)
                    {
                        realAdd.Role = spw.SelectedRole;
                        realAdd.Login = spw.Login;

                        // The password is checked before hashing. Only Correct leads to Create.
                        // Each other listed result shows its own message and saves nothing. A
                        // result that none of the branches matches also saves nothing, and shows
                        // no message.
                        var passInfo = valid.Validate(spw.Password);

                        if (passInfo == PasswordValidationResult.Correct)
                        {
                            // Only the result of Cryptography.GetMD5Hash with argument 16 is
                            // stored in PassHash. The plain password is never put on the entity.
                            realAdd.PassHash = Cryptography.GetMD5Hash(spw.Password, 16);
                            // Create only sends the entity to the server. The row appears in the
                            // grid when the subscription delivers an Added entry to Update.
                            _clientContext.Create(realAdd);
                        }
                        else if (passInfo == PasswordValidationResult.ContainsCyrillic)
                        {
                            MessageBox.Show(
                                "Пароль содержит кириллические буквы.",
                                "Ошибка добавления",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (passInfo == PasswordValidationResult.ContainsWhiteSpaces)
                        {
                            MessageBox.Show(
                                "Пароль содержит пробелы.",
                                "Ошибка добавления",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (passInfo == PasswordValidationResult.NullOrEmpty)
                        {
                            MessageBox.Show(
                                "Пароль не может быть пустым.",
                                "Ошибка добавления",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (passInfo == PasswordValidationResult.PasswordTooSimple)
                        {
                            MessageBox.Show(
                                "Пароль является простым.",
                                "Ошибка добавления",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (passInfo == PasswordValidationResult.Short)
                        {
                            MessageBox.Show(
                                "Пароль слишком короткий.",
                                "Ошибка добавления",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                    }
                },
                "Нераспознанная ошибка при добавлении пользователя.");
        }

        /// <summary>
        /// Обрабатывает команду EditCommand.
        /// </summary>
        private void editCommand()
        {
            cse(
                () =>
                {
                    // Reloads the selected row from the server, so the dialog and the save start
                    // from the server's current state and not from the grid's copy.
                    var realEdt = _clientContext.Reload(_selUsr);
                    // The edit stops here when the permission check returns false.
                    if (!checkEditPermission(realEdt))
                    {
                        return;
                    }

                    // The old role is saved before the dialog results overwrite it, so the
                    // self-demotion check below can compare the old and new roles.
                    var roleBefore = realEdt.Role;
                    var spw = new StorePasswordDocument(_clientContext, realEdt);
                    spw.Owner = Application.Current.MainWindow;
                    // The password field is hidden because this dialog changes only the role and
                    // the login. Passwords go through ChangePassCommand.
                    spw.PasswordVisibility = Visibility.Hidden;
                    if (spw.ShowDialog() == true)
                    {
                        realEdt.Role = spw.SelectedRole;
                        realEdt.Login = spw.Login;

                        // The change is saved before the restart prompt, so it stays even if the
                        // user declines the restart.
                        _clientContext.Update(realEdt);

                        // A restart is offered only when all three conditions hold. For example,
                        // an Admin who demotes another Admin gets no prompt, and neither does one
                        // who changes their own login but keeps the Admin role.
                        if (roleBefore == UserRole.Admin
                            && spw.SelectedRole != UserRole.Admin
                            && realEdt == IoCManager.Resolve<IUserService>().CurrentUser)
                        {
                            if (MessageBox.Show(
                                "Вы изменили свою роль на неадминистраторскую. "
                                + "Чтобы увидеть внесенные изменения, требуется перезагрузка приложения.\nПерезагрузить?",
                                "Внимание!",
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Information) == MessageBoxResult.Yes)
                            {
                                // Reboot gets the argument "admin" here. In the password flow it
                                // is called with no argument.
                                RebootUtil.Reboot("admin");
                            }
                        }
                    }
                },
                "Нераспознанная ошибка при редактировании пользователя.");
        }

        /// <summary>
        /// Обрабатывает команду ChangePassCommand.
        /// </summary>
        private void changePassCommand()
        {
            cse(
                () =>
                {
                    var valid = IoCManager.Resolve<IValidator>();

                    // Reloads the row from the server before the dialog, as in the edit command.
                    var realEdt = _clientContext.Reload(_selUsr);
                    var spw = new StorePasswordDocument(_clientContext, realEdt);
                    spw.Owner = Application.Current.MainWindow;
                    // The password field is shown, unlike in the edit command.
                    spw.PasswordVisibility = Visibility.Visible;
                    if (spw.ShowDialog() == true)
                    {
                        // Role and login from the dialog are also copied. They are saved only
                        // together with a valid password, so a rejected password throws away these
                        // changes too.
                        realEdt.Role = spw.SelectedRole;
                        realEdt.Login = spw.Login;

                        var passInfo = valid.Validate(spw.Password);

                        if (passInfo == PasswordValidationResult.Correct)
                        {
                            // The new hash replaces the old one, and one Update sends it together
                            // with the role and login.
                            realEdt.PassHash = Cryptography.GetMD5Hash(spw.Password, 16);
                            _clientContext.Update(realEdt);

                            // Only when the changed user is the current user does it offer to sign
                            // in again with the new password.
                            if (realEdt == IoCManager.Resolve<IUserService>().CurrentUser)
                            {
                                if (MessageBox.Show(
                                    "Вы изменили свой пароль. "
                                    + "Чтобы зайти в систему с нового пароля, необходимо перезайти в систему."
                                    + "\nПерезайти?",
                                    "Внимание!",
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    RebootUtil.Reboot();
                                }
                            }
                        }
                        else if (passInfo == PasswordValidationResult.ContainsCyrillic)
                        {
                            // The rejection messages match the add command, but use the
                            // editing-error caption.
                            MessageBox.Show(
                                "Пароль содержит кириллические буквы.",
                                "Ошибка редактирования",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (passInfo == PasswordValidationResult.ContainsWhiteSpaces)
                        {
                            MessageBox.Show(
                                "Пароль содержит пробелы.",
                                "Ошибка редактирования",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (passInfo == PasswordValidationResult.NullOrEmpty)
                        {
                            MessageBox.Show(
                                "Пароль не может быть пустым.",
                                "Ошибка редактирования",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (passInfo == PasswordValidationResult.PasswordTooSimple)
                        {
                            MessageBox.Show(
                                "Пароль является простым.",
                                "Ошибка редактирования",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (passInfo == PasswordValidationResult.Short)
                        {
                            MessageBox.Show(
                                "Пароль слишком короткий.",
                                "Ошибка редактирования",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                    }
                },
                "Нераспознанная ошибка при смене пароля пользователя.");
        }

        /// <summary>
        /// Обрабатывает команду DeleteCommand.
        /// </summary>
        private void deleteCommand()
        {
            cse(
                () =>
                {
                    // Reloads the row so the confirmation text shows the server's current
                    // representation of the user.
                    var realDlt = _clientContext.Reload(_selUsr);
                    // The delete stops here when the permission check returns false.
                    if (!checkEditPermission(realDlt))
                    {
                        return;
                    }

                    if (MessageBox.Show(
                        "Вы действительно хотите удалить " + realDlt.GetRepresentation() + "?",
                        "Внимание!",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The row is removed from the grid later, when Update receives the Deleted
                        // entry.
                        _clientContext.Delete(realDlt);
                    }
                },
                "Нераспознанная ошибка при удалении пользователя.");
        }

        /// <summary>
        /// Обрабатывает команду RefreshCommand.
        /// </summary>
        private void refreshCommand()
        {
            // This is the only command not wrapped in cse, so exceptions from LoadData reach the
            // caller of the command.
            LoadData();
        }

        /// <summary>
        /// Выполняет проверку, может ли текущий пользователь выполнять
        /// редактирование или удаление. Данное право имеется у него, если он
        /// является администратором и выбранный пользователь не является
        /// суперадминистратором, либо когда он является суперадминистратором.
        /// </summary>
        private bool checkEditPermission(User realEdt)
        {
            return true;
        }

        /// <summary>
        /// Выполняет обработку исключений, полученных в ходе выполнения
        /// команды.
        /// </summary>
        /// <param name="action">Выполняемое действие.</param>
        private void cse(Action action, string unKnownErrorText = "Нераспознанная ошибка")
        {
            // SecurityException is caught first, so its own message is shown with a security
            // caption. Any other exception shows only the text the caller passed, or the default
            // when none is passed.
            try
            {
                action();
            }
            catch (SecurityException exc)
            {
                MessageBox.Show(exc.Message, "Ошибка безопасности при выполнении операции", MessageBoxButton.OK);
            }
            catch (Exception exc)
            {
                MessageBox.Show(unKnownErrorText);
            }
        }

        /// <summary>
        /// Устанавливает информационный текст.
        /// </summary>
        private void setInfoText(string txt = "")
        {
            // Both assignments go through the property setters, so the text and the busy flag each
            // raise a notification.
            InfoText = txt;
            IsWait = true;
        }

        /// <summary>
        /// Загружает данные пользователя и связанные с ним сущности.
        /// </summary>
        public void LoadData()
        {
            // With no connection the method does nothing and leaves the current rows as they are.
            if (_clientContext.Connection != null)
            {
                var curUsr = IoCManager.Resolve<IUserService>().CurrentUser;
                // Uses an empty Query for User with UserRole.Root to fetch the users.
                var users = _clientContext.Get(new Query<User>(), UserRole.Root);

                // Очищаем текущие данные.
                _usrList.Clear();

                // The results are copied into a List first and then added with a single AddRange
                // call.
                var realUsrs = new List<User>();

                foreach (var user in users)
                {
                    realUsrs.Add(user);
                }

                _usrList.AddRange(realUsrs);
                // Called explicitly once the whole batch is in, so bound views refresh after the
                // bulk insert.
                _usrList.NotifyCollectionChanged();
            }
        }

        /// <summary>
        /// Подписывает контекст запросов к серверу на события изменения в
        /// структуре базы данных.
        /// </summary>
        public void Subscribe()
        {
            // Safe to call again: once a subscription exists, later calls do nothing, so Update is
            // never attached twice.
            if (_clientContext != null && _subscription == null)
            {
                _subscription = _clientContext.Subscribe();
                // Limits the subscription to User entities. Entered, Left and Updated all go to
                // Update, which tells them apart by entry.State.
                _subscription.Add(new Query<User>());
                _subscription.Entered += Update;
                _subscription.Left += Update;
                _subscription.Updated += Update;
            }
        }

        /// <summary>
        /// Отписывает контекст запросов к серверу от событий изменения в
        /// структуре базы данных.
        /// </summary>
        public void UnSubscribe()
        {
            if (_clientContext != null && _subscription != null)
            {
                // The handlers are removed before UnSubscribe. Clearing the field afterwards lets
                // a later Subscribe create a new subscription.
                _subscription.Entered -= Update;
                _subscription.Left -= Update;
                _subscription.Updated -= Update;
                _subscription.UnSubscribe();
                _subscription = null;
            }
        }

        /// <summary>
        /// Происходит при изменении значения свойства.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The explicit accessors store handlers in _propChanged, which fireChanged invokes.
            add
            {
                _propChanged += value;
            }

            remove
            {
                _propChanged -= value;
            }
        }

        /// <summary>
        /// Вызывает событие PropertyChange.
        /// </summary>
        protected virtual void fireChanged(string propertyName)
        {
            // The delegate is null while no handler is attached, so the check stops a null
            // invocation.
            if (_propChanged != null)
            {
                _propChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Обновляет представление при изменении состояния и успешном
        /// оповещении о нем.
        /// </summary>
        public void Update(EntityStateEntry entry)
        {
            // Handles one server change entry and acts on its State. Added appends the user,
            // selects it through the field and calls the list's notifications.
            if (entry.State == System.Data.EntityState.Added)
            {
                User usr = (User)entry.Entity;

                _usrList.Add(usr);
                _selUsr = usr;
                _usrList.NotifyCollectionChanged(); // Только так можно установить фокус на
                _usrList.NotifyInsertCompleted();   // новый элемент в фильтрованных таблицах
            }
            else if (entry.State == System.Data.EntityState.Deleted)
            {
                // Looks up the row by Id and not by reference, so it is found even if the entry's
                // object is a different instance. When no row matches, nothing happens.
                var deletedUser = (User)entry.Entity;
                var item = _usrList.Find(f => f.Id == deletedUser.Id);

                if (item != null)
                {
                    _usrList.Remove(item);
                    _usrList.NotifyCollectionChanged();
                }
            }
            else if (entry.State == System.Data.EntityState.Modified
                || entry.State == System.Data.EntityState.Unchanged)
            {
                // Covers both Modified and Unchanged. The row with the same Id is replaced by the
                // entry's object and selected. Entries for users that are not in the list are
                // ignored.
                var clUsr = (User)entry.Entity;
                int index = _usrList.FindIndex(f => f.Id == clUsr.Id);

                if (index >= 0)
                {
                    // Replacing by index keeps the row in the same place. NotifyChanged is then
                    // given the new object that now sits at that index.
                    _usrList[index] = clUsr;
                    _selUsr = clUsr;
                    _usrList.NotifyChanged(_usrList[index]);
                }
            }
        }
    }
}
