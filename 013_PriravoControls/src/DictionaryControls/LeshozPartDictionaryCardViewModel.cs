/*
 * Drives an edit card for one LeshozPart record. The constructor reads the system year from
 * settings, subscribes to setting changes, sets editability from the branch association, then
 * loads or creates the record and fills the lookups. The lookups come from a single query of
 * Leshoz rows for the okrug or territory and the record year: rows with cod_lesvo "00" form
 * LeshozList, and choosing one through LeshozId narrows LesvoList to its lesvo rows. FillLesvoList
 * depends on allLeshozList and leshozId, which FillLeshozList sets first. Save trims and validates
 * the record, persists it with a possibly adjusted lesvo row, then passes it to the caller's
 * update callback.
 */
namespace Priravo.Controls.DictionaryControls
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Priravo.Common;
    using Priravo.Common.Helpers;
    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Notification;
    using Torsalin.Common.Querying;
    using Torsalin.Exceptions;
    using Torsalin.GenUI.Enums;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.Interfaces.Environment;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.Adjustment;
    using Torsalin.UI.MVVM;
    using Torsalin.UI.WPF.ModalMessageBox;
    using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

    /// <summary>
    /// Модель представления для справочника урочищ.
    /// </summary>
    public sealed class LeshozPartDictionaryCardViewModel : ViewModelBase, IPersistable,
        IEntityMonitorSubscriber<AdjustmentNotification>
    {
        #region Закрытые поля

        /// <summary>
        /// Права только для чтения.
        /// </summary>
        private bool isReadOnly = true;
        
        /// <summary>
        /// Видимость поля "Год".
        /// </summary>
        private Visibility yearFieldVisibility = Visibility.Collapsed;
        
        /// <summary>
        /// Действие обновления данных.
        /// </summary>
        private Action<LeshozPart> updateData;

        /// <summary>
        /// Команда сохранения.
        /// </summary>
        private ICommand saveCommand;
        
        /// <summary>
        /// Надпись в случае ошибки.
        /// </summary>
        private string errorText;

        /// <summary>
        /// Было ли изменено состояние объекта.
        /// </summary>
        private bool isEdited;
        
        /// <summary>
        /// Текущий год.
        /// </summary>
        private int currentYear;

        /// <summary>
        /// Код территории.
        /// </summary>
        private string territoryCode;

        /// <summary>
        /// Код округа.
        /// </summary>
        private string okrugCode;

        /// <summary>
        /// Идентификатор лесничества.
        /// </summary>
        private Guid leshozId;

        /// <summary>
        /// Лесничество.
        /// </summary>
        private Leshoz leshoz;

        /// <summary>
        /// Полный список лесничеств и уч. лесничеств.
        /// </summary>
        private IList<Leshoz> allLeshozList;
        #endregion

        #region Свойства

        /// <summary>
        /// Данные, отображаемые в карточке.
        /// </summary>
        public LeshozPart LeshozPart { get; private set; }
        
        /// <summary>
        /// Получить заголовок окна.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Получить надпись в случае ошибки.
        /// </summary>
        public string ErrorText
        {
            get
            {
                return errorText;
            }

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
        /// Получить или задать идентификатор лесничества.
        /// </summary>
        public Guid LeshozId
        {
            get
            {
                return leshozId;
            }

            set
            {
                if (leshozId != value)
                {
                    leshozId = value;
                    RaisePropertyChanged("LeshozId");
                    // Changing the leshoz rebuilds LesvoList. It also re-points LeshozPart.LesvoId
                    // to the same-named lesvo in the new leshoz, or clears it when there is none.
                    FillLesvoList();
                }
            }
        }

        /// <summary>
        /// Получить видимость поля "Год".
        /// </summary>
        public Visibility YearFieldVisibility
        {
            get
            {
                return yearFieldVisibility;
            }

            private set
            {
                if (yearFieldVisibility != value)
                {
                    yearFieldVisibility = value;
                    RaisePropertyChanged("YearFieldVisibility");
                }
            }
        }

        /// <summary>
        /// Получить значение, разрешено ли редактирование данных.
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
        /// Получить значение, было ли изменено состояние объекта.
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
        /// Получить список лесничеств.
        /// </summary>
        public List<Leshoz> LeshozList { get; private set; }

        /// <summary>
        /// Получить список уч. лесничеств.
        /// </summary>
        public List<Leshoz> LesvoList { get; private set; }
        
        /// <summary>
        /// Получить признак, было ли вообще модифицировано состояние объекта или любого из дочерних.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // Constant false, whatever edits are made to LeshozPart.
                return false;
            }
        }

        /// <summary>
        /// Получить команду сохранения.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // Created once on first access and reused. The command discards Save's boolean
                // result, so failures show only through ErrorText or the message boxes Save
                // raises.
                if (saveCommand == null)
                {
                    saveCommand = new RelayCommand(SaveExecuted);
                }

                return saveCommand;
            }
        }
        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор модели представления.
        /// </summary>
        /// <param name="leshozPart">Данные, отображаемые в карточке.</param>
        /// <param name="updateData">Действие обновления данных.</param>
        /// <param name="mode">Режим редактирования.</param>
        /// <param name="changeIsDirty">Действие смены признака IsDirty</param>
        public LeshozPartDictionaryCardViewModel(LeshozPart leshozPart, Action<LeshozPart> updateData, 
            CardEditMode mode, Action<bool> changeIsDirty)
        {
            // In the designer nothing is loaded or subscribed, and LeshozPart stays null.
            if (IsInDesignMode)
            {
                return;
            }

            // Must run before LoadData, because a new record takes its Year from currentYear. If
            // reading settings throws, currentYear stays 0, a new record gets Year 0, and the
            // subscription is skipped.
            GetTools();
            this.updateData = updateData;
            // LoadData reports its failures by message box and does not rethrow, so construction
            // completes even when LeshozPart was not loaded.
            LoadData(leshozPart, mode);
            SignObservableChangeIsDirty(LeshozPart, changeIsDirty);
        }
        #endregion

        #region Методы

        /// <summary>
        /// Сохранить данные.
        /// </summary>
        /// <returns><c>true</c> - сохранение прошло успешно, <c>false</c> - в случае ошибки.</returns>
        public bool Save()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }
                
                // Trimming comes before validation, so a name of only spaces becomes empty and
                // fails the empty-name check. A null Name throws here and lands in the general
                // catch.
                LeshozPart.Name = LeshozPart.Name.Trim();
                // DateModify is set before validation, so it stays changed on the entity even when
                // validation fails.
                LeshozPart.DateModify = DateTime.Now;

                // Validation failures are reported only through ErrorText, with no message box.
                if (!ValidateSave(context))
                {
                    return false;
                }

                // Only new records get a derived key, built by the helper from the key the new
                // entity already holds and the record year. Existing records keep their key.
                if (LeshozPart.ChangeTracker.State == ObjectState.Added)
                {
                    LeshozPart.LeshozPartId = PriravoDictionaryHelper.GetGuidForYearAndTer(
                        LeshozPart.LeshozPartId, LeshozPart.Year);
                }

                var objectList = new List<object> { LeshozPart };
                // Reloads the selected lesvo row from the database. If its ParentPrinad differs
                // from the chosen leshoz's Prinad, it is updated and saved in the same SaveObject
                // call. Example: ParentPrinad 1 with leshoz Prinad 2 becomes 2, and objectList
                // holds two objects.
                var hTable = context.GetList<Leshoz>(a => a.Where(b => b.LeshozId == LeshozPart.LesvoId)).FirstOrDefault();
                if (hTable != null && hTable.ParentPrinad != leshoz.Prinad)
                {
                    hTable.ParentPrinad = leshoz.Prinad;
                    objectList.Add(hTable);
                }

                context.SaveObject(objectList);

                // After saving, a record without a loaded Leshoz navigation gets the selected
                // lesvo row from LesvoList, so the callback receives it populated.
                if (LeshozPart.Leshoz == null)
                {
                    LeshozPart.Leshoz = LesvoList.FirstOrDefault(x => x.LeshozId == LeshozPart.LesvoId);
                }

                // The callback runs only after SaveObject has returned without throwing.
                if (updateData != null)
                {
                    updateData(LeshozPart);
                }
            }
            catch (UIException ex)
            {
                // UIException messages are meant for the user and shown as they are. Any other
                // exception gets a generic message and is logged.
                MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Метод отмены сохранения.
        /// </summary>
        public void Cancel()
        {
        }

        /// <summary>
        /// Срабатывает при оповещении.
        /// </summary>
        /// <param name="monitorEvent">Событие, которое следует обработать.</param>
        /// <param name="entities">Дополнительные данные, необходимые для обработки.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // Если есть сообщение и в нем есть необходимый словарь
            if (entities != null && entities.Count > 0
                && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment")
                && LeshozPart.ChangeTracker.State == ObjectState.Added)
            {
                // Обновляем список лесничеств
                currentYear =
                    (entities.First().Adjustments["CoordinateFormatAdjustment"] as
                    CoordinateFormatAdjustmentModel).SystemCurrentYear;
                // Reached only for a record not yet saved, and only when the first notification
                // carries CoordinateFormatAdjustment. FillLeshozList fetches its own context here,
                // and since leshoz is usually already set, it re-resolves leshozId by name in the
                // new list.
                FillLeshozList();
                // LeshozList is replaced, so the binding is notified explicitly. LesvoList is not
                // rebuilt by this path.
                RaisePropertyChanged("LeshozList");
            }
        }

        /// <summary>
        /// Получить настройки и подписаться на оповещения об их изменении.
        /// </summary>
        private void GetTools()
        {
            try
            {
                var coordinateFormatModel = new CoordinateFormatAdjustmentModel();
                // Fill populates the model from stored settings, and SystemCurrentYear becomes the
                // default Year for new records.
                RC.GetUnsafe<IAdjustmentSaver>().Fill(coordinateFormatModel);
                currentYear = coordinateFormatModel.SystemCurrentYear;
                // Registers Notify for setting changes. It is skipped when an earlier step throws.
                RC.GetUnsafe<IEntityMonitor>().Subscribe(this);
            }
            catch
            {
                // Sets the field without change notification. This runs during construction,
                // before any binding reads ErrorText.
                errorText = "Ошибка получения настроек.";
            }
        }

        /// <summary>
        /// Загрузка данных.
        /// </summary>
        /// <param name="leshozPart">Данные, отображаемые в карточке.</param>
        /// <param name="mode">Режим редактирования карточки.</param>
        private void LoadData(LeshozPart leshozPart, CardEditMode mode)
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения объекта");
                }

                var association = RC.GetUnsafe<IPriravoAssociation>();
                // Center or Adm branches get an editable card. Fields are written directly because
                // no binding exists yet. Other branches keep the default read-only state with
                // isEdited false.
                if (association.IsCenter || association.BranchType == PriravoBranchType.Adm)
                {
                    isReadOnly = false;
                    isEdited = true;
                    Title = "Редактирование записи";
                }
                else
                {
                    Title = "Просмотр записи";
                }

                // These codes choose the Leshoz query in FillLeshozList, where a non-empty okrug
                // code takes precedence over the territory.
                territoryCode = association.SubjectCode;
                okrugCode = association.OkrugCode;

                if (mode == CardEditMode.Update)
                {
                    if (leshozPart == null)
                    {
                        throw new UIException("Передан нулевой объект");
                    }

                    // Update mode reloads the record from the context by key instead of using the
                    // passed instance. If no row matches, LeshozPart becomes null.
                    LeshozPart = context.GetList<LeshozPart>(x => x.Where(q => q.LeshozPartId == leshozPart.LeshozPartId)).
                        FirstOrDefault();
                }
                else
                {
                    Title = "Добавление записи";
                    // Add mode creates the entity through the context, defaults Year from
                    // settings, and is the only case that shows the year field.
                    LeshozPart = context.New<LeshozPart>();
                    LeshozPart.Year = (short)currentYear;
                    yearFieldVisibility = Visibility.Visible;
                }

                // Passes the context already obtained so FillLeshozList does not fetch another.
                FillLeshozList(context);
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Заполнить список лесничеств.
        /// </summary>
        /// <param name="context">Контекст работы с БД.</param>
        private void FillLeshozList(IClientContext context = null)
        {
            try
            {
                // Получаем список всех уч. лесничеств и лесничеств
                if (context == null)
                {
                    context = RC.GetContext<YasenOldEntities>();
                }

                if (context == null)
                {
                    throw new UIException("Ошибка получения IClientContext");
                }

                IAsyncResult resultHandler;

                // Если задан код округа, получаем только те лесничества, 
                // которые принадлежат этому округу
                if (!string.IsNullOrEmpty(okrugCode))
                {
                    // Both queries also restrict rows to LeshozPart.Year, so the lookups never mix
                    // years.
                    resultHandler = context.GetListBegin<Leshoz>(
                      q => q.Include("Ter.Okrug").
                      Where(x => x.Ter.Okrug.cod == okrugCode && x.Year == LeshozPart.Year));
                }

                // Иначе только те, которые принадлежат территории
                else
                {
                    resultHandler = context.GetListBegin<Leshoz>(
                      q => q.Include("Ter").
                      Where(x => x.Ter.ter1 == territoryCode && x.Year == LeshozPart.Year));
                }

                // Blocks the caller until the asynchronous query completes, so the lists are
                // filled when the method returns. When leshoz is already set, leshozId is matched
                // by name and year through First, which throws if the new list lacks that name.
                // That branch writes the field directly and does not rebuild LesvoList.
                resultHandler.AsyncWaitHandle.WaitOne();

                // Сохраняем полный список
                allLeshozList = context.GetListEnd<Leshoz>(resultHandler);

                // Оставляем только лесничества
                LeshozList = allLeshozList.
                    Where(x => x.cod_lesvo == "00").
                    OrderBy(x => x.name_lesh).
                    ToList();

                // Если лесничество уже определено
                if (leshoz != null)
                {
                    // Определяем его по имени
                    leshozId = LeshozList.First(x => x.name_lesh == leshoz.name_lesh &&
                x.Year == LeshozPart.Year).LeshozId;
                }

                // Иначе пытаемся определить по записи объекта
                else if (LeshozPart.LesvoId != Guid.Empty)
                {
                    // If the record's lesvo is not among the fetched rows, LeshozList stays filled
                    // but nothing is selected.
                    var lesvo = allLeshozList.FirstOrDefault(x => x.LeshozId == LeshozPart.LesvoId);

                    if (lesvo == null)
                    {
                        return;
                    }

                    // The parent leshoz shares the lesvo's cod_leshoz. When the lesvo has
                    // ParentPrinad, Prinad must match too, which separates leshoz rows sharing a
                    // code. Example: a lesvo with cod_leshoz "12" and ParentPrinad 2 picks the
                    // "12" row with Prinad 2, not the one with Prinad 1.
                    leshoz = LeshozList.FirstOrDefault(x => x.cod_leshoz == lesvo.cod_leshoz
                    && (!lesvo.ParentPrinad.HasValue || x.Prinad == lesvo.ParentPrinad.Value));

                    if (leshoz == null)
                    {
                        return;
                    }

                    // Sets the field rather than the property, so no notification is raised.
                    // FillLesvoList is called directly to build LesvoList and confirm LesvoId.
                    leshozId = leshoz.LeshozId;
                    FillLesvoList();
                }
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения лесничества.", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка получения лесничества. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Заполнить список уч. лесничеств.
        /// </summary>
        private void FillLesvoList()
        {
            try
            {
                // An empty id means no leshoz is chosen, and LesvoList is left as it was.
                if (leshozId == Guid.Empty)
                {
                    return;
                }

                // Also stores the chosen leshoz for Save's Prinad check and for later refills.
                leshoz = allLeshozList.FirstOrDefault(x => x.LeshozId == leshozId);
                if (leshoz == null)
                {
                    return;
                }

                Leshoz lesvo = null;
                if (allLeshozList != null && LeshozPart != null)
                {
                    // Remembers the current lesvo before the list is replaced, so the selection
                    // can be carried over by name.
                    lesvo = allLeshozList.FirstOrDefault(x => x.LeshozId == LeshozPart.LesvoId);
                }

                // Оставляем только уч. лесничества из выбраного лесничества
                LesvoList = allLeshozList.
                            Where(x => x.cod_leshoz == leshoz.cod_leshoz
                            && x.cod_lesvo != "00" && (!x.ParentPrinad.HasValue || x.ParentPrinad == leshoz.Prinad)).
                            OrderBy(x => x.name_lesh).
                            ToList();
                // LesvoList holds rows with the leshoz code, a cod_lesvo other than "00", and
                // ParentPrinad either unset or equal to the leshoz Prinad.
                RaisePropertyChanged("LesvoList");

                if (lesvo != null)
                {
                    // Example: switching to another leshoz that has a lesvo with the same name
                    // sets LesvoId to that row's key. With no such lesvo, LesvoId becomes empty,
                    // which ValidateSave rejects. With no prior lesvo, LesvoId is untouched.
                    lesvo = LesvoList.FirstOrDefault(x => x.name_lesh == lesvo.name_lesh &&
                        x.Year == LeshozPart.Year);
                if (lesvo == null)
                {
                    LeshozPart.LesvoId = Guid.Empty;
                }
                else
                {
                    LeshozPart.LesvoId = lesvo.LeshozId;
                }
            }
        }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения уч. лесничества.", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка получения уч. лесничества. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Валидировать данные перед сохранением.
        /// </summary>
        /// <param name="context">Контекст работы с БД.</param>
        /// <returns><c>true</c> - если все прошло без ошибок, <c>false</c> - в противном случае.</returns>
        private bool ValidateSave(IClientContext context)
        {
            // Checks run in order and stop at the first failure, leaving that one message in
            // ErrorText.
            if (string.IsNullOrEmpty(LeshozPart.Name))
            {
                ErrorText = "Поле \"Наименование\" не может быть пустым.";
                return false;
            }

            // Checks the card's leshoz selection, not a field stored on the record.
            if (LeshozId == Guid.Empty)
            {
                ErrorText = "Поле \"Лесничество\" не может быть пустым.";
                return false;
            }

            // An empty LesvoId can come from FillLesvoList clearing it after a leshoz change.
            if (LeshozPart.LesvoId == Guid.Empty)
            {
                ErrorText = "Поле \"Уч. лесничество\" не может быть пустым.";
                return false;
            }

            // Не должно быть записей с тем же именем и привязкой к тому же уч. лесничеству.
            var exp = context.GetList<LeshozPart>(q => q.Where(x => x.Name == LeshozPart.Name &&
                                                       x.LesvoId == LeshozPart.LesvoId)).FirstOrDefault();
            // Only the first database row with the same name and LesvoId is compared. If that row
            // has the record's own key, it is the record being re-saved and passes.
            if (exp != null && exp.LeshozPartId != LeshozPart.LeshozPartId)
            {
                ErrorText = "Урочище с такими данными уже существует.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Команда сохранения выполняется.
        /// </summary>
        private void SaveExecuted()
        {
            // Save's result is ignored here.
            Save();
        }

        #endregion
    }
}
