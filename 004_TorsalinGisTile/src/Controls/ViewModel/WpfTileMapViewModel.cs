/*
 * Holds the state behind a WPF map panel that wraps a Mapsui WinForms MapControl: the base,
 * annotation, user and static layer lists, the cursor coordinates, the zoom level and the tool
 * modes. Assigning MapControl sets the map CRS to EPSG:3857 and attaches the event handlers.
 * SetConfig or SetConfigMultipleLayers then fills the four layer lists from a TileMapConfig, and
 * Reload copies the checked entries onto the map. User shapefile layers are kept as a JSON list
 * inside GisAdjustmentInfo, which is loaded at construction and saved again whenever that list
 * changes. GetConfig writes the current view and selection back into the same config object for
 * saving, and Uninitialize detaches the handlers and empties everything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.Gis.Tile.BruTile;
using Torsalin.Gis.Tile.Collections;
using Torsalin.Gis.Tile.Controls.Model;
using Torsalin.Gis.Tile.Helpers;
using Torsalin.Gis.Tile.Model;
using Torsalin.Gis.Tile.Model.Adjustment;
using Torsalin.Gis.Tile.Properties;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Mapsui;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Projection;
using Mapsui.Providers;
using Mapsui.UI.WinForms;
using Microsoft.Win32;
using Newtonsoft.Json;
using BoundingBox = Mapsui.Geometries.BoundingBox;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using MapControl = Mapsui.UI.WinForms.MapControl;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Point = Mapsui.Geometries.Point;

namespace Torsalin.Gis.Tile.Controls.ViewModel
{
    /// <summary>
    /// Offline-карта
    /// </summary>
    public class WpfTileMapViewModel : ViewModelBase
    {
        /// <summary>
        /// Field initializers run before this body, so adjustmentSaver is already resolved when
        /// Fill loads the stored settings into gisAdjustmentInfo.
        /// </summary>
        public WpfTileMapViewModel()
        {
            // LayerAddVm receives this instance, and GetUserLayers and ColorButton later reuse
            // this one object for every layer they configure.
            LayerAddVm = new LayerAddControlViewModel(this);

            gisAdjustmentInfo = new GisAdjustmentInfo();
            adjustmentSaver.Fill(gisAdjustmentInfo);
            // The repeat flag is read once here; the ZoomButtonIsRepeat setter only raises a
            // notification and does not write the value back to the adjustment record.
            zoomButtonIsRepeat = gisAdjustmentInfo.ZoomButtonIsRepeat;

            InitializeCursors();
        }
        /// <summary>
        /// Builds the zoom-in and zoom-out cursors from embedded resource bytes. If either step
        /// fails, the error is logged instead of escaping the constructor, and any cursor not yet
        /// created stays null.
        /// </summary>
        private void InitializeCursors()
        {
            try
            {				
                MemoryStream ms = new MemoryStream(Resources.zoomin);
                zoomInCursor = new Cursor(ms);
                ms = new MemoryStream(Resources.zoomout);
                zoomOutCursor = new Cursor(ms);
            }
            catch (Exception exception)
            {
                RC.Get<ILog>().Error("Ошибка инициализации курсоров", exception, true);
            }
        }
        #region Поля
        /// <summary>
        /// Cursors shown while zoom-in or zoom-out mode is active; they are assigned only by
        /// InitializeCursors.
        /// </summary>
        private Cursor zoomInCursor;
        private Cursor zoomOutCursor;
        private bool toolsVisible = true;
        /// <summary>
        /// Geographic WGS 84 in degrees. ZoomTo, ZoomToBox, GetConfig, TransformToWgs84 and the
        /// mouse handlers all convert to or from it.
        /// </summary>
        public const string Epsg4326 = "EPSG:4326";
        /// <summary>
        /// Web Mercator, assigned as the map's own CRS in InitializeMap, so viewport centers and
        /// extents are expressed in it.
        /// </summary>
        public const string Epsg3857 = "EPSG:3857";
        private bool zoomInChecked;
        private bool zoomOutChecked;
        /// <summary>
        /// Last cursor position in degrees, written through the Latitude and Longitude setters by
        /// MapControlMapMouseMove.
        /// </summary>
        private double latit;
        private double longit;
        private string strLat;
        private string strLon;
        private RelayCommand zoomInCommand;
        private RelayCommand zoomOutCommand;
        private RelayCommand<object> doScreenShotCommand;
        private RelayCommand<object> doBufferScreenShotCommand;
        private RelayCommand<object> layerCheckedCommand;
        private RelayCommand rotateImgClickCommand;
        private RelayCommand coordinateClickCommand;
        private RelayCommand<string> clearFeaturesCommand;
        private RelayCommand<object> colorButtonCommand;
        private bool isRotatedMode;
        private string coordinates;
        private int level;
        private bool zoomButtonIsRepeat;
        /// <summary>
        /// These four lists back the layer panel. Reload reads their IsChecked flags to decide what
        /// goes onto the map, and Clear empties all of them.
        /// </summary>
        private ConcurrentObservableCollection<LayerItemUi> tileLayers = new ConcurrentObservableCollection<LayerItemUi>();
        private ConcurrentObservableCollection<LayerItemUi> annotationLayers = new ConcurrentObservableCollection<LayerItemUi>();
        private ConcurrentObservableCollection<LayerItemUi> userStaticLayers = new ConcurrentObservableCollection<LayerItemUi>();
        private ConcurrentObservableCollection<LayerItemUi> userLayers = new ConcurrentObservableCollection<LayerItemUi>();
        private MapControl mapControl;
        private TileMapConfig tileMapConfig;
        private string errorText;
        /// <summary>
        /// Only D and DFullShort are ever assigned: D is the default, and CoordinateClick switches
        /// between the two.
        /// </summary>
        private CoordinatesFormatEnum coordinateFormat = CoordinatesFormatEnum.D;
        private bool autoCentering;
        /// <summary>
        /// Supplies a style for each shapefile found in a directory source that has no Style of its
        /// own.
        /// </summary>
        private readonly ShapeSldStyleReader styleReader = new ShapeSldStyleReader();
        /// <summary>
        /// Layer whose style popup is currently open; ColorButton compares a clicked entry with it
        /// by Layer.Id to decide whether the click closes the popup.
        /// </summary>
        private LayerItemUi selectedLayUIToColor;
        /// <summary>
        /// Resolved when the instance is created; it loads and saves the GisAdjustmentInfo record
        /// that carries ZoomButtonIsRepeat and the JSON list of user layers.
        /// </summary>
        private readonly IAdjustmentSaver adjustmentSaver = RC.Get<IAdjustmentSaver>();
        /// <summary>
        /// Single in-memory copy of the persisted settings. Every change to the user-layer list
        /// rewrites UserLayerFiles and saves the whole record.
        /// </summary>
        private GisAdjustmentInfo gisAdjustmentInfo;

        #endregion


        #region Свойства

        /// <summary> Отображение элементов управления </summary>
        public bool ToolsVisible
        {
            get { return toolsVisible; }
            set
            {
                // A notification is raised only when the value actually changes.
                if (value == toolsVisible)
                    return;
                toolsVisible = value;
                RaisePropertyChanged("ToolsVisible");
            }
        }
        /// <summary> Выбранный слой для выбора цвета </summary>
        public LayerItemUi SelectedLayUIToColor
        {
            get { return selectedLayUIToColor; }
            set
            {
                selectedLayUIToColor = value;
                RaisePropertyChanged("SelectedLayUIToColor");
            }
        }
        /// <summary>Геокоординаты в строковом варианте</summary>
        public string Coordinates
        {
            get { return coordinates; }
            set
            {
                coordinates = value;
                RaisePropertyChanged("Coordinates");
            }
        }
        /// <summary>Режим многоразового использования кнопки приближения-удаления масштаба</summary>
        public bool ZoomButtonIsRepeat
        {
            get { return zoomButtonIsRepeat; }
            set
            {
                zoomButtonIsRepeat = value;
                RaisePropertyChanged("ZoomButtonIsRepeat");
            }
        }
        /// <summary>Режим приближения</summary>
        public bool ZoomInChecked
        {
            get { return zoomInChecked; }
            set
            {
                zoomInChecked = value;
                if (value)
                {
                    // The opposite mode is turned off first because its setter resets the cursor
                    // to Default, and the next line then replaces that with the zoom-in cursor.
                    // The nested call passes false, so it never calls back into this setter.
                    ZoomOutChecked = false;
                    mapControl.Cursor = zoomInCursor;
                }
                else
                {
                    // Unchecking restores the default cursor, including when it is triggered by
                    // the other mode being switched on.
                    mapControl.Cursor = Cursors.Default;
                }
                RaisePropertyChanged("ZoomInChecked");
            }
        }
        /// <summary>Режим удаления</summary>
        public bool ZoomOutChecked
        {
            get { return zoomOutChecked; }
            set
            {
                zoomOutChecked = value;
                if (value)
                {
                    // Same ordering as in ZoomInChecked: the zoom-in setter resets the cursor
                    // first, and the zoom-out cursor is assigned after it.
                    ZoomInChecked = false;
                    mapControl.Cursor = zoomOutCursor;
                }
                else
                {
                    mapControl.Cursor = Cursors.Default;
                }
                RaisePropertyChanged("ZoomOutChecked");
            }
        }
        /// <summary>Широта</summary>
        public double Latitude
        {
            get { return latit; }
            set
            {
                // Changes of 1e-8 degrees or less are ignored, so a move that barely changes the
                // projected value does not raise a notification.
                if (Math.Abs(latit - value) > 1e-8)
                {
                    latit = value;
                    RaisePropertyChanged("Latitude");
                }
            }
        }
        /// <summary>Долгота</summary>
        public double Longitude
        {
            get { return longit; }
            set
            {
                if (Math.Abs(longit - value) > 1e-8)
                {
                    longit = value;
                    RaisePropertyChanged("Longitude");
                }
            }
        }
        /// <summary>Широта для показа координат</summary>
        public string StrLatitude
        {
            get { return strLat; }
            set
            {
                strLat = value;
                RaisePropertyChanged("StrLatitude");
            }
        }
        /// <summary>Долгота для показа координат</summary>
        public string StrLongitude
        {
            get { return strLon; }
            set
            {
                strLon = value;
                RaisePropertyChanged("StrLongitude");
            }
        }

		/// <summary> Масштаб </summary>
		public int Level
		{
			// Index into Map.Resolutions. MapControlViewChanged keeps it in step with the
			// viewport, and GetConfig saves it.
			get { return level; }
			set
			{
				level = value;
				RaisePropertyChanged("Level");
			}
		}

        /// <summary>Карта</summary>
        public MapControl MapControl
        {
            get { return mapControl; }
            set
            {
                // Each assignment runs InitializeMap, which sets the CRS and attaches the event
                // handlers. The control has to be assigned before Reload, the zoom methods or
                // GetConfig are used, because they all go through it.
                mapControl = value;
                InitializeMap();
            }
        }
        /// <summary>
        /// When false, load errors reported by the control leave ErrorText untouched.
        /// </summary>
        private bool _isShowInnerErrorBox = true;
        public bool IsShowInnerErrorBox
        {
            get { return _isShowInnerErrorBox; }
            set { _isShowInnerErrorBox = value; }
        }
        /// <summary>Текст ошибки</summary>
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>Слои с карты</summary>
        public ConcurrentObservableCollection<LayerItemUi> TileLayers
        {
            get { return tileLayers; }
        }
        /// <summary>Аннотационные слои с карты</summary>
        public ConcurrentObservableCollection<LayerItemUi> AnnotationLayers
        {
            get { return annotationLayers; }
        }
        /// <summary>Статические слои, добавленные руками или оффлайн-слои</summary>
        public ConcurrentObservableCollection<LayerItemUi> UserStaticLayers
        {
            get { return userStaticLayers; }
        }

        /// <summary>Пользовательские слои</summary>
        public ConcurrentObservableCollection<LayerItemUi> UserLayers
        {
            get { return userLayers; }
        }
        /// <summary>Поворот карты</summary>
        public double MapRotation
        {
            get
            {
                // Without a control the rotation reads as 0 instead of failing.
                if (MapControl == null)
                    return 0;
                return MapControl.Map.Viewport.Rotation;
            }
            set
            {
                MapControl.Map.Viewport.Rotation = value;
                RaisePropertyChanged("MapRotation");
            }
        }
        /// <summary>В поворотном режиме</summary>
        public bool IsRotateMode
        {
            get { return isRotatedMode; }
            set
            {
                isRotatedMode = value;
                RaisePropertyChanged("IsRotateMode");
            }
        }

        /// <summary>Автоматическое центрирование</summary>
        public bool AutoCentering
        {
            get { return autoCentering; }
            set
            {
                autoCentering = value;
                RaisePropertyChanged("AutoCentering");
            }
        }

        /// <summary>Модель добавления слоя</summary>
		public LayerAddControlViewModel LayerAddVm { get; private set; }
        /// <summary>
        /// Callbacks for the host. OnMouseInfo and OnMapMouseMove receive coordinates converted to
        /// degrees, while OnMapMouseUp gets a copy of the raw WinForms click in pixels.
        /// </summary>
        public Action<MouseInfoEventArgs> OnMouseInfo { get; set; }
	    public Action<MapMouseMoveEventArgs> OnMapMouseMove { get; set; }
        public Action<MouseEventArgs> OnMapMouseUp { get; set; }
        #endregion Свойства

        #region Публичные методы
        /// <summary>
        /// Выдает конфиг карты с настройками по умолчанию
        /// </summary>
        /// <returns></returns>
        public TileMapConfig GetDefaultConfig()
        {
            return TileMapConfig.GetDefaultConfig();
        }
        /// <summary>
        /// Выставить конфиг карты
        /// </summary>
        /// <param name="mapConfig"></param>
        public void SetConfig(TileMapConfig mapConfig)
        {
            if (mapConfig == null)
                throw new ArgumentNullException("mapConfig");
            // Clear runs first, so previous list entries, map layers and tile caches are dropped
            // before the new config is read. The placeholder annotation added next sits at index 0
            // and is checked unless a saved annotation is restored.
            Clear();
            tileMapConfig = mapConfig;
            //Нет подложки для анноташенов
            AnnotationLayers.Add(new LayerItemUi
            {
                Layer = null,
                Caption = "Нет",
                LayerOpacity = 100,
                LayerType = LayerType.Annotation,
                IsChecked = true,
                TileSourceConfig = null
            });

            // The persisted user shapefile layers are appended to the caller's Sources list. They
            // therefore become part of the config object that GetConfig later returns, and the
            // same loop below builds them.
            foreach (var s in GetUserLayers())
            {
                mapConfig.Sources.Add(s);
            }
            foreach (var tscfg in mapConfig.Sources)
            {
                // A source with an empty Id gets no list entry at all.
                if (String.IsNullOrEmpty(tscfg.Id))
                    continue;
                // The first layer from Create becomes the entry's Layer. A second layer, when
                // present, becomes its Label if it casts to LabelLayer.
                var cfgs = TileSourcesHelper.Create(tscfg, mapConfig.FileCachePath);
                LayerItemUi liu = new LayerItemUi
                {
                    Layer = cfgs.First(),
                    Caption = tscfg.Caption,
                    LayerOpacity = 100,
                    TileSourceConfig = tscfg
                };
                if (cfgs.Count > 1)
                    liu.Label = cfgs[1] as LabelLayer;
                // Restores the previous selection: an entry is checked when its Id equals the
                // saved LastSourceId or LastAnnotationId. GetConfig stores Layer.Name in those
                // fields, so the match works where a layer's name equals its source Id.
                if (String.IsNullOrEmpty(mapConfig.LastSourceId) == false && mapConfig.LastSourceId == tscfg.Id
                    || String.IsNullOrEmpty(mapConfig.LastAnnotationId) == false &&
                    mapConfig.LastAnnotationId == tscfg.Id)
                {
                    liu.IsChecked = true;
                }
                // Routing by LayerType. A checked annotation unchecks the placeholder at index 0,
                // Base goes to TileLayers, and any other type is treated as a user layer. For user
                // layers the check state comes from Enabled, which overrides the saved-selection
                // check above.
                if (tscfg.LayerType == LayerType.Annotation)
                {
                    liu.LayerType = LayerType.Annotation;
                    if (liu.IsChecked)
                        AnnotationLayers.First().IsChecked = false;
                    AnnotationLayers.Add(liu);
                }
                else if (tscfg.LayerType == LayerType.Base)
                {
                    liu.LayerType = LayerType.Base;
                    TileLayers.Add(liu);
                }
                else
                {
                    liu.LayerType = LayerType.User;
                    liu.IsChecked = tscfg.Enabled;
                    UserLayers.Add(liu);
                }

            }
        }

        /// <summary>
        /// A variant of SetConfig in which one list entry can own several map layers, because a
        /// Directory source is expanded into one source per .shp file. Unlike SetConfig, it does
        /// not append the persisted user layers.
        /// </summary>
        public void SetConfigMultipleLayers(TileMapConfig mapConfig)
        {
            if (mapConfig == null)
                throw new ArgumentNullException("mapConfig");
            Clear();
            tileMapConfig = mapConfig;
            //Нет подложки для анноташенов
            AnnotationLayers.Add(new LayerItemUi
            {
                Layer = null,
                Caption = "Нет",
                LayerOpacity = 100,
                LayerType = LayerType.Annotation,
                IsChecked = true,
                TileSourceConfig = null
            });

            foreach (var tscfg in mapConfig.Sources)
            {
                if (String.IsNullOrEmpty(tscfg.Id))
                    continue;

                LayerItemUi liu = new LayerItemUi
                {
                    Caption = tscfg.Caption,
                    LayerOpacity = 100,
                    TileSourceConfig = tscfg
                };

                // By default the entry wraps only its own source.
                var tileSources = new List<TileSourceConfig2> { tscfg };
                // Expansion happens only when Uri names an existing directory; otherwise the
                // source is used as it is. Example: Id "roads" with files a.shp and b.SHP gives
                // the Ids "roadsa.shp" and "roadsb.SHP", because the extension test ignores case.
                // Other files are skipped, and a folder with no .shp leaves the list empty.
                if (tscfg.SourceType == SourceType.Directory &&
                    !String.IsNullOrWhiteSpace(tscfg.Uri) &&
                    Directory.Exists(tscfg.Uri))
                {
                    var di = new DirectoryInfo(tscfg.Uri);
                    tileSources.Clear();
                    foreach (var fileInfo in di.EnumerateFiles().Where(f => f.Extension.Equals(".shp", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Each per-file config copies every listed setting of the directory source
                        // and points Uri at the single file.
                        var config = new TileSourceConfig2
                        {
                            Id = tscfg.Id + fileInfo.Name,
                            Caption = tscfg.Caption,
                            ApiKey = tscfg.ApiKey,
                            SourceType = tscfg.SourceType,
                            Uri = fileInfo.FullName,
                            MinZoom = tscfg.MinZoom,
                            MaxZoom = tscfg.MaxZoom,
                            LayerType = tscfg.LayerType,
                            CacheType = tscfg.CacheType,
                            TileFormat = tscfg.TileFormat,
                            Style = tscfg.Style,
                            LabelStyle = tscfg.LabelStyle,
                            LabelColumn = tscfg.LabelColumn,
                            MaxLabelZoom = tscfg.MaxLabelZoom,
                            MinLabelZoom = tscfg.MinLabelZoom,
                            CacheExpireTime = tscfg.CacheExpireTime,
                            Crs = tscfg.Crs,
                            YAxis = tscfg.YAxis,
                            Enabled = tscfg.Enabled
                        };
                        // When there is no explicit Style, styleReader reads a style for each
                        // shapefile separately.
                        if (config.Style == null)
                        {
                            config.Style = styleReader.GetStyleForShape(fileInfo.FullName);
                        }
                        tileSources.Add(config);
                    }

                }

                foreach (var tileSource in tileSources)
                {
                    // All created layers go into Layers. Label is set only once, from the last
                    // layer of the first multi-layer result that casts to LabelLayer.
                    var cfgs = TileSourcesHelper.Create(tileSource, mapConfig.FileCachePath);
                    liu.Layers.Add(cfgs.First());
                    if (cfgs.Count > 1)
                    {
                        if (liu.Label == null)
                            liu.Label = cfgs.LastOrDefault() as LabelLayer;
                    }
                }

                // With exactly one source the entry also gets Layer, so Reload adds it as a single
                // layer. With zero or several sources Layer stays null, and Reload adds the Layers
                // list instead.
                if (tileSources.Count == 1)
                {
                    liu.Layer = liu.Layers.FirstOrDefault();    
                }
                else
                {
                    //Сноска сортировка шейпов в группе слоёв по типу
                    var layersList = liu.Layers.ToList();
                    liu.Layers.Clear();
                    // Layers are reordered by ShapeLayerType enum value, and anything that is not
                    // a RasterizingLayerByTile sorts as Polygon. OrderBy is stable, so files of
                    // the same type keep their enumeration order.
                    liu.Layers.AddRange(layersList.OrderBy(o => o is RasterizingLayerByTile
                        ? (o as RasterizingLayerByTile).ShapeLayerType
                        : BaseShapeType.Polygon));
                }


                // Selection restore and routing by LayerType work exactly as in SetConfig.
                if (String.IsNullOrEmpty(mapConfig.LastSourceId) == false && mapConfig.LastSourceId == tscfg.Id
                    || String.IsNullOrEmpty(mapConfig.LastAnnotationId) == false &&
                    mapConfig.LastAnnotationId == tscfg.Id)
                {
                    liu.IsChecked = true;
                }
                if (tscfg.LayerType == LayerType.Annotation)
                {
                    liu.LayerType = LayerType.Annotation;
                    if (liu.IsChecked)
                        AnnotationLayers.First().IsChecked = false;
                    AnnotationLayers.Add(liu);
                }
                else if (tscfg.LayerType == LayerType.Base)
                {
                    liu.LayerType = LayerType.Base;
                    TileLayers.Add(liu);
                }
                else
                {
                    liu.LayerType = LayerType.User;
                    liu.IsChecked = tscfg.Enabled;
                    UserLayers.Add(liu);
                }

            }
        }

        /// <summary>
        /// Получить конфиг для сохранения настроек карты
        /// </summary>
        /// <returns></returns>
        public TileMapConfig GetConfig()
        {
            // Returns null before the first SetConfig call. Otherwise it updates the stored config
            // in place and returns that same object.
            if (tileMapConfig == null)
                return null;
            Point pnt = new Point(mapControl.Map.Viewport.Center.X, mapControl.Map.Viewport.Center.Y);
            // The viewport center is converted from the map CRS to degrees, with X as longitude
            // and Y as latitude.
            var geometry = MapControl.Map.Transformation.Transform(MapControl.Map.CRS, Epsg4326, pnt);
            Point p = geometry as Point;
            LayerItemUi source = TileLayers.FirstOrDefault(x => x.IsChecked);
            LayerItemUi annot = AnnotationLayers.FirstOrDefault(x => x.IsChecked && x.LayerType == LayerType.Annotation);

            // The position is saved only when it lies strictly inside ±90 latitude and ±180
            // longitude; otherwise the previous Lat and Long are kept.
            if (p.Y > -90 && p.Y < 90 && p.X > -180 && p.X < 180)
            {
                tileMapConfig.Lat = p.Y;
                tileMapConfig.Long = p.X;
            }
            // An empty string is stored when nothing is checked, or when the checked entry has no
            // Layer. The "Нет" placeholder passes the LayerType filter and therefore stores "".
            tileMapConfig.LastAnnotationId = annot != null ? (annot.Layer != null ? annot.Layer.Name : "") : "";
            tileMapConfig.LastSourceId = source != null ? (source.Layer != null ? source.Layer.Name : "") : "";
            tileMapConfig.Level = level;


            // The check state of each user layer is written back to the source whose Id equals the
            // layer's name. A layer with no matching source changes nothing.
            foreach (LayerItemUi ul in userLayers)
            {
                var source2 = tileMapConfig.Sources.FirstOrDefault(x => x.Id == ul.Layer.Name);
                if (source2 != null)
                    source2.Enabled = ul.IsChecked;
            }
            return tileMapConfig;
        }
        /// <summary>
        /// Перезагрузить слои
        /// </summary>
        /// <param name="zoomToDefault">центрировать карту по координатам по умолчанию</param>
        /// <param name="zoomToConfig">центрировать карту по координатам из конфига</param>
        public void Reload(bool zoomToDefault = false, bool zoomToConfig = false)
        {
            // Rebuilds the map's layer collection from the lists. It adds the first checked base
            // entry and the first checked annotation, then every checked user layer with its
            // label, then all static layers whatever their check state.
            LayerItemUi source = TileLayers.FirstOrDefault(x => x.IsChecked);
            LayerItemUi annot = AnnotationLayers.FirstOrDefault(x => x.IsChecked && x.LayerType == LayerType.Annotation);

            var userLayersToAdd = UserLayers.Where(z => z.IsChecked);

            // Every layer is removed from the map first, including static layers that AddUserLayer
            // put there directly; the loop below adds them back.
            mapControl.Map.Layers.Clear();

            if (source != null)
            {
				if (source.Layer != null)
					mapControl.Map.Layers.Add(source.Layer);
				else
				{
					foreach (ILayer layer in source.Layers)
					{
						mapControl.Map.Layers.Add(layer);
					}
				}
            }
            if (annot != null && annot.Layer != null)
                mapControl.Map.Layers.Add(annot.Layer);

            // Each user layer is followed directly by its label layer in the collection.
            foreach (var ul in userLayersToAdd){
                Map map = mapControl.Map;
                map.Layers.Add(ul.Layer);
                if (ul.Label != null)
                    map.Layers.Add(ul.Label);
            }
            foreach (var staticLayer in UserStaticLayers)
            {
                mapControl.Map.Layers.Add(staticLayer.Layer);
            }
			// The config position takes priority over the default view. It is used only when a
			// positive Level was saved, so a config with Level 0 falls through to zoomToDefault.
			if (zoomToConfig && tileMapConfig.Level > 0)
			{
				ZoomTo(new Point(tileMapConfig.Long, tileMapConfig.Lat), tileMapConfig.Level);
			}
			else if (zoomToDefault)
			{
				MapControl.ZoomToFullEnvelope();
			}
        }


        /// <summary> Обновить карту </summary>
        /// <param name="isNeedRefresh"></param>
        public void Refresh(bool isNeedRefresh = true)
        {
            MapControl.RefreshMap(isNeedRefresh);
        }
        /// <summary>
        /// Центрирует и делает zoom на карте на заданную точку
        /// </summary>
        /// <param name="dstPnt">центр</param>
        /// <param name="dstLevel">зум</param>
        /// <param name="refresh">Обновить карту</param>
        public void ZoomTo(Point dstPnt, int? dstLevel, bool refresh = true)
        {
            if (dstPnt == null)
                throw new ArgumentNullException("dstPnt");
            // dstPnt is in degrees (X longitude, Y latitude). A point outside the open ranges
            // leaves the center unchanged, but the level is still applied.
            if (dstPnt.Y > -90 && dstPnt.Y < 90 && dstPnt.X > -180 && dstPnt.X < 180)
            {
                var geometry = MapControl.Map.Transformation.Transform(Epsg4326, MapControl.Map.CRS, dstPnt);
                MapControl.Map.Viewport.Center = geometry as Point;
            }
            // dstLevel is an index into Resolutions, and null or an out-of-range value keeps the
            // current resolution. Example: ZoomTo(new Point(37.6, 55.7), 10) centers there and
            // uses Resolutions[10] when the map has at least 11 resolutions.
            if (dstLevel != null && dstLevel.Value >= 0 && dstLevel.Value < MapControl.Map.Resolutions.Count)
            {
                MapControl.Map.Viewport.Resolution = MapControl.Map.Resolutions[dstLevel.Value];
            }
            if (refresh)
                Refresh();
        }
        /// <summary>
        /// Центрирует и делает zoom на карте на заданный бокс
        /// </summary>
        /// <param name="bbox"></param>
        public void ZoomToBox(Mapsui.Geometries.BoundingBox bbox)
        {
            // bbox is in degrees. The box is made symmetric around its centroid using the larger
            // half-extent on each axis, converted to the map CRS and handed to the control. The
            // resolution is then overridden by the level from CalcLevel when that index exists.
            var center = bbox.GetCentroid();
            var diffx = Math.Max(Math.Abs(center.X-bbox.BottomLeft.X), Math.Abs(center.X - bbox.TopRight.X));
            var diffy = Math.Max(Math.Abs(center.Y-bbox.BottomLeft.Y), Math.Abs(center.Y - bbox.TopRight.Y));
            var bl = center - new Point(diffx, diffy);
            var tr = center + new Point(diffx, diffy);
            var min = MapControl.Map.Transformation.Transform(Epsg4326, MapControl.Map.CRS, bl) as Point;
            var max = MapControl.Map.Transformation.Transform(Epsg4326, MapControl.Map.CRS, tr) as Point;
            this.mapControl.ZoomToBox(min, max);
            // Example: a box from (30, 50) to (40, 60) gives half-extents 5 and 5. log2(180/5) ≈
            // 5.17 rounds to 5 and log2(90/5) ≈ 4.17 rounds to 4, so the level is 9 / 2 + 1 = 5.
            var level = CalcLevel(diffx, diffy);
            if (level >= 0 && level < MapControl.Map.Resolutions.Count)
                MapControl.Map.Viewport.Resolution = MapControl.Map.Resolutions[level];
        }
        /// <summary>
        /// Estimates a zoom level from half-extents in degrees. log2(180/diffX) and log2(90/diffY)
        /// count how many halvings of the half-world fit the box; each is rounded, their sum is
        /// rounded, integer-divided by 2 and raised by 1. Example: 45 and 22.5 give 2 and 2, so 4 /
        /// 2 + 1 = 3.
        /// </summary>
        private int CalcLevel(double diffX, double diffY)
        {
            // A zero-size box gives the middle level. A zero on only one axis uses
            // Resolutions.Count as that axis's ratio; for example, diffX 0 and diffY 22.5 with 20
            // resolutions give (20 + 2) / 2 + 1 = 12.
            if (Math.Abs(diffX) < Double.Epsilon && Math.Abs(diffY) < Double.Epsilon)
                return MapControl.Map.Resolutions.Count / 2;
            double xratio = MapControl.Map.Resolutions.Count;
            if (Math.Abs(diffX) > Double.Epsilon)
                xratio = Math.Log(180 / diffX, 2);
            double yratio = MapControl.Map.Resolutions.Count;
            if (Math.Abs(diffY) > Double.Epsilon)
                yratio = Math.Log(90 / diffY, 2);
            return (int)Math.Round(Math.Round(xratio, MidpointRounding.AwayFromZero) + Math.Round(yratio, MidpointRounding.AwayFromZero), MidpointRounding.AwayFromZero) / 2 + 1;
        }

        /// <summary>
        /// Добавить пользовательский слой статически
        /// </summary>
        /// <param name="layer">Добавляемый слой</param>
        /// <param name="caption">Подпись в списке слоёв</param>
        public void AddUserLayer(ILayer layer, string caption, bool selectable)
        {
            if (layer == null)
                throw new ArgumentNullException("layer");
            if (caption == null)
                caption = layer.Name;

            if (!(layer is MemoryLayer) && !(layer is Layer))
            {
                throw new NotSupportedException("Поддерживается только Layer и MemoryLayer");
            }
            // A layer whose name already appears among the static layers is ignored silently.
            // Names therefore act as keys, and RemoveLayer and ClearFeatures look entries up by
            // the same name.
            if (userStaticLayers.Any(x => x.Layer.Name == layer.Name) == true)
                return;
            // The layer goes straight onto the map without a Reload, and later Reload calls re-add
            // it from UserStaticLayers. Selectable layers are also registered in the control's
            // MouseInfoUpLayers.
            MapControl.Map.Layers.Add(layer);
            if (selectable)
                MapControl.MouseInfoUpLayers.Add(layer);
            userStaticLayers.Add(new LayerItemUi
            {
                IsChecked = true,
                Layer = layer,
                Caption = caption,
                LayerOpacity = 100,
                LayerType = LayerType.UserStatic,
                TileSourceConfig = null
            });
        }
        /// <summary>
        /// Удаляет слой
        /// </summary>
        /// <param name="name">Имя слоя для удаления</param>
        public void RemoveLayer(string name)
        {
            // The list entry and the layer on the map are both removed.
            LayerItemUi match = userStaticLayers.FirstOrDefault(x => x.Layer.Name == name);
            // An unknown name removes nothing, but the map is refreshed in either case.
            if (match != null)
            {
                userStaticLayers.Remove(match);
                MapControl.Map.Layers.Remove(match.Layer);
                MapControl.MouseInfoUpLayers.Remove(match.Layer);
            }
            Refresh();
        }
        #endregion Публичные методы

        /// <summary>
        /// Adds, replaces or removes one entry, keyed by Name, in the JSON list of user layers, and
        /// then saves the whole adjustment record. Dispatcher.CurrentDispatcher belongs to the
        /// calling thread, so Invoke runs the body synchronously on that thread.
        /// </summary>
        public void ManageUserLayerAdjustment(UserLayerAdjustmentModel model, bool isRemoved = false)
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                // An empty setting is treated as an empty JSON array, and a payload that
                // deserializes to null also falls back to an empty list.
                if (String.IsNullOrEmpty(gisAdjustmentInfo.UserLayerFiles))
                    gisAdjustmentInfo.UserLayerFiles = @"[]";
                var list = JsonConvert.DeserializeObject<List<UserLayerAdjustmentModel>>(gisAdjustmentInfo.UserLayerFiles) ??
                       new List<UserLayerAdjustmentModel>();
                var match = list.FirstOrDefault(z => z.Name == model.Name);

                if (isRemoved)
                {
                    if (match != null)
                        list.Remove(match);
                }
                else
                {
                    // A replacement removes the old entry and appends the new one, so an updated
                    // layer moves to the end of the list. GetUserLayers builds layers in list
                    // order, so this changes their order after the next SetConfig.
                    if (match == null)
                        list.Add(model);
                    else
                    {
                        list.Remove(match);
                        list.Add(model);
                    }
                }
                gisAdjustmentInfo.UserLayerFiles = JsonConvert.SerializeObject(list);
                adjustmentSaver.Save(gisAdjustmentInfo);
            });
        }
        private void CheckUserLayerAdjustment(string name, bool isCheck)
        {
            // An unknown name is not found and nothing is saved.
            if (String.IsNullOrEmpty(gisAdjustmentInfo.UserLayerFiles))
                gisAdjustmentInfo.UserLayerFiles = @"[]";
            // The list is deserialized here and again inside ManageUserLayerAdjustment. There the
            // modified copy is matched by Name and replaces the stored entry, which is how the new
            // Checked value reaches the saved JSON.
            var list = JsonConvert.DeserializeObject<List<UserLayerAdjustmentModel>>(gisAdjustmentInfo.UserLayerFiles) ??
                   new List<UserLayerAdjustmentModel>();
            var match = list.FirstOrDefault(z => z.Name == name);
            if (match != null)
            {
                match.Checked = isCheck;
                ManageUserLayerAdjustment(match);
            }
        }

        /// <summary>
        /// Map layers and tile caches are cleared only when a control is attached, while the four
        /// UI lists are emptied in every case.
        /// </summary>
        private void Clear()
        {
            if (mapControl != null)
            {
                mapControl.Map.Layers.Clear();
                TileSourcesHelper.CloseAllCaches();
            }
            TileLayers.Clear();
            AnnotationLayers.Clear();
            UserStaticLayers.Clear();
            UserLayers.Clear();
        }


        private void InitializeMap()
        {
            // The Transform calls elsewhere in this class use this object to move geometry between
            // EPSG:4326 and the map CRS set on the next line.
            MapControl.Map.Transformation = new MinimalTransformation();
            MapControl.Map.CRS = Epsg3857;
            MapControl.ViewChanged += MapControlViewChanged;
            MapControl.MapMouseMove += MapControlMapMouseMove;
            MapControl.ErrorMessageChanged += MapControlErrorMessageChanged;
            MapControl.MouseInfoUp += MapControlMouseInfoUp;
            MapControl.MouseClick += MapControl_MouseClick;
        }
        /// <summary>
        /// Detaches the same five handlers that InitializeMap attached, stops pending fetches,
        /// clears the map cache and then runs Clear. MapControl must still be set when this is
        /// called.
        /// </summary>
        public void Uninitialize()
        {
            MapControl.ViewChanged -= MapControlViewChanged;
            MapControl.MapMouseMove -= MapControlMapMouseMove;
            MapControl.ErrorMessageChanged -= MapControlErrorMessageChanged;
            MapControl.MouseInfoUp -= MapControlMouseInfoUp;
            MapControl.MouseClick -= MapControl_MouseClick;
            mapControl.Map.AbortFetch();
            mapControl.Map.ClearCache();
            Clear();
        }
        /// <summary>
        /// Returns the union of all layer envelopes in map CRS. It returns null when there is no
        /// map, no layer collection or no layers.
        /// </summary>
        private Mapsui.Geometries.BoundingBox GetMapEnvelope(Map map)
        {
            if (map == null || map.Layers == null)
                return null;
            var ls = map.Layers.ToList();
            if (!ls.Any())
                return null;
            Mapsui.Geometries.BoundingBox res = null;
            foreach (var l in ls)
            {
                res = res == null ? l.Envelope : res.Join(l.Envelope);
            }
            return res;
        }

        /// <summary>
        /// Turns each persisted user-layer entry into a TileSourceConfig2 by replaying its saved
        /// settings through the shared LayerAddVm. Id is taken from the entry's Name and Enabled
        /// from Checked, which SetConfig then uses for matching and check state.
        /// </summary>
        private List<TileSourceConfig2> GetUserLayers()
        {
            List<TileSourceConfig2> result = new List<TileSourceConfig2>();
            if (String.IsNullOrEmpty(gisAdjustmentInfo.UserLayerFiles))
                gisAdjustmentInfo.UserLayerFiles = @"[]";
            List<UserLayerAdjustmentModel> list = JsonConvert.DeserializeObject<List<UserLayerAdjustmentModel>>(gisAdjustmentInfo.UserLayerFiles) ??
                   new List<UserLayerAdjustmentModel>();

            var sb = new StringBuilder();
            var toRemove = new List<UserLayerAdjustmentModel>();
            foreach (UserLayerAdjustmentModel model in list)
            {
                // An entry whose file no longer exists is skipped here and removed from the
                // persisted list afterwards.
                if (File.Exists(model.File) == false)
                {
                    toRemove.Add(model);
                    continue;
                }
                // Every entry goes through the same sequence: Initialize(null), assignment of the
                // saved properties, then InitByFile and GetTileSourceConfig2.
                LayerAddVm.Initialize(null);
                LayerAddVm.FileName = model.File;
                LayerAddVm.Caption = model.Caption;
                LayerAddVm.FillColor = model.FillColor;
                LayerAddVm.OutlineColor = model.OutlineColor;
                LayerAddVm.FillWidth = model.FillWidth;
                LayerAddVm.LabelColor = model.LabelColor;
                LayerAddVm.LabelSize = model.LabelSize;
                LayerAddVm.LineColor = model.LineColor;
                LayerAddVm.LineWidth = model.LineWidth;
                LayerAddVm.MinScale = model.MinScale;
                LayerAddVm.MaxScale = model.MaxScale;
                // The saved label column is applied only if LayerAddVm has a selected field at
                // this point.
                if (LayerAddVm.SelectedDbaseField != null)
                {
                    LayerAddVm.SelectedDbaseField.ColumnName = model.SelectedColumnName;
                }
                LayerAddVm.InitByFile();
                TileSourceConfig2 temp = LayerAddVm.GetTileSourceConfig2();
                temp.Id = model.Name;
                temp.Enabled = model.Checked;
                result.Add(temp);
            }
            // All missing files are reported together, one line per entry in ErrorText. The pruned
            // list is saved at once, so later loads no longer list those entries; for example, two
            // missing files give two lines and a list two entries shorter.
            if (toRemove.Any())
            {
                foreach (var model in toRemove)
                {
                    sb.Append(String.Format("Пользовательский слой: \"{0}\" не загружен, не найден файл: \"{1}\".{2}",
                                    model.Caption, model.File, System.Environment.NewLine));
                    list.Remove(model);
                }
                gisAdjustmentInfo.UserLayerFiles = JsonConvert.SerializeObject(list);
                adjustmentSaver.Save(gisAdjustmentInfo);
                ErrorText = sb.ToString();
            }
            return result;
        }

        /// <summary>
        /// Any error the control reports is shown as the same fixed message about a possibly
        /// missing internet connection.
        /// </summary>
        private void MapControlErrorMessageChanged(object sender, EventArgs e)
        {
            if (IsShowInnerErrorBox)
                ErrorText = "Ошибка загрузки карты. Возможно отсутствует соединение с интернетом.";
        }

        /// <summary>
        /// Converts the pointer position from screen pixels to map CRS and then to degrees. It
        /// publishes the result through Latitude, Longitude and the formatted strings, and forwards
        /// it to OnMapMouseMove.
        /// </summary>
        private void MapControlMapMouseMove(object sender, MapMouseMoveEventArgs e)
        {
            if (e == null)
                return;
            // With no layers on the map the handler stops, and the coordinates keep their previous
            // values.
            if (mapControl.Map.Layers.Count() == 0)
                return;
            Mapsui.Geometries.Point point = mapControl.Map.Viewport.ScreenToWorld(e.MouseX, e.MouseY);
            Mapsui.Geometries.Point rv = MapControl.Map.Transformation.Transform(MapControl.Map.CRS, Epsg4326, point) as Mapsui.Geometries.Point;
            if (rv == null)
                return;
            Latitude = rv.Y;
            Longitude = rv.X;
            // The arguments passed to the host carry longitude in MouseX and latitude in MouseY,
            // not pixel positions.
            var handler = OnMapMouseMove;
            if (handler != null)
                handler(new MapMouseMoveEventArgs { MouseX = rv.X, MouseY = rv.Y });

            // This toggle only produces DFullShort or D, so DFullShort uses the plain decimal
            // format here and D (decimal degrees with hemisphere) goes to GPSPoint.
            if (coordinateFormat == CoordinatesFormatEnum.DFullShort)
            {
                // The fixed format has at least two integer digits and five decimals: latitude
                // 55.75 shows as "55.75000°" and -3.5 as "-03.50000°".
                Coordinates = String.Format("{0} {1}", rv.Y.ToString("00.00000°"), rv.X.ToString("00.00000°"));
                StrLatitude = rv.Y.ToString("00.00000°");
                StrLongitude = rv.X.ToString("00.00000°");
            }
            else
            {
                Coordinates = GPSPoint.GetFormatString(coordinateFormat.ToString(), rv.Y, rv.X);
                StrLatitude = GPSPoint.GetFormatString(coordinateFormat.ToString(), rv.Y, rv.X, "lat");
                StrLongitude = GPSPoint.GetFormatString(coordinateFormat.ToString(), rv.Y, rv.X, "lon");
            }
        }
        private void MapControlViewChanged(object sender, ViewChangedEventArgs e)
        {
            if (MapControl.Map.Resolutions.Count == 0)
                return;
            // The scan starts at the last resolution and moves toward index 0, which fits a
            // descending Resolutions list. Example with [100, 50, 25]: viewport 30 gives Level 1,
            // 60 gives Level 0 and 20 gives Level 2. A viewport of 200 matches nothing and Level
            // keeps its old value, as it also does when there is only one resolution.
            double res = MapControl.Map.Resolutions[MapControl.Map.Resolutions.Count - 1];
            for (int i = MapControl.Map.Resolutions.Count - 2; i >= 0; i--)
            {
                if (MapControl.Map.Viewport.Resolution <= res)
                {
                    Level = MapControl.Map.Resolutions.Count - 1;
                    break;
                }
                if (MapControl.Map.Viewport.Resolution >= res && MapControl.Map.Viewport.Resolution <= MapControl.Map.Resolutions[i])
                {
                    Level = i;
                    break;
                }
                res = MapControl.Map.Resolutions[i];
            }

            //При любом центрировании карты, сделать fit. т.е. карта не должна не показывать кусков сверху, снизу, справа или слева
            // при этом карта не должна быть вервна за свои границы
            try
            {
                var mapControl1 = this.MapControl;
                // A zero-size control or an empty map skips the fitting step.
                if(mapControl1 == null || Math.Abs(mapControl1.Height) < 1e-6 || Math.Abs(mapControl1.Width) < 1e-6)
                    return;

                if (!mapControl.Map.Layers.Any())
                    return;

                var env = GetMapEnvelope(mapControl.Map);
                var vRect = mapControl.Map.Viewport.Extent;
                if (env == null || vRect == null) return;

                // An envelope with a NaN or infinite edge is never used as a pan target.
                if (double.IsNaN(env.Right) || double.IsInfinity(env.Right) ||
                    double.IsNaN(env.Left) || double.IsInfinity(env.Left) ||
                    double.IsNaN(env.Bottom) || double.IsInfinity(env.Bottom) ||
                    double.IsNaN(env.Top) || double.IsInfinity(env.Top))
                        return;

                Point center = null;
                // When the data lies wholly beyond one viewport edge, the centroid moves toward it
                // by twice the gap. Example: viewport X 100..200 and data Right 80 give a gap of
                // -20, so center 150 becomes 110, the viewport spans 60..160 and the data's edge
                // is visible again. Y is handled the same way, and both shifts can combine.
                if (env.Right < vRect.Left)
                {
                    center = vRect.GetCentroid();
                    var xdiff = env.Right - vRect.Left;
                    center.X += xdiff * 2;
                }
                else if (env.Left > vRect.Right)
                {
                    center = vRect.GetCentroid();
                    var xdiff = env.Left - vRect.Right;
                    center.X += xdiff * 2;
                }
                if (env.Top < vRect.Bottom)
                {
                    if (center == null) center = vRect.GetCentroid();
                    var ydiff = env.Top - vRect.Bottom;
                    center.Y += ydiff * 2;
                }
                else if (env.Bottom > vRect.Top)
                {
                    if (center == null) center = vRect.GetCentroid();
                    var ydiff = env.Bottom - vRect.Top;
                    center.Y += ydiff * 2;
                }
                // Navigation happens only when a shift was computed, so data that overlaps the
                // viewport even partly leaves the view unchanged.
                if (center != null)
                {
                    MapControl.Map.NavigateTo(center); 
                }
            }
            catch (Exception ex)
            {
                // Fitting errors are logged instead of propagating out of the event handler.
                RC.Get<ILog>().Error("Error fitting map", ex, true);
            }
        }
        private void MapControlMouseInfoUp(object sender, MouseInfoEventArgs e)
        {
            var handler = OnMouseInfo;
            if (handler != null)
            {
                // A clone is converted and passed on, so the object the event was raised with is
                // not the one handed to Transform. The host receives the cloned location, and the
                // value returned by Transform is not used.
                e.Location = e.Location.Clone();
                MapControl.Map.Transformation.Transform(MapControl.Map.CRS, Epsg4326, e.Location);
                handler(e);
            }
        }

        private void MapControl_MouseClick(object sender, MouseEventArgs e)
        {
            var handler = OnMapMouseUp;
            // The host receives a new MouseEventArgs with the same button, click count, pixel
            // position and wheel delta.
            if (handler != null)
                handler(new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }
        /// <summary>
        /// Converts pCl from the map CRS to degrees; the value returned by Transform is not passed
        /// back to the caller.
        /// </summary>
        public void TransformToWgs84(IGeometry pCl)
        {
            MapControl.Map.Transformation.Transform(MapControl.Map.CRS, Epsg4326, pCl);
        }
        /// <summary>
        /// Empties the memory providers of the static layers named layerName, or of all static
        /// layers when the name is null or empty. Layers without a MemoryProvider are skipped, and
        /// the entries stay in the list. Only the clear-all case refreshes the map here.
        /// </summary>
        private void ClearFeatures(string layerName)
        {
            IEnumerable<LayerItemUi> layers;

            if (!string.IsNullOrEmpty(layerName))
            {
                layers = userStaticLayers.Where<LayerItemUi>(x => x.Layer.Name == layerName);
            }
            else
            {
                layers = userStaticLayers;
            }

            foreach (var layer in layers)
            {
                var provider = layer.Layer.GetProvider<MemoryProvider>();
                if(provider != null)
                    provider.Clear();
            }

            if(string.IsNullOrEmpty(layerName))
                Refresh();
        }
        #region Команды

        /// <summary>Zoom in</summary>
        public RelayCommand ZoomInCommand
        {
            // Each command is created on first access and then cached, so bindings always get the
            // same instance.
            get { return zoomInCommand ?? (zoomInCommand = new RelayCommand(ZoomIn, ZoomInCanExecute)); }
        }
        /// <summary>Zoom out</summary>
        public RelayCommand ZoomOutCommand
        {
            get { return zoomOutCommand ?? (zoomOutCommand = new RelayCommand(ZoomOut, ZoomOutCanExecute)); }
        }
        /// <summary>Скриншот</summary>
        public RelayCommand<object> DoScreenShotCommand
        {
            get { return doScreenShotCommand ?? (doScreenShotCommand = new RelayCommand<object>(DoScreenShot)); }
        }
        /// <summary>Скриншот в буффер</summary>
        public RelayCommand<object> DoBufferScreenShotCommand
        {
            get { return doBufferScreenShotCommand ?? (doBufferScreenShotCommand = new RelayCommand<object>(DoBufferScreenShot)); }
        }
        /// <summary>
        /// Отметка показа слоя
        /// </summary>
        public RelayCommand<object> LayerCheckedCommand
        {
            get { return layerCheckedCommand ?? (layerCheckedCommand = new RelayCommand<object>(LayerChecked)); }
        }
        /// <summary>
        /// Команда поворота карты
        /// </summary>
        public RelayCommand RotateImgClickCommand
        {
            get { return rotateImgClickCommand ?? (rotateImgClickCommand = new RelayCommand(RotateImgClick)); }
        }
        /// <summary>
        /// Переключить режим показа координат
        /// </summary>
        public RelayCommand CoordinateClickCommand
        {
            get { return coordinateClickCommand ?? (coordinateClickCommand = new RelayCommand(CoordinateClick)); }
        }

        /// <summary>
        /// Очистить все объекты из слоя
        /// </summary>
        public RelayCommand<string> ClearFeaturesCommand
        {
            get { return clearFeaturesCommand ?? (clearFeaturesCommand = new RelayCommand<string>(ClearFeatures)); }
        }

        /// <summary>
        /// The parameter is the LayerItemUi whose style button was pressed; anything else,
        /// including null, is handled as a request for a new layer.
        /// </summary>
        public RelayCommand<object> ColorButtonCommand
        {
            get { return colorButtonCommand ?? (colorButtonCommand = new RelayCommand<object>(ColorButton)); }
        }
        /// <summary>
        /// Both zoom commands are always enabled.
        /// </summary>
        private bool ZoomInCanExecute()
        {
            return true;
        }
        private bool ZoomOutCanExecute()
        {
            return true;
        }

        #endregion
        #region методы - обработчики команд

        #region Увеличение, уменьшение масштаба

        /// <summary>
        /// Any exception from the control is swallowed, so a failed zoom step shows no message.
        /// </summary>
        private void ZoomOut()
        {
            try
            {
                MapControl.ZoomOut();
            }
            catch
            {
            }
        }
        private void ZoomIn()
        {
            try
            {
                MapControl.ZoomIn();
            }
            catch
            {
            }
        }
        #endregion Увеличение, уменьшение масштаба

        /// <summary>
        /// The parameter is either a Tuple of target path and format, or anything else, which opens
        /// a save dialog instead.
        /// </summary>
        private void DoScreenShot(object obj)
        {
            try
            {
                var tpl = obj as Tuple<string, string>;
                if (tpl != null)
                {
					// A caller-supplied path and format skip the dialog; a failure there is
					// rethrown as TorsalinException to the caller instead of a message box.
					try
					{
						mapControl.SaveScreenShot(tpl.Item1, tpl.Item2);
						return;
					}
					catch (Exception)
					{
						throw new TorsalinException("Ошибка сохранения скриншота карты в буффер.");
					}
                }
                var saveFileDialog = new SaveFileDialog { Filter = "PNG|*.png|JPEG|*.jpg|BMP|*.bmp|GIF|*.gif|TIFF|*.tiff" };
                if ((bool)saveFileDialog.ShowDialog())
                {
                    // The format passed on is the chosen file's extension without its dot; for
                    // example, "map.jpg" gives "jpg". Cancelling the dialog saves nothing.
                    mapControl.SaveScreenShot(saveFileDialog.FileName, Path.GetExtension(saveFileDialog.FileName).Replace(".", ""));
                }
            }
			catch (TorsalinException)
			{
			    // A TorsalinException from the tuple branch is rethrown here, so the general catch
			    // below cannot turn it into a logged message box.
			    throw;
            }
			catch (Exception exception)
            {
                RC.Get<ILog>().Error(exception, true);
                MessageBox.Show("Ошибка сохранения скриншота карты.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void DoBufferScreenShot(object obj)
        {
            try {
                var tpl = obj as Tuple<string, string>;
                if (tpl != null)
                {
	                try
	                {
		                mapControl.SaveScreenShot(tpl.Item1, tpl.Item2);
		                return;
	                }
	                catch (Exception)
	                {
		                throw new TorsalinException("Ошибка сохранения скриншота карты в буффер.");
	                }
                }

                // Without a tuple, the literal target "clipboard" and the format "png" are passed
                // to SaveScreenShot.
                mapControl.SaveScreenShot("clipboard", "png");
            }
			catch (TorsalinException)
			{
			    throw;
			}
			catch (Exception exception)
            {
                RC.Get<ILog>().Error(exception, true);
                MessageBox.Show("Ошибка сохранения скриншота карты в буффер.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        /// <summary>
        /// Клик на галочку слоя
        /// </summary>
        /// <param name="obj"></param>
        private void LayerChecked(object obj)
        {
            LayerItemUi liu = obj as LayerItemUi;
            if (liu == null)
                return;
            // Static layers stay on the map and are only refreshed. Any other type triggers
            // Reload, which rebuilds the map from the current IsChecked values of all lists. For a
            // User entry, the new state is first saved under its source Id.
            if (liu.LayerType != LayerType.UserStatic)
            {
                if (liu.LayerType == LayerType.User)
                {
                    CheckUserLayerAdjustment(liu.TileSourceConfig.Id, liu.IsChecked);
                }
                Reload();
            }

            Refresh();
        }
        /// <summary>
        /// Переключить режим поворота карты (вкл, выкл)
        /// </summary>
        private void RotateImgClick()
        {
            // Switching the mode off also resets the rotation to 0 and refreshes the map;
            // switching it on keeps the current rotation.
            IsRotateMode = !isRotatedMode;
            if (!isRotatedMode)
            {
                MapRotation = 0;
                Refresh();
            }
        }
        /// <summary>
        /// Переключить режим показа координат
        /// </summary>
        private void CoordinateClick()
        {
            // Each click switches between D and DFullShort.
            coordinateFormat = coordinateFormat == CoordinatesFormatEnum.D
                                   ? CoordinatesFormatEnum.DFullShort
                                   : CoordinatesFormatEnum.D;
            MapControlMapMouseMove(null, null);
        }

        /// <summary>
        /// Toggles the LayerAddVm popup. With no layer it opens or closes the popup for a new
        /// layer. A User entry opens the popup for that layer, and a second click on the already
        /// selected entry closes it. Any other layer type only closes the popup.
        /// </summary>
        private void ColorButton(object obj)
        {
            var liu = obj as LayerItemUi;
            if (liu == null)
            {
                LayerAddVm.Initialize(null);
                if (LayerAddVm.InvokeIsOpenPopup())
                {
                    LayerAddVm.InvokeClosePopup();
                    return;
                }
                LayerAddVm.InvokeOpenPopup();
                return;
            }
            if (liu.LayerType == LayerType.User)
            {
                // Entries are compared by Layer.Id, not by reference.
                if (SelectedLayUIToColor != null && SelectedLayUIToColor.Layer.Id == liu.Layer.Id)
                {
                    LayerAddVm.Initialize(null);
                    LayerAddVm.InvokeClosePopup();
                    return;
                }
                SelectedLayUIToColor = liu;
                LayerAddVm.Initialize(liu);
                LayerAddVm.InvokeOpenPopup();
            }
            else
            {
                LayerAddVm.Initialize(null);
                LayerAddVm.InvokeClosePopup();
            }
        }
        #endregion методы - обработчики команд
    }
}
