using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Data.Galretia.Model.Old;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// ViewModel для карточки объекта типа "Тип команды"
    /// </summary>
    public class PeopleTypeDictionaryCardViewModel : ViewModelBase, IPersistable, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        #region Fields

        /// <summary>
        /// Метод, обновляющий объект, переданный из справочника
        /// </summary>
        private readonly Action<PeopleType> updateData;
        /// <summary>
        /// Команда для сохранения
        /// </summary>
        private ICommand saveCommand;
        /// <summary>
        /// Видимость поля "Субъект РФ"
        /// </summary>
        private Visibility subjectFieldVisibility = Visibility.Collapsed;
        /// <summary>
        /// Признак того, что карточку нельзя редактировать
        /// </summary>
        private bool isReadOnly = true;
        /// <summary>
        /// Видимость поля "Год"
        /// </summary>
        private Visibility yearFieldVisibility = Visibility.Collapsed;
        /// <summary>
        /// Текст ошибки
        /// </summary>
        private string errorText;
        /// <summary>
        /// Признак того, что запись можно редактировать
        /// </summary>
        private bool isEdited;
        /// <summary>
        /// Выбранный год приложения
        /// </summary>
        private int currentYear;
        /// <summary>
        /// Код территории, выбранный в компоненте
        /// </summary>
        private string territoryCode;
        /// <summary>
        /// Код округа, выбранного в компоненте
        /// </summary>
        private string okrugCode;

        #endregion

        
        #region Properties        

        /// <summary>
        /// Была ли модель изменена после последнего сохранения
        /// </summary>
        public bool IsDirty
        {
            get
            {
                //CollectionViewSource директора перегружает текущий объект каждый раз при переходе на другой
                //при этом старый объект сериализуется, производится десериализация, но выставляется IsModified = true
                //Поэтому для этой карточки была разработана доп. защита
                return false;
            }
        }

        /// <summary>
        /// Сохраняет карточку
        /// </summary>
        public bool Save()
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }
                //обрезаем  пробелы
                PeopleType.Name = PeopleType.Name != null ? PeopleType.Name.Trim() : null;
                PeopleType.ShortName = PeopleType.ShortName != null ? PeopleType.ShortName.Trim() : null;
                // Trimming runs before ValidateSave, so the required-field checks and the
                // duplicate search both see the trimmed Name and ShortName. A name of only spaces
                // becomes empty and is rejected.
                if (PeopleType.ChangeTracker.State == ObjectState.Added)
                {
                    // For a new record the identifier is rebuilt from its current value and the
                    // year, with no territory passed, before validation runs. Changing the year
                    // after this point would leave the identifier tied to the old year.
                    PeopleType.PeopleTypeId = Priravo.Common.Helpers.PriravoDictionaryHelper.GetGuidForYearAndTer(PeopleType.PeopleTypeId, PeopleType.Year, null);
                }

                if (!ValidateSave(context))
                {
                    return false;
                }

                // The modification time is stamped only after validation passes, so a rejected
                // save leaves it unchanged.
                PeopleType.DateModify = DateTime.Now;
                context.SaveObject(PeopleType);

                //для обновления связанных источников данных
                if(PeopleType.Tip == null)
                {
                    // The Tip navigation is filled in after saving only when it is still empty.
                    // This lets the dictionary list that receives the record through updateData
                    // display the type without another query. If the code is not in TipList, it
                    // stays null.
                    PeopleType.Tip = TipList.FirstOrDefault(x => x.tip_kod == PeopleType.TipCode);
                }
                if (updateData != null)
                {
                    updateData(PeopleType);
                }
            }
            catch (UIException uiEx)
            {
                // Errors are shown to the user and reported as a false result instead of being
                // thrown to the caller of Save.
                ModalMessageBox.Show(uiEx.UIMessage,
                    "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при сохранении. Подробности в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                // Unexpected exceptions are written to the log, while the user sees only a general
                // message.
                RC.Get<ILog>().Error(ex, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Отменяет сохранение карточки
        /// </summary>
        public void Cancel()
        {
            //нечего отменять
        }

        /// <summary>
        /// Обрабатывает сообщение о любом изменении в базе данных или адьюстменте
        /// </summary>
        /// <param name="monitorEvent">Тип события</param>
        /// <param name="entities">Список сообщений</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // Only a new record reacts to a change in the year setting, and only the first
            // notification in the batch is read. An edited record keeps the year it was loaded
            // with.
            if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment") && PeopleType.ChangeTracker.State == ObjectState.Added)
            {
                // If the adjustment is not a CoordinateFormatAdjustmentModel, the "as" cast yields
                // null and reading SystemCurrentYear throws.
                currentYear = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).SystemCurrentYear;
                //для добавления нового объекта обновляем список доступных субъектов
                FillSubjects();
                // SubjectList is replaced with a new list instance rather than changed in place,
                // so the binding must be told to read it again.
                RaisePropertyChanged("SubjectList");
            }
        }

        /// <summary>
        /// Объект Тип команды
        /// </summary>
        public PeopleType PeopleType { get; private set; }

        /// <summary>
        /// Заголовок окна
        /// </summary>
        public string Title { get; private set;}

        /// <summary>
        /// Видимость поля "Субъект РФ"
        /// </summary>
        public Visibility SubjectFieldVisibility
        {
            get { return subjectFieldVisibility; }
            private set
            {
                if(subjectFieldVisibility != value)
                {
                    subjectFieldVisibility = value;
                    RaisePropertyChanged("SubjectFieldVisibility");
                }
            }
        }

        /// <summary>
        /// Видимость полей "Код" и "Год"
        /// </summary>
        public Visibility YearFieldVisibility
        {
            get { return yearFieldVisibility; }
            private set
            {
                if(yearFieldVisibility != value)
                {
                    yearFieldVisibility = value;
                    RaisePropertyChanged("YearFieldVisibility");
                }
            }
        }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            private set
            {
                if(errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        /// <summary>
        /// Признак того, что карточку нельзя редактировать
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            private set
            {
                if(isReadOnly != value)
                {
                    isReadOnly = value;
                    RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Признак того, что запись можно редактировать
        /// </summary>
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

        /// <summary>
        /// Список субъектов для элемента управления
        /// </summary>
        public List<Ter> SubjectList { get; private set; }

        /// <summary>
        /// Список типов команды
        /// </summary>
        public List<Tip> TipList { get; private set; }

        /// <summary>
        /// Gets the command to save current data to database
        /// </summary>
        public ICommand SaveCommand
        {
            // The command is created on first use and reused afterwards.
            get { return saveCommand ?? (saveCommand = new RelayCommand(SaveExecuted)); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="peopleType">Объект Тип команды</param>
        /// <param name="updateData">Метод, обновляющий объект, переданный из справочника</param>
        /// <param name="mode">Режим открытия карточки</param>
        /// <param name="changeIsDirty">Действие при изменении модели</param>
        public PeopleTypeDictionaryCardViewModel(PeopleType peopleType, Action<PeopleType> updateData, CardEditMode mode, Action<bool> changeIsDirty)
        {
            // In the designer no services are available, so the constructor leaves every list and
            // the record unset.
            if (IsInDesignMode)
            {
                return;
            }

            // The year must be read before LoadData, because a new record and its subject lookup
            // both use currentYear.
            GetTools();
            this.updateData = updateData;
            LoadData(peopleType, mode);
            // Change tracking is attached after LoadData, so it watches the record that was
            // actually loaded or created. If loading failed, PeopleType may be null at this point.
            SignObservableChangeIsDirty(PeopleType, changeIsDirty);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Получает актуальную информацию об инструментах, необходимых для работы карточки
        /// </summary>
        private void GetTools()
        {
            //получаем настройки
            try
            {
                //получаем год из настроек адьюстмента
                CoordinateFormatAdjustmentModel adjustmentModel = new CoordinateFormatAdjustmentModel();
                RC.GetUnsafe<IAdjustmentSaver>().Fill(adjustmentModel);
                currentYear = adjustmentModel.SystemCurrentYear;
                //подписываемся на сообщения об изменении адьюстмента
                RC.GetUnsafe<IEntityMonitor>().Subscribe(this);
            }
            catch
            {
                // The backing field is written without a change notification. The message is
                // therefore only seen if the binding reads ErrorText after construction.
                errorText = "Ошибка получения настроек.";
            }
        }

        /// <summary>
        /// Загружает данные объекта для отображения
        /// </summary>
        /// <param name="peopleType">Объект Тип команды</param>
        /// <param name="mode">Режим открытия карточки</param>
        private void LoadData(PeopleType peopleType, CardEditMode mode)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения объекта");
                }
                IPriravoAssociation priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();

                // Only the center and okrug branches may edit. Every other branch opens the card
                // read-only. The backing fields are set directly because this runs from the
                // constructor, before any binding reads them.
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Okrug)
                {
                    isReadOnly = false;
                    isEdited = true;
                    Title = "Редактирование записи";
                }
                else
                {
                    Title = "Просмотр записи";
                }

                territoryCode = priravoAssoc.SubjectCode;
                okrugCode = priravoAssoc.OkrugCode;
              
                if (mode == CardEditMode.Update)
                {
                    if (peopleType == null)
                    {
                        // Edit mode requires a record to reload. Its identifier is used to fetch a
                        // fresh copy together with its Ter.
                        throw new UIException("Передан нулевой объект");
                    }                    
                    //загружаем объект связанный с переданным объектом
                    PeopleType = context.GetList<PeopleType>(x => x.Include("Ter").Where(q => q.PeopleTypeId == peopleType.PeopleTypeId)).FirstOrDefault();
                    // The loaded record is marked as modified so that its state is Modified, not
                    // Added. ValidateSave depends on that state to exclude the record itself from
                    // the duplicate check.
                    PeopleType.MarkAsModified();
                }
                else
                {
                    //загружаем объект связанный с переданным объектом
                    Ter subject = context.GetList<Ter>(x => x.Where(q => q.ter1 == priravoAssoc.SubjectCode && currentYear == q.Year)).FirstOrDefault();
                
                    Title = "Добавление записи";
                    PeopleType = context.New<PeopleType>();
                    PeopleType.IsActive = true;
                    // The year setting is an int, while the record stores a short.
                    PeopleType.Year = (short)currentYear;
                    PeopleType.MarkAsAdded();
                    yearFieldVisibility = Visibility.Visible;
                    PeopleType.Ter = subject;
                }
                FillSubjects(context);
                FillTip(context);
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, 
                    "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Заполняет список всех типов команды для отображения
        /// </summary>
        private void FillTip(IClientContext context)
        {
            try
            {
                // Only types with act equal to 1 are offered, sorted by their short name.
                TipList = context.GetList<Tip>(q => q.Where(t => t.act == 1)).OrderBy(x=>x.tip_sokr).ToList();
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage,
                    "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Заполняет список всех субъектов для отображения
        /// </summary>
        /// <param name="context">Клиентский контекст</param>
        private void FillSubjects(IClientContext context = null)
        {
            try
            {
                // When called from a notification, no context is passed, so one is obtained here.
                if(context == null)
                {
                    context = RC.GetContext<YasenOldEntities>();
                }

                if (context == null)
                {
                    throw new UIException("Ошибка получения IClientContext");
                }

                if (!string.IsNullOrEmpty(okrugCode))
                {
                    //заполняем список субъектов
                    Ter subject = null;
                    // The subject chosen so far is looked up in the old list by TerGuid before the
                    // list is reloaded. Subjects are separate rows per year, so the old identifier
                    // cannot be reused directly.
                    if(SubjectList != null && PeopleType.TerGuid.HasValue)
                    {
                        subject = SubjectList.FirstOrDefault(x => x.TerId == PeopleType.TerGuid);
                    }

                    // Okrug users get every subject of their okrug for the record's year, and the
                    // field is shown so they can choose one. Subject-level users fall through to
                    // the next branch, where the record is bound to their own subject and the
                    // field stays hidden.
                    SubjectList = context.GetList<Ter>(q => q.Include("Okrug").Where(x => x.Okrug.cod == okrugCode && x.Year == PeopleType.Year)).ToList();
                    subjectFieldVisibility = Visibility.Visible;
                    //если выбрали субъект, то устанавливаем его в списке
                    if(subject != null)
                    {
                        // The previous choice is matched again by its ter1 code within the new
                        // year. For example, a subject picked for one year maps to the row with
                        // the same code for the new year. If no row matches, the selection is
                        // cleared so a subject from another year is not saved.
                        subject = SubjectList.FirstOrDefault(x => x.ter1 == subject.ter1 && x.Year == PeopleType.Year);
                        if(subject == null)
                        {
                            PeopleType.TerGuid = null;
                        }
                        else
                        {
                            PeopleType.TerGuid = subject.TerId;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(territoryCode))
                {
                    //заполняем список субъектов
                    Ter subject = context.GetList<Ter>(q => q.Where(x => x.ter1 == territoryCode && x.Year == PeopleType.Year)).FirstOrDefault();
                    if (subject != null)
                    {
                        PeopleType.TerGuid = subject.TerId;
                    }
                }
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage,
                    "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }


        /// <summary>
        /// Производит валидацию данных перед сохранением
        /// </summary>
        /// <param name="context">Клиентский контекст</param>
        /// <returns></returns>
        private bool ValidateSave(IClientContext context)
        {
            // The previous error is cleared first, so only the first failing check is shown.
            ErrorText = "";
            if (string.IsNullOrEmpty(PeopleType.Name) || string.IsNullOrEmpty(PeopleType.Name.Trim()))
            {
                ErrorText = "Поле \"Наименование\" не может быть пустым.";
                return false;
            }
            if (string.IsNullOrEmpty(PeopleType.ShortName) || string.IsNullOrEmpty(PeopleType.ShortName.Trim()))
            {
                ErrorText = "Поле \"Сокр. наименование\" не может быть пустым.";
                return false;
            }
            // A TipCode of zero means no type was chosen from the list.
            if(PeopleType.TipCode == 0)
            {
                ErrorText = "В поле \"Тип\" необходимо выбрать значение из списка.";
                return false;
            }
            // Both subject branches in FillSubjects set TerGuid. If neither branch found a
            // subject, saving is refused here.
            if (!PeopleType.TerGuid.HasValue)
            {
                ErrorText = "Поле \"Субъект РФ\" не может быть пустым.";
                return false;
            }
            
            //проверяем уникальность
            var existingRecord = context.GetList<PeopleType>(q => q
                .Where(x => x.Name == PeopleType.Name && x.ShortName == PeopleType.ShortName && x.TipCode == PeopleType.TipCode && x.TerGuid == PeopleType.TerGuid && x.Year == PeopleType.Year)).FirstOrDefault();

            // A match blocks a new record outright. An edited record is blocked only when the
            // match has a different identifier, so saving an unchanged existing record does not
            // flag itself as a duplicate.
            if (existingRecord != null &&
                (
                PeopleType.ChangeTracker.State == ObjectState.Added
                || (PeopleType.ChangeTracker.State == ObjectState.Modified && PeopleType.PeopleTypeId != existingRecord.PeopleTypeId)
                ))
            {
                ErrorText = "Такой тип команды уже существует.";
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Сохраняет объект
        /// </summary>
        private void SaveExecuted()
        {
            Save();
        }
        #endregion

    }
}
