/*
 * Shows tracking flights (BKPOFlight rows) from a date range in a track grid, and for the selected
 * track fills three detail grids with its events, fly areas and, on request, its points.
 * UpdateDataByDate binds an empty collection and starts LoadDataFromBase on a pool thread. That
 * method loads flights newer than seven days with all their points and older flights with only a
 * start and end point, then queues each decorator onto the dispatcher. A selection change runs
 * RefreshEventAndArea on another task, first fully loading a track that was loaded in the short
 * form. The grid that last got focus sets the toolbar state and decides what Delete, Edit and
 * ShowOnMap act on. Entity monitor callbacks keep the coordinate format and the in-memory tracks
 * in step with edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Progress.Command;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

using Torsalin.Interfaces.Logging;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Microsoft.Win32;
using Torsalin.GenUI.Data;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.WPF.Grid;
using Torsalin.UI.Adjustment;
using Priravo.Client.Interfaces;
using Priravo.Common.Interfaces;
using Priravo.Client.Model;
using Data.Common.Model;
using System.Data;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using System.IO;
using Priravo.Controls.Model;
using Torsalin.GenUI.Controls;
using Priravo.Client.Logic;
using System.Xml;
using Data.Gis.Services.Converters.Gpx;
using Data.Gis.Services.Converters.Kml;
using Priravo.Controls.ServiceControls;
using System.Windows.Input;

using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Gis.Model.Utility;
using System.Data.Objects;
using System.Threading.Tasks;
using Data.Gis.Model.Style;
using Torsalin.Common.Data;
using Priravo.Common.Model;
using System.Windows.Threading;



using Priravo.Controls.AbonentControls;

using Torsalin.UI.WPF;

namespace Priravo.Controls.GisControls
{
    /// <summary>
    /// Логика взаимодействия для TracksList.xaml
    /// </summary>
    public partial class TracksList : UIPageContent, 
                                        IEntityMonitorSubscriber<AdjustmentNotification>,
                                        IEntityMonitorSubscriber<EventDecorator>,
                                        IEntityMonitorSubscriber<FlyAreaDecorator>
    {
        /// <summary>
        /// Track units built by the latest LoadDataFromBase run; a new list is assigned at the
        /// start of each run on the background thread, and the Notify handlers search it to find
        /// which track owns a changed event or area.
        /// </summary>
        private IList<TrackingUnit> tracks;

        /// <summary>
        /// Sort descriptions copied from each grid just before its ItemsSource is replaced, and put
        /// back with matching column header arrows once the asynchronous fill has finished.
        /// </summary>
        private List<SortDescription> oldTrackSorting;
        private List<SortDescription> oldEventSorting;
        private List<SortDescription> oldAreaSorting;
        private List<SortDescription> oldPointSorting;


        /// <summary>
        /// The DataGrid that last got focus or changed selection; ShowOnMap draws whatever is
        /// selected in it, whichever context menu or button started the call.
        /// </summary>
        private DataGrid currentSelectedGrid;
        /// <summary>
        /// Which grid DeleteItem and btnEdit_Click act on; it starts as None, which no switch here
        /// handles, so delete and edit do nothing until a grid has been focused or selected.
        /// </summary>
        private TrackGridType typeSelectedGrid;

        /// <summary>
        /// True from construction until the first DataFromBaseLoaded call finishes.
        /// </summary>
        private bool firstLoad;

        /// <summary>
        /// Locked only while LoadDataFromBase queues its decorators, so two overlapping loads each
        /// queue their whole batch without the two batches mixing.
        /// </summary>
        private object syncRoot;

        /// <summary>
        /// Display format handed to every Event and Point decorator when it is created; an
        /// AdjustmentNotification changes it, and decorators already in the grids keep their old
        /// format until the next detail refresh.
        /// </summary>
        private CoordinatesFormatEnum coordinatesFormat;

        /// <summary>
        /// Start of the loaded range, compared with flight dates as is, including any time of day
        /// it carries.
        /// </summary>
        public DateTime BegDate
        {
            get { return (DateTime)GetValue(BegDateProperty); }
            set { SetValue(BegDateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BegDate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BegDateProperty =
            DependencyProperty.Register("BegDate", typeof(DateTime), typeof(TracksList), new PropertyMetadata(DateTime.Now.Date.AddDays(-7)));

        /// <summary>
        /// Last day of the loaded range; UpdateDataByDate extends it to 23:59:59 of this day, so
        /// the whole day is included.
        /// </summary>
        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for EndDate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty EndDateProperty =
            DependencyProperty.Register("EndDate", typeof(DateTime), typeof(TracksList), new PropertyMetadata(DateTime.Now.Date));

        private ObservableCollection<System.Windows.Controls.Control> sendAbonentItems;

        /// <summary>
        /// For any branch type other than Client the abonent menu is rebuilt on every read, ordered
        /// by groups for BKPOFlight; for a Client branch the backing field is returned as it is,
        /// and nothing else here assigns it.
        /// </summary>
        public IList<System.Windows.Controls.Control> SendAbonentItems
        {
            get
            {
                if (RC.Get<IPriravoAssociation>().BranchType != PriravoBranchType.Client)
                {
                    sendAbonentItems = RC.Get<AbonentMenuCreator>().CreateAbonentMenuOrderedByGroups(typeof(BKPOFlight));
                }
                return sendAbonentItems;
            }
        }

        /// <summary>
        /// Sets the default sorting, reads the coordinate format and subscribes to the entity
        /// monitor; PageContentUnloaded undoes the three subscriptions made here.
        /// </summary>
        public TracksList()
        {
            InitializeComponent();
            typeSelectedGrid = TrackGridType.None;
            syncRoot = new object();
            firstLoad = true;

            // Tracks start newest first and the three detail grids oldest first; these are the
            // sortings the first load saves and then restores.
            tracksListDataGrid.Items.SortDescriptions.Add(new SortDescription("Date", ListSortDirection.Descending));
            eventListDataGrid.Items.SortDescriptions.Add(new SortDescription("Date", ListSortDirection.Ascending));
            areaListDataGrid.Items.SortDescriptions.Add(new SortDescription("Date", ListSortDirection.Ascending));
            pointListDataGrid.Items.SortDescriptions.Add(new SortDescription("Date", ListSortDirection.Ascending));

            // Decimal form is used when no coordinate format adjustment is registered.
            coordinatesFormat = RC.Get<CoordinateFormatAdjustmentModel>() == null ? CoordinatesFormatEnum.DecimalForm : RC.Get<CoordinateFormatAdjustmentModel>().CoordinateFormat;

            RC.Get<IEntityMonitor>().Subscribe<AdjustmentNotification>(this);
            RC.Get<IEntityMonitor>().Subscribe<FlyAreaDecorator>(this);
            RC.Get<IEntityMonitor>().Subscribe<EventDecorator>(this);

            // On a non-mobile client the edit, close and new-event buttons are hidden, and the
            // abonent name column is shown because tracks of many parent abonents are listed
            // together.
            if (!RC.Get<IPriravoAssociation>().IsMobile)
            {
                btnEdit.Visibility = Visibility.Collapsed;
                btnCloseTrack.Visibility = Visibility.Collapsed;
                btnNewEvent.Visibility = Visibility.Collapsed;
                colAbonName.Visibility = Visibility.Visible;
            }

            // Each grid's context menu gets the same ShowOnMap callback; ShowOnMap itself works
            // out which grid's selection to draw from currentSelectedGrid.
            RC.Get<GisMenuCreator>().Register(btnShowOnMap, tracksListDataGrid.ContextMenu, ShowOnMap, true);
            RC.Get<GisMenuCreator>().Register(btnShowOnMap, eventListDataGrid.ContextMenu, ShowOnMap, true);
            RC.Get<GisMenuCreator>().Register(btnShowOnMap, areaListDataGrid.ContextMenu, ShowOnMap, true);
            RC.Get<GisMenuCreator>().Register(btnShowOnMap, pointListDataGrid.ContextMenu, ShowOnMap, true);

            // DataGrid.DeleteCommand is a static command shared by all grids, so clearing its
            // gestures removes the Delete-key shortcut for every DataGrid, not just these four;
            // rows are removed here only through DeleteItem, which asks first and deletes from the
            // database.
            DataGrid.DeleteCommand.InputGestures.Clear();
            btnShowOnMap.IsEnabled = true;
        }

        /// <summary>
        /// The toolbar is set for the still-empty track grid before loading, so buttons that depend
        /// on row counts start disabled.
        /// </summary>
        public override void PageContentLoaded()
        {
            UpdateToolBar(TrackGridType.Tracks);
            UpdateDataByDate();
        }

        /// <summary>
        /// Unregistering by btnShowOnMap releases the map-menu registration made in the
        /// constructor; base.PageContentUnloaded runs last.
        /// </summary>
        public override void PageContentUnloaded()
        {
            RC.Get<IEntityMonitor>().Unsubscribe<AdjustmentNotification>(this);
            RC.Get<IEntityMonitor>().Unsubscribe<FlyAreaDecorator>(this);
            RC.Get<IEntityMonitor>().Unsubscribe<EventDecorator>(this);
            RC.Get<GisMenuCreator>().Unregister(btnShowOnMap, null, null);

            base.PageContentUnloaded();
        }

        /// <summary>
        /// Reloads the track list for the current date range; the work runs on a pool thread and
        /// DataFromBaseLoaded finishes it on the UI thread.
        /// </summary>
        public void UpdateDataByDate()
        {
            // Unchecking the points toggle means the detail refresh that follows the reload skips
            // loading points.
            btnPointsVisible.IsChecked = false;
            // The dates are copied into locals here because dependency properties can only be read
            // on the UI thread, and LoadDataFromBase runs on a pool thread.
            DateTime begin = BegDate;
            // For example, an EndDate of any day at 00:00 becomes that day at 23:59:59, so flights
            // from the whole last day pass the upper bound.
            DateTime end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);
            // The track sorting is saved before ItemsSource is swapped, and DataFromBaseLoaded
            // restores it once every row has been added.
            oldTrackSorting = tracksListDataGrid.Items.SortDescriptions.ToList();
            ObservableCollection<TrackDecorator> coll = new ObservableCollection<TrackDecorator>();

            // The grid is bound to an empty collection right away; the background task fills it
            // one item at a time through the dispatcher.
            tracksListDataGrid.ItemsSource = coll;
            waitContainer.Content = new SplashWaitControl();
            // The wait splash stays visible until DataFromBaseLoaded collapses it.
            waitContainer.Visibility = Visibility.Visible;
            Task.Factory.StartNew(() => LoadDataFromBase(coll, begin, end));
            
            // Focusing the track grid fires its GotFocus handler when it was not already focused,
            // which makes tracks the delete target and sets the toolbar for tracks.
            tracksListDataGrid.Focus();
        }

        /// <summary>
        /// Runs on a pool thread, builds TrackingUnits for every flight in the range and hands them
        /// to the UI thread one by one; DataFromBaseLoaded is queued in every case, even on
        /// failure.
        /// </summary>
        private void LoadDataFromBase(ObservableCollection<TrackDecorator> items, DateTime begin, DateTime end)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                // Flights are picked by their own date, both bounds inclusive.
                IList<BKPOFlight> tracksListDB = context.GetList<BKPOFlight>(x => x.Where(fl => fl.dDate >= begin && fl.dDate <= end));

                tracks = new List<TrackingUnit>();

                if (tracksListDB != null)
                {
                    // The cutoff includes the current time of day: if it is now 14:00, a flight
                    // dated seven days ago at 13:00 is loaded in short form and one at 15:00 is
                    // loaded in full.
                    DateTime lazyToFullDt = DateTime.Now.AddDays(-7);

                    // Older flights get only their first and last point here; the full point list
                    // is fetched when the user selects them in the grid.
                    IEnumerable<BKPOFlight> lazyTracks = tracksListDB.Where(fl=>fl.dDate <= lazyToFullDt);

                    IEnumerable<BKPOFlight> fullTracks = tracksListDB.Where(fl => fl.dDate > lazyToFullDt);
                    
                    foreach (BKPOFlight fl in fullTracks)
                    {
                        // A flight that has an end event is closed and loads points between its
                        // start and end events; otherwise the open-flight query is used.
                        IList<gpsPoint> pnts = GetPntsDirectly(fl.id, !string.IsNullOrEmpty(fl.id_evend));
                        // A flight with fewer than two points, or whose query failed, is left out
                        // of the list.
                        if ((pnts != null) && (pnts.Count >= 2))
                        {
                            TrackingUnit unit = GetTrUnit(fl, pnts, true); 
                            if (unit != null)
                            {
                                tracks.Add(unit);
                            }
                        }
                    }

                    // The two candidate queries run only when there is at least one older flight,
                    // and each runs once for all of them instead of once per flight.
                    if (lazyTracks.Any())
                    {

                        // Events are picked by their point's date within the same range, so an
                        // older flight whose start or end event lies outside the range gets no
                        // match and is dropped.
                        IList<gpsEvent> candidateEvents = context.GetList<gpsEvent>(x => x.Include("gpsPoint").Where(ev => ev.gpsPoint.dDate >= begin && ev.gpsPoint.dDate <= end));
                        IEnumerable<gpsPoint> candidatePoints = GetLastPntsByAllAbonentAndDate(begin, end);

                        foreach (BKPOFlight fl in lazyTracks)
                        {
                            IList<gpsPoint> pnts = GetFirstAndLastPnt(fl, candidateEvents, candidatePoints);
                            if ((pnts != null) && (pnts.Count >= 2))
                            {
                                TrackingUnit unit = GetTrUnit(fl, pnts, false);
                                if (unit != null)
                                {
                                    tracks.Add(unit);
                                }
                            }
                        }
                    }
                }

                // Items are added through the dispatcher because the bound ObservableCollection
                // may only be changed on the UI thread.
                lock (syncRoot)
                {
                    foreach (TrackingUnit track in tracks)
                    {
                        // Adds and the completion callback all go in at Loaded priority, so they
                        // run in queue order and every row is present before DataFromBaseLoaded
                        // runs.
                        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action<ObservableCollection<TrackDecorator>, TrackDecorator>(AddTrackItemToCollection), items, new TrackDecorator(track));
                    }
                }
            }
            catch (ClientContextException ex)
            {
                // ShowMessageBox marshals to the UI thread itself, so it can be called from this
                // pool thread.
                ShowMessageBox(ex.UIMessage, "Ошибка получения списка треков.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error("Ошибка получения списка треков.", ex, true);
                ShowMessageBox("Ошибка получения списка треков. Обратитесь к программисту. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Queued after all add operations at the same priority, so the splash is hidden
                // and the sorting restored only after the rows are in.
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(DataFromBaseLoaded));
            }

        }

        /// <summary>
        /// Builds the two-point form of an older flight: the point of its start event and the point
        /// of its end event, or for an open flight the abonent's last point that day; any missing
        /// part gives null.
        /// </summary>
        private IList<gpsPoint> GetFirstAndLastPnt(BKPOFlight fl, IEnumerable<gpsEvent> candidateEvents, IEnumerable<gpsPoint> candidatePoints)
        {
            // The start event has to be among the events whose point falls inside the date range.
            gpsEvent evSt = candidateEvents.FirstOrDefault(x => x.id == fl.id_evbegin);
            if (evSt == null)
            {
                return null;
            }
            gpsPoint pntSt = evSt.gpsPoint;

            gpsPoint pntEnd;
            if (!string.IsNullOrEmpty(fl.id_evend))
            {
                gpsEvent evEnd = candidateEvents.FirstOrDefault(x => x.id == fl.id_evend);
                if (evEnd == null)
                {
                    return null;
                }
                pntEnd = evEnd.gpsPoint;
            }
            else
            {
                // For an open flight the end is the last point of the same abonent on the start
                // point's calendar day, taken from GetLastPntsByAllAbonentAndDate.
                pntEnd = candidatePoints.FirstOrDefault(x => (x.cAbonentID == evSt.gpsPoint.cAbonentID) && (x.dDate.Date == evSt.gpsPoint.dDate.Date));
                if (pntEnd == null)
                {
                    return null;
                }
            }
            // A track must move forward in time; for example, an open flight whose start point is
            // also the abonent's last point that day has equal dates and is dropped.
            if (pntSt.dDate >= pntEnd.dDate)
            {
                return null;
            }

            return new List<gpsPoint> { pntSt, pntEnd };
        }

        /// <summary>
        /// Wraps a flight and its points in a TrackingUnit bound to the abonent that drew them; it
        /// returns null when no matching parent abonent is known, and callers then skip the flight.
        /// </summary>
        private TrackingUnit GetTrUnit(BKPOFlight fl, IList<gpsPoint> pnts, bool isCompleteLoaded)
        {
            IPriravoAssociation assoc = RC.Get<IPriravoAssociation>();
            IMapDrawer mapDr = RC.Get<IMapDrawer>();

            TrackingUnit unit;
            // On a mobile client every track belongs to the local abonent, so no lookup is done.
            if (assoc.IsMobile)
            {
                unit = new TrackingUnit(pnts, mapDr.LocalAbonent); 
            }
            else
            {
                DrawAbonent parentDrAbNoinal = null;
                if (pnts.Any())
                {
                    // The owner is found by the abonent id of the first point.
                    parentDrAbNoinal = mapDr.ParentAbonents.FirstOrDefault(x => x.Abonent.id == pnts.First().cAbonentID);
                }
                if (parentDrAbNoinal != null)
                {
                    unit = new TrackingUnit(pnts, parentDrAbNoinal);
                    // A flight that lacks a begin or end event id is marked UnknownWithoutDetails;
                    // this is done only on the non-mobile path.
                    if (string.IsNullOrEmpty(fl.id_evbegin) || string.IsNullOrEmpty(fl.id_evend))
                    {
                        unit.Status = TrackStatus.UnknownWithoutDetails;
                    }
                }
                else
                {
                    // Logs the unknown abonent id at Info level and leaves the flight out of the
                    // list.
                    RC.Get<ILog>().Info(string.Format("Абонент с id='{0}' не ", pnts.First().cAbonentID), true);
                    return null;
                }
            }
            unit.BKPOTrack = fl;

            // False marks a short-form unit; tracksListDataGrid_SelectionChanged then replaces it
            // with a fully loaded one when it is selected.
            unit.IsCompleteLoaded = isCompleteLoaded;
            return unit;
        }

        /// <summary>
        /// Fetches a flight's full point list and its events with two raw SQL commands and attaches
        /// each event to its point; it returns null if either command returns no DataTable.
        /// </summary>
        private IList<gpsPoint> GetPntsDirectly(string trackingId, bool needFullTrackQuery)
        {
            // Single quotes in the id are doubled so that it stays inside the quoted literal in
            // the SQL text.
            trackingId = trackingId == null ? null : trackingId.Replace("'", "''");
            // The closed-flight query takes every point of the start point's abonent from the
            // start point's time to the end point's time; the open-flight query runs up to
            // midnight that opens the next day, for example from a 15:30 start through 00:00 of
            // the following day.
            string Command = needFullTrackQuery ?
                String.Format(@"SELECT  p.*
					  FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsEvent ee on f.id_evend = ee.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 
							INNER JOIN gpsPoint ep on ee.cGpsPointId = ep.id 
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= ep.dDate 
							where f.id='{0}'
					  order by p.dDate",
                              trackingId) :
                String.Format(@"SELECT  p.*
					  FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 		
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= DATEADD(dd, 0, DATEDIFF(dd, 0, dateadd(day,1, sp.dDate)))
							where f.id='{0}' and f.id_evend is null
					  order by p.dDate",
                              trackingId);
            // The SQL text goes through the context's generic Execute command; the result is
            // expected as a TypedObject wrapping a DataTable.
            var pnts = RC.GetContext<YasenOldEntities>().ProcessObject(new AnyCommand(), "Execute", new Dictionary<object, object> { { "SqlCommand", Command } }) as TypedObject;

            // Both branches of the union are filtered on one flight id, and only one of them can
            // match it: the first needs a null end event, while the second joins on the end event.
            // The outer select lists event columns by name, because ConvertDataEvt reads them by
            // those names.
            Command = string.Format(@"select t.id, t.cGpsPointId , t.nType, t.cSensorGraphId , t.nValue, t.TextValue, t.IdGpsGRE
						from
						(
						SELECT  e.*, p.dDate
						FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 		
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= DATEADD(dd, 0, DATEDIFF(dd, 0, dateadd(day,1, sp.dDate)))
							INNER JOIN gpsEvent e ON e.cGpsPointId = p.id 					
							left JOIN gpsLogicalEventType t on e.cSensorGraphId = t.id
							where f.id='{0}' and f.id_evend is null
						union all
						SELECT  e.*, p.dDate
						FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsEvent ee on f.id_evend = ee.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 
							INNER JOIN gpsPoint ep on ee.cGpsPointId = ep.id 
		
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= ep.dDate 
							INNER JOIN gpsEvent e ON e.cGpsPointId = p.id 					
							left JOIN gpsLogicalEventType t on e.cSensorGraphId = t.id
							where f.id='{0}'
							) t
						order by t.dDate",
                              trackingId);

            var evts = RC.GetContext<YasenOldEntities>().ProcessObject(new AnyCommand(), "Execute", new Dictionary<object, object> { { "SqlCommand", Command } }) as TypedObject;

            if (pnts == null || evts == null)
            {
                return null;
            }

            System.Data.DataTable dtPnts = pnts.Value as System.Data.DataTable;
            System.Data.DataTable dtEvts = evts.Value as System.Data.DataTable;

            if (dtPnts == null || dtEvts == null)
            {
                return null;
            }

            // ConvertDataPnt returns a materialised list, so the events attached below stay on the
            // same point objects that are returned.
            IEnumerable<gpsPoint> toRetPnt = ConvertDataPnt(dtPnts);
            List<gpsEvent> toRetEvt = ConvertDataEvt(dtEvts);

            foreach (gpsPoint pnt in toRetPnt)
            {
                // Events are matched to points by cGpsPointId; an event whose point is not in the
                // list is not attached to any point.
                List<gpsEvent> findedEvts = toRetEvt.Where(e => e.cGpsPointId == pnt.id).ToList();
                findedEvts.ForEach(e => pnt.gpsEvent.Add(e));
            }

            // The cast succeeds because ConvertDataPnt builds a List.
            return (IList<gpsPoint>)toRetPnt;
        }

        /// <summary>
        /// Returns, for each abonent and each calendar day in the range, its latest point;
        /// GetFirstAndLastPnt uses these as end points of open older flights.
        /// </summary>
        private IEnumerable<gpsPoint> GetLastPntsByAllAbonentAndDate(DateTime dateStart, DateTime dateStop)
        {
            // The inner query groups by day and abonent to find the maximum time, and the join
            // takes back the full rows; when two points share that time, both are returned and the
            // caller takes the first one.
            string strQ = string.Format(@"select a1.*
from gpsPoint a1
inner join
(
  select max(dDate) as max, cAbonentID  as cabon
  from gpsPoint
  where  dDate>='{0}' and dDate<='{1}'  
  group by cast(dDate as date), cAbonentID
) a2
  on a1.dDate = a2.max and a1.cAbonentID = a2.cabon
  order by a1.cAbonentID, a1.dDate",
              dateStart.ToString("yyyy-MM-dd HH:mm:ss"), dateStop.ToString("yyyy-MM-dd HH:mm:ss"));

            var pnts = RC.GetContext<YasenOldEntities>().ProcessObject(new AnyCommand(), "Execute", new Dictionary<object, object> { { "SqlCommand", strQ } }) as TypedObject;

            if (pnts == null)
            {
                return null;
            }

            System.Data.DataTable dt = pnts.Value as System.Data.DataTable;
            if (dt == null)
            {
                return null;
            }

            return ConvertDataPnt(dt);
        }

        /// <summary>
        /// Turns point rows into gpsPoint objects; a column that is absent, NULL or cannot be
        /// converted gets the type's default value.
        /// </summary>
        private IEnumerable<gpsPoint> ConvertDataPnt(DataTable dt)
        {
            // ToList is needed so that later enumerations do not create fresh objects and lose the
            // events attached to them.
            return (from myRow in dt.AsEnumerable()
                    select new gpsPoint
                    {
                        id = ConvertType<string>(myRow, "id"),
                        nLat = ConvertType<double>(myRow, "nLat"),
                        nLon = ConvertType<double>(myRow, "nLon"),
                        nAlt = ConvertType<short>(myRow, "nAlt"),
                        dDate = ConvertType<DateTime>(myRow, "dDate"),
                        nDirection = ConvertType<decimal>(myRow, "nDirection"),
                        nSpeed = ConvertType<decimal>(myRow, "nSpeed"),
                        cAbonentID = ConvertType<string>(myRow, "cAbonentID"),
                        lGpsAct = ConvertType<bool>(myRow, "lGpsAct")
                    }).ToList();
        }

        /// <summary>
        /// Reads one column and converts it to TOut, returning default(TOut) on any failure: a
        /// missing column makes the indexer throw, and a NULL value is DBNull, which neither the
        /// string cast nor Convert.ChangeType accepts, so both end in the catch.
        /// </summary>
        private TOut ConvertType<TOut>(DataRow row, string colId)
        {
            try
            {
                var val = row[colId];
                if (val == null)
                {
                    return default(TOut);
                }
                if (typeof(TOut) == typeof(string))
                {
                    // Strings are cast directly; a DBNull value throws here, and the catch turns
                    // it into null.
                    return (TOut)val;
                }
                // Numeric values are narrowed as needed: for example, an altitude of 120 becomes
                // short 120, while 40000 overflows a short and comes back as 0.
                return (TOut)Convert.ChangeType(val, typeof(TOut));
            }
            catch
            {
            }
            return default(TOut);
        }

        /// <summary>
        /// Builds gpsEvent objects from the event rows in the same way, reading the columns named
        /// in the outer select.
        /// </summary>
        private List<gpsEvent> ConvertDataEvt(DataTable dt)
        {
            return (from myRow in dt.AsEnumerable()
                    select new gpsEvent
                    {
                        id = ConvertType<string>(myRow, "id"),
                        cGpsPointId = ConvertType<string>(myRow, "cGpsPointId"),
                        nType = ConvertType<byte>(myRow, "nType"),
                        cSensorGraphId = ConvertType<string>(myRow, "cSensorGraphId"),
                        nValue = ConvertType<decimal>(myRow, "nValue"),
                        TextValue = ConvertType<string>(myRow, "TextValue"),
                        IdGpsGRE = ConvertType<string>(myRow, "IdGpsGRE"),
                    }).ToList();
        }

        /// <summary>
        /// Runs on the UI thread after every track row has been added: it marks live tracks on
        /// mobile, restores sorting, selects the first row and hides the splash.
        /// </summary>
        private void DataFromBaseLoaded()
        {
            if (RC.Get<IPriravoAssociation>().IsMobile)
            {
                // On mobile the server is asked for the tracking units currently running; each
                // one's string id is converted with Helpers.GetCharId and compared with the row's
                // TrackingId, and matching rows are marked Active.
                var answer = (RC.Get<ClientTrackingMessageProcess>().SendMessageToServer("gettrackingunits", "", false)) as IList<Tuple<IList<gpsPoint>, string>>;
                foreach (var currentTrack in answer)
                {
                    if (currentTrack != null && !string.IsNullOrEmpty(currentTrack.Item2))
                    {
                        var trackDecorator = tracksListDataGrid.ItemsSource.Cast<TrackDecorator>().FirstOrDefault(trDecor => trDecor.DrawTrack.TrackingId == Helpers.GetCharId(currentTrack.Item2));
                        if (trackDecorator != null)
                        {
                            trackDecorator.DrawTrack.Status = TrackStatus.Active;
                        }
                    }
                }


            }

            // The sort is rebuilt from the copy saved in UpdateDataByDate, and each matching
            // column's SortDirection is set so that its header arrow matches.
            tracksListDataGrid.Items.SortDescriptions.Clear();

            if (oldTrackSorting != null)
            {
                foreach (var desc in oldTrackSorting)
                {
                    tracksListDataGrid.Items.SortDescriptions.Add(desc);

                    foreach (var col in tracksListDataGrid.Columns)
                    {
                        if (col.SortMemberPath == desc.PropertyName)
                        {
                            col.SortDirection = desc.Direction;
                            break;
                        }
                    }
                }
            }

            // Selecting row 0 raises SelectionChanged, which fills the detail grids for that
            // track.
            if ((tracksListDataGrid.Items != null) && (tracksListDataGrid.Items.Count > 0))
            {
                tracksListDataGrid.SelectedIndex = 0;
            }
            else
            {
                // With no rows, the handler is called with null arguments so that it skips the
                // empty-selection return and binds empty detail grids.
                tracksListDataGrid_SelectionChanged(null, null);
            }
            UpdateRecordStatus();
            // Hides the splash shown by UpdateDataByDate.
            waitContainer.Visibility = Visibility.Collapsed;
            if (firstLoad)
            {
                firstLoad = false;
            }
        }

        /// <summary>
        /// Runs on a pool thread and queues decorators for the selected track's events, areas and,
        /// if requested, points into the freshly bound detail collections; the completion callback
        /// is queued in every case.
        /// </summary>
        private void RefreshEventAndArea(TrackDecorator trackDecorator,
                    ObservableCollection<EventDecorator> eventsDecor, 
                    ObservableCollection<FlyAreaDecorator> areasDecor, 
                    ObservableCollection<PointDecorator> pointDecor, bool needPointLoad)
        {
            try
            {
                // With no track the grids stay empty, but the finally block still restores their
                // sorting and hides the splash.
                if (trackDecorator != null)
                {
                    foreach(GPSEventBase ev in trackDecorator.DrawTrack.Events)
                    {
                        // Finds the database event with the same id among the events attached to
                        // the track's points; it is passed to the decorator, so edits and deletes
                        // can reach the stored row.
                        gpsEvent findEventDB = trackDecorator.DrawTrack.Points.SelectMany(pnts => pnts.gpsEvent, (pnts, eve) => new { pnts, eve }).Where(a => a.eve.id == ev.ID).Select(a => a.eve).FirstOrDefault();

                        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action<ObservableCollection<EventDecorator>, EventDecorator>(AddEventItemToCollection), 
                        eventsDecor, new  EventDecorator(ev, findEventDB, coordinatesFormat));
                    }

                    foreach (GPSFlyArea ev in trackDecorator.DrawTrack.Areas)
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action<ObservableCollection<FlyAreaDecorator>, FlyAreaDecorator>(AddAreaItemToCollection), areasDecor, new FlyAreaDecorator(ev));
                    }

                    // Points are loaded only when the points toggle was checked at the moment the
                    // refresh started.
                    if (needPointLoad)
                    {
                        foreach(var pnt in trackDecorator.DrawTrack.Points)
                        {
                            // Each point decorator is given the track point stored under the
                            // point's date and the first event located at that point, if there is
                            // one.
                            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action<ObservableCollection<PointDecorator>, PointDecorator>(AddPointItemToCollection), pointDecor,
                                                                       new PointDecorator(pnt, trackDecorator.DrawTrack.Track.TrackPoints[pnt.dDate],
                                                                           trackDecorator.DrawTrack.Events.FirstOrDefault(x => x.GPSLocation.ID == pnt.id), coordinatesFormat));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error("Ошибка заполнения списка событий и контуров.", ex, true);
                ShowMessageBox("Ошибка заполнения списка событий и контуров. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Queued after all add operations at the same priority, so the sorting is restored
                // only once the rows exist.
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(RefreshEventAndAreaLoaded));
            }

        }

        /// <summary>
        /// Puts back the detail grids' sorting saved in tracksListDataGrid_SelectionChanged, then
        /// resets the record counters and the toolbar.
        /// </summary>
        private void RefreshEventAndAreaLoaded()
        {
            eventListDataGrid.Items.SortDescriptions.Clear();
            if (oldEventSorting != null)
            {
                foreach (var desc in oldEventSorting)
                {
                    eventListDataGrid.Items.SortDescriptions.Add(desc);

                    foreach (var col in eventListDataGrid.Columns)
                    {
                        if (col.SortMemberPath == desc.PropertyName)
                        {
                            col.SortDirection = desc.Direction;
                            break;
                        }
                    }
                }
            }

            areaListDataGrid.Items.SortDescriptions.Clear();
            if (oldAreaSorting != null)
            {
                foreach (var desc in oldAreaSorting)
                {
                    areaListDataGrid.Items.SortDescriptions.Add(desc);

                    foreach (var col in areaListDataGrid.Columns)
                    {
                        if (col.SortMemberPath == desc.PropertyName)
                        {
                            col.SortDirection = desc.Direction;
                            break;
                        }
                    }
                }
            }
            pointListDataGrid.Items.SortDescriptions.Clear();
            if (oldPointSorting != null)
            {
                foreach (var desc in oldPointSorting)
                {
                    pointListDataGrid.Items.SortDescriptions.Add(desc);

                    foreach (var col in pointListDataGrid.Columns)
                    {
                        if (col.SortMemberPath == desc.PropertyName)
                        {
                            col.SortDirection = desc.Direction;
                            break;
                        }
                    }
                }
            }

            UpdateRecordStatus();
            // The toolbar goes back to the track layout whichever grid has focus, because this
            // follows a track selection.
            UpdateToolBar(TrackGridType.Tracks);
            waitContainer.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Typed helpers so that each add can be passed to Dispatcher.BeginInvoke with its
        /// arguments; they run on the UI thread.
        /// </summary>
        private void AddTrackItemToCollection(ObservableCollection<TrackDecorator> items, TrackDecorator item)
        {
            items.Add(item);
        }

        private void AddEventItemToCollection(ObservableCollection<EventDecorator> items, EventDecorator item)
        {
            items.Add(item);
        }

        private void AddAreaItemToCollection(ObservableCollection<FlyAreaDecorator> items, FlyAreaDecorator item)
        {
            items.Add(item);
        }

        private void AddPointItemToCollection(ObservableCollection<PointDecorator> items, PointDecorator item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Shows the 1-based selected row of each grid; with nothing selected SelectedIndex is -1,
        /// so the text shows 0.
        /// </summary>
        private void UpdateRecordStatus()
        {
            if (tracksListDataGrid.Items != null)
            {
                selectedRecordTracks.Text = (tracksListDataGrid.SelectedIndex + 1).ToString(CultureInfo.InvariantCulture);
            }
            if (eventListDataGrid.Items != null)
            {
                selectedRecordEvent.Text = (eventListDataGrid.SelectedIndex + 1).ToString(CultureInfo.InvariantCulture);
            }
            if (areaListDataGrid.Items != null)
            {
                selectedRecordArea.Text = (areaListDataGrid.SelectedIndex + 1).ToString(CultureInfo.InvariantCulture);
            }
            if (pointListDataGrid.Items != null)
            {
                selectedRecordPoint.Text = (pointListDataGrid.SelectedIndex + 1).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Enables the toolbar buttons for the given grid type; btnPointsVisible and btnShowOnMap
        /// are set only in the Tracks case, so they keep their last state while another grid is
        /// active.
        /// </summary>
        private void UpdateToolBar(TrackGridType gridT)
        {
            switch (gridT)
            {
                case TrackGridType.Areas:
                    btnCloseTrack.IsEnabled = false;
                    btnDelete.IsEnabled = true;
                    btnExport.IsEnabled = false;
                    btnSend.IsEnabled = false;
                    btnEdit.IsEnabled = false;
                    btnNewEvent.IsEnabled = false;
                    break;
                case TrackGridType.Events:
                    btnCloseTrack.IsEnabled = false;
                    btnDelete.IsEnabled = true;
                    btnExport.IsEnabled = false;
                    btnSend.IsEnabled = false;
                    btnNewEvent.IsEnabled = false;
                    
                    // Edit is offered only for a single selected event whose sensor graph id,
                    // after trimming, is Mark.
                    if ((eventListDataGrid.SelectedItems != null) && (eventListDataGrid.SelectedItems.Count == 1) && ((eventListDataGrid.SelectedItem as EventDecorator).GpsEvent.SensorGraphID.Trim() == "Mark"))
                    {
                        btnEdit.IsEnabled = true;
                    }
                    else
                    {
                        btnEdit.IsEnabled = false;
                    }
                    break;
                case TrackGridType.Points:
                    btnCloseTrack.IsEnabled = false;
                    btnDelete.IsEnabled = false;
                    btnExport.IsEnabled = false;
                    btnSend.IsEnabled = false;
                    btnEdit.IsEnabled = false;
                    btnNewEvent.IsEnabled = true;
                    break;
                case TrackGridType.Tracks:
                    // With a track selected, Close is enabled only when its status is
                    // CloseByOperator; with no selection it depends only on whether there are
                    // rows.
                    if (tracksListDataGrid.SelectedItems.Count > 0)
                    {
                        if ((tracksListDataGrid.SelectedItem as TrackDecorator).DrawTrack.Status == TrackStatus.CloseByOperator)
                        {
                            btnCloseTrack.IsEnabled = true;
                        }
                        else
                        {
                            btnCloseTrack.IsEnabled = false;
                        }
                    }
                    else
                    {
                        btnCloseTrack.IsEnabled = (tracksListDataGrid.Items.Count > 0);
                    }
                    // Delete, export, points, send and map all need at least one track row.
                    btnDelete.IsEnabled = (tracksListDataGrid.Items.Count > 0);
                    btnExport.IsEnabled = (tracksListDataGrid.Items.Count > 0);
                    btnPointsVisible.IsEnabled = (tracksListDataGrid.Items.Count > 0);
                    btnSend.IsEnabled = (tracksListDataGrid.Items.Count > 0);
                    btnShowOnMap.IsEnabled = (tracksListDataGrid.Items.Count > 0);
                    btnEdit.IsEnabled = false;
                    btnNewEvent.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Deletes the selected items of the grid named by typeSelectedGrid; a selected track is
        /// required in every mode, because events and areas are looked up among its points. After
        /// an error the whole list is reloaded to bring the grids back in line with the database.
        /// </summary>
        void DeleteItem()
        {
            if (tracksListDataGrid.SelectedItem == null)
            {
                return;
            }
            var trackSelected = tracksListDataGrid.SelectedItem as TrackDecorator;
            if (trackSelected == null)
            {
                return;
            }
            bool needRefreshData = false;
            switch (typeSelectedGrid)
            {
                case TrackGridType.Tracks:
                    try
                    {
                        // A running track cannot be deleted; the user is warned instead.
                        if (trackSelected.DrawTrack.Status == TrackStatus.Active)
                        {
                            ShowMessageBox("Нельзя удалить трек, выполняющийся в данный момент.", "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            var result = ShowMessageBox("Вы действительно хотите удалить трек?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                            if (result == MessageBoxResult.OK)
                            {
                                // The database row is deleted first, so if the delete throws, the
                                // grid row stays and the catch reloads the list.
                                RC.GetContext<YasenOldEntities>().DeleteObject(trackSelected.DrawTrack.BKPOTrack);
                                (tracksListDataGrid.ItemsSource as ObservableCollection<TrackDecorator>).Remove(trackSelected);

                                // Reselecting the first row, or clearing the details when no rows
                                // are left, keeps the detail grids from showing the deleted track.
                                if ((tracksListDataGrid.Items != null) && (tracksListDataGrid.Items.Count > 0))
                                {
                                    tracksListDataGrid.SelectedIndex = 0;
                                }
                                else
                                {
                                    tracksListDataGrid_SelectionChanged(null, null);
                                }
                            }
                        }
                    }
                    catch (UIException ex)
                    {
                        ShowMessageBox(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                        needRefreshData = true;
                    }
                    catch (Exception ex)
                    {
                        RC.Get<ILog>().Error(ex, true);
                        ShowMessageBox("При удалении трека произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                        needRefreshData = true;
                    }
                    finally
                    {
                        if (needRefreshData)
                        {
                            UpdateDataByDate();
                        }
                    }
                    break;
                case TrackGridType.Events:
                    try
                    {
                        // Break inside the try leaves the switch; the finally block still runs and
                        // reloads only if an error was recorded.
                        if (eventListDataGrid.SelectedItems == null)
                        {
                            break;
                        }
                        var result = ShowMessageBox("Вы действительно хотите удалить выбранные события?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                        if (result == MessageBoxResult.OK)
                        {
                            // The selection is copied to a list because removing rows from the
                            // bound collection changes SelectedItems during the loop.
                            var lstSelEv = eventListDataGrid.SelectedItems.Cast<EventDecorator>().ToList();
                            var lstSpecEv = new List<EventDecorator>();

                            foreach (EventDecorator ev in lstSelEv)
                            {
                                // Only Mark events can be deleted; for example, with five events
                                // selected of which two are Marks, those two are deleted and the
                                // message reports that 3 of 5 could not be deleted.
                                if (ev.GpsEvent.SensorGraphID.Trim() != "Mark")
                                {
                                    lstSpecEv.Add(ev);
                                    continue;
                                }
                                // The row is removed only when RemoveEvent found and deleted the
                                // event.
                                if (RemoveEvent(trackSelected, ev))
                                {
                                    (eventListDataGrid.ItemsSource as ObservableCollection<EventDecorator>).Remove(ev);
                                }
                            }
                            if (lstSpecEv.Count > 0)
                            {
                                ShowMessageBox(String.Format("{0} из {1} событий удалить не удалось. Причина: данные события являются системными.", lstSpecEv.Count, lstSelEv.Count), "Уведомление",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                    }
                    catch (UIException ex)
                    {
                        ShowMessageBox(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                        needRefreshData = true;
                    }
                    catch (Exception ex)
                    {
                        RC.Get<ILog>().Error(ex, true);
                        ShowMessageBox("При удалении событий произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                        needRefreshData = true;
                    }
                    finally
                    {
                        if (needRefreshData)
                        {
                            UpdateDataByDate();
                        }
                    }
                    break;
                case TrackGridType.Areas:
                    try
                    {
                        if (areaListDataGrid.SelectedItems == null)
                        {
                            break;
                        }
                        var result = ShowMessageBox("Вы действительно хотите удалить выбранные контуры?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                        if (result == MessageBoxResult.OK)
                        {
                            // An area is bounded by an AreaStart event on its first track point
                            // and an AreaStop event on its last; both events are deleted with the
                            // area. An area whose boundary points or events cannot be found is
                            // left in place without a message.
                            foreach (var area in areaListDataGrid.SelectedItems.Cast<FlyAreaDecorator>().ToList())
                            {
                                // The area's first and last track points are matched to the
                                // selected track's database points by id.
                                var startPntCand = trackSelected.DrawTrack.Points.FirstOrDefault(x => x.id == area.FlyArea.TrackFlyArea.TrackPoints.First().Value.ID);
                                var endPntCand = trackSelected.DrawTrack.Points.FirstOrDefault(x => x.id == area.FlyArea.TrackFlyArea.TrackPoints.Last().Value.ID);
                                if ((startPntCand != null) && (endPntCand != null))
                                {
                                    var evFirst = startPntCand.gpsEvent.FirstOrDefault(x => x.cSensorGraphId.Trim() == "AreaStart");
                                    var evLast = endPntCand.gpsEvent.FirstOrDefault(x => x.cSensorGraphId.Trim() == "AreaStop");
                                    if ((evFirst != null) && (evLast != null))
                                    {
                                        // The matching event rows are looked up in the event grid
                                        // so that RemoveEvent receives the decorators and the rows
                                        // can be taken out of the grid.
                                        var eventEvFirstDec = (eventListDataGrid.ItemsSource as ObservableCollection<EventDecorator>).FirstOrDefault(x=> x.GpsEvent.ID == evFirst.id); 
                                        var eventEvLastDec = (eventListDataGrid.ItemsSource as ObservableCollection<EventDecorator>).FirstOrDefault(x=> x.GpsEvent.ID == evLast.id);
                                        RemoveEvent(trackSelected, eventEvFirstDec);
                                        RemoveEvent(trackSelected, eventEvLastDec);

                                        (eventListDataGrid.ItemsSource as ObservableCollection<EventDecorator>).Remove(eventEvFirstDec);
                                        (eventListDataGrid.ItemsSource as ObservableCollection<EventDecorator>).Remove(eventEvLastDec);

                                        // The area is removed from the track model and from its
                                        // grid, and the monitor is then told about the removal.
                                        trackSelected.DrawTrack.Areas.Remove(area.FlyArea);
                                        (areaListDataGrid.ItemsSource as ObservableCollection<FlyAreaDecorator>).Remove(area);
                                        if (RC.Get<IEntityMonitor>() != null)
                                        {
                                            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.ItemRemoved, area);
                                        }
                                    }
                                }

                            }
                        }
                    }
                    catch (UIException ex)
                    {
                        ShowMessageBox(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                        needRefreshData = true;
                    }
                    catch (Exception ex)
                    {
                        RC.Get<ILog>().Error(ex, true);
                        ShowMessageBox("При удалении контуров произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                        needRefreshData = true;
                    }
                    finally
                    {
                        if (needRefreshData)
                        {
                            UpdateDataByDate();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Saves a Mark event text edited in GpsEventCard, or stores a newly created event; it is
        /// also passed to the card as its save callback.
        /// </summary>
        private void SaveEvent(EventDecorator decor, bool newEvent)
        {
            try
            {
                // The database event is found among the events attached to the selected track's
                // points, by the decorator's event id.
                var findedGpsEvent = (tracksListDataGrid.SelectedItem as TrackDecorator).DrawTrack.Points.SelectMany(pnts => pnts.gpsEvent, (pnts, eve) => new { pnts, eve }).Where(a => a.eve.id == decor.GpsEvent.ID).Select(a => a.eve).FirstOrDefault();
                if ((findedGpsEvent != null) && !newEvent)
                {
                    // Only TextValue is copied; the event's point is marked unchanged so that
                    // saving the event does not write the point as well.
                    findedGpsEvent.TextValue = decor.GpsEvent.TextValue;
                    findedGpsEvent.MarkAsModified();
                    findedGpsEvent.gpsPoint.MarkAsUnchanged();
                    RC.GetContext<YasenOldEntities>().SaveObject(findedGpsEvent);
                    if (RC.Get<IEntityMonitor>() != null)
                    {
                        // Monitor subscribers are told that the event changed.
                        RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.ItemUpdated, decor);
                    }
                }
                else if (newEvent)
                {
                    // A new event is saved as added, and its point is marked unchanged so that it
                    // is not saved again.
                    decor.GEvent.MarkAsAdded();
                    decor.GEvent.gpsPoint.MarkAsUnchanged();
                    RC.GetContext<YasenOldEntities>().SaveObject(decor.GEvent);
                }
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(Application.Current.MainWindow, ex.UIMessage,
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException)
            {
                ModalMessageBox.Show(Application.Current.MainWindow,
                    "При сохранении метки произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка соединения с сервером", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show(Application.Current.MainWindow,
                    "При сохранении метки произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Deletes one event from the database and from the track's in-memory model; it returns
        /// false when the event is not attached to any of the track's points, in which case nothing
        /// is changed.
        /// </summary>
        private bool RemoveEvent(TrackDecorator track, EventDecorator ev)
        {
            // Finds the point that carries the event id, walking through each point's events.
            var findedGpsPoint = track.DrawTrack.Points.SelectMany(pnts => pnts.gpsEvent, (pnts, eve) => new { pnts, eve }).Where(a => a.eve.id == ev.GpsEvent.ID).Select(a => a.eve.gpsPoint).FirstOrDefault();
            if (findedGpsPoint != null)
            {
                var findedEventDB = findedGpsPoint.gpsEvent.FirstOrDefault(x => x.id == ev.GpsEvent.ID);
                if (findedEventDB != null)
                {
                    // The database delete happens before the in-memory removals, so a failure
                    // leaves the model unchanged.
                    RC.GetContext<YasenOldEntities>().DeleteObject(findedEventDB);
                    findedGpsPoint.gpsEvent.Remove(findedEventDB);
                    track.DrawTrack.Events.Remove(ev.GpsEvent);
                    if (RC.Get<IEntityMonitor>() != null)
                    {
                        // The monitor is notified only after a successful delete.
                        RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.ItemRemoved, ev);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each GotFocus handler records its grid as current and sets the toolbar for it; this
        /// choice decides what Delete and ShowOnMap act on.
        /// </summary>
        private void areaListDataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                currentSelectedGrid = sender as DataGrid;
                typeSelectedGrid = TrackGridType.Areas;
                UpdateToolBar(TrackGridType.Areas);
            }
        }

        private void eventListDataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                currentSelectedGrid = sender as DataGrid;
                typeSelectedGrid = TrackGridType.Events;
                UpdateToolBar(TrackGridType.Events);
            }
        }

        private void tracksListDataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                currentSelectedGrid = sender as DataGrid;
                typeSelectedGrid = TrackGridType.Tracks;
                UpdateToolBar(TrackGridType.Tracks);
            }
        }

        private void pointListDataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                currentSelectedGrid = sender as DataGrid;
                typeSelectedGrid = TrackGridType.Points;
                UpdateToolBar(TrackGridType.Points);
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards; running it reloads the list for the current
        /// dates.
        /// </summary>
        ICommand refreshCommand;
        public ICommand RefreshCommand
        {
            get
            {
                if (refreshCommand == null)
                    refreshCommand = new RelayCommand(UpdateDataByDate);
                return refreshCommand;
            }
        }

        /// <summary>
        /// Bound to the send menu; Send expects its parameter to be a Tuple of two lists, the
        /// second holding the recipient abonents.
        /// </summary>
        ICommand sendCommand;
        public ICommand SendCommand
        {
            get
            {
                if (sendCommand == null)
                    sendCommand = new RelayCommand<object>(Send);
                return sendCommand;
            }
        }

        /// <summary>
        /// Rebuilds the detail grids for the selected track; code calls it with null arguments to
        /// force a refresh, which skips the unchecking of the points toggle and the early return
        /// for an empty selection.
        /// </summary>
        private void tracksListDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                var dataGrid = sender as DataGrid;
                // A real selection change unchecks the points toggle, so points of the new track
                // are not loaded until the user checks it again.
                btnPointsVisible.IsChecked = false;

                currentSelectedGrid = dataGrid;
                typeSelectedGrid = TrackGridType.Tracks;

                // When the user clears the selection, the details of the previous track stay on
                // screen.
                if (dataGrid.SelectedIndex == -1 && e != null)
                {
                    return;
                }
            }
            // The detail sortings are saved before their ItemsSource is replaced and restored by
            // RefreshEventAndAreaLoaded.
            oldEventSorting = eventListDataGrid.Items.SortDescriptions.ToList();
            oldAreaSorting = areaListDataGrid.Items.SortDescriptions.ToList();
            oldPointSorting = pointListDataGrid.Items.SortDescriptions.ToList();

            TrackDecorator trackSelected = tracksListDataGrid.SelectedItem as TrackDecorator;
            // A short-form track is fully loaded here on the UI thread, and its decorator in the
            // collection gets the new unit, found by flight id.
            if ((trackSelected != null) && !trackSelected.DrawTrack.IsCompleteLoaded)
            {
                TrackingUnit dTr = GetTrUnit(trackSelected.DrawTrack.BKPOTrack, GetPntsDirectly(trackSelected.DrawTrack.BKPOTrack.id, !string.IsNullOrEmpty(trackSelected.DrawTrack.BKPOTrack.id_evend)), true);

                var tracksLst = tracksListDataGrid.ItemsSource as ObservableCollection<TrackDecorator>;
                if (tracksLst != null)
                {
                    var findedTrack = tracksLst.FirstOrDefault(x => x.DrawTrack.BKPOTrack.id == dTr.BKPOTrack.id);
                    if (findedTrack != null)
                    {
                        findedTrack.DrawTrack = dTr;
                    }
                    trackSelected = findedTrack;
                }
            }

            var decoratorts1 = new ObservableCollection<EventDecorator>();
            var decoratorts2 = new ObservableCollection<FlyAreaDecorator>();
            var decoratorts3 = new ObservableCollection<PointDecorator>();


            eventListDataGrid.ItemsSource = decoratorts1;
            areaListDataGrid.ItemsSource = decoratorts2;
            pointListDataGrid.ItemsSource = decoratorts3;
            // The toggle is read here because RefreshEventAndArea runs off the UI thread and
            // cannot read it there.
            bool btnIsCh = btnPointsVisible.IsChecked.Value;
            if (btnIsCh)
            {
                // The splash is shown only when points will be loaded, the slow case;
                // RefreshEventAndAreaLoaded hides it.
                waitContainer.Content = new SplashWaitControl();
                waitContainer.Visibility = Visibility.Visible;
            }
            Task.Factory.StartNew(() => RefreshEventAndArea(trackSelected, decoratorts1, decoratorts2, decoratorts3, btnIsCh));
           

        }

        /// <summary>
        /// Tells listeners, through the "EntitiesSelectedInGrid" event, which fly areas are
        /// selected; nothing is sent when the selection is empty.
        /// </summary>
        private void areaListDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                currentSelectedGrid = sender as DataGrid;
                typeSelectedGrid = TrackGridType.Areas;

                List<GPSFlyArea> lstGpsFlyArea = areaListDataGrid.SelectedItems.OfType<FlyAreaDecorator>().Select(x => x.FlyArea).ToList();
                IEventDispatcher evDispath = RC.Get<IEventDispatcher>();
                if (evDispath != null)
                {
                    if (lstGpsFlyArea.Any())
                    {
                        evDispath.DispatchEvent("EntitiesSelectedInGrid", lstGpsFlyArea);
                    }
                }
            }
            UpdateRecordStatus();
            UpdateToolBar(TrackGridType.Areas);

        }

        /// <summary>
        /// Records the event grid as current and updates the counters and toolbar; a toolbar update
        /// is needed because Edit depends on the selection.
        /// </summary>
        private void eventListDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                currentSelectedGrid = sender as DataGrid;
                typeSelectedGrid = TrackGridType.Events;
            }
            UpdateRecordStatus();
            UpdateToolBar(TrackGridType.Events);
        }

        private void pointListDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                currentSelectedGrid = sender as DataGrid;
                typeSelectedGrid = TrackGridType.Points;
            }
            UpdateRecordStatus();
            UpdateToolBar(TrackGridType.Points);
        }

        /// <summary>
        /// Keeps BegDate no later than EndDate by moving EndDate up; for example, moving the start
        /// past the end sets the end to the new start.
        /// </summary>
        private void BeginFilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (BegDate > EndDate)
            {
                SetValue(EndDateProperty, BegDate);
            }
        }

        /// <summary>
        /// The mirror rule: moving the end before the start drags the start back to it.
        /// </summary>
        private void EndFilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (EndDate < BegDate)
            {
                SetValue(BegDateProperty, EndDate);
            }
        }

        /// <summary>
        /// Created on first read; DeleteItem decides from typeSelectedGrid what it deletes.
        /// </summary>
        ICommand deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                    deleteCommand = new RelayCommand(DeleteItem);
                return deleteCommand;
            }
        }

        /// <summary>
        /// Checking the toggle refreshes the details with points; no handler here reacts to
        /// unchecking it.
        /// </summary>
        private void btnPointsVisible_Checked(object sender, RoutedEventArgs e)
        {
            if (btnPointsVisible.IsChecked.Value)
            {
                tracksListDataGrid_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Exports the selected track to KML or GPX, and writes the serialised flight, tagged with
        /// its abonent's cVip, as a .fly file next to it; an error in this method is logged and
        /// reported.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TrackDecorator td = tracksListDataGrid.SelectedItem as TrackDecorator;
                if (td != null)
                {
                    var needFly = td.DrawTrack.BKPOTrack;
                    // The file name uses the 12-hour hh pattern, so a flight at 15:05:09 gets
                    // 03_05_09 in its name.
                    SaveFileDialog sv = new SaveFileDialog()
                    {
                        FileName = "flight_" + needFly.dDate.Value.ToString("yyyy_MM_dd hh_mm_ss"),
                        Filter = "KML Files|*.kml|GPX Files|*.gpx"
                    };
                    if ((bool)sv.ShowDialog())
                    {
                        string xml = null;
                        try
                        {
                            // The encoding named in the serialised XML text is changed to utf-8; a
                            // serialisation failure is only logged, and the .fly file is then
                            // skipped.
                            xml = global::Data.Gis.Model.Utility.XmlUtility.Obj2XmlStr(needFly).Replace("utf-16", "utf-8");
                        }
                        catch (Exception ex)
                        {
                            RC.Get<ILog>().Error(ex, true);
                        }
                        // Any chosen file whose extension contains "kml" is written as KML, and
                        // everything else as GPX.
                        if (Path.GetExtension(sv.FileName).Contains("kml"))
                        {
                            using (var stream = new System.IO.MemoryStream())
                            {

                                // The KML receives the track, its events and its areas, plus a
                                // link to the .fly file written below.
                                var kml = KmlToGpsTrack.TrackToXmlString(td.DrawTrack.Track, td.DrawTrack.Events, null, new Uri(Path.ChangeExtension(sv.FileName, "fly")), td.DrawTrack.Areas);
                                File.WriteAllText(sv.FileName, kml, Encoding.UTF8);
                            }
                        }
                        else
                        {
                            
                            // GPX holds the track's points (002's GPX writer); the flight with its
                            // events goes to the .fly file written below.
                            global::Data.Gis.Services.Converters.GPX.TracksToGpx(td.DrawTrack.Track, sv.FileName, System.Drawing.Color.DarkBlue);
                            
                        }

                        // The cvip attribute holds the abonent's cVip, found by the first point's
                        // abonent id, or an empty string if none is found.
                        if (!string.IsNullOrEmpty(xml))
                        {
                            string cvipAb = "";
                            if (td.DrawTrack.Points.Count > 0)
                            {
                                var idab = td.DrawTrack.Points.First().cAbonentID;
                                var searchedAbs = RC.GetContext<YasenOldEntities>().GetList<C_Abonent>(q => q.Where(x => x.id == idab)); 
                                if (searchedAbs.Any())
                                {
                                    cvipAb = searchedAbs.First().cVip;
                                }
                            }
                            XmlDocument xmlDoc = new XmlDocument { InnerXml = xml };
                            XmlAttribute attrib = xmlDoc.CreateAttribute("cvip");
                            attrib.Value = cvipAb;
                            xmlDoc.SelectSingleNode("BKPOFlight").Attributes.Append(attrib);
                            // The .fly file takes the chosen name with its extension replaced.
                            xmlDoc.Save(Path.ChangeExtension(sv.FileName, "fly"));
                        }


                    }

                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ShowMessageBox("Ошибка сохранения файла трека. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Asks the server to close the selected track, passing its id converted by
        /// Helpers.GetByteId, then reloads the list so the new status shows.
        /// </summary>
        private void btnCloseTrack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TrackDecorator trackSelected = tracksListDataGrid.SelectedItem as TrackDecorator;

                RC.Get<ClientTrackingMessageProcess>().SendMessageToServer("setclosetracking", Helpers.GetByteId(trackSelected.DrawTrack.BKPOTrack.id), null);
                UpdateDataByDate();
            }
            catch (UIException ex)
            {
                ShowMessageBox(ex.UIMessage, "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (TorsalinException ex)
            {
                ShowMessageBox(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ShowMessageBox("Нераспознанная ошибка. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Opens GpsEventCard for a single selected Mark event; the card gets SaveEvent to store
        /// edits and CloseCardContaitener to hide itself.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            switch (typeSelectedGrid)
            {
                case TrackGridType.Events:
                    if ((eventListDataGrid.SelectedItems != null) && (eventListDataGrid.SelectedItems.Count == 1) && ((eventListDataGrid.SelectedItem as EventDecorator).GpsEvent.SensorGraphID.Trim() == "Mark"))
                    {
                        EventDecorator gpsEvent = eventListDataGrid.SelectedItem as EventDecorator;
                        try
                        {   
                            Priravo.Controls.GisControls.GpsEventCard gpsEventContent = new Priravo.Controls.GisControls.GpsEventCard();
                            gpsEventContent.Initialize(new Tuple<EventDecorator, Action<EventDecorator, bool>, Action>(gpsEvent, SaveEvent, CloseCardContaitener));
                            cardContainer.Content = gpsEventContent;
                            cardContainer.Visibility = Visibility.Visible;
                        }
                        catch (UIException ex)
                        {
                            RC.Get<ILog>().Error(ex, true);
                            ModalMessageBox.Show(ex.UIMessage);
                        }
                        catch (Exception ex)
                        {
                            RC.Get<ILog>().Error(ex, true);
                            ModalMessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends the selected track to the chosen abonents on a BackgroundWorker; nothing is sent
        /// if the parameter is not the expected tuple or if its second list is not exactly a List
        /// of C_Abonent.
        /// </summary>
        private void Send(object obj)
        {
            try
            {
                var lstObj = obj as Tuple<IList, IList>;
                if (lstObj == null)
                {
                    return;
                }

                TrackDecorator selectedTrack = tracksListDataGrid.SelectedItem as TrackDecorator;
                IPriravoAssociation assoc = RC.Get<IPriravoAssociation>();
                var abonents = lstObj.Item2 as List<C_Abonent>;

                if (selectedTrack != null && assoc != null && abonents != null)
                {
                    BackgroundWorker worker = new BackgroundWorker();

                    // The message carries the sender's abonent number, the branch type and the
                    // recipients' cVip values; the try here covers only setting up the worker,
                    // while the send itself runs on the worker thread.
                    worker.DoWork += (worker1, args) =>
                    {
                        RC.Get<ClientTrackingMessageProcess>().SendMessageToServer("setsendtracking", Helpers.GetByteId(selectedTrack.DrawTrack.BKPOTrack.id), new object[]
						{
							assoc.AbonentNumber, 
							assoc.BranchType,
							abonents.Select(ab => ab.cVip).ToList()
						});
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ShowMessageBox(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ShowMessageBox("При отправке трека произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Hides the event card; GpsEventCard receives it as its close callback.
        /// </summary>
        private void CloseCardContaitener()
        {
            cardContainer.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Adds an AreaStart or AreaStop event, whichever drop-down item was clicked, to the
        /// selected point, after the duplicate and proximity checks; it then saves the event,
        /// rebuilds the track's areas and refreshes the detail grids.
        /// </summary>
        private void BtnNewEventClicked1(object sender, RoutedEventArgs e)
        {
            // The clicked item's text is looked up among the dictionary's display values to get
            // the event key.
            var evName = GPSLogicalEventTypeEnum.GPSLogicalEventTypeDict.FirstOrDefault(x => x.Value == (sender as DropDownButton).Text).Key;

            if (pointListDataGrid.SelectedItem != null)
            {
                var pntDecor = pointListDataGrid.SelectedItem as PointDecorator;
                var track = tracksListDataGrid.SelectedItem as TrackDecorator;
                // A point may carry each event type only once.
                if (pntDecor.Point.gpsEvent.Any(x => x.cSensorGraphId == evName))
                {
                    ModalMessageBox.Show(
                        Application.Current.MainWindow,
                        "Такое событие уже добавлено к выбранной точке.",
                        "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    if (track.DrawTrack.Areas.Count > 0)
                    {
                        if (ModalMessageBox.Show(
                        Application.Current.MainWindow,
                        "Добавление этого события может испортить уже существующие контуры.\nВы действительно хотите добавить событие?",
                        "Уведомление", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    // Collects every area boundary event already on the track, used for the
                    // spacing check below.
                    var areaEngPoints = track.DrawTrack.Points.SelectMany(pnt => pnt.gpsEvent, (pnt, ev1) => new { pnt, ev1 }).Where(a => (a.ev1.cSensorGraphId == "AreaStart") || (a.ev1.cSensorGraphId == "AreaStop")).Select(a => a.ev1);
                    bool tooNear = false;

                    foreach (var pEv in areaEngPoints)
                    {
                        // Counts the points from an existing boundary event to the chosen point,
                        // both ends included; for example, a boundary at point 1 and a choice of
                        // point 3 give a count of 3, which is refused, while point 4 gives 4 and
                        // is allowed. A count of 0 means the boundary lies on the other side of
                        // the chosen point.
                        int countBefore = track.DrawTrack.Points.Count(x => ((x.dDate >= pEv.gpsPoint.dDate) && (x.dDate <= pntDecor.Point.dDate)));
                        if ((countBefore != 0) && (countBefore <= 3))
                        {
                            tooNear = true;
                            break;
                        }
                        int countAfter = track.DrawTrack.Points.Count(x => ((x.dDate >= pntDecor.Date) && (x.dDate <= pEv.gpsPoint.dDate)));
                        if ((countAfter != 0) && (countAfter <= 3))
                        {
                            tooNear = true;
                            break;
                        }
                    }

                    if (tooNear)
                    {
                        ModalMessageBox.Show(
                        Application.Current.MainWindow,
                        "Нельзя установить событие в выбранную точку, т.к. в интервале 3-х точек находится аналогичное событие.",
                        "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    // The same new id links the database event and the track model event, so later
                    // lookups by id find both.
                    var identityEv = cGuid.Guid();
                    var evt = new gpsEvent { id = identityEv, TextValue = "", cSensorGraphId = evName };
                    pntDecor.Point.gpsEvent.Add(evt);
                    var evtGps = new GPSLogicalEvent(identityEv, pntDecor.GPSPoint, evName) { TextValue = "" };
                    track.DrawTrack.Events.Add(evtGps);
                    EventDecorator decor = new EventDecorator(evtGps, evt, coordinatesFormat);
                    SaveEvent(decor, true);
                    // The areas are rebuilt from the events, including the new one, before the
                    // detail grids are rebound.
                    track.DrawTrack.ReloadAreas();
                    tracksListDataGrid_SelectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Fills the drop-down with the AreaStart and AreaStop items the first time it opens; the
        /// count check keeps later openings from adding them again.
        /// </summary>
        private void BtnNewEventOpening1(object sender, RoutedEventArgs e)
        {
            if(btnNewEvent.GetAllButtons().Count == 0)
            {
                btnNewEvent.AddItem(global::Data.Gis.Model.BaseObject.GPSLogicalEventTypeEnum.GPSLogicalEventTypeDict["AreaStart"], "pack://application:,,,/Priravo.Controls;component/Images/pinBlue.ico").Click += BtnNewEventClicked1;
                btnNewEvent.AddItem(global::Data.Gis.Model.BaseObject.GPSLogicalEventTypeEnum.GPSLogicalEventTypeDict["AreaStop"], "pack://application:,,,/Priravo.Controls;component/Images/pinBlue.ico").Click += BtnNewEventClicked1;
            }
        }

        /// <summary>
        /// Draws what is selected in the current grid: a whole track with its events and areas,
        /// single events, areas, or a run of selected points. It then centres the map on the
        /// combined bounding box, using a new "newmap" web map when no controller is passed.
        /// </summary>
        private void ShowOnMap(IMapController mapC)
        {
            bool needModifyMapList = true;  
            try
            {
                DataGrid gridSelected = currentSelectedGrid;
                if (gridSelected != null)
                {
                    // Nothing is drawn with an empty selection.
                    if ((gridSelected.SelectedItems == null) || (gridSelected.SelectedItems.Count == 0))
                    {
                        return;
                    }
                    if (mapC == null)
                    {
                        mapC = GetWebMapAsDefaultController("newmap");
                    }

                    var mapDr = RC.Get<IMapDrawer>();
                    BoundingBox vis = BoundingBox.Empty;
                    string vip = "";
                    // The style key comes from the selected track's abonent: the local abonent's
                    // cVip when the ids match, otherwise a parent abonent's, otherwise an empty
                    // string.
                    string idab = (tracksListDataGrid.SelectedItem as TrackDecorator).DrawTrack.Points.First().cAbonentID;
                    var drAbs = mapDr.ParentAbonents.Where(x => x.Abonent.id == idab);

                    if ((mapDr.LocalAbonent != null) && (mapDr.LocalAbonent.ID == idab))
                    {
                        vip = mapDr.LocalAbonent.Abonent.cVip;
                    }
                    else if (drAbs.Any())
                    {
                        vip = drAbs.First().Abonent.cVip;
                    }
                    if (gridSelected.SelectedItem is TrackDecorator)
                    {
                        TrackingUnit track = ((gridSelected.SelectedItem) as TrackDecorator).DrawTrack;
                        // A track is drawn only with more than two points, so a short-form track
                        // with its two points draws nothing.
                        if (track.Track.TrackPoints.Count > 2)
                        {
                            vis = track.Track.GetBoundingBox();
                            track.Track.Style = RC.Get<IGisStyleManager>().GetStyle("TrackStyle", vip, mapC.GetType());
                            mapC.DrawGPSTrack(track.Track, true, needModifyMapList, false);
                            foreach (var ev in track.Events)
                            {
                                ev.Style = RC.Get<IGisStyleManager>().GetStyle("EventStyle", vip, mapC.GetType());
                            }
                            mapC.DrawEvents(track.Events);
                            foreach (var flyArea in (track.Areas))
                            {
                                flyArea.Style = RC.Get<IGisStyleManager>().GetStyle("AreaStyle", vip, mapC.GetType());
                                // Areas with fewer than three points are styled but neither drawn
                                // nor added to the bounding box.
                                if (flyArea.TrackFlyArea.TrackPoints.Count > 2)
                                {
                                    mapC.DrawFlyArea(flyArea, true);
                                    vis = vis.Join(flyArea.GetBoundingBox());
                                }
                            }

                        }
                    }
                    else
                    {
                        if (gridSelected.SelectedItem is EventDecorator)
                        {
                            foreach (EventDecorator evt in gridSelected.SelectedItems.Cast<EventDecorator>())
                            {
                                // Each event is drawn as a one-point track of its own, with its
                                // own new id.
                                GPSTrack evTr = new GPSTrack(cGuid.Guid());
                                evTr.TrackPoints.Add(evt.GpsEvent.GPSLocation.DateTime, evt.GpsEvent.GPSLocation);
                                evTr.Style = RC.Get<IGisStyleManager>().GetStyle("TrackStyle", vip, mapC.GetType());
                                mapC.DrawGPSTrack(evTr, false, true, true);
                                vis = vis.Join(evt.GpsEvent.GPSLocation.GetBoundingBox());
                            }
                        }
                        else if (gridSelected.SelectedItem is FlyAreaDecorator)
                        {
                            foreach (FlyAreaDecorator flyArea in gridSelected.SelectedItems.Cast<FlyAreaDecorator>())
                            {
                                if (flyArea.FlyArea.TrackFlyArea.TrackPoints.Count > 2)
                                {
                                    flyArea.FlyArea.Style = RC.Get<IGisStyleManager>().GetStyle("AreaStyle", vip, mapC.GetType());
                                    mapC.DrawFlyArea(flyArea.FlyArea, true);
                                    vis = vis.Join(flyArea.FlyArea.GetBoundingBox());
                                }
                            }
                        }
                        else if (gridSelected.SelectedItem is PointDecorator)
                        {
                            GPSTrack toShowTr = new GPSTrack(cGuid.Guid());
                            // Selected points are sorted by date into one track, so it is drawn in
                            // time order whatever the selection order.
                            foreach (var pnt in gridSelected.SelectedItems.Cast<PointDecorator>().OrderBy(pp=>pp.Date))
                            {
                                toShowTr.TrackPoints.Add(pnt.Date, pnt.GPSPoint);
                            }
                            toShowTr.Style = RC.Get<IGisStyleManager>().GetStyle("TrackStyle", vip, mapC.GetType());
                            mapC.DrawGPSTrack(toShowTr, false, true, true);
                            vis = vis.Join(toShowTr.GetBoundingBox());
                        }
                        else
                        {
                            throw new UIException("Для отрисовки передан неизвестный тип объекта.");
                        }
                    }
                    if (mapC != null)
                    {
                        // The map is centred only if something added to the box; a WebMapX map is
                        // refreshed to show the new layers.
                        if (vis != BoundingBox.Empty)
                        {
                            mapC.CenteringToObject(vis);
                        }
                        if (mapC.MapType == MapControllerType.WebMapX)
                        {
                            mapC.Refresh();
                        }
                    }
                }
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ShowMessageBox(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ShowMessageBox("При отображении произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The font family is set only on the track grid; the size is set on the page and on all
        /// four grids.
        /// </summary>
        public void SetGridFonts(string fontFamily, double fontSize)
        {
            tracksListDataGrid.FontFamily = new FontFamily(fontFamily);
            FontSize = fontSize;
            tracksListDataGrid.FontSize = fontSize;
            eventListDataGrid.FontSize = fontSize;
            pointListDataGrid.FontSize = fontSize;
            areaListDataGrid.FontSize = fontSize;
        }

        /// <summary>
        /// Shows a modal box on the UI thread and waits for the answer, so background tasks can
        /// call it too; the main window is used as the owner when there is one.
        /// </summary>
        private MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton btn, MessageBoxImage img)
        {
            MessageBoxResult res = MessageBoxResult.Cancel;
            Dispatcher.Invoke(new Action(() =>
            {
                Window mWin = Application.Current.MainWindow as Window;
                if (mWin == null)
                {
                    res = ModalMessageBox.Show(text, caption, btn, img);
                }
                else
                {
                    res = ModalMessageBox.Show(mWin, text, caption, btn, img);
                }
            }));
            return res;
        }

        /// <summary>
        /// Only the first notification is read; a CoordinateFormatAdjustment entry changes the
        /// format used for decorators created from now on.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities != null)
            {
                if ((entities.Count > 0) && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
                {
                    coordinatesFormat = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).CoordinateFormat;
                }
            }
        }

        /// <summary>
        /// Applies an event change reported through the monitor to the track in tracks that holds
        /// the event: a removal takes it off its point, the track and the event grid, and an update
        /// copies EventName into the stored and displayed text. Only the first entity is handled.
        /// </summary>
        public void Notify(Torsalin.Common.Notification.EntityMonitorEvent monitorEvent, ICollection<EventDecorator> entities)
        {
            EventDecorator eveDecor = entities.FirstOrDefault();
            if (eveDecor == null)
            {
                return;
            }

            TrackingUnit track = tracks.FirstOrDefault(x => x.Events.Any(ev1 => ev1.ID == eveDecor.GpsEvent.ID));

            if (track == null)
            {
                return;
            }
            gpsPoint findedGpsPoint = 
            track.Points.SelectMany(pp => pp.gpsEvent, (pp, ee) => new { pp, ee }).Where(a => a.ee.id == eveDecor.GpsEvent.ID).Select(a => a.pp).FirstOrDefault();

            gpsEvent findedEventDB = findedGpsPoint.gpsEvent.FirstOrDefault(x => x.id == eveDecor.GpsEvent.ID);
            GPSEventBase findedEventTrack = track.Events.FirstOrDefault(x => x.ID == eveDecor.GpsEvent.ID);
            EventDecorator findedDec = 
                (eventListDataGrid.ItemsSource as ObservableCollection<EventDecorator>).FirstOrDefault(x=> x.GpsEvent.ID == eveDecor.GpsEvent.ID);

            if (monitorEvent == EntityMonitorEvent.ItemRemoved)
            {
                findedGpsPoint.gpsEvent.Remove(findedEventDB);
                track.Events.Remove(findedEventTrack);
                if (findedDec != null)
                {
                    (eventListDataGrid.ItemsSource as ObservableCollection<EventDecorator>).Remove(findedDec);
                }
            }
            else if (monitorEvent == EntityMonitorEvent.ItemUpdated)
            {
                findedEventDB.TextValue = eveDecor.EventName;
                findedEventTrack.TextValue = eveDecor.EventName;
                if (findedDec != null)
                {
                    findedDec.EventName = eveDecor.EventName;
                }
            }
            
        }

        /// <summary>
        /// Handles only removals, and only of the first area in the collection, and only if that
        /// area has an end event. The matching track loses the area's start and end events, the
        /// area itself and its grid row.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<FlyAreaDecorator> entities)
        {
            if (monitorEvent == EntityMonitorEvent.ItemRemoved)
            {
                if (entities.Count > 0)
                {
                    var flAr = entities.First();
                    if (flAr.FlyArea.EndEvent != null)
                    {
                        TrackingUnit track = tracks.FirstOrDefault(x => x.Areas.Any(ar => (ar.StartEvent.ID == flAr.FlyArea.StartEvent.ID) && (ar.EndEvent.ID == flAr.FlyArea.EndEvent.ID)));
                        if (track != null)
                        {
                            GPSEventBase evStart = track.Events.FirstOrDefault(x => x.ID == flAr.FlyArea.StartEvent.ID);
                            GPSEventBase evStop = track.Events.FirstOrDefault(x => x.ID == flAr.FlyArea.EndEvent.ID);

                            if (evStart != null && evStop != null)
                            {
                                GPSFlyArea findedFly = track.Areas.FirstOrDefault(x => (x.StartEvent.ID == evStart.ID) && (x.EndEvent.ID == evStop.ID));
                                if (findedFly != null)
                                {
                                    track.Events.Remove(evStart);
                                    track.Events.Remove(evStop);
                                    track.Areas.Remove(findedFly);
                                    FlyAreaDecorator findDec = 
                                        (areaListDataGrid.ItemsSource as ObservableCollection<FlyAreaDecorator>).FirstOrDefault(x=> (x.FlyArea.StartEvent.ID == evStart.ID) && (x.FlyArea.EndEvent.ID == evStop.ID));
                                    if (findDec != null)
                                    {
                                        (areaListDataGrid.ItemsSource as ObservableCollection<FlyAreaDecorator>).Remove(findDec);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
