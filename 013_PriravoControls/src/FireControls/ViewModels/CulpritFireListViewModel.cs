/*
 * Shows fire culprit records in a grid, filtered by a date range, and lets the user open, add and
 * delete them. RefreshInternal loads each CulpritFire whose fire has a dynamics entry inside the
 * range, wraps it in a CulpritFireViewModel, replaces CulpritFireList and resets SelectedItems.
 * The entity monitor calls Notify when culprits are added or updated, and Notify runs
 * RefreshCommand. Add and edit open a CulpritFireControl page through the page manager.
 * DeleteInternal closes any open pages for the selected rows, saves the records as deleted,
 * notifies the monitor and removes the rows from the list in place.
 */
using Priravo.Client.ViewModel;
using Priravo.Controls.FireControls;


using Data.Gis.Model.BaseObject;
using Data.Gis.Services;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

using Torsalin.Common.Notification;

using Torsalin.GenUI.Interfaces;

using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;


using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.FireControls.ViewModels
{
    /// <summary>
    /// ViewModel для Виновников пожаров.
    /// </summary>
    public class CulpritFireListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber
    {
        
        /// <summary>
        /// Sets the default range from today's midnight to the current moment, then subscribes to
        /// the monitor so Notify receives CulpritFire events.
        /// </summary>
        public CulpritFireListViewModel()
        {
            BeginDate = DateTime.Now.Date;
            EndDate = DateTime.Now;

            RC.Get<IEntityMonitor>().Subscribe(typeof(CulpritFire), this);
        }

        private DateTime beginDate;
        /// <summary>
        /// Начальная дата
        /// </summary>
        public DateTime BeginDate
        {
            get { return beginDate; }
            set
            {
                // Raises PropertyChanged only when the value differs, so setting the same date
                // again does not make bindings react.
                if (beginDate != value)
                {
                    beginDate = value;
                    RaisePropertyChanged(nameof(BeginDate));
                }
            }
        }

        /// <summary>
        /// RefreshInternal replaces this collection whole, while DeleteInternal removes rows from
        /// it in place.
        /// </summary>
        private ObservableCollection<CulpritFireViewModel> culpritFireList;

        private DateTime endDate;

        /// <summary>
        /// Конечная дата
        /// </summary>
        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                if (endDate != value)
                {
                    endDate = value;
                    RaisePropertyChanged(nameof(EndDate));
                }
            }
        }

        /// <summary>
        /// Список справочника Виновников пожара отфильтрованый по параметрам Начальная дата - конечная дата
        /// </summary>
        public ObservableCollection<CulpritFireViewModel> CulpritFireList
        {
            get { return culpritFireList; }
            // Only this class assigns the list, and each assignment raises PropertyChanged so the
            // bound grid picks up the new collection.
            private set
            {
                culpritFireList = value;
                RaisePropertyChanged(nameof(CulpritFireList));
            }
        }

        #region IEntityMonitorSubscriber methods

        /// <summary>
        /// Уведомление о событиях с записями зарегистрированных подписчиком сущностей.
        /// </summary>
        /// <param name="monitorEvent">событие</param>
        /// <param name="entities">сущности, для которых произошло событие</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection entities)
        {
            // Skips the notification unless the collection holds at least one CulpritFire.
            if (entities.OfType<CulpritFire>().Any())
            {
                // Deletions are not reloaded here, because DeleteInternal removes its own rows
                // from CulpritFireList.
                if (monitorEvent == EntityMonitorEvent.ObjectAdded
                    || monitorEvent == EntityMonitorEvent.ObjectUpdated)
                    RefreshCommand.Execute(null);
            }
        }

        #endregion

        #region Действия

        /// <summary>
        /// Handlers receive the rows that were selected before the reload, found again by
        /// CulpritFireId among the newly built view models.
        /// </summary>
        public event Action<List<CulpritFireViewModel>> WasRefreshed;

        protected override void RefreshInternal()
        {
            try
            {
                DateTime begin = BeginDate;
                // Moves the end to 23:59:59 of EndDate's day, so an EndDate of 14:30 still
                // includes entries logged later that day. The begin keeps its own time, which is
                // midnight by default.
                DateTime end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);

                // The selected ids are saved before the list is replaced, because the new rows are
                // new objects and can only be matched by id.
                List<Guid> curSelectedItems = new List<Guid>();
                if (CulpritFireList != null &&
                    CulpritFireList.Count > 0 &&
                    SelectedItems != null)
                {
                    foreach (CulpritFireViewModel culpritFireViewModel in SelectedItems)
                    {
                        curSelectedItems.Add(culpritFireViewModel.CulpritFireId);
                    }
                }

                var c = RC.GetContext<YasenOldEntities>();
                
                // Loads the fire together with its Leshoz, Prinad and Dinamika in the same query
                // and keeps a culprit when any dynamics time falls between begin and end
                // inclusive. Rows are sorted by DetectTime.
                CulpritFireList = new ObservableCollection<CulpritFireViewModel>(
                                c.GetList<CulpritFire>(q => q.Include("Fires")
                                    .Include("Fires.Leshoz")
                                    .Include("Fires.Prinad")
                                    .Include("Fires.Dinamika")
                                    .Where(z => z.Fires.Dinamika.Any(y => y.tDateTime >= begin && y.tDateTime <= end)))
                                .Select(x => new CulpritFireViewModel(x)).OrderBy(v => v.DetectTime));
                if (WasRefreshed != null)
                    WasRefreshed(CulpritFireList.Where(o => curSelectedItems.Contains(o.CulpritFireId)).ToList());

                // Selects the first row. If nothing matched, FirstOrDefault gives null, so the
                // selection holds one null entry.
                SelectedItems = new List<CulpritFireViewModel> {CulpritFireList.FirstOrDefault()};
            }
            catch (ClientContextException cex)
            {
                // A ClientContextException already carries a message meant for the user. Any other
                // error is logged and only a general message is shown.
                ModalMessageBox.Show(cex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error("Ошибка получения списка виновников пожара.", ex);
                ModalMessageBox.Show("Ошибка получения виновников пожара. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void AddInternal()
        {
            try
            {
                var view = new CulpritFireControl();
                // A null model opens an empty card for creating a new culprit.
                view.Initialize(null);
                RC.Get<IUIPageManager>().Open(view, false);
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex);
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                ModalMessageBox.Show("При добавлении виновника пожара произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void EditInternal()
        {
            try
            {
                // Editing needs a selection and silently does nothing without one.
                if (SelectedItems == null || SelectedItems.Count == 0)
                    return;

                // With several rows selected, only the first one is edited.
                var selItem = SelectedItems.OfType<CulpritFireViewModel>().First();
                // If a page is already open for this row, it is brought to the front so the same
                // record is not opened twice.
                IUIPage existPage = RC.Get<IUIPageManager>().Find(typeof(CulpritFireControl).FullName, selItem);
                if (existPage != null)
                    existPage.Activate();
                else
                {
                    var c = RC.GetContext<YasenOldEntities>();
                    // Loads the record again by id, with its fire graph, instead of reusing the
                    // grid row. If the record is no longer found, model is null and the card opens
                    // empty, as in AddInternal.
                    var model = c.GetList<CulpritFire>(q => q.Include("Fires")
                                                             .Include("Fires.Leshoz")
                                                             .Include("Fires.Prinad")
                                                             .Include("Fires.Dinamika")
                                                             .Where(x => x.CulpritFireId == selItem.CulpritFireId))
                        .Select(x => new CulpritFireViewModel(x)).FirstOrDefault();
                    var view = new CulpritFireControl();
                    view.Initialize(model);
                    RC.Get<IUIPageManager>().Open(view, false);
                }
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex);
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                ModalMessageBox.Show("При редактировании виновника пожара произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void DeleteInternal()
        {
            try
            {
                var selItem = SelectedItems.OfType<CulpritFireViewModel>().ToList();
                if (!selItem.Any())
                    return;
                List<Guid> ids = new List<Guid>();
                // For each selected row, closes its open card without saving and records its id
                // for the database query.
                selItem.ForEach(x =>
                {
                    IUIPage res = RC.Get<IUIPageManager>().Find(typeof(CulpritFireControl).FullName, x);
                    if (res != null)
                    {
                        // Dispatcher.Invoke runs Close on the UI thread and waits for it to finish
                        // before the loop continues.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            res.Close(false);
                        });
                    }
                    ids.Add(x.CulpritFireId);
                });

                var c = RC.GetContext<YasenOldEntities>();
                var emon = RC.Get<IEntityMonitor>();
                // The entities are fetched again by id. Each is marked deleted and saved one at a
                // time, so an error partway through leaves the earlier ones already saved.
                var culpritFireList = c.GetList<CulpritFire>(q => q.Where(x => ids.Contains(x.CulpritFireId))).ToList();
                culpritFireList.ForEach(x => x.MarkAsDeleted());

                foreach (var culpritFire in culpritFireList)
                {
                    c.SaveObject(culpritFire);
                }

                // The monitor is told only after every save has succeeded. The rows are then
                // removed by their instances from the current list.
                culpritFireList.ForEach(x => emon.Notify(EntityMonitorEvent.ObjectDeleted, x));
                selItem.ForEach(x => CulpritFireList.Remove(x));
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex);
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                ModalMessageBox.Show("При редкатировании виновника пожара произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

    }
}
