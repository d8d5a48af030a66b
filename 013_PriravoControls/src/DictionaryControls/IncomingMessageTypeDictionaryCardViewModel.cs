/*
 * Backs a card for viewing, editing or adding one incoming message type record. The constructor
 * loads the record through the entity context and picks an editable state and title from whether
 * the association is the center. The save command trims and validates the name and code, gives
 * newly added records a fresh id, saves through the context and passes the saved record to the
 * caller's callback. Load and save failures are shown in message boxes, and unexpected ones are
 * also logged.
 */
using System;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;


using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls
{
    public sealed class IncomingMessageTypeDictionaryCardViewModel : ViewModelBase, IPersistable
    {
        /// <summary>
        /// Callback supplied by the creator of the card; it receives the record after each
        /// successful save and may be null, in which case nothing is notified.
        /// </summary>
        private readonly Action<IncomingMessageType> updateData;

        /// <summary>
        /// Always false, regardless of edits made to the record.
        /// </summary>
        public bool IsDirty { get { return false; } }

        /// <summary>
        /// Returns true only when the context is available, validation passes and the save call
        /// throws nothing; every failure path returns false after either setting ErrorText or
        /// showing a message box.
        /// </summary>
        public bool Save()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Невозможно сохранить объект");

                // Trimming before validation means a name of only spaces becomes empty and is
                // rejected; a null Name throws here and falls to the general catch, which logs it.
                IncomingMessageType.Name = IncomingMessageType.Name.Trim();

                // Validation failures set ErrorText and return false without showing a message
                // box.
                if (!ValidateSave(context))
                    return false;

                // необходимо если новая запись создается сразу с помощью association
                if (IncomingMessageType.ChangeTracker.State == ObjectState.Added)
                    IncomingMessageType.IncomingMessageTypeId = System.Guid.NewGuid();

                context.SaveObject(IncomingMessageType);

                // The callback runs only after SaveObject returns without throwing.
                if (updateData != null)
                    updateData(IncomingMessageType);
            }
            catch (UIException e)
            {
                // UIException carries text meant for the user, so it is shown as is and not
                // logged.
                MessageBox.Show(e.UIMessage,
                    "Ошибка при сохранении.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                // Unexpected errors get a generic message, and the exception itself goes to the
                // log.
                RC.Get<ILog>().Error(exc, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Empty; cancelling leaves the loaded entity as it is.
        /// </summary>
        public void Cancel()
        {
        }

        public IncomingMessageType IncomingMessageType { get; private set; }
        
        public string Title { get; private set; }
        
        /// <summary>
        /// Starts true; only LoadData clears it, and only for a center association.
        /// </summary>
        private bool isReadOnly = true;
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            private set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        private string errorText;
        public string ErrorText
        {
            get { return errorText; }
            private set
            {
                if (errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        private bool isEdited;
        public bool IsEdited
        {
            get { return isEdited; }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    RaisePropertyChanged("IsEdited");
                }
            }
        }

        #region commands

        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            // Created on first access and reused; the command discards Save's result, so failures
            // surface only through ErrorText or message boxes.
            get { return saveCommand ?? (saveCommand = new RelayCommand(SaveExecuted)); }
        }

        #endregion

        public IncomingMessageTypeDictionaryCardViewModel(IncomingMessageType incomingMessageType, Action<IncomingMessageType> updateData, CardEditMode mode, Action<bool> changeIsDirty)
        {
            // In the designer nothing is loaded, leaving IncomingMessageType null and the callback
            // unset.
            if (IsInDesignMode)
                return;

            this.updateData = updateData;

            LoadData(incomingMessageType, mode);
            // Runs after LoadData so it receives the loaded or new entity, or null if loading
            // failed.
            SignObservableChangeIsDirty(IncomingMessageType, changeIsDirty);
        }

        #region Загрузка

        /// <summary>
        /// Errors are shown and swallowed, so construction completes even if IncomingMessageType
        /// stays null.
        /// </summary>
        private void LoadData(IncomingMessageType incomingMessageType, CardEditMode mode)
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения объекта");

                if (RC.GetUnsafe<IPriravoAssociation>().IsCenter)
                {
                    // Backing fields are written directly, so no change notification is raised
                    // while the object is still being constructed.
                    isReadOnly = false;
                    isEdited = true;
                    this.Title = "Редактирование записи";
                }
                else
                    this.Title = "Просмотр записи";

                if (mode == CardEditMode.Update)
                {
                    if (incomingMessageType == null)
                        throw new UIException("Передан нулевой объект");

                    // Re-fetched from the context by id rather than using the passed instance;
                    // FirstOrDefault yields null if no record with that id exists.
                    IncomingMessageType = context.GetList<IncomingMessageType>().Where(q => q.IncomingMessageTypeId == incomingMessageType.IncomingMessageTypeId)
                        .FirstOrDefault();
                }
                else
                {
                    // Any mode other than Update is treated as adding; this replaces the title
                    // chosen above, and the new record starts with Code 1 so the code check in
                    // ValidateSave passes unless the code is changed to 0.
                    Title = "Добавление записи";
                    IncomingMessageType = context.New<IncomingMessageType>();
                    IncomingMessageType.Code = 1;
                }

            }
            catch (UIException e)
            {
                MessageBox.Show(e.UIMessage,
                             "Ошибка получения объекта.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        #endregion

        #region Валидация и сохранение

        /// <summary>
        /// Checks run in order and the first failure wins: empty name, then zero code, then a
        /// duplicate.
        /// </summary>
        private bool ValidateSave(IClientContext context)
        {
            if (String.IsNullOrEmpty(IncomingMessageType.Name))
            {
                ErrorText = "Поле \"Наименование\" не может быть пустым.";
                return false;
            }

            if (IncomingMessageType.Code == 0)
            {
                ErrorText = "Поле \"Код\" не может быть пустым.";
                return false;
            }
            // A duplicate needs both Name and Code to match: with an existing record named A with
            // code 3, saving A with code 2 passes, while A with code 3 fails unless the match is
            // this same record, as when editing without changing these fields.
            var weatherRegistration = context.GetList<IncomingMessageType>()
                                        .Where(x => x.Name == IncomingMessageType.Name && x.Code == IncomingMessageType.Code)
                                        .FirstOrDefault();
            if (weatherRegistration != null && weatherRegistration.IncomingMessageTypeId != IncomingMessageType.IncomingMessageTypeId)
            {
                ErrorText = "Такой тип входящего сообщений уже существует.";
                return false;
            }

            return true;
        }

        #endregion

        private void SaveExecuted()
        {
            Save();
        }
    }
}
