/*
 * Backs a grid of fire-prevention and liability records. It loads the records whose territory code
 * matches the current subject code and whose Date lies in the DateBegin–DateEnd period, wraps each
 * one in FirePreventionLiabilityModel, and fills in its forestry name from a per-instance cache.
 * Add and edit open an editor card. Delete marks the chosen records deleted through the shared
 * client context. Send queues the selected records for the chosen abonents on a background task.
 * Entity monitor notifications for the record type and its two child types reload the whole list
 * once Subscribe has been called, and the refresh, delete and menu code share CanSend and the
 * sendAbonentItems field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Priravo.Client.Linking;
using Priravo.Client.ViewModel;
using Priravo.Common;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;

using Priravo.Controls.AbonentControls;

using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Grid
{
    /// <summary>
    /// Модель представления списка сведений о выполнении противопожарных мероприятий и привлечении к ответственности
    /// </summary>
    public class FirePreventionLiabilityListViewModel : XceedGridViewModelBase<YasenOldEntities>,
                                                        IEntityMonitorSubscriber<Data.Galretia.Model.Old.FirePreventionLiability>,
                                                        IEntityMonitorSubscriber<FirePrevention>,
                                                        IEntityMonitorSubscriber<FireLiability>
    {
        /// <summary>
        /// Editor key used by AddInternal to open the insert card and by DeleteInternal to find a
        /// page already showing a record.
        /// </summary>
        private const string card = "editor.FirePreventionLiabilityCard";
        private readonly IClientContext context;
        /// <summary>
        /// Resolved during field initialisation, before the constructor body runs, so the
        /// constructor can already read BranchType from it.
        /// </summary>
        private readonly IPriravoAssociation priravoAssociation = RC.Get<IPriravoAssociation>();
        private ObservableCollection<FirePreventionLiabilityModel> firePreventionLiabilityList = new ObservableCollection<FirePreventionLiabilityModel>();
        private FirePreventionLiabilityModel selectedFirePreventionLiability;
        /// <summary>
        /// Together with dateEnd, the default period spans 1 January to 31 December of the year in
        /// which the instance is created.
        /// </summary>
        private DateTime dateBegin = new DateTime(DateTime.Now.Year, 1, 1);
        private DateTime dateEnd = new DateTime(DateTime.Now.Year, 12, 31);
        /// <summary>
        /// Кеширует наименования лесничеств.
        /// </summary>
        private Dictionary<string, string> casheLesvo = new Dictionary<string, string>();
        
        /// <summary>
        /// По умолчанию.
        /// </summary>
        public FirePreventionLiabilityListViewModel()
        {
            // The context is assigned before the refresh below, because RefreshInternal and
            // SetLesvo both query through it.
            context = RC.GetContext<YasenOldEntities>();

            // The territory column is shown only for the Master branch type; the value is computed
            // once here and has no public setter.
            TerColumnVisible = priravoAssociation.BranchType == PriravoBranchType.Master;

            // Loads the list immediately, so a newly created view model already holds the default
            // period's records.
            RefreshCommand.Execute(null);
        }

        /// <summary>
        /// Обновить данные списка.
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                var subjectCode = "";

                if (priravoAssociation != null && !string.IsNullOrWhiteSpace(priravoAssociation.SubjectCode))
                {
                    // The code is trimmed here and the query trims ter1 too, so padding on either
                    // side does not prevent a match.
                    subjectCode = priravoAssociation.SubjectCode.Trim();
                }

                // Ter, FirePrevention and FireLiability are loaded with each record, both period
                // bounds are inclusive, and the rows come back in ascending Date order.
                var fplList = context.GetList<Data.Galretia.Model.Old.FirePreventionLiability>(q => q.Include("Ter")
                                                                             .Include("FirePrevention")
                                                                             .Include("FireLiability")
                                                                             .Where(x => x.Date >= DateBegin && x.Date <= DateEnd && x.Ter.ter1.Trim() == subjectCode)
                                                                             .OrderBy(x => x.Date));

                // A new collection replaces the old one rather than being cleared; the property
                // has no setter, so the explicit notification below is what makes bindings pick up
                // the new instance.
                firePreventionLiabilityList = new ObservableCollection<FirePreventionLiabilityModel>();
                foreach (var fpl in fplList)
                {
                    FirePreventionLiabilityModel model = new FirePreventionLiabilityModel(fpl);
                    // The forestry name comes from SetLesvo, so records that share a territory,
                    // leshoz code and Prinad value cost a single lookup.
                    model.Lesvo = SetLesvo(fpl);
                    FirePreventionLiabilityList.Add(model);
                }
                NotifyPropertyChanged("FirePreventionLiabilityList");

                if (FirePreventionLiabilityList != null && FirePreventionLiabilityList.Count > 0)
                {
                    // The first row becomes both the current item and the only entry of
                    // SelectedItems; when the result is empty, the previous selection is left as
                    // it was.
                    SelectedFirePreventionLiability = FirePreventionLiabilityList.FirstOrDefault();
                    SelectedItems = new List<FirePreventionLiabilityModel> { SelectedFirePreventionLiability };
                }
            }
            catch (ClientContextException cx)
            {
                // Context errors carry a user-facing message and are shown without logging; any
                // other exception is logged and reported with a generic text.
                ModalMessageBox.Show(cx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception x)
            {
                RC.Get<ILog>().Error("Ошибка получения списка сведений о выполнении противопожарных мероприятий и привлечении к ответственности.", x, true);
                ModalMessageBox.Show("Ошибка получения списка сведений о выполнении противопожарных мероприятий и привлечении к ответственности." + " Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs whether loading succeeded or not; CanSend is recomputed only after the send
                // menu has been built with at least one item, and then tracks whether the list has
                // any rows.
                if (SendButtonVisibility == Visibility.Visible && sendAbonentItems != null && sendAbonentItems.Count > 0)
                {
                    CanSend = FirePreventionLiabilityList.Count > 0;
                }
            }
        }

        /// <summary>
        /// Добавить.
        /// </summary>
        protected override void AddInternal()
        {
            try
            {
                // Opens the card in insert mode with no record id.
                RC.GetUnsafe<IEditorManager>().OpenEditor(card, null, CardEditMode.Insert, null, null, true, null);
            }
            catch (UIException uix)
            {
                // Unlike the refresh handler, add, edit and delete log a UIException before
                // showing its UIMessage.
                RC.Get<ILog>().Error(uix, true);
                ModalMessageBox.Show(uix.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception x)
            {
                RC.Get<ILog>().Error(x, true);
                ModalMessageBox.Show("При добавлении сведений о выполнении противопожарных мероприятий и привлечении к ответственности произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Редактировать.
        /// </summary>
        protected override void EditInternal()
        {
            try
            {
                if (SelectedFirePreventionLiability != null)
                {
                    // Opens the selected record by its id in update mode; with nothing selected
                    // the call is skipped, and EditCanExecute already requires a selection.
                    RC.GetUnsafe<IEditorManager>().OpenEditor("FirePreventionLiability", EditorKind.Editor, SelectedFirePreventionLiability.FirePreventionLiability.FirePreventionLiabilityId, CardEditMode.Update, null, null, true, null);
                }
            }
            catch (UIException uix)
            {
                RC.Get<ILog>().Error(uix, true);
                ModalMessageBox.Show(uix.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception x)
            {
                RC.Get<ILog>().Error(x, true);
                ModalMessageBox.Show("При редактировании сведений о выполнении противопожарных мероприятий и привлечении к ответственности произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Удалить.
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                // fplModel and itemsToRemoveLst are shared by both branches below, and the final
                // loop deletes whatever either branch collected.
                FirePreventionLiabilityModel fplModel;
                var itemsToRemoveLst = new List<FirePreventionLiabilityModel>();

                // With a multi-selection, each item is checked before it is queued; otherwise the
                // single SelectedFirePreventionLiability is used, which DeleteCanExecute
                // guarantees is non-null when SelectedItems is empty.
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    foreach (var item in SelectedItems)
                    {
                        var selvAilabilityResources = item as FirePreventionLiabilityModel;
                        if (selvAilabilityResources != null)
                        {
                            // A record whose card page is open is skipped with a warning, while
                            // the rest of the selection is still processed.
                            var page = RC.Get<IUIPageManager>().Find(card, selvAilabilityResources.FirePreventionLiability.FirePreventionLiabilityId);
                            if (page != null)
                            {
                                string message = "Запись не может быть удалена так как просматривается." + Environment.NewLine + page.PageContent.GetPageTitle() + Environment.NewLine + " Для удаления карточка должна быть закрыта.";
                                ModalMessageBox.Show(message, "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                                continue;
                            }

                            // Проверяем не измененна ли запись
                            fplModel = FirePreventionLiabilityList.FirstOrDefault(d => d.FirePreventionLiability.FirePreventionLiabilityId == selvAilabilityResources.FirePreventionLiability.FirePreventionLiabilityId);
                            if (fplModel != null)
                            {
                                // LinkEntity returning false is reported as the record having been
                                // edited in another card, and that item is skipped.
                                if (false == RC.GetUnsafe<IEditorManager>().LinkEntity(typeof(YasenOldEntities), fplModel.FirePreventionLiability))
                                {
                                    ModalMessageBox.Show("Данные уже отредактированы в другой карточке.", "Внимание", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    continue;
                                }
                            }

                            // The Contains check keeps the same model from being queued twice if
                            // it appears more than once in SelectedItems.
                            if (fplModel != null && !itemsToRemoveLst.Contains(fplModel))
                            {
                                itemsToRemoveLst.Add(fplModel);
                            }
                        }
                    }
                    if (itemsToRemoveLst.Any())
                    {
                        foreach (var item in itemsToRemoveLst)
                        {
                            // Rows leave the grid before the database deletes below run.
                            FirePreventionLiabilityList.Remove(item);
                        }
                    }
                }
                else
                {
                    // The single-selection path re-reads the record by id; if it no longer exists,
                    // the method returns without changes, and the finally block still runs.
                    var fpl = context.GetList<Data.Galretia.Model.Old.FirePreventionLiability>(q => q.Where(it => it.FirePreventionLiabilityId == SelectedFirePreventionLiability.FirePreventionLiability.FirePreventionLiabilityId).Take(1)).FirstOrDefault();

                    if (fpl == null)
                    {
                        return;
                    }

                    // The list entry is matched by id rather than by reference to the re-read
                    // entity.
                    fplModel = FirePreventionLiabilityList.FirstOrDefault(d => d.FirePreventionLiability.FirePreventionLiabilityId == fpl.FirePreventionLiabilityId);
                    if (fplModel != null)
                    {
                        FirePreventionLiabilityList.Remove(fplModel);
                    }

                    if (fplModel != null && !itemsToRemoveLst.Contains(fplModel))
                    {
                        itemsToRemoveLst.Add(fplModel);
                    }
                }

                foreach (var selModel in itemsToRemoveLst)
                {
                    // A new entity carrying only the key, TerId, Date and DateModify is built
                    // instead of using the loaded instance. Change tracking is switched on just
                    // long enough for MarkAsDeleted to record the deleted state, then switched off
                    // before SaveObject sends it.
                    var selFpl = new Data.Galretia.Model.Old.FirePreventionLiability();
                    selFpl.FirePreventionLiabilityId = selModel.FirePreventionLiability.FirePreventionLiabilityId;
                    selFpl.TerId = selModel.FirePreventionLiability.TerId;
                    selFpl.Date = selModel.FirePreventionLiability.Date;
                    selFpl.DateModify = selModel.FirePreventionLiability.DateModify;
                    selFpl.ChangeTracker.ChangeTrackingEnabled = true;
                    selFpl.MarkAsDeleted();
                    selFpl.ChangeTracker.ChangeTrackingEnabled = false;
                    context.SaveObject(selFpl);
                }
            }
            catch (UIException uix)
            {
                RC.Get<ILog>().Error(uix, true);
                ModalMessageBox.Show(uix.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception x)
            {
                RC.Get<ILog>().Error(x, true);
                ModalMessageBox.Show("При удалении сведений о выполнении противопожарных мероприятий и привлечении к ответственности произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Same CanSend update as after a refresh, so removing the last row turns sending
                // off once the abonent menu exists.
                if (SendButtonVisibility == Visibility.Visible && sendAbonentItems != null && sendAbonentItems.Count > 0)
                {
                    CanSend = FirePreventionLiabilityList.Count > 0;
                }
            }
        }

        /// <summary>
        /// Метод обработки оповещения о том, что created, changed или deleted наборы объектов.
        /// </summary>
        /// <param name="monitorEvent">Тип события, изменение состояния объектов в наборе.</param>
        /// <param name="entities">Набор объектов.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Data.Galretia.Model.Old.FirePreventionLiability> entities)
        {
            // Each of the three monitor interfaces forwards to the same handler, so changes to
            // FirePrevention or FireLiability entities also reload the whole list.
            InternalNotifyHandler(monitorEvent, entities);
        }

        /// <summary>
        /// Метод обработки оповещения о том, что created, changed или deleted наборы объектов.
        /// </summary>
        /// <param name="monitorEvent">Тип события, изменение состояния объектов в наборе.</param>
        /// <param name="entities">Набор объектов.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<FirePrevention> entities)
        {
            InternalNotifyHandler(monitorEvent, entities);
        }

        /// <summary>
        /// Метод обработки оповещения о том, что created, changed или deleted наборы объектов.
        /// </summary>
        /// <param name="monitorEvent">Тип события, изменение состояния объектов в наборе.</param>
        /// <param name="entities">Набор объектов.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<FireLiability> entities)
        {
            InternalNotifyHandler(monitorEvent, entities);
        }

        private void InternalNotifyHandler<T>(EntityMonitorEvent monitorEvent, ICollection<T> entities)
        {
            // Null or empty notifications are ignored and never cause a reload.
            if (entities == null || entities.Count == 0) return;
            if (entities.Any())
            {
                if (monitorEvent != EntityMonitorEvent.Added || monitorEvent == EntityMonitorEvent.Modified)
                {
                    // A qualifying notification reloads the full list from the database rather
                    // than patching individual rows.
                    RefreshCommand.Execute(null);
                }
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // Thin wrapper over the base RaisePropertyChanged, used for the list, selection and
            // date properties.
            RaisePropertyChanged(propertyName);
        }

        ///<summary>
        /// Подписаться.
        ///</summary>
        public void Subscribe()
        {
            // Without a registered IEntityMonitor nothing is subscribed, and the list then changes
            // only on explicit refreshes or deletes.
            if (RC.IsRegistered<IEntityMonitor>())
            {
                var monitor = RC.Get<IEntityMonitor>();
                // The same instance is registered for all three entity types, matching the three
                // Notify overloads.
                monitor.Subscribe<Data.Galretia.Model.Old.FirePreventionLiability>(this);
                monitor.Subscribe<FirePrevention>(this);
                monitor.Subscribe<FireLiability>(this);
            }
        }

        ///<summary>
        /// Отписаться.
        ///</summary>
        public void UnSubscribe()
        {
            // Mirrors Subscribe, removing the same three registrations, and does nothing when no
            // monitor is registered.
            if (RC.IsRegistered<IEntityMonitor>())
            {
                var monitor = RC.Get<IEntityMonitor>();
                monitor.Unsubscribe<Data.Galretia.Model.Old.FirePreventionLiability>(this);
                monitor.Unsubscribe<FirePrevention>(this);
                monitor.Unsubscribe<FireLiability>(this);
            }
        }

        #region Properties

        /// <summary>
        /// Список сведений о выполнении противопожарных мероприятий и привлечении к ответственности.
        /// </summary>
        public ObservableCollection<FirePreventionLiabilityModel> FirePreventionLiabilityList
        {
            // Read-only property: RefreshInternal swaps the backing collection and raises the
            // change notification itself.
            get { return firePreventionLiabilityList; }
        }

        /// <summary>
        /// Начало периода.
        /// </summary>
        public DateTime DateBegin
        {
            get { return dateBegin; }
            set
            {
                // Equal values are ignored, and changing the period does not reload by itself;
                // RefreshInternal reads the new bounds on the next refresh.
                if (dateBegin == value) return;

                dateBegin = value;
                NotifyPropertyChanged("DateBegin");
            }
        }

        /// <summary>
        /// Окончание периода.
        /// </summary>
        public DateTime DateEnd
        {
            get { return dateEnd; }
            set
            {
                // Same rule as DateBegin: the new end bound takes effect only at the next refresh.
                if (dateEnd == value) return;

                dateEnd = value;
                NotifyPropertyChanged("DateEnd");
            }
        }

        /// <summary>
        /// Видимость колонки "Организация".
        /// </summary>
        public bool TerColumnVisible { get; private set; }

        /// <summary>
        /// Выбранный элемент списка сведений о выполнении противопожарных мероприятий и привлечении к ответственности.
        /// </summary>
        public FirePreventionLiabilityModel SelectedFirePreventionLiability
        {
            get
            {
                return selectedFirePreventionLiability;
            }
            set
            {
                // Raises the change on every assignment, even when the same model is assigned
                // again.
                selectedFirePreventionLiability = value;
                NotifyPropertyChanged("SelectedFirePreventionLiability");
            }
        }

        private int selectedIndex;
        /// <summary>
        /// Выделенный индекс.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }

            set
            {
                // Only a different index stores the value and raises SelectedIndex.
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        /// <summary>
        /// Compared with Visibility.Visible in the refresh and delete finally blocks as one
        /// precondition for updating CanSend.
        /// </summary>
        private Visibility sendButtonVisibility;
        /// <summary>
        /// Видимость кнопки Отправки
        /// </summary>
        public Visibility SendButtonVisibility
        {
            get { return sendButtonVisibility; }
            private set
            {
                sendButtonVisibility = value;
                RaisePropertyChanged("SendButtonVisibility");
            }
        }
        private bool canSend;
        /// <summary>
        /// Доступность Отправки
        /// </summary>
        public bool CanSend
        {
            get { return canSend; }
            // CanSend is set by the refresh and delete finally blocks and by every read of
            // SendAbonentItems, and SendCanExecute reads it.
            private set
            {
                canSend = value;
                RaisePropertyChanged("CanSend");
            }
        }
        /// <summary>
        /// Stays null until SendAbonentItems is first read, which keeps the finally blocks from
        /// touching CanSend before then.
        /// </summary>
        private IList<System.Windows.Controls.Control> sendAbonentItems;
        /// <summary>
        /// Menu пунктов отправки
        /// </summary>
        public IList<System.Windows.Controls.Control> SendAbonentItems
        {
            get
            {
                // Each read builds a new menu for the record type and sets CanSend from its size;
                // for example, three menu entries give true and none give false.
                sendAbonentItems = RC.Get<AbonentMenuCreator>().CreateAbonentMenuOrderedByGroups(typeof(Data.Galretia.Model.Old.FirePreventionLiability));
                CanSend = sendAbonentItems.Count > 0;
                return sendAbonentItems;
            }
        }

        private RelayCommand<object> sendCommand;
        /// <summary>
        /// Команда Отправки
        /// </summary>
        public RelayCommand<object> SendCommand
        {
            get
            {
                if (sendCommand == null)
                {
                    // Created on first access and then reused, pairing Send with SendCanExecute.
                    sendCommand = new RelayCommand<object>(Send, SendCanExecute);
                }
                return sendCommand;
            }
        }
        /// <summary>
        /// Редактировать возможно.
        /// </summary>
        protected override bool EditCanExecute()
        {
            // Editing needs the single current model; a multi-selection alone is not enough.
            return SelectedFirePreventionLiability != null;
        }

        /// <summary>
        /// Удалить возможно.
        /// </summary>
        protected override bool DeleteCanExecute()
        {
            // Deleting is possible with either a current item or a non-empty multi-selection,
            // matching the two branches of DeleteInternal.
            return SelectedFirePreventionLiability != null || (SelectedItems != null && SelectedItems.Count > 0);
        }

        /// <summary>
        /// Можно ли отправлять.
        /// </summary>
        /// <returns>Можно ли.</returns>
        private bool SendCanExecute(object obj)
        {
            // Sending needs a selected record plus either CanSend or a Default branch with a
            // non-empty LhCode; for example, a Default branch with an LhCode can send even while
            // CanSend is false.
            return (CanSend || (priravoAssociation.BranchType == PriravoBranchType.Default && !string.IsNullOrEmpty(priravoAssociation.LhCode))) && selectedFirePreventionLiability != null;
        }

        /// <summary>
        /// Отправить выделенные.
        /// </summary>
        private void Send(object obj)
        {
            // The parameter is expected as a tuple of selected records and abonents; anything else
            // is passed on unchanged to SendInternal, which only logs a warning for it.
            var tuple = obj as Tuple<IList, IList>;
            if (tuple != null)
            {
                List<FirePreventionLiabilityModel> lstToSend = new List<FirePreventionLiabilityModel>();
                List<FirePreventionLiabilityModel> lstNotToSend = new List<FirePreventionLiabilityModel>();
                // Every item of Item1 is cast to FirePreventionLiabilityModel, so another element
                // type throws here; a record with no FireLiability and no FirePrevention entries
                // is set aside as empty.
                foreach (FirePreventionLiabilityModel src in tuple.Item1)
                {
                    if (src.FireLiability.Count == 0 && src.FirePrevention.Count == 0)
                        lstNotToSend.Add(src);
                    else
                        lstToSend.Add(src);
                }

                if (lstNotToSend.Any())
                {
                    string msg;
                    // When every chosen record is empty, the user is told and nothing is sent; the
                    // wording depends on whether one record or several were chosen.
                    if (lstToSend.Count == 0)
                    {
                        msg = lstNotToSend.Count == 1 ? "Выбранная запись не содержит информации." : "Выбранные записи не содержат информации.";
                        MessageBoxShow(msg, "Внимание!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }

                    // Aggregate without a seed needs a non-empty sequence, which the Any check
                    // above guarantees; two empty records whose MonthName values are A and B yield
                    // "A, B".
                    string sMonthes = lstNotToSend.Select(z => z.MonthName).Aggregate((x, y) => x + ", " + y);
                    string str;
                    if (lstNotToSend.Count == 1)
                        str = string.Format("Запись за {0} не содержит информации и будет удалена из отправки.{1}", sMonthes, Environment.NewLine);
                    else
                        str = string.Format("Записи за {0} не содержат информации и будут удалены из отправки.{1}", sMonthes, Environment.NewLine);
                    // Answering No cancels the whole send; Yes continues with only the non-empty
                    // records and the original abonent list.
                    if (MessageBoxShow(str + "Продолжить отправку?,", "Внимание!", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
                        return;
                    obj = new Tuple<IList, IList>(lstToSend, tuple.Item2);
                }
            }
            // Queueing runs on a thread-pool task, so Send returns before the records are queued
            // and the UI thread is not held up.
            System.Threading.Tasks.Task.Factory.StartNew(SendInternal, obj);
        }

        /// <summary>
        /// Внутренний вызов отправки выбранных записей
        /// </summary>
        /// <param name="obj">Кортеж из выбранных записей и абонентов.</param>
        private void SendInternal(object obj)
        {
            try
            {
                var tuple = obj as Tuple<IList, IList>;
                if (tuple != null)
                {
                    var queueMaker = RC.Get<IQueueMaker>();
                    var queueRecIds = new List<string>();
                    foreach (var src in tuple.Item1)
                    {
                        // Wrapped objects are unwrapped with GetRealObject so that the queue maker
                        // receives the underlying record; other items are passed as they are.
                        object record = src;
                        var entity = record as IWrappedObject;
                        if (entity != null)
                        {
                            record = entity.GetRealObject();
                        }
                        // Each abonent in Item2 is cast to C_Abonent and gets its own queue
                        // records, so two records and three abonents make six MakeQueueRecords
                        // calls, all collected into one list.
                        foreach (C_Abonent abonent in tuple.Item2)
                            queueRecIds.AddRange(queueMaker.MakeQueueRecords(record, abonent.cVip));
                    }
                    // All collected queue ids go out in one call after every record and abonent
                    // has been processed; an exception earlier in the loop means this call is not
                    // reached.
                    RC.Get<ILinkingClient>().SendByQueueId(queueRecIds.ToArray());
                }
                else
                {
                    // A parameter that is not the expected tuple is only logged as a warning, and
                    // the user sees no message.
                    RC.Get<ILog>().Warn("Ошибка при постановке посылки к отправке!", true);
                }
            }
            catch (Exception x)
            {
                RC.Get<ILog>().Error(x, true);
                ModalMessageBox.Show("При отправке \"Противопожарных мероприятий\" произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Получить наименование лесничества.
        /// </summary>
        /// <param name="firePreventionLiability">Сведения о противопожарных мероприятиях.</param>
        /// <returns>Наименование лесничества или null.</returns>
        private string SetLesvo(Data.Galretia.Model.Old.FirePreventionLiability firePreventionLiability)
        {
            // A name is looked up only when the record has a non-empty cod_leshoz and a Prinad
            // value; otherwise null is returned.
            if (!string.IsNullOrEmpty(firePreventionLiability.cod_leshoz))
            {
                if (firePreventionLiability.Prinad.HasValue)
                {
                    // The key joins TerId, cod_leshoz and Prinad with "|", so TerId 7, code 12 and
                    // Prinad 1 give "7|12|1", and records from different territories never share
                    // an entry.
                    var cacheKey = firePreventionLiability.TerId + "|" + firePreventionLiability.cod_leshoz + "|" + firePreventionLiability.Prinad.Value;
                    //Если в кеше уже есть - возвращаем из кеша
                    if (casheLesvo.ContainsKey(cacheKey))
                    {
                        return casheLesvo[cacheKey];
                    }

                    //Если в кеше нет - обращаемся в БД
                    var list = context.GetList<Leshoz>(a => a.Where(b => b.TerId == firePreventionLiability.TerId && 
                                                                         b.cod_leshoz == firePreventionLiability.cod_leshoz && 
                                                                         b.cod_lesvo == "00" &&
                                                                         b.Prinad == firePreventionLiability.Prinad.Value));

                    //Если нашли, то заносим в кеш и возвращаем найденное
                    if (list.Any())
                    {
                        // The first matching Leshoz supplies the name, which is cached under the
                        // key before being returned.
                        var lesh = list.First();
                        casheLesvo.Add(cacheKey, lesh.name_lesh);
                        return lesh.name_lesh;
                    }
                }
            }
            // Reached when either precondition fails or the query found no row; a miss is not
            // cached, so later records with the same key query again.
            return null;
        }

        /// <summary>
        /// Видимость колонки "Лесничество".
        /// </summary>
        public bool LesvoColumnVisible
        {
            // && binds tighter than ||, so the column shows for a Local branch, or for a Default
            // branch whose LhCode is null or empty; a Master branch never shows it, unlike
            // TerColumnVisible.
            get { return priravoAssociation.BranchType == PriravoBranchType.Local || priravoAssociation.BranchType == PriravoBranchType.Default && string.IsNullOrEmpty(priravoAssociation.LhCode); }
        }
        #endregion
    }
}
