/*
 * View model for a card that adds or edits one link between a FireFightingFormation and a
 * PeopleType. The constructor runs GetTools, which reads the system year into currentYear and
 * subscribes to the entity monitor. It then runs LoadData, which either reloads the existing
 * record (Update mode) or creates a new one stamped with that year, and fills both lookup lists
 * for the same year. Save checks the record through ValidateSave, stamps DateModify, stores it
 * through the client context and passes it to the updateData callback. currentYear is shared
 * state: GetTools sets it, Notify may change it, and LoadData and ValidateSave read it, so
 * GetTools has to run before LoadData.
 */
namespace Priravo.Controls.DictionaryControls
{
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Notification;
    using Torsalin.Exceptions;
    using Torsalin.GenUI.Enums;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.Interfaces.Environment;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.Adjustment;
    using Torsalin.UI.MVVM;
    using Torsalin.UI.WPF.ModalMessageBox;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;
    using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

    /// <summary>
    /// ViewModel для карточки "Добавить/Редактировать связь ЛПФ с типом команд"
    /// </summary>
    public class FireFightingFormationToPeopleTypeCardViewModel : ViewModelBase, IPersistable, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        /// <summary>
        /// Команда сохранения.
        /// </summary>
        private ICommand saveCommand;

        /// <summary>
        /// Обновить данные карточки.
        /// </summary>
        private readonly Action<FireFightingFormationToPeopleType> updateData;

        /// <summary>
        /// Текст ошибки.
        /// </summary>
        private string errorText;

        /// <summary>
        /// Текущий год.
        /// </summary>
        private int currentYear;

        /// <summary>
        /// Признак редактирования.
        /// </summary>
        private bool isEdited;

        /// <summary>
        /// Режим только для чтения.
        /// </summary>
        private bool isReadOnly;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="FireFightingFormationToPeopleTypeCardViewModel"/>.
        /// </summary>
        /// <param name="peopleTypeToFireFightingResource">Редактируемая связь ЛПФ с типом команд.</param>
        /// <param name="updateData">Метод обновления данных.</param>
        /// <param name="mode">Режим работы карточки.</param>
        /// <param name="changeIsDirty">Изменение isDirty.</param>
        public FireFightingFormationToPeopleTypeCardViewModel(
            FireFightingFormationToPeopleType peopleTypeToFireFightingResource,
            Action<FireFightingFormationToPeopleType> updateData,
            CardEditMode mode,
            Action<bool> changeIsDirty)
        {
            // In the designer the constructor returns at once, so the entity, the title and both
            // lookup lists stay null.
            if (IsInDesignMode)
            {
                return;
            }

            // This has to come before LoadData, because LoadData uses currentYear both for a new
            // record's Year and for filtering the lookup lists.
            GetTools();
            this.updateData = updateData;
            LoadData(peopleTypeToFireFightingResource, mode);
            // If LoadData caught an error before assigning the entity, the value passed here is
            // null.
            this.SignObservableChangeIsDirty(FireFightingFormationToPeopleType, changeIsDirty);
        }

        /// <summary>
        /// Связь ЛПФ с типом команд.
        /// </summary>
        public FireFightingFormationToPeopleType FireFightingFormationToPeopleType
        {
            // Assigned only in LoadData, either to the record reloaded from the context or to a
            // newly created one.
            get;
            private set;
        }

        /// <summary>
        /// Заголовок окна.
        /// </summary>
        public string Title
        {
            get;
            private set;
        }

