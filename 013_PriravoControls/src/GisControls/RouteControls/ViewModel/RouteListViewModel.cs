


/*
 * Backs a grid of routes. It loads them from the YasenOldEntities context, opens a route card to
 * add or edit one, and deletes the selected routes along with their Route2Point links unless a
 * flight log refers to any of them. The constructor subscribes to RoutePoint notifications and
 * loads the list once. Deleting, the card callback and monitor notifications all end in
 * UpdateData, which re-runs the base RefreshCommand. Failures appear in modal message boxes: a
 * UIException shows its own UIMessage, and other exceptions show generic text.
 */
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.ModalMessageBox;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Priravo.Controls.GisControls.RouteControls.ViewModel
{
    /// <summary>
    /// Implementing IEntityMonitorSubscriber&lt;RoutePoint&gt; lets the entity monitor call Notify
    /// when route points change.
    /// </summary>
    public class RouteListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<RoutePoint>
    {
        private ObservableCollection<Route> 
            routeList;
        /// <summary>
        /// Each refresh replaces the whole collection, so the setter raises the change notification
        /// to make the grid rebind.
        /// </summary>
        public ObservableCollection<Route> RouteList
        {
            get => routeList;
            private set
            {
                routeList = value;
                RaisePropertyChanged("RouteList");
            }
        }
        /// <summary>
        /// The design-mode check keeps the designer from reaching RC services. If no monitor is
        /// registered, there is no subscription, but the list still loads.
        /// </summary>
        public RouteListViewModel() {
            if (!IsInDesignMode)
            {
                IEntityMonitor monitor = RC.Get<IEntityMonitor>();

                if (monitor != null)
                {
                    monitor.Subscribe<RoutePoint>(this);
                }

                RefreshCommand.Execute(null);
            }
        }
        /// <summary>
        /// Both catch blocks log the exception. If loading fails, RouteList keeps its previous
        /// collection.
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                    RouteList = RC.GetContext<YasenOldEntities>().GetObservable<Route>();
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(ex.UIMessage,
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// A new route starts with a fresh Guid, a TimeFlight of zero and IsActive set. This method
        /// only hands it to the card and does not add it to the context.
        /// </summary>
        protected override void AddInternal()
        {
            Route item = new Route()
            {
                Id = Guid.NewGuid(),
                TimeFlight=(short)0,
                IsActive=true
            };

            ShowRouteCard(item, CardEditMode.Insert);
        }

        protected override void EditInternal()
        {
            // This guard runs before First(). When several rows are selected, only the first route
            // opens.
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }

            Route item = SelectedItems.OfType<Route>().First();

            if (item != null)
            {
                ShowRouteCard(item, CardEditMode.Update);
            }
        }


        protected override void DeleteInternal()
        {

            try
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                {
                    return;
                }

                var context = RC.GetContext<YasenOldEntities>();

                // This is a deferred query over SelectedItems. It is enumerated twice, once for
                // the ids and once in the loop.
                var routeList = SelectedItems.OfType<Route>();
                var removeRouteCollection = new List<Route>();
                var removePoint2RouteCollection = new List<Route2Point>();

                var rListIds = routeList.Select(x => x.Id).ToList();

                // The check covers all selected routes in one query. If any flight log references
                // any of them, the whole delete stops before anything is marked. For example,
                // selecting three routes where one has a log deletes none.
                var listFlightLog = context.GetList<FlightLog>(q => q.Where(x => rListIds.Contains(x.RouteId)));

                if (listFlightLog.Count > 0)
                {
                    throw new UIException("Невозможно удалить выбранные маршруты, т.к. есть связь с существующим бортовым журналом.");
                }

                // Each route's Route2Point links are marked and collected before the route itself.
                foreach (var item in routeList)
                {
                    //Удаление 
                    var pointList = context.GetList<Route2Point>(x => x.Where(r => r.RouteId == item.Id));

                    if (pointList != null && pointList.Count > 0)
                    {
                        foreach (var point in pointList)
                        {
                            point.MarkAsDeleted();
                            removePoint2RouteCollection.Add(point);
                        }
                    }
                    item.MarkAsDeleted();
                    removeRouteCollection.Add(item);
                }

                // The link list is saved before the routes it points to, and it is saved even when
                // it is empty.
                context.SaveObject(removePoint2RouteCollection);

                if (removeRouteCollection.Count > 0)
                {
                    context.SaveObject(removeRouteCollection);

                    // Only the routes are reported to the monitor, not their links.
                    RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Deleted,
                        removeRouteCollection.ToList());
                }
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage,
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("При удалении возникла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally {
                // The finally block reloads the grid in every case: success, the flight-log
                // refusal, or the early return inside try.
                UpdateData();
            }

        }
       
        /// <summary>
        /// The event kind and the entities are ignored, so any RoutePoint change reloads the whole
        /// route list.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<RoutePoint> entities)
        {
            UpdateData();
        }
        private void ShowRouteCard(Route item, CardEditMode cardEditMode)
        {
            if (item == null)
            {
                return;
            }

            // An open card is looked up by the card type's full name and the route object. A match
            // is brought to the front instead of opening a second card.
            var existCardPage = RC.Get<IUIPageManager>()
                .Find(typeof(RouteCard).FullName, item);

            if (existCardPage != null)
            {
                //Если карточка уже открыта.
                existCardPage.Activate();
                return;
            }

            try
            {
                RouteCard card = new RouteCard();
                // UpdateData is passed as the card's callback so the card can refresh this list.
                card.Initialize(new Tuple<Route, Action, CardEditMode>(item, UpdateData, cardEditMode));

                RC.Get<IUIPageManager>().Open(card, false);
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(ex.UIMessage,
                    "Ошибка при открытии карточки маршрута", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("При открытии карточки маршрута произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        private void UpdateData()
        {
            RefreshCommand.Execute(null);
        }


    }
}
