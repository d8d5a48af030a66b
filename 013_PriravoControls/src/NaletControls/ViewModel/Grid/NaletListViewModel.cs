/*
 * Backs a grid of Nalet records loaded for a date range, with one NaletModel wrapper per entity in
 * FullNaletList. The constructor subscribes this object to the entity monitor for Nalet and four
 * related types, then runs the refresh command at once. Notify re-runs that refresh when matching
 * entities arrive from the monitor. RefreshInternal rebuilds the whole collection and reports,
 * through WasRefreshed and matched by Nalet id, which rows were selected and expanded before;
 * expansion is read via the CheckIsDetailsExpanded delegate assigned from outside. The
 * sendAbonentItems field is filled only when the SendAbonentItems getter is read, and SendCommand,
 * CanSendNalet and the refresh and delete steps all depend on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.AbonentControls;
using Priravo.Controls.NaletControls.Card;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.NaletControls.ViewModel.Grid
{
    /// <summary>
    /// Вью модель для списка налетов
    /// </summary>
    public sealed class NaletListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber
    {

        #region private fields

        //  Весь список загруженных налетов
        private ObservableCollection<NaletModel> fullNaletList;

        // Команда для постановки в очередь отправку налета
        private RelayCommand<object> sendCommand;

        // Список элементов подменю для отправки сообщений
        private IList<Control> sendAbonentItems;

        // Диапазон дат выборки
        private DateTime beginDate;
        /// <summary>
        /// Only the calendar day of endDate matters for loading, because RefreshInternal extends it
        /// to 23:59:59 of that day.
        /// </summary>
        private DateTime endDate;

        #endregion private fields

        /// <summary>
        /// Проверка, раскрыты ли детали строки таблицы
        /// </summary>
        internal AreDetailsExpanded CheckIsDetailsExpanded;

        /// <summary>
        /// Событие возврата списка выбранных и открыых перед обработкой выборки элементов
        /// </summary>
        public event Action<List<NaletModel>, List<NaletModel>> WasRefreshed;

        #region public properties

        /// <summary>
        /// Дата начала
        /// </summary>
        public DateTime BeginDate
        {
            get
            {
                return this.beginDate;
            }
            set
            {
                // Notification is raised only on a real change, so assigning the same date again
                // raises nothing.
                if (this.beginDate != value)
                {
                    this.beginDate = value;
                    this.RaisePropertyChanged("BeginDate");
                }
            }
        }

        /// <summary>
        /// Дата окончания
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return this.endDate;
            }
            set
            {
                if (this.endDate != value)
                {
                    this.endDate = value;
                    this.RaisePropertyChanged("EndDate");
                }
            }
        }

        /// <summary>
        /// Источник данных для таблицы
        /// </summary>
        public ObservableCollection<NaletModel> FullNaletList
        {
            get
            {
                return this.fullNaletList;
            }
            private set
            {
                // The setter swaps in a whole new collection and raises FullNaletList, so each
                // refresh hands the grid a new collection instead of editing the old one.
                this.fullNaletList = value;
                this.RaisePropertyChanged("FullNaletList");
            }
        }

        /// <summary>
        /// Set by the SendAbonentItems getter. After a refresh or delete it is recomputed only when
        /// the send menu exists and has entries, and then it tracks whether the list has any rows.
        /// </summary>
        private bool canSendNalet;
        /// <summary>
        /// Можно ли обрабатывать команду SendCommand
        /// </summary>
        public bool CanSendNalet
        {
            get
            {
                return this.canSendNalet;
            }
            private set
            {
                this.canSendNalet = value;
                this.RaisePropertyChanged("CanSendNalet");
            }
        }

        /// <summary>
        /// Выводить ли колонку "Тер. управление"
        /// </summary>
        public bool TerColumnVisible { get; private set; }

        /// <summary>
        /// Команда меню для постановки сообщения в очередь
        /// </summary>
        public IList<Control> SendAbonentItems
        {
            get
            {
                // The menu is rebuilt for the Nalet type on every read and stored in the field,
                // where SendCanExecute and the finally blocks of refresh and delete look for it.
                // Until the first read the field stays null and those checks fail.
                sendAbonentItems = RC.Get<AbonentMenuCreator>().CreateAbonentMenuOrderedByGroups(typeof(Nalet));
                CanSendNalet = sendAbonentItems.Count > 0;
                return sendAbonentItems;
            }
        }

        /// <summary>
        /// Команда для постановки в очередь отправку налета
        /// </summary>
        public RelayCommand<object> SendCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                if (this.sendCommand == null)
                {
                    this.sendCommand = new RelayCommand<object>(Send, SendCanExecute);
                }
                return this.sendCommand;
            }
        }

        #endregion public properties

        #region ctor

        /// <summary>
        /// Конструктор
        /// </summary>
        public NaletListViewModel()
        {
            // Each subscription routes monitor events for that type into Notify below. The four
            // related types make edits in child records reload the list too.
            RC.Get<IEntityMonitor>().Subscribe(typeof(Nalet), this);
            RC.Get<IEntityMonitor>().Subscribe(typeof(NaletGruppa), this);
            RC.Get<IEntityMonitor>().Subscribe(typeof(NaletLich), this);
            RC.Get<IEntityMonitor>().Subscribe(typeof(NaletOsmotr), this);
            RC.Get<IEntityMonitor>().Subscribe(typeof(NaletWork), this);
            // Computed once here and set without change notification, so it reflects the branch
            // type at construction.
            this.TerColumnVisible = RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.NalSluzh;
            // The default range runs from today's midnight up to now. The refresh starts with
            // FullNaletList still null, so that first pass collects no selection and never calls
            // CheckIsDetailsExpanded.
            this.BeginDate = DateTime.Now.Date;
            this.EndDate = DateTime.Now;
            RefreshCommand.Execute(null);
        }

        #endregion ctor

        #region private methods

        /// <summary>
        /// Возможность постановки налета в очередь
        /// </summary>
        /// <param name="tuple"></param>
        /// <returns></returns>
        private bool SendCanExecute(object tuple)
        {
            // Requires at least one selected row and a non-empty send menu. The menu part stays
            // false until SendAbonentItems has been read.
            return SelectedItems != null && SelectedItems.Count > 0 && sendAbonentItems != null && sendAbonentItems.Count > 0;
        }

        /// <summary>
        /// Постановка налета в очередь
        /// </summary>
        /// <param name="obj"></param>
        private void Send(object obj)
        {
            // Runs SendInternal on a thread-pool task, passing the command parameter as its state
            // object, so the calling thread does not wait for it.
            Task.Factory.StartNew(SendInternal, obj);
        }

        private void SendInternal(object obj)
        {
        }

        #endregion private methods

        #region override methods

        /// <summary>
        /// Данный метод вызывает <see cref="Torsalin.UI.MVVM.XceedGridViewModelBase{TContext}.RefreshCommand"/>
        /// Обновление данных списка налетов
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                // For example, an EndDate at 14:30 becomes 23:59:59 of the same day as the upper
                // bound, with BeginDate as the lower bound. The query keeps rows with dPolet >=
                // begin and dPolet < end.
                DateTime begin = BeginDate;
                DateTime end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);

                // Запомнить, что было выбрано, и что открыто перед презагрузкой данных
                List<string> curSelectedItems = new List<string>();
                List<string> opened = new List<string>();
                // CheckIsDetailsExpanded is invoked for every current row whenever FullNaletList
                // exists, so it must be assigned before any refresh that follows a load. Ids are
                // kept rather than model references because the rows are about to be replaced by
                // new NaletModel objects.
                opened = FullNaletList != null ? (from o in FullNaletList where CheckIsDetailsExpanded(o) select o.Nalet.id).ToList() : opened;

                // Selected ids are gathered only when the list already has rows and a selection
                // exists.
                if (FullNaletList != null && FullNaletList.Count > 0)
                {
                    if (SelectedItems != null)
                    {
                        foreach (NaletModel v in SelectedItems)
                        {
                            curSelectedItems.Add(v.Nalet.id);
                        }
                    }
                }


                IClientContext context = RC.GetContext<YasenOldEntities>();
                // Nalet entities are loaded with every listed Include path, ordered by dPolet and
                // filtered to the range. Each one is wrapped in a new NaletModel, and assigning
                // the result raises the property change.
                FullNaletList = new ObservableCollection<NaletModel>(
                    context.GetList<Nalet>(q => q.Include("VS.Marka")
                                                    .Include("NaletOsmotr.ALO")
                                                    .Include("NaletLich.LS")
                                                    .Include("NaletGruppa")
                                                    .Include("NaletWork.Vrem")
                                                    .Include("NaletWork.Prinad")
                                                    .Include("NaletWork.Fires.Lesvo")
                                                    .Include("NaletWork.Fires.Leshoz")
                                                    .Include("NaletWork.Fires.Dinamika")
                                                    .Include("NaletWork.Fires.ALO")
                                                    .Include("ALO.Ter")
                                                    .Include("VS.Dogovor.Podr").OrderBy(x => x.dPolet).Where(x => x.dPolet >= begin && x.dPolet < end)).Select(x => new NaletModel(x)));
                // Заново выбрать и раскрыть, что было
                if (WasRefreshed != null)
                {
                    // Old selection and expansion are mapped onto the new instances by Nalet id.
                    // For example, if two ids were selected and one no longer loads, curSelItems
                    // holds one item.
                    List<NaletModel> curSelItems = FullNaletList.Where(o => curSelectedItems.Contains(o.Nalet.id)).ToList();
                    List<NaletModel> expItems = FullNaletList.Where(o => opened.Contains(o.Nalet.id)).ToList();
                    WasRefreshed.Invoke(curSelItems, expItems);
                }
                // Selection is then reset to the first row, whatever WasRefreshed handlers
                // restored. An empty result gives a one-element list holding FirstOrDefault's
                // default.
                SelectedItems = new List<NaletModel> { FullNaletList.FirstOrDefault() };
            }
            catch (ClientContextException exc)
            {
                // Context errors show their own UI message without logging. Any other failure is
                // logged and shown as a generic message.
                ModalMessageBox.MessageBox.Show(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                RC.Get<ILog>().Error("Ошибка получения списка налетов.", exc, true);
                ModalMessageBox.MessageBox.Show("Ошибка получения списка налетов. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs after success or failure. CanSendNalet is recomputed only when the send
                // menu has entries; otherwise it keeps its last value.
                if (sendAbonentItems != null && sendAbonentItems.Count > 0 && FullNaletList != null)
                {
                    CanSendNalet = FullNaletList.Count > 0;
                }
            }
        }

        /// <summary>
        /// Реализация команды на добавление нового налета
        /// </summary>
        protected override void AddInternal()
        {
            try
            {
                // Initialize is called here without a model, unlike EditInternal, which passes the
                // reloaded one.
                NaletCard a = new NaletCard();
                a.Initialize();
                RC.Get<IUIPageManager>().Open(a);
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("При добавлении налета произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Реализация команды для редактирования имеющегося налета
        /// </summary>
        protected override void EditInternal()
        {
            try
            {
                // Nothing happens with no selection; with several selected rows only the first is
                // edited.
                if (SelectedItems == null || SelectedItems.Count == 0)
                {
                    return;
                }
                NaletModel selItem = SelectedItems.OfType<NaletModel>().First();
                // If a card for this model is already open, it is activated instead of opening a
                // second one.
                IUIPage card = RC.Get<IUIPageManager>().Find(typeof(NaletCard).FullName, selItem);
                if (card != null)
                {
                    card.Activate();
                    return;
                }

                //--------- Получаем редактируемую запись из контекста
                IClientContext context = RC.GetContext<YasenOldEntities>();
                // The record is queried again by id with the same Include paths as the grid load,
                // so the card works on an entity from this query rather than selItem's entity.
                NaletModel model = context.GetList<Nalet>(q => q.Include("VS.Marka")
                                                                .Include("NaletOsmotr.ALO")
                                                                .Include("NaletLich.LS")
                                                                .Include("NaletGruppa")
                                                                .Include("NaletWork.Vrem")
                                                                .Include("NaletWork.Prinad")
                                                                .Include("NaletWork.Fires.Lesvo")
                                                                .Include("NaletWork.Fires.Leshoz")
                                                                .Include("NaletWork.Fires.ALO")
                                                                .Include("NaletWork.Fires.Dinamika")
                                                                .Include("ALO.Ter")
                                                                .Include("VS.Dogovor.Podr").Where(x => x.id == selItem.Nalet.id))
                                          .Select(x => new NaletModel(x)).FirstOrDefault();
                //---------

                NaletCard naletCard = new NaletCard();
                naletCard.Initialize(model);                
                RC.Get<IUIPageManager>().Open(naletCard);
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("При редкатировании налета произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Реализация команды для удаления
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                // An empty selection returns before any card is closed or anything is saved.
                List<NaletModel> delItems = SelectedItems.OfType<NaletModel>().ToList();
                if (!delItems.Any())
                {
                    return;
                }
                // Запомнить Id'шники удаляемых
                List<string> ids = new List<string>();
                delItems.ForEach(x =>
                {
                    // Если был открыт - нужно закрыть
                    IUIPage res = RC.Get<IUIPageManager>().Find(typeof(NaletCard).FullName, x);
                    if (res != null)
                    {
                        // Open cards for the rows being deleted are closed through the application
                        // dispatcher, with false passed to Close.
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => res.Close(false)));
                    }
                    ids.Add(x.Nalet.id);
                });

                IClientContext ctx = RC.GetContext<YasenOldEntities>();
                IEntityMonitor emon = RC.Get<IEntityMonitor>();
                // Entities are reloaded by the collected ids, marked deleted and saved in one
                // SaveObject call. Monitor notification comes after the save, so a failing save
                // skips it and also skips the local removal below.
                List<Nalet> nalets = ctx.GetList<Nalet>(q => q.Where(x => ids.Contains(x.id))).ToList();
                nalets.ForEach(x => x.MarkAsDeleted());
                ctx.SaveObject(nalets);
                nalets.ForEach(x => emon.Notify(EntityMonitorEvent.Deleted, x));
                // Rows are removed locally because Notify reloads on Nalet events only for Created
                // or Changed, so a Deleted event for Nalet does not refresh the list.
                delItems.ForEach(x => FullNaletList.Remove(x));
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("При редкатировании налета произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Same CanSendNalet update as after a refresh. Deleting the last row turns it off
                // when the menu has entries.
                if (sendAbonentItems != null && sendAbonentItems.Count > 0 && FullNaletList != null)
                {
                    CanSendNalet = FullNaletList.Count > 0;
                }
            }
        }

        #endregion override methods

        #region IEntityMonitorSubscriber

        /// <summary>
        /// Оповещение об изменении/добавлении/удалении налета
        /// </summary>
        /// <param name="monitorEvent">Действие, которое произошло</param>
        /// <param name="entities">Элементы, вызвавшие действие</param>
        public void Notify(EntityMonitorEvent monitorEvent, System.Collections.ICollection entities)
        {
            // Nalet entities trigger a reload only for Created or Changed events; Deleted and
            // others are ignored here.
            if (entities.OfType<Nalet>().Any())
            {
                if (monitorEvent == EntityMonitorEvent.Created || monitorEvent == EntityMonitorEvent.Changed)
                {
                    RefreshCommand.Execute(null);
                }
            }

            // Выполнить обновление при изменении связанных данных налета
            if (entities.OfType<NaletGruppa>().Any() ||
                entities.OfType<NaletLich>().Any() ||
                entities.OfType<NaletOsmotr>().Any() ||
                entities.OfType<NaletWork>().Any())
            {
                // Any event on the related types reloads, Deleted included. A collection holding
                // both a Nalet and a related entity runs the refresh command twice.
                RefreshCommand.Execute(null);
            }

            // When the first NaletWork in the collection has a Vrem.Id_vrem containing "2", a
            // Changed event is sent through the monitor with this view model as the entity. The
            // null-conditional only guards the monitor lookup.
            if (entities.OfType<NaletWork>().Any() && (entities.OfType<NaletWork>().First().Vrem.Id_vrem.Contains("2")))
                RC.Get<IEntityMonitor>()?.Notify(EntityMonitorEvent.Changed, this);
        }

        #endregion IEntityMonitorSubscriber

        /// <summary>
        /// Проверка, раскрыты ли детали записи таблицы
        /// </summary>
        internal delegate bool AreDetailsExpanded(object dataRecord);
    }
}
