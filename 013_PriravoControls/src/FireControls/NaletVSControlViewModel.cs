/*
 * Keeps the list of aircraft raid work records for one fire and the card used to add or edit one
 * of them. Setting CurrentFireId runs RefreshCommand, which reaches RefreshInternal; it loads the
 * records from the database and raises a change for NaletWorkList. AddNaletVS and EditNaletVS
 * build a NaletVSCard, hand it UpdateRecords as its completion callback, and show the card
 * container. UpdateRecords merges the returned record into the list, then runs the dirty-flag and
 * completion callbacks. SetTempFire fills the list from an in-memory fire and turns off later
 * database refreshes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq.Expressions;

using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;


using Data.Galretia.Model.Old;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Priravo.Client.ViewModel;
using Torsalin.UI.MVVM;
using Torsalin.GenUI.Controls;
using Torsalin.Common.Querying;
using Torsalin.Common.Notification;

using EnumEntityMonitorEvent = Torsalin.Common.Notification.EntityMonitorEvent;

namespace Priravo.Controls.FireControls
{
    public class NaletVSControlViewModel : XceedGridViewModelBase<YasenOldEntities>, IPersistable
    {
        #region IPersistable

        /// <summary>
        /// Always false here, whatever card is open.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// With no card opened yet there is nothing pending, so this reports success; otherwise the
        /// open card's Save decides the result.
        /// </summary>
        public bool Save()
        {
            return cardContent == null ? true : cardContent.Save();
        }

        public void Cancel()
        {
        }

        #endregion

        /// <summary>
        /// Список моделей данных для выбранного пожара
        /// </summary>
        public List<NaletWorkModel> NaletWorkList { get; private set; }

        string currentFireId;
        /// <summary>
        /// ID выбранного пожара
        /// </summary>
        public string CurrentFireId
        {
            get
            {
                return currentFireId;
            }
            set
            {
                if (currentFireId != value)
                {
                    currentFireId = value;
                    // Reloads only when the id really changes, so assigning the same id again does
                    // not query the database a second time.
                    RefreshCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// The card most recently created by AddNaletVS or EditNaletVS; Save delegates to it.
        /// </summary>
        NaletVSCard cardContent;
        /// <summary>
        /// Контент отображаемой формы
        /// </summary>
        public NaletVSCard CardContent
        {
            get
            {
                return cardContent;
            }
            set
            {
                if (cardContent != value)
                {
                    cardContent = value;

                    RaisePropertyChanged(() => CardContent);
                }
            }
        }

        /// <summary>
        /// Callback -- признак "грязности"
        /// </summary>
        Action<bool> changeIsDirty;
        /// <summary>
        /// Action редактирования записи -- обновление приватного  поля с моделями и т.д.
        /// </summary>
        Action editCompleted;
        /// <summary>
        /// Action добавления записи -- обновление приватного  поля с моделями и т.д.
        /// </summary>
        Action addCompleted;

        /// <summary>
        /// The callbacks are kept in fields because they run later, from UpdateRecords, once the
        /// card finishes. The argument named editCompleted is stored in the field of that name.
        /// </summary>
        public void AddNaletVS(Action<bool> changeIsDirty, Action editCompleted)
        {
            // для формы редактирования
            this.changeIsDirty = changeIsDirty;
            this.editCompleted = editCompleted;

            NaletVSCard card = new NaletVSCard();
            // Insert mode with no model: the card starts empty, and its result comes back through
            // UpdateRecords.
            card.Initialize(new Tuple<string, NaletWorkModel, Action<NaletWorkModel>, CardEditMode>(CurrentFireId, null, UpdateRecords, CardEditMode.Insert));
            CardContent = card;

            // отображаем контейнер с формой
            CardContainerVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Only the first selected record is edited; the argument named addCompleted is stored in
        /// the field of that name.
        /// </summary>
        public void EditNaletVS(IList naletWorkModelList, Action<bool> changeIsDirty, Action addCompleted)
        {
            // для формы редактирования
            this.changeIsDirty = changeIsDirty;
            this.addCompleted = addCompleted;

            // With nothing selected this returns before any card is built, yet the callbacks
            // assigned above stay stored.
            NaletWorkModel naletWorkModel = naletWorkModelList.Cast<NaletWorkModel>().FirstOrDefault();
            if (naletWorkModel == null)
            {
                return;
            }

            NaletVSCard card = new NaletVSCard();
            card.Initialize(new Tuple<string, NaletWorkModel, Action<NaletWorkModel>, CardEditMode>
                (CurrentFireId, naletWorkModel, UpdateRecords, CardEditMode.Update));
            CardContent = card;

            // отображаем контейнер с формой
            CardContainerVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Marks the chosen records as deleted, saves them in one call, then removes them from the
        /// list and raises entity monitor notifications.
        /// </summary>
        public void DeleteNaletVS(IList naletWorkModelList)
        {
            try
            {
                // Empty, null or foreign selections end here, before the user is asked to confirm.
                if (naletWorkModelList == null || naletWorkModelList.Count == 0
                    || !naletWorkModelList.OfType<NaletWorkModel>().Any())
                {
                    return;
                }

                // запрос на удаление
                if (ViewModelHelper.AskDeleteRecords() != MessageBoxResult.Yes)
                    return;

                List<NaletWork> naletWorkList = new List<NaletWork>();
                List<NaletWorkModel> deletedList = new List<NaletWorkModel>();

                foreach (var item in naletWorkModelList.Cast<NaletWorkModel>())
                {
                    // Dispatcher.Invoke is synchronous, so both lists are complete before
                    // SaveObject runs.
                    var localItem = item;

                    // маркер на удаление
                    Dispatcher.Invoke(() =>
                    {
                        localItem.NaletWork.MarkAsDeleted();
                        naletWorkList.Add(localItem.NaletWork);
                        deletedList.Add(localItem);
                    });
                }

                // запись в ДБ
                RC.GetContext<YasenOldEntities>().SaveObject(naletWorkList);

                // удаляем из списков
                deletedList.ForEach(x =>
                {
                    // Removal and monitor notification happen only after the database save has
                    // returned without an exception.
                    NaletWorkList.Remove(x);
                    RC.Get<IEntityMonitor>().Notify<NaletWork>(EnumEntityMonitorEvent.Deleted, x.NaletWork);
                });

                // The list is a plain List, so the grid learns of removals only through this
                // notification, raised for a new list instance so the grid sees a changed source.
                NaletWorkList = new List<NaletWorkModel>(NaletWorkList);
                RaisePropertyChanged(() => NaletWorkList);
            }
            catch (UIException ex)
            {
                // выводим только внятно составленное сообщение об ошибке
                ModalMessageBox.Show(ex.UIMessage, "Ошибка при удалении.",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException ex)
            {
                // прочие известные исключения передаём выше в виде UIException
                throw new UIException("Ошибка при удалении.", ex);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Only ever set to true here; once set, RefreshInternal skips every later reload for the
        /// life of this instance.
        /// </summary>
        bool isFromTempFire;
        /// <summary>
        /// Устанавливаем пожар с данными о налетах ВС (макет)
        /// </summary>
        public void SetTempFire(Fires fires)
        {
            // Set before the list is replaced, so a fire id change arriving later cannot overwrite
            // the in-memory data with a database reload.
            isFromTempFire = true;

            List<NaletWork> naletWorkList = fires.NaletWork.ToList();
            NaletWorkList = new List<NaletWorkModel>();

            naletWorkList.ForEach(x => NaletWorkList.Add(new NaletWorkModel(x)));

            RaisePropertyChanged(() => NaletWorkList);
        }

        /// <summary>
        /// Ф-я обновления приватного  поля с моделями
        /// </summary>
        private void UpdateRecords(NaletWorkModel naletWorkModel)
        {
            // The card is hidden on every completion, including a null result, which leaves the
            // list unchanged.
            CardContainerVisibility = Visibility.Collapsed;

            if (naletWorkModel != null)
            {
                var localItem = NaletWorkList.FirstOrDefault(x => x.NaletWork.id == naletWorkModel.NaletWork.id);
                if (localItem != null)
                {
                    NaletWorkList.Remove(localItem);
                }

                NaletWorkList.Add(naletWorkModel);
                // A new list instance is assigned before the change is raised, so the grid sees a
                // different source and rebuilds.
                NaletWorkList = new List<NaletWorkModel>(NaletWorkList);
                RaisePropertyChanged(() => NaletWorkList);
            }

            // Resets the owner's dirty flag once the card is done.
            if (changeIsDirty != null)
            {
                changeIsDirty(false);
            }

            if (editCompleted != null)
            {
                editCompleted();
            }

            // Each stored completion callback that is non-null runs, so after both an add and an
            // edit both callbacks fire.
            if (addCompleted != null)
            {
                addCompleted();
            }
        }


        #region RefreshInternal

        /// <summary>
        /// Runs through RefreshCommand whenever the fire id changes.
        /// </summary>
        protected override void RefreshInternal()
        {
            if (isFromTempFire)
            {
                return;
            }

            try
            {
                // A missing context is turned into a UIException, which the first catch shows as a
                // readable message.
                IClientContext clientContext = RC.GetContext<YasenOldEntities>();
                if (clientContext == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }

                // запрос к ДБ
                List<NaletWork> naletWorkList = clientContext.GetList<NaletWork>(q => q.Include("Nalet.VS.Marka")
                    .Where(x => x.Fires.id == CurrentFireId)).ToList();

                // The records are rebuilt as a fresh list each time, so any earlier edits held
                // only in memory are discarded.
                NaletWorkList = new List<NaletWorkModel>();
                naletWorkList.ForEach(x => NaletWorkList.Add(new NaletWorkModel(x)));

                RaisePropertyChanged(() => NaletWorkList);
            }
            catch (UIException ex)
            {
                // выводим только внятно составленное сообщение об ошибке
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения списка налетов ВС.",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                // Any other failure shows a generic message and writes the exception to the log;
                // the previous list is left in place.
                ModalMessageBox.Show("Ошибка при отображении списка налетов ВС. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        #endregion
    }
}
