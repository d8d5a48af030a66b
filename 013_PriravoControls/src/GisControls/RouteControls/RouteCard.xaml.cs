/*
 * Edits a route and its ordered chain of waypoint links (Route2Point), loads those links on a
 * background task, lets the user insert or remove them and saves everything through a chain of
 * asynchronous context calls. Initialize picks the route and calls LoadData. LoadData binds the
 * route as DataContext, resets the pending deleted and modified lists and starts LoadPPMList;
 * loaded items reach the grid's collection through the Dispatcher, and LoadedDataFromDatabase then
 * restores sorting and recomputes distance and time. Adding and deleting go through AddItem or
 * DeleteItem, may pause on a RouteSegmentCard when no segment joins the new neighbours, and resume
 * in callbacks that read the pending state from newItemInfo or delItemInfo. Any change of
 * DistanceValue or CurrentSpeed recomputes TimeLengthValue. Saving runs the route first, then the
 * deleted links, then the renumbered links, then AfterSave, with each step started from the
 * previous one's completion callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading.Tasks;

using Priravo.Common.Model;
using Priravo.Controls.ServiceControls;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Priravo.Client.Logic;
using Torsalin.Environment;
using Torsalin.Common.Reporting;
using System.IO;
using Priravo.Controls;

namespace Priravo.Controls.GisControls.RouteControls
{
    /// <summary>
    /// Карточка для создания или редактирования маршрута и создания цепочки ППМ для него 
    /// </summary>
    public partial class RouteCard : PersistablePageContent
    {
        //Выбранный маршрут
        private Route route;
        //Действие, вызываемое при закрытии
        private Action method;
        //Ppm, составляющие маршрут
        private ObservableCollection<Route2Point> route2PointList;
        //Список удаленных ppm
        private List<Route2Point> deletedRoute2PointList;
        //Список измененных ppm
        private List<Route2Point> modifiedRoute2PointList;

        // Для обработки асинхронного добавления сегмента
        private NewItemInfo newItemInfo;
        // Для обработки асинхронного удаления сегмента
        private DelItemInfo delItemInfo;

        /// <summary>
        /// Сортировка для грида
        /// </summary>
        private System.Collections.Generic.List<SortDescription> oldMarkSorting;

        /// <summary>
        /// Формат координат 
        /// </summary>
        private CoordinatesFormatEnum coordinatesFormat;

        /// <summary>
        /// Зависимое свойство - расстояние в километрах
        /// </summary>
        public static readonly DependencyProperty DistanceValueProperty = DependencyProperty.Register("DistanceValue", typeof(double), typeof(RouteCard), new PropertyMetadata(0.0, OnDistanceChanged));

        /// <summary>
        /// Расстояние в километрах
        /// </summary>
        public double DistanceValue
        {
            get { return (double)GetValue(DistanceValueProperty); }
            set { SetValue(DistanceValueProperty, value); }
        }

        /// <summary>
        /// WPF calls this static callback only when the stored value actually changes, so setting
        /// the same distance again does not recalculate the time. It forwards to the instance
        /// method, which does the recalculation.
        /// </summary>
        private static void OnDistanceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((RouteCard)obj).OnDistanceChanged(args);
        }

        private void OnDistanceChanged(DependencyPropertyChangedEventArgs args)
        {
            //Пересчитываем время
            CalculateTimeLength();
        }

        /// <summary>
        /// Зависимое свойство - время прохождения маршрута в минутах
        /// </summary>
        public static readonly DependencyProperty TimeLengthValueProperty = DependencyProperty.Register("TimeLengthValue", typeof(short?), typeof(RouteCard), new PropertyMetadata(null));

        /// <summary>
        /// Время прохождения маршрута в минутах
        /// </summary>
        public short? TimeLengthValue
        {
            get { return (short?)GetValue(TimeLengthValueProperty); }
            set { SetValue(TimeLengthValueProperty, value); }
        }

        /// <summary>
        /// Зависимое свойство - текущая скорость
        /// </summary>
        public static readonly DependencyProperty CurrentSpeedProperty = DependencyProperty.Register
            ("CurrentSpeed", typeof(int), typeof(RouteCard), new PropertyMetadata(180, OnCurrentSpeedChanged));
        /// <summary>
        /// Текущая скорость
        /// </summary>
        public int CurrentSpeed
        {
            get { return (int)GetValue(CurrentSpeedProperty); }
            set { SetValue(CurrentSpeedProperty, value); }
        }
        private static void OnCurrentSpeedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((RouteCard)obj).OnCurrentSpeedChanged(args);
        }

        private void OnCurrentSpeedChanged(DependencyPropertyChangedEventArgs args)
        {
            // Distance and speed both feed the travel time, so a change to either recomputes it.
            // The registered default speed of 180 applies until a binding or code sets another
            // value.
            CalculateTimeLength();
        }
        
        /// <summary>
        /// Конструктор
        /// </summary>
        public RouteCard()
        {
            InitializeComponent();

            // Focus is set on Loaded because the name box cannot take keyboard focus before the
            // page's visual tree is in place.
            Loaded += RouteCardLoaded;
        }

        /// <summary>
        /// При загрузке формы устанавливаем фокус на первый контрол
        /// </summary>
        private void RouteCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrRouteName.Focus();
        }

        /// <summary>
        /// Инициализация карточки
        /// </summary>
        public override void Initialize(object data)
        {
            // Any exception raised below ends in one of the two catches, which set the same error
            // label and log the exception. This includes the two exceptions thrown here and a null
            // reference when data is not a Tuple<Route, Action, CardEditMode>.
            try
            {
                //Получим формат координат
                var coordinateFormatAdjustmentModel = RC.Get<CoordinateFormatAdjustmentModel>();
                // Without a registered adjustment model, coordinates fall back to degrees, minutes
                // and seconds. The chosen format is later used to build the latitude and longitude
                // text of every loaded or added point.
                if (coordinateFormatAdjustmentModel != null)
                {
                    coordinatesFormat = coordinateFormatAdjustmentModel.CoordinateFormat;
                }
                else
                {
                    coordinatesFormat = CoordinatesFormatEnum.DegreesMinutesSeconds;

                }
                // This sort is added before LoadData, which copies the grid's sort descriptions
                // into oldMarkSorting. As a result, ascending Number order is what
                // LoadedDataFromDatabase restores after each load.
                ctrGridPPM.Items.SortDescriptions.Add(new SortDescription("Number",ListSortDirection.Ascending));

                // The tuple carries the route to edit and the action that AfterSave invokes once
                // the whole save chain has finished.
                Tuple<Route, Action, CardEditMode> tupleParams = data as Tuple<Route, Action, CardEditMode>;
                Route newRoute = tupleParams.Item1;
                method = tupleParams.Item2;

                // A route that is not in the Added state is fetched again from the context by Id,
                // so the card edits the instance the context returns rather than the caller's. A
                // newly added route has no stored row yet and is used as given.
                if (newRoute.ChangeTracker.State != ObjectState.Added)
                {
                    //Получим контекст
                    IClientContext context = RC.GetContext<YasenOldEntities>();
                    if (context == null)
                    {
                        throw new ClientContextException("Ошибка получения контекста.");
                    }

                    route = context.GetList<Route>(it => it.Where(q => q.Id == newRoute.Id)).FirstOrDefault();
                }
                else
                {
                    route = newRoute;
                }

                if (route == null)
                {
                    throw new ClientContextException("Ошибка получения объекта.");
                }

                LoadData(route);
            }
            catch (ClientContextException ex)
            {
                ctrError.Content = "Ошибка заполнения карточки маршрута";
                RC.Get<ILog>().Error("Ошибка заполнения карточки маршрута", ex, true);
            }
            catch (Exception ex)
            {
                ctrError.Content = "Ошибка заполнения карточки маршрута";
                RC.Get<ILog>().Error("Ошибка заполнения карточки маршрута", ex, true);
            }
        }

        /// <summary>
        /// Проверка данных на совпадение с уже показанным объектом
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            // Returns true only when both sides are present and data is a Route with the same Id
            // as the shown route. A non-blank key must also equal this type's full name, which is
            // the key TextBox_TextChanged passes to SetCaption.
            if ((data == null) || (route == null))
                return false;

            Route parameters = data as Route;

            if (parameters != null)
            {
                if (String.IsNullOrWhiteSpace(key))
                    return parameters.Id == route.Id;
                else
                    return String.Equals(key, GetType().FullName) && parameters.Id == route.Id;
            }

            return false;
        }

        /// <summary>
        /// Получение заголовка формы
        /// </summary>
        /// <returns>Возвращает строку - заголовок формы</returns>
        public override string GetPageTitle()
        {
            // With a route named "A1" the title is "Маршрут: A1". Before Initialize has set a
            // route, the title is just "Маршрут".
            string Title = "Маршрут";
            if (route != null)
            {
                Title += ": " + route.Name;
            }
            return Title;
        }

        /// <summary>
        /// Сохранение
        /// </summary>
        public override bool Save()
        {
            // The result only tells whether the asynchronous save was started after validation.
            // Its real outcome arrives later in SaveDeleted, SaveModified and AfterSave.
            return SaveObj();
        }

        /// <summary>
        /// Расчет времени маршрута
        /// </summary>
        private void CalculateTimeLength()
        {
            try
            {
                // Zero speed short-circuits to zero minutes, so the route logic is not called with
                // a zero speed.
                if (CurrentSpeed == 0)
                {
                    TimeLengthValue = (short)0;

                    return;
                }
                     
                var logic = new BortJournalLogic();
                // The cast truncates TotalMinutes, so a calculated 90.6 minutes is shown as 90.
                TimeLengthValue = (short) logic.CalculateRouteTimeLength(DistanceValue, CurrentSpeed).TotalMinutes;
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка расчета времени маршрута.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка расчета времени маршрута, обратитесь к программисту. Подробности в логе",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error("При расчете времени маршрута произошла ошибка", ex, true);
            }
        }

        /// <summary>
        /// Загрузка данных в поля формы
        /// </summary>
        private void LoadData(Route route)
        {
            try
            {
                //Очистим данные для маршрута для избежания дублирования данных в гриде
                route.Route2Point.Clear();
                // Clearing the route's own link collection first means the grid is filled only
                // from the separate query in LoadDataFromDatabase. Binding the route as
                // DataContext makes it the object that SaveObj, AfterSave and the refresh button
                // read back.
                DataContext = route;

                // Fresh lists drop any pending deletes and renumberings, so they match the new
                // collection that LoadPPMList builds from the database.
                deletedRoute2PointList = new List<Route2Point>();
                modifiedRoute2PointList = new List<Route2Point>();

                //Запомним текущее состояние сортировки
                oldMarkSorting = ctrGridPPM.Items.SortDescriptions.ToList();

                // Returns as soon as the background load is started. The grid fills later on the
                // UI thread, and the wait overlay covers the card meanwhile.
                LoadPPMList(route);
            }
            catch (ClientContextException ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show(ex.UIMessage, "Ошибка получения данных.");
            }
            catch (Exception ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show("Ошибка получения данных, обратитесь к программисту. Подробности в логе", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error("При открытии формы произошла ошибка", ex, true);
            }
        }

        /// <summary>
        /// Сохранение объекта
        /// </summary>
        /// <returns></returns>
        private bool SaveObj()
        {
            // Clears the previous message so that only this attempt's validation or error text is
            // shown.
            ctrError.Content = "";

            try
            {
                // Получаем контекст
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения контекста.");
                }

                // A missing DataContext returns false without any message. The checks below
                // instead throw UIException, so the catch puts their text into the error label and
                // returns false.
                if (DataContext == null)
                    return false;

                Route route = DataContext as Route;
                if(route == null)
                    throw new UIException("Нельзя сохранить пустой объект.");

                if(String.IsNullOrEmpty(route.Name))
                    throw new UIException("Необходимо указать название маршрута.");

                // Ordering by Number finds the first waypoint whatever the collection's insertion
                // order. With no items, the coordinate check is skipped and an empty route can be
                // saved.
                List<Route2Point> orderroute2PointList = route2PointList.OrderBy(x => x.Number).ToList(); ;
                if (orderroute2PointList.Count > 0)
                {
                    // A zero latitude or a zero longitude counts as missing, so a first point
                    // lying at either zero value is rejected.
                    if (orderroute2PointList[0].RoutePoint.Latitude == 0 ||
                        orderroute2PointList[0].RoutePoint.Longitude == 0)
                    {
                        throw new UIException("Первый ППМ должен иметь координаты.");
                    }
                }

                // The wait overlay stays visible until AfterSave or one of the error handlers in
                // the save chain hides it.
                ctrWait.Content = new SplashWaitControl();
                ctrWait.Visibility = Visibility.Visible;

                foreach (Route2Point r2PItem in route2PointList)
                {
                    // Only items created on this card are changed here. Each one gets the route
                    // link and RouteId, and its RoutePoint object is detached; RoutePointId was
                    // already set when AddItemAfterNext built the item.
                    if (r2PItem.ChangeTracker.State == ObjectState.Added)
                    {
                        r2PItem.Route = route;
                        r2PItem.RouteId = route.Id;
                        r2PItem.RoutePoint = null;
                    }
                }

                // The distance shown on the card is stored in the route as its flight length,
                // converted to decimal.
                route.LengthFlight = (decimal?)DistanceValue;

                // Starts the asynchronous chain. The route is saved first, and SaveDeleted runs
                // when that save completes.
                context.SaveObjectBegin(route, SaveDeleted, null);
            }
            catch (UIException ex)
            {
                ctrError.Content = ex.UIMessage;
                return false;
            }
            catch (Exception ex)
            {
                ctrError.Content = "Ошибка при сохранении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error("При сохранении объекта произошла ошибка", ex, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Сохранение - сохранение(удаление) удаленных объектов
        /// </summary>
        private void SaveDeleted(IAsyncResult ar)
        {
            try
            {
                // Получаем контекст
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения контекста.");
                }

                // Any exception from finishing the route save jumps to the catches below, so the
                // deleted items are not saved and the chain stops.
                context.SaveObjectEnd(ar);

                // Items are marked deleted only now, at save time. The list is sent even when it
                // is empty, because its completion callback is what carries the chain on to
                // SaveModified.
                foreach (Route2Point route2Point in deletedRoute2PointList)
                {
                    route2Point.MarkAsDeleted();
                }

                context.SaveObjectBegin(deletedRoute2PointList, SaveModified, null);
            }
            catch (UIException ex)
            {
                // This method runs as the context's completion callback, so UI changes are posted
                // to the Dispatcher. Each catch hides the wait overlay and leaves the card open,
                // with its pending lists as they were.
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ctrWait.Visibility = Visibility.Hidden;
                        ctrError.Content = ex.UIMessage;
                    }));
            }
            catch (TorsalinException)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ctrWait.Visibility = Visibility.Hidden;
                        ctrError.Content = "При сохранении произошла ошибка. Подробности для программиста в логе.";
                    }));
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ctrWait.Visibility = Visibility.Hidden;
                        ctrError.Content = "При сохранении произошла ошибка. Подробности для программиста в логе.";
                    }));
            }
        }

        /// <summary>
        ///  Сохранение - сохранение(обновление) внутренних объектов
        /// </summary>
        private void SaveModified(IAsyncResult ar)
        {
            try
            {
                // Получаем контекст
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения контекста.");
                }

                // Same pattern as SaveDeleted: finish the deletion save, mark the renumbered
                // stored items as modified, then save them with AfterSave as the last step.
                context.SaveObjectEnd(ar);

                foreach (Route2Point route2Point in modifiedRoute2PointList)
                {
                    route2Point.MarkAsModified();
                }

                context.SaveObjectBegin(modifiedRoute2PointList, AfterSave, null);
            }
            catch (UIException ex)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ctrWait.Visibility = Visibility.Hidden;
                        ctrError.Content = ex.UIMessage;
                    }));
            }
            catch (TorsalinException)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ctrWait.Visibility = Visibility.Hidden;
                        ctrError.Content = "При сохранении произошла ошибка. Подробности для программиста в логе.";
                    }));
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ctrWait.Visibility = Visibility.Hidden;
                        ctrError.Content = "При сохранении произошла ошибка. Подробности для программиста в логе.";
                    }));
            }
        }

        /// <summary>
        /// Завершение сохранения - уведомление, обновление данных и закрытие карточки
        /// </summary>
        private void AfterSave(IAsyncResult ar)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения контекста.");
                }

                // Only a failure of the last save is handled in this catch. On success, the final
                // work is posted to the UI thread below.
                context.SaveObjectEnd(ar);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ctrWait.Visibility = Visibility.Hidden;
                        ctrError.Content = "При сохранении произошла ошибка. Подробности для программиста в логе.";
                    }));
                return;
            }

            // On the UI thread, other views are told the route was updated, and the card reloads
            // its links and clears IsDirty. It then closes through ctrCancel_Click before the
            // caller's action runs.
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    var monitor = RC.Get<Torsalin.Common.Notification.IEntityMonitor>();
                    if (monitor != null)
                        monitor.Notify(Torsalin.Common.Notification.EntityMonitorEvent.Update, new List<Route>() { { DataContext as Route } });

                    Route route = DataContext as Route;

                    //Обновим данные
                    LoadData(route);

                    ctrWait.Visibility = Visibility.Hidden;

                    IsDirty = false;

                    ctrCancel_Click(null, null);

                    // The action passed to Initialize runs after the page has been asked to close.
                    if (method != null)
                    {
                        method();
                    }
                }));
        }

        /// <summary>
        /// Удаление ppm из маршрута
        /// </summary>
        private void DeleteItem()
        {
            // With no row selected the button does nothing and shows no message.
            object selectedItem = ctrGridPPM.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }

            try
            {
                Route2Point deletedItem = selectedItem as Route2Point;

                //Сотрируем по номеру
                List<Route2Point> orderroute2PointList = route2PointList.OrderBy(x => x.Number).ToList();

                // A new struct is created for each delete, so neighbours from an earlier delete
                // are not reused.
                delItemInfo = new DelItemInfo();
                delItemInfo.currentItem = deletedItem;

                // Neighbours are taken in Number order. For example, deleting number 3 out of 1 to
                // 5 gives number 2 as previous and number 4 as next; the first and last items have
                // only one neighbour.
                int indexCurItem = orderroute2PointList.IndexOf(deletedItem);
                if (indexCurItem > 0)
                {
                    delItemInfo.previewItem = orderroute2PointList[indexCurItem - 1];
                }
                if (indexCurItem < orderroute2PointList.Count - 1)
                {
                    delItemInfo.nextItem = orderroute2PointList[indexCurItem + 1];
                }

                // Only an item with neighbours on both sides creates a new adjacency when removed.
                // Removing the first or last item, or the only one, goes straight to DeletedItem.
                if (delItemInfo.previewItem != null && delItemInfo.nextItem != null)
                {
                    //Проверим, что удаляемый ppm  между разными точками
                    if (delItemInfo.previewItem.RoutePoint.Id == delItemInfo.nextItem.RoutePoint.Id)
                    {
                        // Removing the item would leave the same waypoint twice in a row, which is
                        // rejected here just as it is when adding.
                        ctrError.Content = "Нельзя подряд располагать одинаковые ППМ.";
                        return;
                    }

                    //Получим контекст
                    IClientContext context = RC.GetContext<YasenOldEntities>();
                    if (context == null)
                    {
                        throw new ClientContextException("Ошибка получения контекста.");
                    }

                    IList<RouteSegment> routeSegmentList = null;
                    routeSegmentList =
                                context.GetList<RouteSegment>(it => it.Where(r => r.RoutePointBegin == delItemInfo.previewItem.RoutePoint.Id
                                                         && r.RoutePointEnd == delItemInfo.nextItem.RoutePoint.Id));

                    // When no segment joins the previous point to the next one, the delete waits.
                    // A RouteSegmentCard opens in insert mode, prefilled with a new segment
                    // between them, and calls DeletedItem when done. If a segment already exists,
                    // the delete finishes at once.
                    if (routeSegmentList == null || routeSegmentList.Count == 0)
                    {
                        RouteSegmentCard routeSegmentCard = new RouteSegmentCard();
                        routeSegmentCard.Initialize(new Tuple<RouteSegment, Action<bool>, CardEditMode, bool>
                            (new RouteSegment { Id = Guid.NewGuid(), RoutePointBegin = delItemInfo.previewItem.RoutePoint.Id, RoutePointEnd = delItemInfo.nextItem.RoutePoint.Id },
                            DeletedItem, CardEditMode.Insert, true));

                        cardContainer.Content = routeSegmentCard;
                        cardContainer.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        DeletedItem(false);
                    }
                }
                else
                {
                    DeletedItem(false);
                }
            }
            catch (UIException ex)
            {
                ctrWait.Visibility = Visibility.Hidden;
                MessageBox.Show(Application.Current.MainWindow, ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (TorsalinException)
            {
                ctrWait.Visibility = Visibility.Hidden;
                MessageBox.Show(Application.Current.MainWindow, "При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка соединения с сервером",
                   MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ctrWait.Visibility = Visibility.Hidden;
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(Application.Current.MainWindow, "При удалении ППМ произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Удаление Ppm
        /// </summary>
        private void DeletedItem(bool isSaved)
        {
            try
            {
                // Hides the segment card that may have led here.
                cardContainer.Visibility = Visibility.Hidden;

                // A stored item is queued for the delete save and dropped from the modified list,
                // so it is not also sent in the update save. An item added on this card only needs
                // to leave the collection.
                if (delItemInfo.currentItem.ChangeTracker.State != ObjectState.Added)
                {
                    deletedRoute2PointList.Add(delItemInfo.currentItem); 
                    modifiedRoute2PointList.RemoveAll(x => x == delItemInfo.currentItem);
                }
                else
                {
                    if (modifiedRoute2PointList.Contains(delItemInfo.currentItem))
                    {
                        modifiedRoute2PointList.Remove(delItemInfo.currentItem);
                    }
                }

                // After removal, every later item moves down to close the gap: deleting number 2
                // from 1, 2, 3, 4 turns 3 into 2 and 4 into 3. Stored items among them are queued
                // for the update save.
                route2PointList.Remove(delItemInfo.currentItem);

                //измененяем номер ppm после удаленного
                foreach (Route2Point route2PointItem in route2PointList.Where(x => x.Number > delItemInfo.currentItem.Number))
                {
                    route2PointItem.Number--;

                    //Обновляем состояние объекта
                    if (route2PointItem.ChangeTracker.State != ObjectState.Added)
                    {
                        modifiedRoute2PointList.Add(route2PointItem);
                    }
                }
                IsDirty = true;

                // If the distance changes, the DistanceValue callback also recalculates the time.
                CalculateDistanceAndTimeFlight();
            }
            catch (UIException ex)
            {
                //Выводим сообщение об ошибке
                ctrError.Content = ex.UIMessage;
            }
            catch (Exception ex)
            {
                //Выводим сообщение об ошибке
                ctrError.Content = "Ошибка при удалении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error("При удалении объекта произошла ошибка", ex, true);
            }
        }
        
        /// <summary>
        /// Загружаем из базы данные в список
        /// </summary>
        /// <param name="route">маршрут</param>
        private void LoadDataFromDatabase(Route route)
        {
            // Runs on the worker thread started by LoadPPMList, so it does not touch the bound
            // collection directly.
            try
            {
                //Получим контекст
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new ClientContextException("Ошибка получения контекста");
                }

                // RoutePoint is included because the coordinate text below, the duplicate checks
                // when adding or deleting, and the printed report all read item.RoutePoint.
                IList<Route2Point> route2PointList = context.GetList<Route2Point>(it => it.Include("RoutePoint").Include("Route").Where(r => r.RouteId == route.Id));
                if (route2PointList == null)
                    return;

                foreach (Route2Point item in route2PointList)
                {
                    //Проставляем формат координат
                    item.RoutePoint.LatitudePartial = GPSPoint.GetFormatString(coordinatesFormat.ToString(), Convert.ToDouble(item.RoutePoint.Latitude), 0, "lat");
                    // Each formatting call passes only the coordinate it formats, with zero for
                    // the other one, plus a tag saying which one it is.
                    item.RoutePoint.LongitutePartial = GPSPoint.GetFormatString(coordinatesFormat.ToString(), 0, Convert.ToDouble(item.RoutePoint.Longitude), "lon");

                    // Each item is posted to the UI thread at Loaded priority because the
                    // ObservableCollection is bound to the grid. Posts at one priority run in the
                    // order they were queued, so items arrive in query order.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action<Route2Point>(AddItemCollection), item);
                }
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(ex.UIMessage);
            }
            catch (Exception ex)
            {
                //Выводим сообщение об ошибке
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
            }
            finally
            {
                // Queued in finally at the same priority, so it runs after every item posted
                // above. It also runs after a failed query, and it hides the wait overlay in both
                // cases.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(LoadedDataFromDatabase));
            }
        }

        /// <summary>
        /// Окончание операции загрузки из БД списка Ppm
        /// </summary>
        private void LoadedDataFromDatabase()
        {
            try
            {
                //Применим сортиовку
                ctrGridPPM.Items.SortDescriptions.Clear();
                // Each restored description also sets SortDirection on the first column whose
                // SortMemberPath matches, so the header arrow agrees with the row order.
                if (oldMarkSorting != null)
                {
                    foreach (SortDescription sortDescriptionItem in oldMarkSorting)
                    {
                        ctrGridPPM.Items.SortDescriptions.Add(sortDescriptionItem);

                        foreach (DataGridColumn column in ctrGridPPM.Columns)
                        {
                            if (column.SortMemberPath == sortDescriptionItem.PropertyName)
                            {
                                column.SortDirection = sortDescriptionItem.Direction;
                                break;
                            }
                        }

                    }
                }

                // Both calculations are called because the distance callback recomputes time only
                // when the distance value changes; a reload that yields the same distance would
                // otherwise skip it.
                CalculateDistanceAndTimeFlight();
                CalculateTimeLength();
                ctrWait.Visibility = Visibility.Hidden;

            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(ex.UIMessage);
            }
            catch (Exception ex)
            {
                //Выводим сообщение об ошибке
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
            }
        }

        /// <summary>
        /// Добавление элемента в коллекцию
        /// </summary>
        private void AddItemCollection(Route2Point route2Point)
        {
            // Called through the Dispatcher for each loaded item, so it runs on the UI thread that
            // owns the bound collection.
            route2PointList.Add(route2Point);
        }

        /// <summary>
        /// Загрузка списка ppm на форму
        /// </summary>

        private void LoadPPMList(Route route)
        {
            // A new collection is created on each (re)load. This drops unsaved additions from the
            // grid; callers reset the deleted and modified lists before reloading.
            route2PointList = new ObservableCollection<Route2Point>();
            // The grid is pointed at the new collection right away, so it shows empty rows until
            // the queued items arrive.
            ctrGridPPM.ItemsSource = route2PointList;

            ctrWait.Content = new SplashWaitControl();
            ctrWait.Visibility = Visibility.Visible;

            // The database query runs off the UI thread. LoadedDataFromDatabase hides the wait
            // overlay when the load has finished.
            Task.Factory.StartNew(() =>
            {
                LoadDataFromDatabase(route);
            });
        }

        /// <summary>
        /// Обновляем грид после загрузки формы выбора ppm
        /// </summary>
        private void UpdateData(RoutePoint newPoint, bool insertToEnd)
        {
            try
            {
                // A null point returns without any change and without marking the card dirty.
                if (newPoint == null)
                {
                    return;
                }

                if (DataContext == null)
                    return;

                // A fresh struct clears the neighbours and point from the previous add before
                // AddItem fills them in. The coordinate text is built as it is during loading, so
                // the new row looks like the others.
                newItemInfo = new NewItemInfo();
                newPoint.LatitudePartial = GPSPoint.GetFormatString(coordinatesFormat.ToString(), Convert.ToDouble(newPoint.Latitude), 0, "lat");
                newPoint.LongitutePartial = GPSPoint.GetFormatString(coordinatesFormat.ToString(), 0, Convert.ToDouble(newPoint.Longitude), "lon");

                newItemInfo.newPoint = newPoint;
                newItemInfo.InsertToEnd = insertToEnd;

                AddItem(insertToEnd);

                IsDirty = true;
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка загрузки данных");
            }
            catch (Exception ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show("Ошибка при загрузке данных из базы, обратитесь к программисту. Подробности в логе",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error("При открытии формы произошла ошибка", ex, true);
            }
        }
   
        /// <summary>
        /// Добавление ppm к маршруту
        /// </summary>
        private void AddItem(bool insertToEnd)
        {
            try
            {
                List<Route2Point> orderroute2PointList = route2PointList.OrderBy(x => x.Number).ToList();
                // Appending, or inserting with nothing selected, places the new item after the
                // highest Number, so it has only a previous neighbour. Otherwise it goes before
                // the selected item, which becomes the next neighbour, and the item before that
                // becomes the previous one.
                if (insertToEnd || ctrGridPPM.SelectedItem == null)
                {
                    if (orderroute2PointList.Count > 0)
                    {
                        newItemInfo.previewItem = orderroute2PointList.Last();
                    }
                }
                else if(!insertToEnd && ctrGridPPM.SelectedItem != null)
                {
                    Route2Point selectedItem = ctrGridPPM.SelectedItem as Route2Point;
                    int currentIndex = orderroute2PointList.IndexOf(selectedItem);
                    newItemInfo.nextItem = selectedItem;

                    if (currentIndex > 0)
                    {
                        newItemInfo.previewItem = orderroute2PointList[currentIndex - 1];
                    }
                }

                // A point equal to either neighbour's point would put two identical waypoints side
                // by side, for example adding the current last point again at the end.
                if ((newItemInfo.previewItem != null && newItemInfo.previewItem.RoutePoint.Id == newItemInfo.newPoint.Id)
                    || (newItemInfo.nextItem != null && newItemInfo.nextItem.RoutePoint.Id == newItemInfo.newPoint.Id))
                {
                    ctrError.Content = "Нельзя подряд располагать одинаковые ППМ.";
                    return;
                }

                // An add can pause twice, once for each missing segment: previous to new point
                // here, then new to next point in AddItemAfterPreview. A route's first item has no
                // previous neighbour and skips this step.
                if (newItemInfo.previewItem != null)
                {
                    //Получим контекст
                    IClientContext context = RC.GetContext<YasenOldEntities>();
                    if (context == null)
                    {
                        throw new ClientContextException("Ошибка получения контекста.");
                    }

                    IList<RouteSegment> routeSegmentList = null;
                    routeSegmentList =
                                context.GetList<RouteSegment>(it => it.Where(r => r.RoutePointBegin == newItemInfo.previewItem.RoutePoint.Id
                                                         && r.RoutePointEnd == newItemInfo.newPoint.Id));

                    if (routeSegmentList == null || routeSegmentList.Count == 0)
                    {
                        RouteSegmentCard routeSegmentCard = new RouteSegmentCard();
                        routeSegmentCard.Initialize(new Tuple<RouteSegment, Action<bool>, CardEditMode, bool>
                            (new RouteSegment { Id = Guid.NewGuid(), RoutePointBegin = newItemInfo.previewItem.RoutePoint.Id, RoutePointEnd = newItemInfo.newPoint.Id },
                            AddItemAfterPreview, CardEditMode.Insert, true));

                        cardContainer.Content = routeSegmentCard;
                        cardContainer.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        AddItemAfterPreview(false);
                    }
                }
                else
                {
                    AddItemAfterPreview(false);
                }
            }
            catch (ClientContextException ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show(ex.UIMessage, "Ошибка добавления ППМ.");
            }
            catch (Exception ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show("Ошибка при добавлении ППМ, обратитесь к программисту. Подробности в логе",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error("При открытии формы произошла ошибка", ex, true);
            }
        }

        /// <summary>
        /// Second stage of an add, reached directly or from the segment card. When the new item has
        /// a next neighbour, a segment from the new point to that neighbour must also exist; if it
        /// is missing, another RouteSegmentCard opens with AddItemAfterNext as its callback.
        /// </summary>
        private void AddItemAfterPreview(bool isSaved)
        {
            try
            {
                cardContainer.Visibility = Visibility.Hidden;

                if (newItemInfo.nextItem != null)
                {
                    //Получим контекст
                    IClientContext context = RC.GetContext<YasenOldEntities>();
                    if (context == null)
                    {
                        throw new ClientContextException("Ошибка получения контекста.");
                    }

                    IList<RouteSegment> routeSegmentList = null;
                    routeSegmentList =
                                context.GetList<RouteSegment>(it => it.Where(r => r.RoutePointBegin == newItemInfo.newPoint.Id
                                                        && r.RoutePointEnd == newItemInfo.nextItem.RoutePoint.Id));

                    if (routeSegmentList == null || routeSegmentList.Count == 0)
                    {
                        RouteSegmentCard routeSegmentCard = new RouteSegmentCard();
                        routeSegmentCard.Initialize(new Tuple<RouteSegment, Action<bool>, CardEditMode, bool>
                            (new RouteSegment { Id = Guid.NewGuid(), RoutePointBegin = newItemInfo.newPoint.Id, RoutePointEnd = newItemInfo.nextItem.RoutePoint.Id },
                            AddItemAfterNext, CardEditMode.Insert, true));

                        cardContainer.Content = routeSegmentCard;
                        cardContainer.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        AddItemAfterNext(false);
                    }
                }
                else
                {
                    AddItemAfterNext(false);
                }
            }
            catch (ClientContextException ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show(ex.UIMessage, "Ошибка добавления ППМ.");
            }
            catch (Exception ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show("Ошибка при добавлении ППМ, обратитесь к программисту. Подробности в логе",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error("При открытии формы произошла ошибка", ex, true);
            }
        }

        /// <summary>
        /// Last stage of an add: builds the link entity, marks it as added, gives it a Number by
        /// position and then recomputes the route distance.
        /// </summary>
        private void AddItemAfterNext(bool isSaved)
        {
            cardContainer.Visibility = Visibility.Hidden;

            if (DataContext == null)
                return;

            if (!(DataContext is Route))
                return;

            //Применим биндинг
            ctrGridPPM.ItemsSource = route2PointList;

            // The new Guid and MarkAsAdded make SaveObj treat this item as new. They also let
            // DeletedItem drop it from the collection without queuing a database delete.
            Route2Point route2Point = new Route2Point();
            route2Point.Id = Guid.NewGuid();
            route2Point.RoutePoint = newItemInfo.newPoint;
            route2Point.RoutePointId = newItemInfo.newPoint.Id;
            route2Point.MarkAsAdded();


            if (newItemInfo.InsertToEnd)
            {
                AddItemToEnd(route2Point);
            }
            else
            {
                // The selection is read at this moment rather than taken from newItemInfo, so the
                // current grid selection decides where the item goes.
                if (ctrGridPPM.SelectedItem != null)
                {
                    AddItemToSelected(route2Point);
                }
                else
                {
                    AddItemToEnd(route2Point);
                }
            }

            CalculateDistanceAndTimeFlight();
        }

        /// <summary>
        /// Расчет расстояния и времени движения
        /// </summary>
        private void CalculateDistanceAndTimeFlight()
        {
            try
            {
                // The distance is computed over items ordered by Number, because the collection
                // keeps insertion order rather than route order.
                if (DataContext == null)
                    return;

                if (!(DataContext is Route))
                    return;

                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new ClientContextException("Ошибка получения контекста.");
                }
                 //Сотрируем по номеру
                List<Route2Point> orderroute2PointList = route2PointList.OrderBy(x => x.Number).ToList();
            
                BortJournalLogic logic = new BortJournalLogic();
                // Setting a different DistanceValue raises OnDistanceChanged, which updates
                // TimeLengthValue.
                DistanceValue = logic.CalculateRouteDistance(orderroute2PointList);
            }
            catch (ClientContextException ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show(ex.UIMessage, "Ошибка добавления ППМ.");
            }
            catch (Exception ex)
            {
                //Выводим сообщение об ошибке
                MessageBox.Show("Ошибка расчете данных маршрута, обратитесь к программисту. Подробности в логе",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error("При открытии формы произошла ошибка", ex, true);
            }
        }

        /// <summary>
        /// Добавляет ppm к обрабатываемому объекту маршрут
        /// </summary>
        private void AddItemToSelected(Route2Point route2Point)
        {
            // If the selected row is not a Route2Point, the new item is not added at all.
            Route2Point selectedItem = ctrGridPPM.SelectedItem as Route2Point;
            if (selectedItem == null)
            {
                return;
            }

            // The new item takes the selected item's Number, and every item from there on moves up
            // one. Inserting at 2 in 1, 2, 3 gives the new item 2 and turns the old 2 and 3 into 3
            // and 4; stored ones are queued for the update save.
            route2Point.Number = selectedItem.Number;

            foreach (Route2Point route2PointItem in route2PointList.Where(x => x.Number >= selectedItem.Number))
            {
                route2PointItem.Number++;

                //Обновляем состояние объекта
                if (route2PointItem.ChangeTracker.State != ObjectState.Added)
                {
                    modifiedRoute2PointList.Add(route2PointItem);
                }
            }

            // The collection keeps insertion order, so the item's place in the route comes from
            // its Number alone.
            route2PointList.Add(route2Point);
        }

        /// <summary>
        /// Добавляет Ppm в конец маршрута
        /// </summary>
        private void AddItemToEnd(Route2Point route2Point)
        {
            Route2Point lastItem = null;
            if (route2PointList.Count > 0)
            {
                // The highest Number, not the last collection entry, decides the new number: with
                // 1 to 4 the new item gets 5, and an empty list starts at 1.
                lastItem = route2PointList.OrderBy(x => x.Number).ToList().Last();
            }

            if (lastItem != null)
            {
                route2Point.Number = (short)(lastItem.Number + 1);
            }
            else
            {
                route2Point.Number = (short)1;
            }

            route2PointList.Add(route2Point);
        }

        private void ctrRefreshBtn_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
                return;

            Route route = DataContext as Route;

            // Refresh discards pending deletes and renumberings before reloading the links. The
            // route fields bound through DataContext keep their edits, because the same route
            // object stays bound.
            deletedRoute2PointList.Clear();
            modifiedRoute2PointList.Clear();
            LoadPPMList(route);
        }

        private void ctrAddPPM_Click(object sender, RoutedEventArgs e)
        {
            ctrError.Content = "";

            Route2PointCard route2PointCard = new Route2PointCard();
            // The picker reports back through UpdateData with the chosen point and whether to
            // append it at the end.
            route2PointCard.Initialize(new Action<RoutePoint, bool>(UpdateData));

            cardContainer.Content = route2PointCard;
            cardContainer.Visibility = Visibility.Visible;
        }

        private void ctrDelPPM_Click(object sender, RoutedEventArgs e)
        {
            DeleteItem();
        }
       
        private void ctrSaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // The returned flag is not needed here because validation and error text already
            // appear in the error label.
            SaveObj();
        }

        private void ctrCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes this page through the page manager. AfterSave also calls this method to close
            // the card after a successful save.
            RC.Get<Torsalin.GenUI.Interfaces.IUIPageManager>().Close(this, false);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The caption follows the typed name and uses the type's full name as its key, the
            // same key that IsSameData compares.
            RC.Get<Torsalin.GenUI.Interfaces.IUIPageManager>().SetCaption("Маршрут: " + ((System.Windows.Controls.TextBox)sender).Text, typeof(RouteCard).FullName, route);

            // Typing marks the card dirty only when the route's change tracker reports a state
            // other than Unchanged.
            if (route.ChangeTracker.State != ObjectState.Unchanged)
            {
                IsDirty = true;
            }
        }

        private void ctrPrintBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Получение менеджера путей
                IPathManager pathManager = RC.Get<IPathManager>();
                if (pathManager == null)
                {
                    throw new InvalidOperationException("Менеджер путей не найден в реестре.");
                }

                // Получение менеджера отчетов
                IExcelManager excelManager = RC.Get<IExcelManager>();
                if (excelManager == null)
                {
                    throw new InvalidOperationException("Менеджер отчетов не найден в реестре.");
                }

                // The route name becomes part of the file name, so printing stops here with a
                // notice when the name is empty.
                if (string.IsNullOrEmpty(route.Name))
                {
                    MessageBox.Show("Не указано название маршрута.", "Уведомление",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    return;
                }

                string reportTempPatch = pathManager.ReportTempPath;
                // The report goes into the temporary report folder, which is created when missing.
                // An earlier file for a route with the same name is overwritten.
                string reportName = string.Format("Маршрут {0}.xlsx", route.Name);

                if (!Directory.Exists(pathManager.ReportTempPath))
                    Directory.CreateDirectory(pathManager.ReportTempPath);

                using (IExcelWriter excel = excelManager.CreateNew(Path.Combine(reportTempPatch, reportName), OverwriteMode.Overwrite))
                {
                    // The writer's own FileName replaces the requested path, and that is the file
                    // Show opens after the writer is disposed.
                    reportName = excel.FileName;

                    excel.SetCellValue("A", 1, "Номер");
                    excel.SetCellValue("B", 1, "Название");
                    excel.SetCellValue("C", 1, "Широта");
                    excel.SetCellValue("D", 1, "Долгота");
                    // Row 1 holds the headers, and items follow from row 2 in Number order, so
                    // three items fill rows 2 to 4.
                    int iPos = 2;

                    foreach (Route2Point item in route2PointList.OrderBy(x => x.Number))
                    {
                        excel.SetCellValue("A", iPos, (int)item.Number);
                        excel.SetCellValue("B", iPos, item.RoutePoint.Name);
                        excel.SetCellValue("C", iPos, item.RoutePoint.LatitudePartial);
                        excel.SetCellValue("D", iPos++, item.RoutePoint.LongitutePartial);
                    }
                    excel.SetColumnWidth("A", 20);
                    excel.SetColumnWidth("B", 20);
                    excel.SetColumnWidth("C", 20);
                    excel.SetColumnWidth("D", 20);
                }

                excelManager.Show(reportName);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Ошибка при создании отчета. Подробности в логе", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Holds the removed item and its neighbours between DeleteItem and DeletedItem, since a
        /// segment card may open between the two calls. As a struct field, it is replaced whole by
        /// each new delete.
        /// </summary>
        private struct DelItemInfo
        {
            public Route2Point previewItem;
            public Route2Point nextItem;
            public Route2Point currentItem;
        }

        /// <summary>
        /// Holds the state of one add across the AddItem, AddItemAfterPreview and AddItemAfterNext
        /// stages. InsertToEnd records whether the picker asked to append the new point.
        /// </summary>
        private struct NewItemInfo
        {
            public Route2Point previewItem;
            public Route2Point nextItem;
            public RoutePoint newPoint;
            public bool InsertToEnd;
        }
    }
}
