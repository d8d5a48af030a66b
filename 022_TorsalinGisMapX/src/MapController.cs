/*
 * Manages a single map control and the objects drawn on it. CreateInstance builds a controller and
 * keeps it as the static current instance. The constructor creates the tool, style and map
 * controls, the object dictionaries and a fixed set of static user-layer tables, then hooks mouse
 * enter and leave and starts a method invoker. LoadMap checks the map path, resets the object
 * dictionaries while keeping the style dictionaries, initialises the map, attaches map event
 * handlers on the first load only, and refreshes the user-layer panel. Dispose unhooks the mouse
 * handlers, releases the invoker, control and tables, clears the dictionaries, drops the static
 * instance if it is this one, and raises OnMapControllerDisposed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Torsalin.Gis.MapX.Controls;
using Torsalin.Gis.MapX.Forms;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.MapController;
using Data.Gis.Model.GeoObject.Geometries;
using AxMapXLib;
using MapXLib;
using Torsalin.ReferenceCollector;
using Data.Gis.Model.Utility;
using System.IO;
using System.Drawing.Imaging;
using Data.Gis.Model.GeoObject;
using Torsalin.Gis.MapX.Properties;
using System.Collections.Concurrent;
using System.Drawing;
using Torsalin.Interfaces.Logging;

namespace Torsalin.Gis.MapX
{
    public partial class MapController : IMapController, IDisposable, IAreaCalculator
    {
        #region Fields
        /// <summary>
        /// Holds the most recently created controller. CreateInstance overwrites it, and Dispose
        /// sets it back to null only while it still points at the controller being disposed.
        /// </summary>
        static MapController _Instance;
        /// <summary>
        /// Backing field for IsAutoCentering. The constructor sets it to true directly, so the tool
        /// menu is not updated at that point.
        /// </summary>
        private bool _IsAutoCentring;
        private GPSPoint _DefaultCenter;
        double _DefaultWidth;
        /// <summary>
        /// Set true by the map's MouseEnter handler and false by its MouseLeave handler.
        /// </summary>
        bool _mouseOnMap;
        MapXLib.Rectangle _rectToInfo;

        public List<object> SelectObjects;
        private bool selectionChangedOneTime;

        private bool _IsMapRotate;
        #endregion
        /// <summary>
        /// Built with this controller and started as the last step of the constructor. Dispose
        /// releases it before the map control.
        /// </summary>
        private MapXMethodInvoker methodInv;
        private bool _disposed = false;
        /// <summary>
        /// Set true when LoadMap gets no usable map path and opens the settings dialog instead.
        /// </summary>
        private bool IsMapUserLoaded;
        private bool IsParallelSearchWorking;
        private List<KeyValuePair<string, object>> SearchResult;
        private int PressArrowTick;
        private double currentScale;

        /// <summary>
        /// Custom tool and cursor ids that SetCurrentTool casts to ToolConstants and
        /// CursorConstants for the two search tools. Both search tools share the same cursor id.
        /// </summary>
        private const int AreaSearchToolId = 101;
        private const int RadiusSearchToolId = 102;
        private const int SearchCursorId = 23;

        /// <summary>
        /// Makes LoadMap attach the map event handlers only once. Without it, every reload would
        /// add another subscription and each handler would run once per load.
        /// </summary>
        private bool FirstRun = true;
        public int maxCountBetweenZoomAndRotate = 8;
        public int CountBetweenZoomAndRotate = 8;
        private double _maximumZoom = 150d;
        private string _id_flightPlan = "";
        private StringBuilder strDrawInfo = new StringBuilder();
        private DateTime lastTimeMapStartDrawing = DateTime.MinValue;
        private Dictionary<DateTime, TimeSpan> tokenTimeToDraw = new Dictionary<DateTime, TimeSpan>();
        private TimeSpan analalyzePeriodForDrawing = new TimeSpan(0, 2, 0);
        private float maxPartOfTimeForDrawing = 0.1f;

        /// <summary>
        /// Assigned a new object in the constructor, so it is non-null from construction onward.
        /// </summary>
        public object LockTrackObject { get; set; }
        private PointF LastPosition { get; set; }

        #region Public properties
        public DataTable MappingParameters { get; set; }
        public ctToolSelector ToolSelector { get; set; }
        private ctStyleSelector StyleSelector { get; set; }
        public string InstanceID { get; set; }
        /// <summary>
        /// Read through MapControl on every access. It is only usable while MapControl is set, and
        /// Dispose sets MapControl to null.
        /// </summary>
        public AxMapXLib.AxMap Map { get { return MapControl.axMap; } }
        public ctMap MapControl { get; set; }
        public Hashtable hashSettings { get; private set; }
        /// <summary>
        /// Created only by LoadMap, so it stays null until a map has been loaded. Dispose clears
        /// the object dictionaries only when this is non-null.
        /// </summary>
        public Dictionary<string, LayerType> LayerCollection { get; private set; }
        /// <summary>
        /// Filled by CreateStaticUserLayer with eleven schema-only tables keyed by the
        /// StaticTablesDict names. Dispose disposes each table and then nulls the dictionary.
        /// </summary>
        public Dictionary<string, DataTable> UserLayers { get; private set; }
        public Dictionary<string, GPSTrack> GpsTracks { get; private set; }
        public Dictionary<string, GPSFlyArea> GpsFlyAreas { get; private set; }
        public Dictionary<string, IDrawMobObject> MobileObjects { get; private set; }
        public Dictionary<string, IDrawMobObject> MobileObjectsStyle { get; private set; }
        public Dictionary<string, GPSEventBase> GpsEvents { get; private set; }
        public Dictionary<string, GPSEventBase> GpsEventsStyle { get; private set; }
        public Dictionary<string, IDrawPolygon> Polygones { get; private set; }
        public Dictionary<string, DrawLine> Lines { get; private set; }
        public Dictionary<string, GPSPoint> Bitmaps { get; private set; }
        public List<PointF> RulerPoints { get; private set; }

        public object FlightPlanStyle { get; set; }
        public object ISDMStyle { get; set; }


        #region Настройки карты по умолчанию
        public bool IsAutoCentering
        {
            get { return _IsAutoCentring; }
            // Mirrors the flag into the tool selector's checkbox and menu item. Nothing is updated
            // when ToolSelector is null.
            set
            {
                _IsAutoCentring = value;
                if (ToolSelector != null)
                {
                    // The CheckedChanged handler is detached while Checked is set, so this
                    // programmatic change does not run the click handler, and is reattached
                    // afterwards.
                    ToolSelector.автоцентрированиеtoolStripCheckBox.CheckedChanged -= ToolSelector.автоцентрированиеToolStripMenuItem_Click;
                    ToolSelector.автоцентрированиеtoolStripCheckBox.Checked = value;
                    ToolSelector.автоцентрированиеtoolStripCheckBox.CheckedChanged += ToolSelector.автоцентрированиеToolStripMenuItem_Click;
                }
                // The menu item shows the check image when the flag is on and no image when it is
                // off.
                if (value && ToolSelector != null)
                {
                    ToolSelector.автоцентрированиеToolStripMenuItem.Image = Properties.Resources.check2__2_;
                }
                else if (!value && ToolSelector != null)
                {
                    ToolSelector.автоцентрированиеToolStripMenuItem.Image = null;
                }
            }
        }
        public bool IsMapRotate
        {
            get { return _IsMapRotate; }
            // Same pattern as IsAutoCentering but without a checkbox: only the menu item image
            // follows the flag.
            set
            {
                _IsMapRotate = value;
                if (value && ToolSelector != null)
                {
                    ToolSelector.поворачиватьКартуToolStripMenuItem.Image = Properties.Resources.check2__2_;
                }
                else if (!value && ToolSelector != null)
                {
                    ToolSelector.поворачиватьКартуToolStripMenuItem.Image = null;
                }
            }
        }
        public GPSPoint DefaultCenter
        {
            get { return _DefaultCenter; }
            set
            {
                // A null value is ignored and keeps the previous center. A non-null value
                // recenters the map on X, Y while keeping the current zoom.
                if (value != null)
                {
                    _DefaultCenter = value;
                    Map.ZoomTo(Map.Zoom, _DefaultCenter.X, _DefaultCenter.Y);
                }
            }
        }
        public double DefaultWidth
        {
            get { return _DefaultWidth; }
            set
            {
                // Stores the width and zooms the map to it around the stored default center. That
                // center is dereferenced here, so DefaultCenter must be assigned before
                // DefaultWidth.
                _DefaultWidth = value;
                Map.ZoomTo(_DefaultWidth, _DefaultCenter.X, _DefaultCenter.Y);
            }
        }
        public decimal MaxRadiusForSearch { get; set; }
        #endregion
        public string CurrentMapPath
        {
            get
            {
                // Returns the GeoSet path currently loaded in the map, or null when there is no
                // map.
                if (Map != null)
                {
                    return Map.GeoSet;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Reflects ToolSelector.LastTool. SetCurrentTool writes it directly for the two search
        /// tools.
        /// </summary>
        public MapTools CurrentTool { get { return ToolSelector.LastTool; } }
        #endregion

        #region Events
        public event MouseEventHandler OnMapMouseMove;
        public event MouseEventHandler OnMapMouseDown;
        public event MouseCoordEventHandler OnMapMouseUp;
        public event EventHandler OnMapMouseClick;
        public event Action<List<object>> OnSelect;
        public event Action<Hashtable> OnDefaultSetChanged;
        public event Action<List<KeyValuePair<string, object>>> OnSearchCoordinate;
        public event Action<IDrawMobObject> OnMobObjSetStyle;
        public event Action<object> OnGetInfoAboutClickMap;
        public event Action<GPSEventBase> OnEventSetStyle;
        public event Action<GPSPoint> OnMapMouseMoveGpsPoint;
        public event Action OnClearMap;
        #endregion

        #region Methods
        /// <summary>
        /// Every call builds a new controller and replaces the static instance; the previous one is
        /// not disposed here. For example, after CreateInstance("A") and then CreateInstance("B"),
        /// GetCurrentInstance returns the controller with ID "B".
        /// </summary>
        public static MapController CreateInstance(string ID)
        {
            _Instance = new MapController();
            _Instance.InstanceID = ID;
            return _Instance;
        }
        public static MapController GetCurrentInstance()
        {
            // Null before the first CreateInstance and after the current instance has been
            // disposed.
            return _Instance;
        }
        private MapController()
        {
            // Order matters here. MapControl must be created before the mouse handlers are
            // attached, because the Map property reads MapControl.axMap.
            LockTrackObject = new object();

            _IsAutoCentring = true;
            MaxRadiusForSearch = 3000;


            // The default ISDM and flight-plan styles come from StyleWork and are held as plain
            // objects.
            ISDMStyle = StyleWork.GetDefaultISDMStyle();
            FlightPlanStyle = StyleWork.GetDefaultFlightPlanStyle();

            ToolSelector = new ctToolSelector(this);
            StyleSelector = new ctStyleSelector(this);
            MapControl = new ctMap(this);
            GpsTracks = new Dictionary<string, GPSTrack>();
            GpsFlyAreas = new Dictionary<string, GPSFlyArea>();
            MobileObjects = new Dictionary<string, IDrawMobObject>();
            MobileObjectsStyle = new Dictionary<string, IDrawMobObject>();
            GpsEvents = new Dictionary<string, GPSEventBase>();
            GpsEventsStyle = new Dictionary<string, GPSEventBase>();
            Polygones = new Dictionary<string, IDrawPolygon>();
            Lines = new Dictionary<string, DrawLine>();
            RulerPoints = new List<PointF>();
            Bitmaps = new Dictionary<string, GPSPoint>();


            // Builds the static user-layer tables before the icon check and before the invoker
            // starts.
            CreateStaticUserLayer();
            StyleWork.CheckIcons();

            ((Control)Map).MouseLeave += MapControl_MouseLeave;
            ((Control)Map).MouseEnter += MapController_MouseEnter;
            // Started only after the controls, dictionaries and user layers exist and the mouse
            // handlers are attached.
            methodInv = new MapXMethodInvoker(this);
            methodInv.Start();
        }
        public void Dispose()
        {
            // All cleanup runs in Dispose(bool). Repeated calls do nothing once _disposed is set.
            Dispose(disposing: true);
        }
        public void Dispose(bool disposing)
        {
            // Guard so that unhooking events and disposing members happen at most once per
            // controller.
            if (!this._disposed)
            {
                ((Control)Map).MouseLeave -= MapControl_MouseLeave;
                ((Control)Map).MouseEnter -= MapController_MouseEnter;
                // The mouse handlers above go through Map, so they are removed before MapControl
                // is disposed and set to null.
                methodInv.Dispose();
                if (MapControl != null)
                {
                    MapControl.Dispose();
                    this.MapControl = null;
                }
                if (MappingParameters != null)
                {
                    MappingParameters.Dispose();
                    this.MappingParameters = null;
                }
                // The object dictionaries are cleared together, under the LayerCollection check,
                // which is non-null only after LoadMap.
                if (LayerCollection != null)
                {
                    LayerCollection.Clear();
                    GpsTracks.Clear();
                    GpsFlyAreas.Clear();
                    MobileObjects.Clear();
                    MobileObjectsStyle.Clear();
                    GpsEvents.Clear();
                    GpsEventsStyle.Clear();
                    Polygones.Clear();
                    Lines.Clear();
                    Bitmaps.Clear();
                }
                if (UserLayers != null)
                {
                    // Each user-layer table is disposed before the dictionary is cleared and
                    // nulled.
                    foreach (var item in UserLayers)
                    {
                        item.Value.Dispose();
                    }
                    UserLayers.Clear();
                    UserLayers = null;
                }
                // A newer controller created by a later CreateInstance stays current; only a
                // self-reference is dropped.
                if (_Instance == this)
                {
                    _Instance = null;
                }
                // Raised after resources are released but before _disposed is set.
                if (OnMapControllerDisposed != null)
                {
                    OnMapControllerDisposed(this, new EventArgs());
                }
                this._disposed = true;
            }
        }
        private void MapController_MouseEnter(object sender, EventArgs e)
        {
            // Focuses the map when the pointer enters, but only while it lacks focus and
            // MapControl's handle is not created.
            if (!Map.Focused && !MapControl.IsHandleCreated)
            {
                Map.Focus();
            }
            _mouseOnMap = true;
        }
        private void MapControl_MouseLeave(object sender, EventArgs e)
        {
            _mouseOnMap = false;
            // Returns focus to the map's parent on leave, under the same handle condition used on
            // enter.
            if (Map.Parent != null && !MapControl.IsHandleCreated)
            {
                Map.Parent.Focus();
            }
        }

        public string GetInstanceID()
        {
            return InstanceID;
        }

        /// <summary>
        /// Создаёт слои редактирования неизменных объектов
        /// </summary>
        private void CreateStaticUserLayer()
        {
            // Each table is a Clone of a template with string columns "id" and "label". Clone
            // copies the schema but no rows, so the clones stay valid after the template is
            // disposed at the end of the using block. Extended properties carry per-layer display
            // settings, and "Order" runs from 1 to 11 in the order the tables are added.
            UserLayers = new Dictionary<string, DataTable>();

            using (DataTable tbl = new DataTable())
            {
                tbl.Columns.Add("id", typeof(string));
                tbl.Columns.Add("label", typeof(string));

                #region Инфо
                // Инфо
                UserLayers.Add(StaticTablesDict.Info, tbl.Clone());
                UserLayers[StaticTablesDict.Info].TableName = StaticTablesDict.Info;

                // The fresh clone has no extended properties, so Add does not collide here. The
                // other tables set keys through the indexer, which adds a key or overwrites it.
                UserLayers[StaticTablesDict.Info].ExtendedProperties.Add("Selectable", false);
                UserLayers[StaticTablesDict.Info].ExtendedProperties.Add("LabelVisible", false);

                UserLayers[StaticTablesDict.Info].ExtendedProperties.Add("Order", 1);
                UserLayers[StaticTablesDict.Info].ExtendedProperties.Add("Static", true);
                UserLayers[StaticTablesDict.Info].ExtendedProperties.Add("UserDraw", true);
                #endregion
                #region Линейка
                // Линейка
                UserLayers.Add(StaticTablesDict.Ruler, tbl.Clone());
                UserLayers[StaticTablesDict.Ruler].TableName = StaticTablesDict.Ruler;

                UserLayers[StaticTablesDict.Ruler].ExtendedProperties["Selectable"] = false;
                UserLayers[StaticTablesDict.Ruler].ExtendedProperties["LabelVisible"] = false;

                UserLayers[StaticTablesDict.Ruler].ExtendedProperties["Order"] = 2;
                UserLayers[StaticTablesDict.Ruler].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.Ruler].ExtendedProperties["UserDraw"] = true;
                #endregion
                #region Трек
                // Трек
                UserLayers.Add(StaticTablesDict.Gps, tbl.Clone());
                UserLayers[StaticTablesDict.Gps].TableName = StaticTablesDict.Gps;

                UserLayers[StaticTablesDict.Gps].ExtendedProperties["Selectable"] = true;
                UserLayers[StaticTablesDict.Gps].ExtendedProperties["LabelVisible"] = true;

                UserLayers[StaticTablesDict.Gps].ExtendedProperties["Order"] = 3;
                UserLayers[StaticTablesDict.Gps].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.Gps].ExtendedProperties["UserDraw"] = false;
                // Label zoom limits are stored as boxed doubles via the d suffix, as are the Fire,
                // Events and ISDM values. A reader that unboxes them as double needs that type
                // kept.
                UserLayers[StaticTablesDict.Gps].ExtendedProperties["LabelZoomMax"] = 10000d;
                #endregion
                #region Очаг ЛПУ
                // Очаг ЛПУ
                UserLayers.Add(StaticTablesDict.Fire, tbl.Clone());
                UserLayers[StaticTablesDict.Fire].TableName = StaticTablesDict.Fire;

                UserLayers[StaticTablesDict.Fire].ExtendedProperties["Selectable"] = true;
                UserLayers[StaticTablesDict.Fire].ExtendedProperties["LabelVisible"] = true;

                UserLayers[StaticTablesDict.Fire].ExtendedProperties["Order"] = 4;
                UserLayers[StaticTablesDict.Fire].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.Fire].ExtendedProperties["UserDraw"] = false;
                UserLayers[StaticTablesDict.Fire].ExtendedProperties["BoldLabel"] = true;

                // LabelOffset is stored as a boxed int.
                UserLayers[StaticTablesDict.Fire].ExtendedProperties["LabelOffset"] = 15;
                UserLayers[StaticTablesDict.Fire].ExtendedProperties["LabelZoomMax"] = 500000d;
                #endregion
                #region События
                // События
                UserLayers.Add(StaticTablesDict.Events, tbl.Clone());
                UserLayers[StaticTablesDict.Events].TableName = StaticTablesDict.Events;

                UserLayers[StaticTablesDict.Events].ExtendedProperties["Selectable"] = true;
                UserLayers[StaticTablesDict.Events].ExtendedProperties["LabelVisible"] = true;

                UserLayers[StaticTablesDict.Events].ExtendedProperties["Order"] = 5;
                UserLayers[StaticTablesDict.Events].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.Events].ExtendedProperties["UserDraw"] = false;

                UserLayers[StaticTablesDict.Events].ExtendedProperties["LabelZoomMax"] = 300000d;
                #endregion
                #region Метка
                // Метка
                UserLayers.Add(StaticTablesDict.Point, tbl.Clone());
                UserLayers[StaticTablesDict.Point].TableName = StaticTablesDict.Point;

                UserLayers[StaticTablesDict.Point].ExtendedProperties["Selectable"] = true;
                UserLayers[StaticTablesDict.Point].ExtendedProperties["LabelVisible"] = false;

                UserLayers[StaticTablesDict.Point].ExtendedProperties["Order"] = 6;
                UserLayers[StaticTablesDict.Point].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.Point].ExtendedProperties["UserDraw"] = false;
                #endregion
                #region Область трека
                // Область трека
                UserLayers.Add(StaticTablesDict.Track, tbl.Clone());
                UserLayers[StaticTablesDict.Track].TableName = StaticTablesDict.Track;

                UserLayers[StaticTablesDict.Track].ExtendedProperties["Selectable"] = true;
                UserLayers[StaticTablesDict.Track].ExtendedProperties["LabelVisible"] = false;

                UserLayers[StaticTablesDict.Track].ExtendedProperties["Order"] = 7;
                UserLayers[StaticTablesDict.Track].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.Track].ExtendedProperties["UserDraw"] = false;
                #endregion
                #region ИСДМ
                // ИСДМ
                UserLayers.Add(StaticTablesDict.ISDM, tbl.Clone());
                UserLayers[StaticTablesDict.ISDM].TableName = StaticTablesDict.ISDM;

                UserLayers[StaticTablesDict.ISDM].ExtendedProperties["Selectable"] = true;
                UserLayers[StaticTablesDict.ISDM].ExtendedProperties["LabelVisible"] = true;

                UserLayers[StaticTablesDict.ISDM].ExtendedProperties["Order"] = 8;
                UserLayers[StaticTablesDict.ISDM].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.ISDM].ExtendedProperties["UserDraw"] = false;
                UserLayers[StaticTablesDict.ISDM].ExtendedProperties["BoldLabel"] = true;
                UserLayers[StaticTablesDict.ISDM].ExtendedProperties["LabelZoomMax"] = 400000d;

                #endregion
                #region Полигон
                // Полигон
                UserLayers.Add(StaticTablesDict.FlyArea, tbl.Clone());
                UserLayers[StaticTablesDict.FlyArea].TableName = StaticTablesDict.FlyArea;

                UserLayers[StaticTablesDict.FlyArea].ExtendedProperties["Selectable"] = true;
                UserLayers[StaticTablesDict.FlyArea].ExtendedProperties["LabelVisible"] = true;

                UserLayers[StaticTablesDict.FlyArea].ExtendedProperties["Order"] = 9;
                UserLayers[StaticTablesDict.FlyArea].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.FlyArea].ExtendedProperties["UserDraw"] = false;
                // Label position is stored as the map library's center-left position constant.
                UserLayers[StaticTablesDict.FlyArea].ExtendedProperties["LabelPosition"] = PositionConstants.miPositionCL;
                #endregion
                #region ПЗ
                // ПЗ
                UserLayers.Add(StaticTablesDict.FlightPlan, tbl.Clone());
                UserLayers[StaticTablesDict.FlightPlan].TableName = StaticTablesDict.FlightPlan;

                UserLayers[StaticTablesDict.FlightPlan].ExtendedProperties["Selectable"] = true;
                UserLayers[StaticTablesDict.FlightPlan].ExtendedProperties["LabelVisible"] = true;

                UserLayers[StaticTablesDict.FlightPlan].ExtendedProperties["Order"] = 10;
                UserLayers[StaticTablesDict.FlightPlan].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.FlightPlan].ExtendedProperties["UserDraw"] = false;

                UserLayers[StaticTablesDict.FlightPlan].ExtendedProperties["ShowLineDirection"] = true;
                #endregion
                #region Направление объекта
                // Направление объекта
                UserLayers.Add(StaticTablesDict.GpsCourse, tbl.Clone());
                UserLayers[StaticTablesDict.GpsCourse].TableName = StaticTablesDict.GpsCourse;

                UserLayers[StaticTablesDict.GpsCourse].ExtendedProperties["Selectable"] = false;
                UserLayers[StaticTablesDict.GpsCourse].ExtendedProperties["LabelVisible"] = false;

                UserLayers[StaticTablesDict.GpsCourse].ExtendedProperties["Order"] = 11;
                UserLayers[StaticTablesDict.GpsCourse].ExtendedProperties["Static"] = true;
                UserLayers[StaticTablesDict.GpsCourse].ExtendedProperties["UserDraw"] = false;

                // This layer gets a ZoomMax key rather than LabelZoomMax; its labels are hidden.
                UserLayers[StaticTablesDict.GpsCourse].ExtendedProperties["ZoomMax"] = 100000d;
                #endregion
            }
        }
        public void SetCurrentTool(MapTools tool)
        {
            // The standard tools go through the tool selector's click handlers with null sender
            // and args. The search tools set the map tool and cursor directly. Any other value
            // does nothing.
            switch (tool)
            {
                case MapTools.Select:
                    {
                        ToolSelector.tbtnSelect_Click(null, null);
                        break;
                    }
                case MapTools.Pan:
                    {
                        ToolSelector.tbtnPan_Click(null, null);
                        break;
                    }
                case MapTools.ZoomIn:
                    {
                        ToolSelector.tbtnZoomIn_Click(null, null);
                        break;
                    }
                case MapTools.ZoomOut:
                    {
                        ToolSelector.tbtnZoomOut_Click(null, null);
                        break;
                    }
                case MapTools.Info:
                    {
                        ToolSelector.tbtnInfo_Click(null, null);
                        break;
                    }
                case MapTools.Ruler:
                    {
                        ToolSelector.tbntRuler_Click(null, null);
                        break;
                    }
                case MapTools.AreaSearch:
                    {
                        // Casts the custom tool id into ToolConstants so the map uses the
                        // area-search tool.
                        Map.CurrentTool = (ToolConstants)AreaSearchToolId;
                        Map.MousePointer = (CursorConstants)SearchCursorId;
                        // The selector unchecks every button except the one named by the enum's
                        // string form, and then LastTool is updated so CurrentTool reports it.
                        ToolSelector.UncheckButtonsExcpectOne(MapTools.AreaSearch.ToString());
                        ToolSelector.LastTool = MapTools.AreaSearch;
                        break;
                    }
                case MapTools.SearchByRadius:
                    {
                        Map.CurrentTool = (ToolConstants)RadiusSearchToolId;
                        Map.MousePointer = (CursorConstants)SearchCursorId;
                        ToolSelector.UncheckButtonsExcpectOne(MapTools.SearchByRadius.ToString());
                        ToolSelector.LastTool = MapTools.SearchByRadius;
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// Загружает карту по указанному пути
        /// </summary>
        public void LoadMap(string PathToMap)
        {
            // The extension check is an exact, case-sensitive comparison with ".gst". For example,
            // "C:\\maps\\city.GST" fails it even when the file exists.
            if (Path.GetExtension(PathToMap) != ".gst" || !File.Exists(PathToMap))
            {
                RC.Get<ILog>().Error(string.Format("По указанному пути карты не обнаружено.\nПуть: '{0}'", PathToMap), true);
                // On a bad path: logs the error, marks the map as user-loaded and opens the
                // settings form. Cancel throws FileNotFoundException; any other result returns
                // without loading anything here.
                IsMapUserLoaded = true;
                SettingsFrm setFrm = new SettingsFrm(this);
                if (setFrm.ShowDialog() == DialogResult.Cancel)
                {
                    throw new FileNotFoundException("Карта не выбрана.");
                }
                return;
            }


            // Replaces the object dictionaries with empty ones, but keeps the two style
            // dictionaries when they already exist, so assigned styles survive a reload.
            LayerCollection = new Dictionary<string, LayerType>();
            GpsTracks = new Dictionary<string, GPSTrack>();
            GpsFlyAreas = new Dictionary<string, GPSFlyArea>();
            MobileObjects = new Dictionary<string, IDrawMobObject>();
            if (MobileObjectsStyle == null)
            {
                MobileObjectsStyle = new Dictionary<string, IDrawMobObject>();
            }
            GpsEvents = new Dictionary<string, GPSEventBase>();
            if (GpsEventsStyle == null)
            {
                GpsEventsStyle = new Dictionary<string, GPSEventBase>();
            }
            Polygones = new Dictionary<string, IDrawPolygon>();
            Lines = new Dictionary<string, DrawLine>();
            Bitmaps = new Dictionary<string, GPSPoint>();

            // InitMap loads the map first. Only then can the Gps layer be looked up by name in
            // Map.Layers and made the animation layer.
            MapControl.InitMap(PathToMap);
            ClearUserLayers();

            Map.Layers.AnimationLayer = Map.Layers._Item(StaticTablesDict.Gps);

            // Attaches all map event handlers on the first successful load only; FirstRun stays
            // false afterwards.
            if (FirstRun)
            {
                Map.MouseMoveEvent += Map_MouseMoveEvent;
                Map.MouseDownEvent += Map_MouseDownEvent;
                Map.MouseUpEvent += Map_MouseUpEvent;
                Map.ClickEvent += Map_ClickEvent;
                Map.KeyDownEvent += Map_KeyDownEvent;
                Map.KeyPressEvent += Map_KeyPressEvent;
                Map.KeyUpEvent += Map_KeyUpEvent;
                Map.MapDraw += Map_MapDraw;
                Map.MapInitialized += Map_MapInitialized;
                Map.MapViewChanged += Map_MapViewChanged;
                Map.SelectionChanged += Map_SelectionChanged;
                Map.ToolUsed += Map_ToolUsed;
                Map.DrawUserLayer += Map_DrawUserLayer;
                FirstRun = false;
            }

            // Shows the new map center in degrees-minutes-seconds. GPSPoint takes CenterY first
            // and CenterX second.
            MapControl.tlblCoordView.Text = new GPSPoint(Map.CenterY, Map.CenterX).ToString("DMS");

            SetMappingParameters();

            // The user-layer panel gets this controller before rebuilding its tree, so the tree
            // reflects the freshly loaded map.
            MapControl.ctUserLayer1.MapParentContoller = this;
            MapControl.ctUserLayer1.UpdateTree();
        }
        public Control GetUserLayerPanel()
        {
            // Returns the same user-layer control that LoadMap refreshes.
            return MapControl.ctUserLayer1;
        }
        #endregion
    }
}