        /// <summary>
        /// Текст ошибки.
        /// </summary>
        public string ErrorText
        {
            get
            {
                return errorText;
            }

            // Like the other setters, it raises PropertyChanged only when the value actually
            // differs.
            private set
            {
                if (errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        /// <summary>
        /// Признак только для чтения.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }

            private set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Признак редактирования.
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return isEdited;
            }

            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    RaisePropertyChanged("IsEdited");
                }
            }
        }

        /// <summary>
        /// Доступные типы команд.
        /// </summary>
        public List<PeopleType> PeopleTypes { get; private set; }

        /// <summary>
        /// Доступные ЛПФ.
        /// </summary>
        public List<FireFightingFormation> FireFightingFormations { get; private set; }

        /// <summary>
        /// Значение свойства IsDirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // Always false. Changes are reported through the changeIsDirty callback that the
                // constructor hands on, not through this property.
                return false;
            }
        }

        /// <summary>
        /// Сохранить.
        /// </summary>
        /// <returns>Признак сохранения.</returns>
        public bool Save()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }

                // A new record gets its Guid here, before validation, so the duplicate query's
                // id-inequality condition excludes the record itself. Each Save on a record still
                // in the Added state assigns a fresh Guid.
                if (FireFightingFormationToPeopleType.ChangeTracker.State == ObjectState.Added)
                {
                    FireFightingFormationToPeopleType.FireFightingFormationToPeopleTypeId = Guid.NewGuid();
                }

                if (!ValidateSave(context))
                {
                    // A validation failure shows no message box; the reason is left in ErrorText
                    // for the card to display.
                    return false;
                }

                // DateModify is stamped only after validation passes, so a rejected save leaves it
                // unchanged.
                FireFightingFormationToPeopleType.DateModify = System.DateTime.Now;

                context.SaveObject(FireFightingFormationToPeopleType);

                if (updateData != null)
                {
                    // The callback receives the saved entity. The card's cancel command calls the
                    // same callback with null.
                    updateData(FireFightingFormationToPeopleType);
                }
            }
            catch (UIException ex)
            {
                // A UIException shows its own UIMessage. Any other exception shows a generic text
                // and is logged. Both paths return false.
                ModalMessageBox.MessageBox.Show(
                    ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show(
                   "Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);

                RC.Get<ILog>().Error(ex, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Отменить.
        /// </summary>
        public void Cancel()
        {
        }

        /// <summary>
        /// Обработка уведомлений.
        /// </summary>
        /// <param name="monitorEvent">Тип события изменения объекта.</param>
        /// <param name="entities">Множество объектов.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // Only the first notification is checked, and only if it carries
            // CoordinateFormatAdjustment. monitorEvent is not consulted.
            if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
            {
                // Only a record still being added follows the new system year. The entity's Year
                // is not changed here, so ValidateSave then compares the Year stamped at creation
                // with the new currentYear.
                if (FireFightingFormationToPeopleType.ChangeTracker.State == ObjectState.Added)
                {
                    currentYear = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).SystemCurrentYear;
                }
            }
        }

        /// <summary>
        /// Команда сохранения.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // The command is created on first access and reused after that.
                return saveCommand ??
                    (saveCommand = new RelayCommand(SaveExecuted));
            }
        }

        /// <summary>
        /// Получает необходимые тулзы.
        /// </summary>
        private void GetTools()
        {
            try
            {
                var coordinateAdjustment = new CoordinateFormatAdjustmentModel();
                var adjSaver = RC.GetUnsafe<IAdjustmentSaver>();
                
                adjSaver.Fill(coordinateAdjustment);
                currentYear = coordinateAdjustment.SystemCurrentYear;
                
                RC.GetUnsafe<IEntityMonitor>().Subscribe(this);
            }
            catch
            {
                // Any failure is swallowed. The message is written to the field, so no
                // PropertyChanged is raised. If the failure happened before the year was read,
                // currentYear stays 0, and LoadData then filters by 0 and stamps 0 on a new
                // record.
                errorText = "Ошибка получения настроек.";
            }
        }

        /// <summary>
        /// Заполнить данные.
        /// </summary>
        /// <param name="editingItem">Редактируемый объект.</param>
        /// <param name="mode">Режим открытия карточки.</param>
        private void LoadData(FireFightingFormationToPeopleType editingItem, CardEditMode mode)
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Ошибка получения объекта");
                }

                var priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();

                // Only the center or an Enterprise branch gets IsEdited = true; every other branch
                // gets the view-only title.
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Enterprise)
                {
                    IsEdited = true;
                    Title = "Редактирование записи";
                }
                else
                {
                    Title = "Просмотр записи";
                    IsEdited = false;
                }

                // Every mode other than Update is handled as adding a record.
                if (mode == CardEditMode.Update)
                {
                    if (editingItem == null)
                    {
                        throw new UIException("Передан нулевой объект");
                    }

                    // The passed item supplies only its id. The record is reloaded from the
                    // context together with its PeopleType and FireFightingFormation navigation
                    // properties.
                    FireFightingFormationToPeopleType = context.GetList<FireFightingFormationToPeopleType>(
                        q => q.Include("PeopleType").Include("FireFightingFormation").Where(x => x.FireFightingFormationToPeopleTypeId == editingItem.FireFightingFormationToPeopleTypeId)).FirstOrDefault();

                    if (FireFightingFormationToPeopleType == null)
                    {
                        throw new UIException("Редактируемый объект не найден");
                    }

                    // Marking it modified keeps Save from assigning a new id to an existing
                    // record.
                    FireFightingFormationToPeopleType.MarkAsModified();
                }
                else
                {
                    // This replaces the branch-based title, while IsEdited keeps the value the
                    // branch check gave it.
                    Title = "Добавление записи";
                    FireFightingFormationToPeopleType = context.New<FireFightingFormationToPeopleType>();
                    FireFightingFormationToPeopleType.Year = (short)currentYear; 

                    FireFightingFormationToPeopleType.MarkAsAdded();
                }

                // People types are limited to the current year and to the association's
                // SubjectCode through Ter.ter1; formations are limited only by year.
                PeopleTypes = context.GetList<PeopleType>(q => q.Include("Ter").Where(x => x.Year == currentYear && x.Ter.ter1 == priravoAssoc.SubjectCode)).ToList();
                FireFightingFormations = context.GetList<FireFightingFormation>(q => q.Where(x => x.Year == currentYear)).ToList();
            }
            catch (UIException ex)
            {
                // Errors are shown but not rethrown, so the constructor carries on and whatever
                // was not assigned stays null.
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Проверить данные перед сохранением.
        /// </summary>
        /// <param name="context">Контекст.</param>
        /// <returns>Признак успешности проверки.</returns>
        private bool ValidateSave(Torsalin.Common.Querying.IClientContext context)
        {
            // The earlier message is cleared first. The checks then run in order, and the first
            // one that fails sets ErrorText and returns false.
            ErrorText = "";

            if (FireFightingFormationToPeopleType.PeopleTypeId == Guid.Empty)
            {
                ErrorText = "Поле \"Типы команд\" не может быть пустым.";
                return false;
            }

            if (FireFightingFormationToPeopleType.FireFightingFormationId == Guid.Empty)
            {
                ErrorText = "Поле \"ЛПФ\" не может быть пустым.";
                return false;
            }

            // Example: with currentYear 2024, a record whose Year is 2023 is rejected, even in
            // Update mode.
            if (FireFightingFormationToPeopleType.Year != currentYear)
            {
                ErrorText = "Поле \"Год\" не может отличаться от года системы";
                return false;
            }

            // Another record counts as a duplicate when it has the same PeopleTypeId and
            // FireFightingFormationId, whatever its Year.
            var oldEntities = context.GetList<FireFightingFormationToPeopleType>(q => q.Where(x => 
                x.FireFightingFormationToPeopleTypeId != FireFightingFormationToPeopleType.FireFightingFormationToPeopleTypeId 
                && x.PeopleTypeId == FireFightingFormationToPeopleType.PeopleTypeId 
                && x.FireFightingFormationId == FireFightingFormationToPeopleType.FireFightingFormationId));

            // A null result is treated the same as no duplicates.
            if (oldEntities != null && oldEntities.Count > 0)
            {
                ErrorText = "Запись с такими параметрами уже существует.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Выполнить команду Сохранить.
        /// </summary>
        private void SaveExecuted()
        {
            // The result is discarded; a failure shows up only through ErrorText or the message
            // box.
            Save();
        }
    }
}
