/*
 * Backs an edit card for one row of technical firefighting equipment that belongs to an
 * availability-resources record. The card is opened from a parent part view model, which owns the
 * row list and the card container's visibility. The constructor either wraps a fresh entity (add)
 * or takes an existing model (edit), snapshots its editable fields, and loads the equipment-type
 * and formation choice lists for that record's territory and year. Save checks for duplicates in
 * the parent's loaded list, then in the database, then checks required fields, and on success
 * reports the entity to the entity monitor as Added or Updated. Cancel writes the snapshot back
 * into the entity when the parent list still holds it, then hides the card.
 */
using Priravo.Client.ViewModel;
using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using System;
using System.Linq;
using System.Windows;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Card
{
    public class AvailabilityTechnicCardViewModel : CardViewModelBase
    {
        #region Переменные

        /// <summary>
        /// Статус карточки
        /// </summary>
        private EntityMonitorEvent cardState;

        #region Модели

        /// <summary>
        /// Модель записи о наличии технических средств
        /// </summary>
        private AvailabilityTechnicModel availabilityTechnicModel;

        #endregion

        /// <summary>
        /// Родительская модель
        /// </summary>
        private AvailabilityTechnicPartViewModel availabilityTechnicPartViewModel;

        /// <summary>
        /// Наличие технических средств
        /// </summary>
        private AvailabilityTechnic availabilityTechnic;

        /// <summary>
        /// Индикатор для отслеживания изменений
        /// </summary>
        public bool isEdited;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор карточки наличия технических средств
        /// </summary>
        public AvailabilityTechnicCardViewModel(AvailabilityTechnicModel availabilityTechnic, AvailabilityTechnicPartViewModel availabilityTechnicPart)
        {
            // The parent is stored first because the add branch reads its AvailabilityResourcesId
            // to attach the new row to the same record.
            availabilityTechnicPartViewModel = availabilityTechnicPart;
            IsEdited = true;
            if (availabilityTechnic == null)
            {
                cardState = EntityMonitorEvent.Added;
                InfoText = "(добавление записи)";
                // A new row gets a freshly generated id at once, so the duplicate checks in Save
                // can exclude the row itself by id even before it is stored.
                availabilityTechnicModel = new AvailabilityTechnicModel(new AvailabilityTechnic { AvailabilityTechnicId = Guid.NewGuid(), AvailabilityResourcesId = availabilityTechnicPart.AvailabilityResourcesId });
            }
            else
            {
                cardState = EntityMonitorEvent.Updated;
                InfoText = "(редактирование)";
                // The passed model is used as is, so AvailabilityTechnic below is the same entity
                // object the caller holds, and bindings change it in place. This is why Cancel has
                // to copy the old values back.
                availabilityTechnicModel = availabilityTechnic;
            }

            AvailabilityTechnic = availabilityTechnicModel.AvailabilityTechnic;
            // The snapshot is a separate object holding the id, availability record, type,
            // formation and count as they were when the card opened. Cancel reads from it, so it must be taken
            // before any binding can edit AvailabilityTechnic.
            FirstStateAvailabilityTechnic = new AvailabilityTechnic();
            FirstStateAvailabilityTechnic.AvailabilityTechnicId = AvailabilityTechnic.AvailabilityTechnicId;
            FirstStateAvailabilityTechnic.AvailabilityResourcesId = AvailabilityTechnic.AvailabilityResourcesId;
            FirstStateAvailabilityTechnic.TechnicTypeId = AvailabilityTechnic.TechnicTypeId;
            FirstStateAvailabilityTechnic.Count = AvailabilityTechnic.Count;
            FirstStateAvailabilityTechnic.FireFightingFormationId = AvailabilityTechnic.FireFightingFormationId;
            // Both lists are filtered by data of the availability-resources record the row points
            // to, so they can only be filled after the model and its AvailabilityResourcesId are
            // set.
            FillTechnicTypeList();
            FillFireFightingFormationList();
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Индикатор для отслеживания изменений
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return isEdited;
            }
            set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                }
                // The notification is raised even when the value is unchanged, so bound views
                // refresh on every assignment.
                RaisePropertyChanged("IsEdited");
            }
        }

        /// <summary>
        /// Наличие технических средств
        /// </summary>
        public AvailabilityTechnic AvailabilityTechnic
        {
            get
            {
                return availabilityTechnic;
            }
            set
            {
                if (availabilityTechnic != value)
                {
                    availabilityTechnic = value;

                }
                // Raised on every set as well, including when the same object is assigned again.
                RaisePropertyChanged("AvailabilityTechnic");
            }
        }

        /// <summary>
        /// Состояние до изменений
        /// </summary>
        private AvailabilityTechnic FirstStateAvailabilityTechnic
        {
            get; set;
        }

        /// <summary>
        /// Информационный текст на карточке
        /// </summary>
        public string InfoText
        {
            get; private set;
        }

        /// <summary>
        /// Список типов технических средств
        /// </summary>
        public System.Collections.Generic.List<TechnicType> TechnicTypeList
        {
            get;
            private set;
        }

        /// <summary>
        /// Список типов ЛПФ
        /// </summary>
        public System.Collections.Generic.List<FireFightingFormation> FireFightingFormationList
        {
            get;
            private set;
        }

        #endregion

        #region Функции


        /// <summary>
        /// Отмена
        /// </summary>
        protected override void CancelInternal()
        {
            // The rollback below runs only when a row with this id is in the parent list. For a
            // new row that was never added there, such as after opening Add and pressing Cancel,
            // nothing is restored and the card is just hidden.
            IsEdited = false;
            // Проверяем, есть ли в списке данная запись и если есть, то откатываем изменения
            if (availabilityTechnicPartViewModel.AvailabilityTechnicList.FirstOrDefault(n => n.AvailabilityTechnic.AvailabilityTechnicId == availabilityTechnicModel.AvailabilityTechnic.AvailabilityTechnicId) != null)
            {
                // Values are copied from the snapshot into the same entity object rather than
                // replacing it, so the parent's list item shows the old values again.
                availabilityTechnicModel.AvailabilityTechnic.AvailabilityTechnicId = FirstStateAvailabilityTechnic.AvailabilityTechnicId;
                availabilityTechnicModel.AvailabilityTechnic.TechnicTypeId = FirstStateAvailabilityTechnic.TechnicTypeId;
                availabilityTechnicModel.AvailabilityTechnic.Count = FirstStateAvailabilityTechnic.Count;
                availabilityTechnicModel.AvailabilityTechnic.FireFightingFormationId = FirstStateAvailabilityTechnic.FireFightingFormationId;

            }
            if (availabilityTechnicPartViewModel != null)
            {
                availabilityTechnicPartViewModel.CardContainerVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Сохранение
        /// </summary>
        protected override void SaveInternal()
        {
            try
            {
                // The card is hidden before validating, and each failed check below makes it
                // visible again before returning, so the user stays on the card and sees the error
                // text.
                SetCardContainerVisible(Visibility.Collapsed);
                // This check uses the parent's loaded rows: a row with the same type, formation
                // and availability-resources record but a different id counts as a duplicate.
                // Example: the list holds row X (type T, formation F, record R) and the user adds
                // a row with T, F and R. Its new id differs from X's, so the save is refused. The
                // row's own entry is skipped by the id test, so saving an edit with unchanged
                // values passes.
                if (availabilityTechnicPartViewModel.AvailabilityTechnicList.FirstOrDefault(x => x.AvailabilityTechnic.TechnicTypeId == availabilityTechnicModel.AvailabilityTechnic.TechnicTypeId & x.AvailabilityTechnic.FireFightingFormationId == availabilityTechnicModel.AvailabilityTechnic.FireFightingFormationId & x.AvailabilityTechnic.AvailabilityResourcesId == availabilityTechnicModel.AvailabilityTechnic.AvailabilityResourcesId & x.AvailabilityTechnic.AvailabilityTechnicId != availabilityTechnicModel.AvailabilityTechnic.AvailabilityTechnicId) != null)
                {
                    SetError("Нельзя добавлять повторяющиеся записи.");
                    SetCardContainerVisible(Visibility.Visible);
                    return;
                }

                // Проверяем, нет ли такой записи
                var codeTech = RC.GetContext<YasenOldEntities>()
                    .GetList<AvailabilityTechnic>(q => q.Where(x => x.TechnicTypeId == availabilityTechnicModel.AvailabilityTechnic.TechnicTypeId &
                                                               x.AvailabilityResourcesId == availabilityTechnicModel.AvailabilityTechnic.AvailabilityResourcesId &
                                                               x.FireFightingFormationId == availabilityTechnicModel.AvailabilityTechnic.FireFightingFormationId &
                                                               x.AvailabilityTechnicId != availabilityTechnicModel.AvailabilityTechnic.AvailabilityTechnicId))
                    .ToList().FirstOrDefault();

                // codeTech is the first stored row with the same type, formation and record under
                // a different id. This catches matching rows that are in the database but not in
                // the parent's loaded list, and any match refuses the save.
                if (codeTech != null)
                {
                    SetError("Указанный тип средств пожаротушения на данную дату уже содержится в базе данных. Нельзя добавлять повторяющиеся записи.");
                    SetCardContainerVisible(Visibility.Visible);
                    return;
                }

                // Required-field checks run only after both duplicate checks. An empty Guid means
                // no type was picked; the formation and a zero count are tested the same way.
                if (AvailabilityTechnic.TechnicTypeId == Guid.Empty)
                {
                    SetError("Не указан тип средств пожаротушения.");
                    SetCardContainerVisible(Visibility.Visible);
                    return;
                }

                if (AvailabilityTechnic.FireFightingFormationId == Guid.Empty)
                {
                    SetError("Не указан тип лесопожарного формирования.");
                    SetCardContainerVisible(Visibility.Visible);
                    return;
                }
                if (AvailabilityTechnic.Count == 0)
                {
                    SetError("Не указано количество средств пожаротушения.");
                    SetCardContainerVisible(Visibility.Visible);
                    return;
                }

                // When the navigation properties are not loaded, they are looked up by id in the
                // choice lists, so the entity passed to the monitor carries the type and formation
                // objects. With no matching item they stay null. If a list was never filled,
                // FirstOrDefault throws ArgumentNullException, which the general catch logs.
                if (AvailabilityTechnic.TechnicType == null)
                {
                    AvailabilityTechnic.TechnicType = TechnicTypeList.FirstOrDefault(r => r.TechnicTypeId == availabilityTechnic.TechnicTypeId);
                }
                if (AvailabilityTechnic.FireFightingFormation == null)
                {
                    AvailabilityTechnic.FireFightingFormation = FireFightingFormationList.FirstOrDefault(r => r.FireFightingFormationId == availabilityTechnic.FireFightingFormationId);
                }

                // Reached only when every check passed. cardState tells the monitor whether the
                // row is new or edited.
                RC.Get<IEntityMonitor>().Notify(cardState, AvailabilityTechnic);
            }
            catch (UIException ex)
            {
                // UI exceptions show their message on the card. Any other exception is logged
                // instead.
                SetError(ex.UIMessage);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>()
                    .Error(ex, true);
            }
        }

        /// <summary>
        /// A missing parent makes visibility changes a no-op rather than throwing.
        /// </summary>
        private void SetCardContainerVisible(Visibility visibility)
        {
            if (availabilityTechnicPartViewModel != null)
            {
                availabilityTechnicPartViewModel.CardContainerVisibility = visibility;
            }
        }
        private void SetError(string text)
        {
            // ErrorText is set through the dispatcher with BeginInvoke, so the assignment is
            // queued to run on the UI thread instead of being made at once.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => ErrorText = text)); 
        }

        /// <summary>
        /// Заполнение спискка типов технических средств
        /// </summary>
        private void FillTechnicTypeList()
        {
            try
            {
                // Получаем доступные ресурсы
                Guid territoryGuid;
                // A missing context is turned into a UIException, so the catch below shows its
                // message in a message box.
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не найден контекст данных.");
                }
                // Loads the availability-resources record matched by the row's
                // AvailabilityResourcesId, with its Ter included, to get the territory and year
                // used for filtering.
                global::Data.Galretia.Model.Old.AvailabilityResources availabilityResources = context.GetList<global::Data.Galretia.Model.Old.AvailabilityResources>(s => s.Include("Ter")).FirstOrDefault(x => x.AvailabilityResourcesId == availabilityTechnicModel.AvailabilityTechnic.AvailabilityResourcesId);
                // When no record is found, territoryGuid stays Guid.Empty and year is null, and
                // the type query below runs with those values.
                territoryGuid = new Guid();
                if (availabilityResources != null)
                {
                    // If the record exists but its Ter is null, this throws, and the general catch
                    // shows the message box and logs the exception.
                    territoryGuid = availabilityResources.Ter.TerId;

                }
                // year comes from the record's Date. For a record whose Date falls in year Y, the
                // query offers only active types of the same territory whose Year is Y, sorted by
                // SrCode.
                int? year = availabilityResources?.Date.Year;

                // Получаем типы технических средств по территории и году
                TechnicTypeList = context.GetList<TechnicType>(q => q.Where(x => x.TerGuid == territoryGuid && x.Year == year && x.IsActive == true))
                                          .AsEnumerable()?.OrderBy(q => q.SrCode)?
                                          .ToList();
            }
            catch (UIException ex)
            {
                // On any failure, TechnicTypeList keeps its previous value, which is null on a
                // newly built card. An error box is shown, and only non-UI exceptions are also
                // logged.
                MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Заполнение спискка типов ЛПФ
        /// </summary>
        private void FillFireFightingFormationList()
        {
            try
            {
                global::Data.Galretia.Model.Old.AvailabilityResources availabilityResources;
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не найден контекст данных.");
                }
                // Only the record's Date is used here, so Ter is not included. Formations are
                // filtered by year alone, not by territory, and sorted by Code.
                availabilityResources = context.GetList<global::Data.Galretia.Model.Old.AvailabilityResources>(s => s.Where(x => x.AvailabilityResourcesId == availabilityTechnicModel.AvailabilityTechnic.AvailabilityResourcesId)).FirstOrDefault();

                // Получаем ЛПФ согласно году
                if (availabilityResources != null)

                    FireFightingFormationList = context.GetList<FireFightingFormation>(q => q.Where(x => x.Year == availabilityResources.Date.Year))
                                              .AsEnumerable()?.OrderBy(q => q.Code)?
                                              .ToList();
            }
            catch (UIException ex)
            {
                // If no record matches, or a query fails, FireFightingFormationList is left null.
                // Save then throws on the formation lookup whenever the entity's
                // FireFightingFormation is not loaded.
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка лесопожарных формирований.", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка лесопожарных формирований. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
        }
        #endregion
    }
}
