/*
 * Backs the edit card for one aircraft availability row, either a new row or an existing row taken
 * from the owning part view model's list. The constructor decides between add and edit mode, binds
 * the card to the model's record object, takes a snapshot of its editable fields and loads the
 * aircraft type list. Cancel restores the snapshot into an existing row, and Save validates for
 * duplicates and required fields, then hands the record to the entity monitor. Both Cancel and
 * Save close the card by collapsing the part's card container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Priravo.Client.ViewModel;
using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid;
using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Notification;
using Torsalin.Exceptions;

using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;


namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Card
{
    public class AvailabilityAircraftCardViewModel : CardViewModelBase
    {
        #region Fields

        /// <summary> Состояние виджета </summary>
        private EntityMonitorEvent cardState;
        /// <summary> Модель (управляет) записью </summary>
        private AvailabilityAircraftModel availabilityAircraftModel;

        /// <summary>
        /// The owning grid view model supplies the list checked for duplicates and the container
        /// visibility closed by Save and Cancel.
        /// </summary>
        private AvailabilityAircraftPartViewModel availabilityAircraftPartViewModel;

        #endregion

        #region Public Properties

        public bool isEdited;
        public bool IsEdited
        {
            get
            { return isEdited; }
            set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                }
                // The notification is raised on every set, even when the value is unchanged.
                RaisePropertyChanged("IsEdited");
            }
        }

        /// <summary> Свойство записи </summary>
        private AvailabilityAircraft availabilityAircraft;
        public AvailabilityAircraft AvailabilityAircraft
        {
            get
            { return availabilityAircraft; }
            set
            {
                // Holds the same instance as availabilityAircraftModel.AvailabilityAircraft, so
                // edits bound to this property change the row object directly.
                if (availabilityAircraft != value)
                { availabilityAircraft = value; }
                RaisePropertyChanged("AvailabilityAircraft");
            }
        }

        /// <summary> Первоначальный вариант записи </summary>
        private AvailabilityAircraft FirstStateAircraft { get; set; }

        /// <summary> Информация о состоянии Виджета </summary>
        public string InfoText { get; private set; }

        /// <summary> Список записей (тип техники) </summary>
        public List<Marka> MarkaList
        {
            get { return markaList; }
            set
            {
                markaList = value;
                RaisePropertyChanged("MarkaList");
            }
        }
        /// <summary>
        /// Starts as an empty list, which remains in place if FillMarkaList fails.
        /// </summary>
        public List<Marka> markaList = new List<Marka>();

        #endregion

        #region Constructors

        /// <summary> Конструктор модели представления для карточки </summary>
        /// <param name="availabilityAircraft">DTO-объект (передается ссылка на существующий объект, редактирование)
        ///                 или null (добавление)</param>                
        public AvailabilityAircraftCardViewModel(AvailabilityAircraftModel availabilityAircraft,
                                                 AvailabilityAircraftPartViewModel availabilityAircraftPart)
        {

            availabilityAircraftPartViewModel = availabilityAircraftPart;

            // Both the add path and the edit path start in edit mode.
            IsEdited = true;                   // для всех записей при открытии будет доступно редактирование

            if (availabilityAircraft == null)  // добавление записи
            {
                cardState = EntityMonitorEvent.Added;
                InfoText = "(добавление записи)";
                // A new row gets a fresh Guid and takes AvailabilityResourcesId from the part, so
                // the duplicate checks in SaveInternal can compare it with existing rows.
                availabilityAircraftModel = new AvailabilityAircraftModel(
                                                        new AvailabilityAircraft
                                                        {
                                                            AvailabilityAircraftId = Guid.NewGuid(),
                                                            AvailabilityResourcesId = availabilityAircraftPart.AvailabilityResourcesId
                                                        });
            }
            else                            // редактирование записи
            {
                cardState = EntityMonitorEvent.Updated;
                InfoText = "(редактирование)";
                availabilityAircraftModel = availabilityAircraft;
            }

            // From here on, the card edits the model's object in place rather than a copy.
            AvailabilityAircraft = availabilityAircraftModel.AvailabilityAircraft;

            // A field-by-field snapshot is needed because the bound object is shared;
            // CancelInternal copies these values back when the user abandons the edit.
            FirstStateAircraft = new AvailabilityAircraft();                // стартовое состояние (при редактрровании)
            FirstStateAircraft.AvailabilityAircraftId = AvailabilityAircraft.AvailabilityAircraftId;
            FirstStateAircraft.AvailabilityResourcesId = AvailabilityAircraft.AvailabilityResourcesId;
            FirstStateAircraft.MarkaId = AvailabilityAircraft.MarkaId;
            FirstStateAircraft.Count = AvailabilityAircraft.Count;

            // Runs during construction, so a load failure shows a message box before the card is
            // shown.
            FillMarkaList();
        }

        #endregion

        #region Commands / Actions

        /// <summary> Обработчик кнопки Отменить </summary>
        protected override void CancelInternal()
        {
            // возвращаем первоначальный вариант записи 
            IsEdited = false;

            // Values are restored only when the row is already in the part's list. A new row is
            // simply dropped when the card closes.
            if (availabilityAircraftPartViewModel.AvailabilityAircraftList.FirstOrDefault(n => n.AvailabilityAircraft.AvailabilityAircraftId == availabilityAircraftModel.AvailabilityAircraft.AvailabilityAircraftId) != null)
            {
                availabilityAircraftModel.AvailabilityAircraft.AvailabilityAircraftId = FirstStateAircraft.AvailabilityAircraftId;
                availabilityAircraftModel.AvailabilityAircraft.MarkaId = FirstStateAircraft.MarkaId;
                availabilityAircraftModel.AvailabilityAircraft.Count = FirstStateAircraft.Count;
            }

            // Закрываем контейнер
            if (availabilityAircraftPartViewModel != null)
            {
                availabilityAircraftPartViewModel.CardContainerVisibility = Visibility.Collapsed;
            }

        }

        /// <summary> Обработчик кнопки Сохранить </summary>
        protected override void SaveInternal()
        {
            try
            {


                // First duplicate check, made in memory: another row in the grid with the same
                // MarkaId and AvailabilityResourcesId. For example, if the grid holds row A with
                // MarkaId 5, adding a row with MarkaId 5 fails here, while re-saving A with
                // MarkaId 5 passes because its own id is excluded.
                if (availabilityAircraftPartViewModel.AvailabilityAircraftList.FirstOrDefault(x => x.AvailabilityAircraft.MarkaId == availabilityAircraftModel.AvailabilityAircraft.MarkaId
                                                                          && x.AvailabilityAircraft.AvailabilityResourcesId == availabilityAircraftModel.AvailabilityAircraft.AvailabilityResourcesId
                                                                          && x.AvailabilityAircraft.AvailabilityAircraftId != availabilityAircraftModel.AvailabilityAircraft.AvailabilityAircraftId) != null)
                {
                    SetError("Нельзя добавлять повторяющиеся записи.");
                    return;
                }

                // Second check, made against the database with the same three conditions, so
                // stored rows not shown in the grid are caught too.
                var context = RC.GetContext<YasenOldEntities>();
                var list = context.GetList<AvailabilityAircraft>(q => q.Where(x => x.MarkaId == availabilityAircraftModel.AvailabilityAircraft.MarkaId
                                                                   && x.AvailabilityResourcesId == availabilityAircraftModel.AvailabilityAircraft.AvailabilityResourcesId
                                                                   && x.AvailabilityAircraftId != availabilityAircraftModel.AvailabilityAircraft.AvailabilityAircraftId)).ToList();
                if (list.FirstOrDefault() != null)
                {
                    SetError("Указанный тип воздушных судов, готовых к пожаротушению, на данную дату уже содержится в базе данных. " +
                                     "Нельзя добавлять повторяющиеся записи.");
                    return;
                }

                // проверка обязательные поля
                if (AvailabilityAircraft.MarkaId == null)
                {
                    SetError("Не указан тип воздушных судов, готовых к пожаротушению.");
                    return;
                }
                // Zero counts as unspecified, so a count of 0 is rejected.
                if (AvailabilityAircraft.Count == 0)
                {
                    SetError("Не указано количество воздушных судов, готовых к пожаротушению.");
                    return;
                }

                // Fills the navigation property from the loaded list so that listeners get a
                // record whose type can be displayed; it stays null if the id is not in MarkaList.
                if (AvailabilityAircraft.MarkaId != null && AvailabilityAircraft.Marka == null)
                {
                    AvailabilityAircraft.Marka = MarkaList.FirstOrDefault(m => m.id_marka == AvailabilityAircraft.MarkaId);
                }

                // The record is handed over with Added or Updated as chosen in the constructor.
                // This method itself makes no write through the data context.
                RC.Get<IEntityMonitor>().Notify(cardState, AvailabilityAircraft);

                // Закрываем контейнер
                if (availabilityAircraftPartViewModel != null)
                {
                    availabilityAircraftPartViewModel.CardContainerVisibility = Visibility.Collapsed;
                }
            }
            catch (UIException e)
            {
                SetError(e.UIMessage);
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// Queues the assignment on the UI dispatcher, so ErrorText changes asynchronously after
        /// the calling validation step has already returned.
        /// </summary>
        private void SetError(string text)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ErrorText = text;
            }));
        }

        private void FillMarkaList()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не найден контекст данных.");
                }

                // Only active types (act == 1) are offered, sorted by MarkaCode, and the list
                // replaces MarkaList as a whole so that the binding is notified.
                MarkaList = context.GetList<Marka>(list => list.Where(x => x.act == 1))
                                    .OrderBy(r => r.MarkaCode).ToList();
            }
            catch (UIException e)
            {
                // Errors are reported in a modal dialog and not through ErrorText, because this
                // runs from the constructor before the card is shown.
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка получения объекта.",
                                        MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка",
                                     MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }
        }

        #endregion
    }
}
