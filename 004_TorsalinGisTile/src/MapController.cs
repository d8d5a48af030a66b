/*
 * Connects the IMapController contract to a Mapsui-based tile map view model. It keeps a
 * dictionary of named user layers, each backed by an in-memory feature provider in EPSG:4326.
 * Every Draw* call funnels into DrawObject, which builds a Mapsui feature with styles and replaces
 * any feature that has the same id; Remove* calls delete features by id from the same providers.
 * Mouse and property notifications from the view model are turned into this controller's events,
 * and clicked features are converted back to WGS84 domain geometries for OnSelect. A layer must
 * already be in the dictionary before draws to it take effect, either through CreateCustomLayer or
 * through SetConfig with IsCreateDefaultLayers; otherwise those draws return silently.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Converters.WellKnownBinary;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.Layer;
using Data.Gis.Model.MapController;
using Data.Gis.Model.Style;
using Data.Gis.Model.Utility;
using Torsalin.Common.Helpers;
using Torsalin.Exceptions;
using Torsalin.Gis.Tile.Controls.ViewModel;
using Torsalin.Gis.Tile.Helpers;
using Torsalin.Gis.Tile.Model;
using Torsalin.ReferenceCollector;
using Mapsui;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Providers;
using Mapsui.Styles;
using LayerHelper = Torsalin.Gis.Tile.Helpers.LayerHelper;
using MapTools = Data.Gis.Model.MapController.MapTools;
using MultiPolygon = Data.Gis.Model.GeoObject.Geometries.MultiPolygon;
using Point = Mapsui.Geometries.Point;
using Polygon = Data.Gis.Model.GeoObject.Geometries.Polygon;
using BoundingBox = Data.Gis.Model.GeoObject.Geometries.BoundingBox;
using Geometry = Data.Gis.Model.GeoObject.Geometries.Geometry;
using IGeometry = Data.Gis.Model.GeoObject.Geometries.IGeometry;
using IStyle = Data.Gis.Model.BaseObject.IStyle;
using Color = System.Drawing.Color;

namespace Torsalin.Gis.Tile
{
    /// <summary>
    /// Holds the view model passed to the constructor and subscribes to its notifications there;
    /// Dispose undoes the PropertyChanged subscription and uninitializes the view model.
    /// </summary>
    public class MapController : IMapController, IDisposable
    {
        #region fields
        /// <summary>
        /// The only route to the map control; zoom, config, layer and screenshot calls all go
        /// through it. It is assigned once, in the constructor.
        /// </summary>
        private WpfTileMapViewModel viewModel;

        /// <summary>
        /// Key looked up in a DataTable's ExtendedProperties by CreateCustomLayer to get the
        /// caption shown for the layer; without it the table name is used as the caption.
        /// </summary>
        public const string ConstLayerCaption = "LayerCaption";

        /// <summary>
        /// Загружаемые пользовательские слои. При необходимости их нужно будет выгрузить перед загрузкой карты
        /// </summary>
        private ConcurrentDictionary<string, BaseLayer> userLayers = new ConcurrentDictionary<string, BaseLayer>();

        /// <summary>
        /// Written only by SetCurrentTool and read on every map click in OnMapMouseInfoUp, where
        /// MapTools.Search makes the click raise OnMapToolUsed.
        /// </summary>
        private MapTools currentTool;
        #endregion

        #region properties

        #endregion
        #region events

        public event KeyEventHandler OnMapKeyUp;

        public event KeyEventHandler OnMapKeyDown;

        public event MouseEventHandler OnMapMouseMove;

        /// <summary>
        /// Raised from viewModel_OnMapMouseMove with the view model's mouse coordinates passed
        /// latitude first (MouseY, then MouseX).
        /// </summary>
        public event Action<GPSPoint> OnMapMouseMoveGpsPoint;

        public event MouseEventHandler OnMapMouseDown;

        /// <summary>
        /// Raised from viewModel_OnMapMouseUp, carrying the view model's Latitude and Longitude as
        /// they are when the mouse is released.
        /// </summary>
        public event MouseCoordEventHandler OnMapMouseUp;

        public event EventHandler OnMapMouseClick;

        /// <summary>
        /// Receives one GPSPoint or MultiPolygon per clicked feature, already converted to
        /// longitude/latitude; it is not raised when the click produced nothing to report.
        /// </summary>
        public event Action<List<object>> OnSelect;

        public event Action<List<object>> OnHighlight;

        public event Action<IDrawMobObject> OnMobObjSetStyle;

        public event Action<GPSEventBase> OnEventSetStyle;

        public event Action<Hashtable> OnDefaultSetChanged;

        public event Action<List<KeyValuePair<string, object>>> OnSearchCoordinate;

        public event Action<object> OnGetInfoAboutClickMap;

        /// <summary>
        /// Raised on a click while the Search tool is active, with a single point built from the
        /// click location reported by the view model.
        /// </summary>
        public event OnToolUsedDelegate OnMapToolUsed;

        public event OnDeleteObjectDelegate OnDeleteObjectFromMap;
        public event Action OnClearHighlight;

        /// <summary>
        /// Raised at the end of Dispose, with this controller as sender and null event arguments.
        /// </summary>
        public event EventHandler OnMapControllerDisposed;

        public event Action OnClearMap;
        
        
        #endregion

        #region public methods [IMapController]
        /// <summary>
        /// Set to WindowsForms in the constructor and not changed afterwards.
        /// </summary>
        public MapControllerType MapType { get; private set; }

        double IMapController.DefaultWidth { get; set; }

        public string InstanceID { get; set; }

        /// <summary>
        /// Refreshed from viewModel.AutoCentering whenever the view model reports that property
        /// changed; assigning it here does not push the value back to the view model.
        /// </summary>
        public bool IsAutoCentering { get; set; }

        public Data.Gis.Model.Layer.LayerCollection Layers { get; set; }

        public string CurrentMapPath { get; set; }

        GPSPoint IMapController.DefaultCenter { get; set; }

        /// <summary>
        /// Passes the point's X and Y unchanged and casts the zoom to int, which truncates it: 12.7
        /// becomes level 12. A null zoom stays null.
        /// </summary>
        public void ZoomTo(Data.Gis.Model.GeoObject.Geometries.Point pnt, double? zoom, double? scale1CmKm)
        {
            viewModel.ZoomTo(new Mapsui.Geometries.Point(pnt.X, pnt.Y), zoom.HasValue ? (int?)zoom.Value : null, true);
        }

        public string GetInstanceID()
        {
            return InstanceID;
        }

        public void ClearUserLayers()
        {
            // Runs the same command as ClearUserLayer, but with a null parameter instead of a
            // layer name. The userLayers dictionary is not touched, so the layers stay registered
            // for later draws.
            viewModel.ClearFeaturesCommand.Execute(null);
        }

        public void ClearUserLayer(string layerName)
        {
            viewModel.ClearFeaturesCommand.Execute(layerName);
        }

        public void Refresh()
        {
            // The true argument is the same one Reload passes to Refresh after reloading.
            viewModel.Refresh(true);
        }

        /// <summary>
        /// Creates a layer keyed by data.TableName unless one with that name is already registered,
        /// in which case nothing is added. From the table, only its name and its caption property
        /// are read. Rows are not copied into the layer; features arrive later through the Draw*
        /// methods.
        /// </summary>
        public void CreateCustomLayer(LayerSaveType lType, DataTable data, bool selectable, bool labelVisible, int order)
        {
            BaseLayer layer;
            if (!userLayers.TryGetValue(data.TableName, out layer))
            {
                // The layer and its provider both declare EPSG:4326, so features are added in
                // longitude/latitude. Features("id") names the key field that Features.Delete
                // matches against, which is why DrawObject writes an "id" field on every feature.
                var l = new Mapsui.Layers.Layer { FetchingPostponedInMilliseconds = 50 };
                l.Name = data.TableName;
                l.CRS = "EPSG:4326";
                l.DataSource = new MemoryProvider { CRS = "EPSG:4326", Features = new Features("id") };

                // With no layer-level style, each feature's own Styles list, filled in DrawObject,
                // decides how it looks.
                l.Style = null;
                // The dictionary entry is made before the view model sees the layer, so draws
                // issued in response to AddUserLayer already find it.
                userLayers.TryAdd(l.Name, l);
                viewModel.AddUserLayer(l,
                    data.ExtendedProperties.ContainsKey(ConstLayerCaption)
                        ? data.ExtendedProperties[ConstLayerCaption].ToString()
                        : data.TableName,
                    selectable);
            }
            // Runs on both branches, so the caller's table is disposed even when the layer already
            // existed and nothing was created.
            data.Dispose();
        }

        /// <summary>
        /// Same construction as CreateCustomLayer, but the caption is given directly and the layer
        /// is registered as not selectable.
        /// </summary>
        public void CreateCustomTiledLayer(string layerName, string caption)
        {
            BaseLayer layer;
            if (!userLayers.TryGetValue(layerName, out layer))
            {
                var l = new Mapsui.Layers.Layer { FetchingPostponedInMilliseconds = 50 };
                l.Name = layerName;
                l.CRS = "EPSG:4326";
                l.DataSource = new MemoryProvider { CRS = "EPSG:4326", Features = new Features("id") };

                l.Style = null;
                userLayers.TryAdd(l.Name, l);
                viewModel.AddUserLayer(l, caption, false);
            }
        }

        /// <summary>
        /// Only names present in userLayers reach the view model; an unknown name is a no-op.
        /// </summary>
        public void RemoveCustomLayer(string layerName, bool isLayerGroup = false)
        {
            BaseLayer layer;
            if (userLayers.TryRemove(layerName, out layer))
            {
                viewModel.RemoveLayer(layer.Name);
            }
        }

        /// <summary>
        /// A box with no width and no height (Min equals Max) has no extent to fit, so it becomes a
        /// ZoomTo on that single point with no zoom level. For example, Min = Max = (37.6, 55.7)
        /// zooms to that point. Any other box is passed on to ZoomToBox.
        /// </summary>
        public void CenteringToObject(BoundingBox bbox)
        {
            if (bbox.Min.X == bbox.Max.X && bbox.Min.Y == bbox.Max.Y)
            {
                ZoomTo(new Data.Gis.Model.GeoObject.Geometries.Point(bbox.Min.X, bbox.Min.Y), null, null);
                return;
            }
            viewModel.ZoomToBox(new Mapsui.Geometries.BoundingBox(bbox.Min.X, bbox.Min.Y, bbox.Max.X, bbox.Max.Y));
        }

        /// <summary>
        /// Drawn like any other object on layerName; its look comes from the point's own StyleSet
        /// if it carries one.
        /// </summary>
        public void DrawBitmap(GPSPoint drawBitmap, string layerName, Hashtable addParams)
        {
            DrawObject(drawBitmap, layerName);
        }

        /// <summary>
        /// The target layer is always the Track layer, whatever the flags say.
        /// </summary>
        public void DrawGPSTrack(GPSTrack gTrack, bool update, bool drawPoints, bool forceUpdate = false)
        {
            DrawObject(gTrack, StaticTablesDict.Track);
        }

        public void DrawMobileObject(IDrawMobObject mobObjects, bool forceUpdate = false)
        {
            // Always drawn on the Gps layer; in DrawObject its geometry comes from GPSLocation.
            DrawObject(mobObjects, StaticTablesDict.Gps);
        }

        public void DrawPolygone(IDrawPolygon polyg, string layerName, Hashtable addParams)
        {
            DrawObject(polyg, layerName);
        }

        /// <summary>
        /// A call through an IMapController reference with a DrawPolygon is bound to the explicit
        /// implementation further down, which throws NotSupportedException. Only calls made on a
        /// MapController-typed reference reach this body.
        /// </summary>
        public void DrawPolygone(DrawPolygon polyg, string layerName, Hashtable addParams)
        {
            DrawObject(polyg, layerName);
        }

        public void DrawFlyArea(GPSFlyArea fArea, bool forceUpdate = false)
        {
            // Overwrites the caller's label with the area and a hectare suffix. An Area of 12.5
            // gives "12.5 га", with the decimal separator taken from the current culture.
            fArea.Label = string.Format("{0} га", fArea.Area);
            DrawObject(fArea, StaticTablesDict.FlyArea);
        }

        public void DrawEvents(IList<GPSEventBase> events)
        {
            // Each event goes through DrawEvent in list order. A later event with the same id
            // replaces the earlier feature.
            foreach (var Event in events)
            {
                DrawEvent(Event);
            }
        }

        public void DrawEvent(GPSEventBase Event)
        {
            #region Добавляем событие

            // An empty location ID falls back to the event's ID. DrawObject does not use the
            // location's ID, because it takes the id from the event itself when the event is an
            // IDraw.
            if (String.IsNullOrEmpty(Event.GPSLocation.ID))
            {
                Event.GPSLocation.ID = Event.ID;
            }

            // Label priority is TextValue, then an existing Label, then ToString(). If TextValue
            // is empty and Label is already set, neither label is changed, including the
            // location's label.
            if (!string.IsNullOrEmpty(Event.TextValue))
            {
                Event.Label = Event.TextValue;
                Event.GPSLocation.Label = Event.TextValue;
            }
            else if (string.IsNullOrEmpty(Event.Label))
            {
                Event.Label = Event.ToString();
                Event.GPSLocation.Label = Event.ToString();
            }

            DrawObject(Event, StaticTablesDict.Events);

            #endregion
        }

        public void DrawLine(DrawLine line, string layerName, bool update, bool drawPoints, Hashtable addParams)
        {
            #region DrawLine
            BaseLayer layer;
            // Draws to an unregistered layer are dropped silently, before anything is removed.
            if (!userLayers.TryGetValue(layerName, out layer))
            {
                return;
            }
            // Deletes the line feature and any features whose ids match its current points before
            // redrawing. Because of this, a redraw with drawPoints set to false leaves no vertex
            // markers with those ids.
            RemoveLine(line, layerName);
            // A line with no points is removed but not redrawn.
            if (line.Points.Count > 0)
            {
                DrawObject(line, layer.Name);
            }

            if (drawPoints)
            {
                // Each vertex becomes its own feature on the same layer, so it can be styled and
                // selected apart from the line.
                foreach (var point in line.Points)
                {
                    DrawObject(point, layer.Name);
                }
            }
            #endregion
        }
        public void RemoveLine(DrawLine line, string layerName)
        {
            BaseLayer layer;
            if (!userLayers.TryGetValue(layerName, out layer))
            {
                return;
            }

            var provider = LayerHelper.GetProvider<MemoryProvider>(layer);
            if (provider == null)
            {
                return;
            }
            // Vertex features are deleted only when the line's own feature is found. If the line
            // id is absent, matching point features are left in place.
            if (provider.Find(line.ID) != null)
            {
                provider.Features.Delete(line.ID);
                foreach (var point in line.Points)
                {
                    if (provider.Find(point.ID) != null)
                    {
                        provider.Features.Delete(point.ID);
                    }
                }
            }
        }
        public void RemovePolygon(IDrawPolygon poly, string layerName)
        {
            BaseLayer layer;
            if (!userLayers.TryGetValue(layerName, out layer))
            {
                return;
            }

            var provider = LayerHelper.GetProvider<MemoryProvider>(layer);
            if (provider == null)
            {
                return;
            }
            // Same rule as RemoveLine: vertex features of the exterior ring and of every interior
            // ring are deleted only after the polygon's own feature was found under poly.ID.
            if (provider.Find(poly.ID) != null)
            {
                provider.Features.Delete(poly.ID);
                foreach (Polygon polygon in poly.Polygon.Polygons)
                {
                    foreach (var point in polygon.ExteriorRing.Vertices)
                    {
                        if (provider.Find(point.ID) != null)
                        {
                            provider.Features.Delete(point.ID);
                        }
                    }
                    foreach (var liner in polygon.InteriorRings)
                    {
                        foreach (var point in liner.Vertices)
                        {
                            if (provider.Find(point.ID) != null)
                            {
                                provider.Features.Delete(point.ID);
                            }
                        }
                    }
                }


            }
        }
        public void RemoveObject(IDraw drawing, string layerName)
        {
            // DrawLine is checked before IDrawPolygon, so an object that is both is removed as a
            // line.
            var line = drawing as DrawLine;
            var poly = drawing as IDrawPolygon;
            if (line != null)
            {
                RemoveLine(line, layerName);
                return;
            }
            if (poly != null)
            {
                RemovePolygon(poly, layerName);
                return;
            }
            #region if another
            BaseLayer layer;
            if (!userLayers.TryGetValue(layerName, out layer))
            {
                return;
            }

            var provider = LayerHelper.GetProvider<MemoryProvider>(layer);
            if (provider == null)
            {
                return;
            }
            // Any other kind of object is matched only by its own ID.
            if (provider.Find(drawing.ID) != null)
            {
                provider.Features.Delete(drawing.ID);
            }
            #endregion
        }

        public void RemoveEvent(GPSEventBase Event)
        {
            throw new NotSupportedException();
        }

        public void SetCurrentTool(MapTools tool)
        {
            // Takes effect on the next click handled by OnMapMouseInfoUp.
            currentTool = tool;
        }

        #endregion
        #region constructor/destructor

        public MapController(WpfTileMapViewModel viewModel)
        {
            // A failure here is logged and swallowed so the controller is still built and wired to
            // the view model.
            try
            {
                TileSourcesHelper.WriteSqliteInterop();
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
            
            MapType = MapControllerType.WindowsForms;
            this.viewModel = viewModel;
            this.viewModel.PropertyChanged += ViewModelPropertyChanged;
            // Plain assignment rather than +=, so this controller replaces whatever click-info
            // callback the view model held before.
            this.viewModel.OnMouseInfo = OnMapMouseInfoUp;
            this.viewModel.OnMapMouseMove += viewModel_OnMapMouseMove;
            this.viewModel.OnMapMouseUp += viewModel_OnMapMouseUp;
        }

        #endregion
        #region public/puplic methods

        /// <summary>
        /// The default layers are created only after the view model accepted the config.
        /// CreateCustomLayer skips names it already has, so calling this twice does not duplicate
        /// layers. A TileMapException is rewrapped with its own message and not logged. A
        /// FileLoadException and any other exception are logged first and then wrapped in a
        /// UIException.
        /// </summary>
        public void SetConfig(TileMapConfig mapConfig)
        {
            try
            {
                viewModel.SetConfig(mapConfig);
                if (mapConfig.IsCreateDefaultLayers)
                {
                    CreateCustomLayers();
                }
            }
            catch (TileMapException ex)
            {
                throw new UIException(ex.Message, ex);
            }
            catch (FileLoadException e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не удалось загрузить файл или сборку. " +
                                "Проверьте версии сборок, ссылки на сборки в проекте, и обращения к ним.", e, true);
                throw new UIException("Не удалось загрузить файл или сборку.", e);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new UIException("Ошибка установки конфигурации карты.", ex);
            }
        }

        /// <summary>
        /// Identical to SetConfig, including the error mapping and default layer creation, except
        /// that the view model applies the config through SetConfigMultipleLayers.
        /// </summary>
        public void SetConfigMultiLayer(TileMapConfig mapConfig)
        {
            try
            {
                viewModel.SetConfigMultipleLayers(mapConfig);
                if (mapConfig.IsCreateDefaultLayers)
                {
                    CreateCustomLayers();
                }
            }
            catch (TileMapException ex)
            {
                throw new UIException(ex.Message, ex);
            }
            catch (FileLoadException e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не удалось загрузить файл или сборку. " +
                                "Проверьте версии сборок, ссылки на сборки в проекте, и обращения к ним.", e, true);
                throw new UIException("Не удалось загрузить файл или сборку.", e);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new UIException("Ошибка установки конфигурации карты.", ex);
            }
        }

        /// <summary>
        /// Errors follow the same mapping as SetConfig: a TileMapException keeps its message, and
        /// anything else is logged and wrapped.
        /// </summary>
        public TileMapConfig GetConfig()
        {
            try
            {
                return viewModel.GetConfig();
            }
            catch (TileMapException ex)
            {
                throw new UIException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new UIException("Ошибка сохранения конфигурации карты.", ex);
            }
        }

        /// <summary>
        /// Возвращает конфигурацию по умолчанию
        /// </summary>
        /// <returns></returns>
        public TileMapConfig GetDefaultConfig()
        {
            return viewModel.GetDefaultConfig();
        }


        public void Reload(bool zoomToDefault, bool zoomToConfig = false)
        {
            // The refresh runs after the reload so the map is redrawn with the reloaded state.
            viewModel.Reload(zoomToDefault, zoomToConfig);
            viewModel.Refresh(true);
        }


        #region координаты растра (географические-в растровые)

        /// <summary>
        /// Перевод географических координат в координаты растра (долгота-широта в пиксели, только для экрана)
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        public Point GetPointRastr(double latitude, double longitude)
        {
            // The arguments come latitude first, but the point is built as X = longitude, Y =
            // latitude. For example, (55.75, 37.62) becomes Point(37.62, 55.75) in EPSG:4326
            // before it is projected into the map CRS.
            Point startPoint = new Point(longitude, latitude);
            //координаты в координаты проекции
            var rastrPoint =
                viewModel.MapControl.Map.Transformation.Transform("EPSG:4326",
                    viewModel.MapControl.Map.CRS, startPoint) as Point;
            // If the transformation does not yield a Mapsui Point, the caller gets null instead of
            // a screen position.
            if (rastrPoint == null)
            {
                return null;
            }
            // The screen position depends on the viewport at the time of the call, so it no longer
            // holds after the map is panned or zoomed.
            var screenPoint = viewModel.MapControl.Map.Viewport.WorldToScreen(rastrPoint.X, rastrPoint.Y);
            return screenPoint;

        }
        #endregion

        #region MouseEvents
        /// <summary>
        /// Handles click info from the view model. A Search-tool click is reported first, and then,
        /// if a feature was hit and OnSelect has subscribers, that feature is converted for
        /// OnSelect. Only point and multipolygon geometries are converted; any other geometry
        /// leaves the result empty, and OnSelect is not raised.
        /// </summary>
        private void OnMapMouseInfoUp(MouseInfoEventArgs e)
        {
            if (currentTool == MapTools.Search)
            {
                var handler = OnMapToolUsed;
                if (handler != null)
                {
                    // The location is forwarded exactly as the view model reports it; no
                    // coordinate transformation is applied here.
                    var p = new Data.Gis.Model.GeoObject.Geometries.Point(e.Location.X, e.Location.Y);
                    handler(currentTool, new List<Data.Gis.Model.GeoObject.Geometries.Geometry>() { p });
                }
            }

            if (e.Feature != null)
            {
                if (OnSelect != null)
                {
                    var result = new List<object>();
                    var point = e.Feature.Geometry as Point;
                    var polygon = e.Feature.Geometry as Mapsui.Geometries.MultiPolygon;
                    if (point != null)
                    {
                        // The clone is transformed so the feature shown on the map keeps its map
                        // coordinates.
                        var p = point.Clone();
                        //Такая трансформация, потому что OnSelect в GsmController идет на добавление селекции в DataGridView (данные хранятся в долготе-широте)
                        viewModel.TransformToWgs84(p);

                        // GPSPoint takes latitude first, so it gets Y and then X of the
                        // transformed point.
                        var geom = new GPSPoint(p.Y, p.X);
                        geom.LayerName = e.LayerName.ToLower();
                        foreach (var field in e.Feature.Fields)
                        {
                            // The comparison is case-sensitive. Only a field named exactly "id"
                            // becomes the ID; every other field, including "Id", goes into
                            // NamedProperties.
                            if (field.Equals("id"))
                            {
                                geom.ID = e.Feature["id"].ToString();
                                continue;
                            }
                            geom.NamedProperties.Add(new KeyValuePair<string, object>(field, e.Feature[field]));
                        }
                        result.Add(geom);
                    }
                    else if (polygon != null)
                    {
                        // Each polygon of the clone is transformed in place and then round-tripped
                        // through WKB to become a domain Polygon; the displayed feature is
                        // untouched.
                        var p = polygon.Clone();
                        //Такая трансформация, потому что OnSelect в GsmController идет на добавление селекции в DataGridView (данные хранятся в долготе-широте)
                        var mPolygon = new Data.Gis.Model.GeoObject.Geometries.MultiPolygon();
                        foreach (Mapsui.Geometries.Polygon pol in p.Polygons)
                        {
                            viewModel.TransformToWgs84(pol);
                            mPolygon.Polygons.Add((Polygon)GeometryFromWKB.Parse(pol.AsBinary()));
                        }
                        foreach (var field in e.Feature.Fields)
                        {
                            if (field.Equals("id"))
                            {
                                mPolygon.ID = e.Feature["id"].ToString();
                                continue;
                            }
                            mPolygon.NamedProperties.Add(new KeyValuePair<string, object>(field, e.Feature[field]));
                        }
                        result.Add(mPolygon);
                    }
                    if (result.Any())
                    {
                        OnSelect(result);
                    }
                }
            }
        }

        #endregion
        #endregion
        #region private methods
        #region private SetStyle

        /// <summary>
        /// Returns a course only when the object passed to DrawObject is itself a GPSPoint and the
        /// layer is the Gps layer. Every other case gives null, which means no rotation.
        /// </summary>
        private double? GetRotateValue(IGeometry pnt, string layerName)
        {
            if (pnt == null)
            {
                return null;
            }

            var pGps = pnt as GPSPoint;

            if (layerName == StaticTablesDict.Gps && pGps != null)
            {
                return pGps.Course;
            }
            return null;
        }

        /// <summary>
        /// In rotate mode on the Gps layer, drawing a point rotates the whole map to its course and
        /// returns the symbol rotation as 360 minus the map rotation. If MapRotation reads back 90,
        /// the symbol gets 270. Outside that case the course is returned unchanged.
        /// </summary>
        private double SetRotateMap(double rotateValue, string layerName)
        {
            if (layerName == StaticTablesDict.Gps && viewModel.IsRotateMode)
            {
                viewModel.MapRotation = rotateValue;
                return 360 - viewModel.MapRotation;
            }
            return rotateValue;
        }

        #endregion
        
        /// <summary>
        /// Стандартные слои для отрисовки
        /// </summary>
        private void CreateCustomLayers()
        {
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.Mark) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.Mark) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.Track) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.Track) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.ISDM) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.ISDM) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.FlyArea) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.FlyArea) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.Events) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.Events) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.Fire) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.Fire) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.GpsCourse) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.GpsCourse) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.FlightPlan) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.FlightPlan) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.Gps) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.Gps) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.Meteo) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.Meteo) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.Okatok) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.Okatok) } } }, true, true, 2);
            CreateCustomLayer(LayerSaveType.None, new DataTable(StaticTablesDict.Alo) { ExtendedProperties = { { ConstLayerCaption, StaticTablesDict.GetDisplayName(StaticTablesDict.Alo) } } }, true, true, 2);
        }

       
        
        /// <summary>
        /// Converts one domain object into a Mapsui feature on the named layer. It picks an id,
        /// takes the geometry from the first matching type, copies named properties into fields,
        /// and adds styles and labels when the object carries a StyleSet. It then replaces any
        /// earlier feature with the same id, together with its "_label" companion. Unknown layers,
        /// or layers without a MemoryProvider, are skipped silently.
        /// </summary>
        private void DrawObject(object objToDraw, string layerName, string objId = null)
        {
            BaseLayer layer;
            if (!userLayers.TryGetValue(layerName, out layer))
            {
                return;
            }

            var provider = LayerHelper.GetProvider<MemoryProvider>(layer);
            if (provider == null)
            {
                return;
            }

            // One object can match several of these casts. The geometry branch below uses the
            // first match, in this order: IDrawMobObject, IDrawPolygon, DrawPolygon, DrawLine,
            // Geometry, GPSEventBase.
            var item = objToDraw as IDrawMobObject;
            var poly = objToDraw as IDrawPolygon;
            var polyg = objToDraw as DrawPolygon;
            var draw = objToDraw as IDraw;
            var iStyle = objToDraw as IStyle;
            var geom = objToDraw as Geometry;
            var dline = objToDraw as DrawLine;
            var gpsEvent = objToDraw as GPSEventBase;

            // The id is the object's own ID if it has one, then objId, then a fresh Guid. An IDraw
            // with an empty ID and no objId therefore gets a new id on each call, so repeated
            // draws add features instead of replacing them.
            var id = draw != null ? (!string.IsNullOrEmpty(draw.ID) ? draw.ID : (!string.IsNullOrEmpty(objId) ? objId : Guid.NewGuid().ToString())) : Guid.NewGuid().ToString();
            // Styling happens only when the object implements IStyle and its Style is a StyleSet;
            // otherwise the feature is added with no styles of its own.
            var style = iStyle != null ? iStyle.Style as StyleSet : null;
            var rotate = GetRotateValue(geom, layerName);

            IFeature additionalFeature = null;
            var feature = new Feature();

            if (item != null)
            {
                feature.Geometry = LayerHelper.ConvertGeom(item.GPSLocation);
            }
            else if (poly != null)
            {
                feature.Geometry = LayerHelper.ConvertGeom(poly.Polygon);
            }
            else if (polyg != null)
            {
                feature.Geometry = LayerHelper.ConvertGeom(polyg);
            }
            else if (dline != null)
            {
                feature.Geometry = LayerHelper.ConvertGeom(dline.GetLineString());
            }
            else if (geom != null)
            {
                feature.Geometry = LayerHelper.ConvertGeom(geom);
            }
            else if (gpsEvent != null)
            {
                feature.Geometry = LayerHelper.ConvertGeom(gpsEvent.GPSLocation);
            }
            // The "id" field is the key that later Find and Delete calls, and the "_label" suffix,
            // depend on.
            feature["id"] = id;

            if (draw != null && draw.NamedProperties != null)
            {
                foreach (var prop in draw.NamedProperties)
                {
                    // Every value is stored as text, and a null value becomes an empty string.
                    feature[prop.Key] = prop.Value != null ? prop.Value.ToString() : "";
                }
            }

            if (style != null)
            {
                if (rotate.HasValue)
                    rotate = SetRotateMap(rotate.Value, layerName);
                // The flag tells ConvertStyle whether the converted geometry is a point. The
                // rotation is the course after SetRotateMap, or null.
                var ss = LayerHelper.ConvertStyle(style, feature.Geometry is Point, rotate);
                feature.Styles.Add(ss);

                // A label needs all three: an IDraw object, a non-empty Label, and labels enabled
                // in the StyleSet.
                if (draw != null && !string.IsNullOrEmpty(draw.Label) && style.Label.Enabled)
                {
                    var labelStyle = LayerHelper.ConvertLabelStyle(style.Label, draw.Label);
                    labelStyle.Text = draw.Label;
                    feature.Styles.Add(labelStyle);
                }

                if (draw != null && style.AdditionalLabel.Enabled && draw.NamedProperties != null)
                {
                    // The additional label shows the value of the "КПО" property. Without that
                    // property, no extra feature is built even when AdditionalLabel is enabled.
                    if (draw.NamedProperties.Where(w => w.Key == "КПО").Any())
                    {
                        var kpo = draw.NamedProperties.Where(w => w.Key == "КПО").FirstOrDefault();
                        // A null "КПО" value gives empty text, as for the feature fields above.
                        var content = kpo.Value != null ? kpo.Value.ToString() : "";
                        // The label sits at the centre of the geometry's bounding box: a square
                        // from (0,0) to (2,2) gives (1,1), and a point gives itself.
                        var point = feature.Geometry.GetBoundingBox().GetCentroid();
                        int kpoInt;
                        // Values 1 to 5 select a background colour, and any other integer selects
                        // LightGray. A non-numeric value leaves BackColor as it was. Because the
                        // colour is written into the shared StyleSet, it stays in effect for later
                        // objects drawn with the same style.
                        if (int.TryParse(content, out kpoInt))
                        {
                            switch (kpoInt)
                            {
                                case 1:
                                    style.AdditionalLabel.BackColor = Color.LightGray;
                                    break;
                                case 2:
                                    style.AdditionalLabel.BackColor = Color.LightGreen;
                                    break;
                                case 3:
                                    style.AdditionalLabel.BackColor = Color.Yellow;
                                    break;
                                case 4:
                                    style.AdditionalLabel.BackColor = Color.Coral;
                                    break;
                                case 5:
                                    style.AdditionalLabel.BackColor = Color.Crimson;
                                    break;
                                default:
                                    style.AdditionalLabel.BackColor = Color.LightGray;
                                    break;
                            }
                        }

                        var labelStyle = LayerHelper.ConvertLabelStyle(style.AdditionalLabel, content);
                        labelStyle.Text = content;
                        // The label is a separate feature so that it can sit at the centroid with
                        // only a text style, independent of the main geometry.
                        additionalFeature = new Feature { Geometry = point, Styles = new[] { labelStyle } };
                        additionalFeature["id"] = id + "_label";
                    }
                }
            }

            // The old label is deleted even when this draw builds none, so a redraw without "КПО"
            // drops the previous label. For id "42", this deletes "42_label" and "42", adds the
            // new "42", and adds "42_label" only if one was built.
            if (provider.Find(id + "_label") != null) provider.Features.Delete(id + "_label");
            if (provider.Find(id) != null) provider.Features.Delete(id);
            provider.Features.Add(feature);
            if (additionalFeature != null) provider.Features.Add(additionalFeature);
        }

        #endregion
        #region private static
        #endregion
        #region enent_methods

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the AutoCentering property is mirrored; all other property changes are ignored
            // here.
            if (e.PropertyName == "AutoCentering")
            {
                IsAutoCentering = viewModel.AutoCentering;
            }
        }
        private void viewModel_OnMapMouseMove(MapMouseMoveEventArgs e)
        {
            if (OnMapMouseMoveGpsPoint != null)
            {
                // Latitude comes first, matching the GPSPoint built from Y and X in
                // OnMapMouseInfoUp.
                OnMapMouseMoveGpsPoint(new GPSPoint(e.MouseY, e.MouseX));
            }
        }

        private void viewModel_OnMapMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (OnMapMouseUp != null)
            {
                // Button, clicks, pixel position and wheel delta come from the WinForms event. The
                // coordinates are read from the view model at the moment the handler runs.
                OnMapMouseUp(this, new MouseCoordEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta, viewModel.Latitude, viewModel.Longitude));
            }
        }

        #endregion

        public void Dispose()
        {
            // The dictionary is emptied without calling RemoveLayer for each layer; the map side
            // is torn down by Uninitialize.
            userLayers.Clear();
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= ViewModelPropertyChanged;
                viewModel.Uninitialize();
            }

            var handler = OnMapControllerDisposed;
            // Subscribers are notified after the view model has been uninitialized, so they see
            // the controller already detached from the map.
            handler?.Invoke(this, null);
        }

        public void ChangeInfoAboutPoint(GPSPoint pnt)
        {   
        }

        //IMapController interface
        void IMapController.RemoveBitmap(GPSPoint drawBitmap, string layerName)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemoveMobileObject(MobileObject mobObj)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemoveMobileObject(IDrawMobObject mobObjects)
        {
            throw new NotSupportedException();
        }

        void IMapController.DrawMultiLine(DrawMultiLine multiLine, string layerName, bool update, bool drawPoints
            , System.Collections.Hashtable addParams)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemoveMultiLine(DrawMultiLine multiLine, string layerName)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemovePolygone(DrawPolygon polyg, string layerName)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemoveTrack(GPSTrack gTrack)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemovePolygone(IDrawPolygon polyg, string layerName)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemoveFlyArea(GPSFlyArea fArea)
        {
            throw new NotSupportedException();
        }

        void IMapController.DrawPolygone(DrawPolygon polyg, string layerName, Hashtable addParams)
        {
            throw new NotSupportedException();
        }

        void IMapController.DrawMobileObject(List<IDrawMobObject> mobObjects, bool forceUpdate)
        {
            throw new NotSupportedException();
        }

        void IMapController.DrawMobileObject(MobileObject mobObj)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemoveThemeLayer(string name)
        {
            throw new NotSupportedException();
        }

        BoundingBox IMapController.DrawThemeLayer(DataTable data, Hashtable addParams)
        {
            throw new NotSupportedException();
        }
        public Image ExportMap(GPSPoint centerPoint, double needWidth, ImageFormat imageType, string filePath, int imageWidth = 320,
            int imageHeight = 240)
        {
            // The literal path "clipboard" selects the buffer screenshot command; any other value
            // is treated as a file path. Both commands receive the path and the ImageFormat's
            // name, for example "Png". The method itself returns null rather than an Image.
            if (filePath == "clipboard")
            {
                viewModel.DoBufferScreenShotCommand.Execute(new Tuple<string, string>(filePath, imageType.ToString()));
            }
            else
            {
                viewModel.DoScreenShotCommand.Execute(new Tuple<string, string>(filePath, imageType.ToString()));
            }
            return null;
        }

        object IMapController.LockTrackObject { get; set; }

        void IMapController.SetTrackPlayer(TrackPlayer trackPlayer)
        {
            throw new NotSupportedException();
        }

        void IMapController.SetGeomToCheckOutOfScreen(IList<Geometry> geoms)
        {
            throw new NotSupportedException();
        }

        void IMapController.SetWorkMode(WorkMode workMode, System.Collections.Hashtable hashParam)
        {
            throw new NotSupportedException();
        }

        void IMapController.SetMobObjsToSetStyle(List<IDrawMobObject> mobObjects)
        {
            throw new NotSupportedException();
        }

        void IMapController.AddMobObjsToSetStyle(IDrawMobObject mobObject)
        {
            throw new NotSupportedException();
        }

        void IMapController.SaveLayerToFile(string path, string layerName)
        {
            throw new NotSupportedException();
        }

        void IMapController.SetBaseSittings(Hashtable hashSet)
        {
            throw new NotSupportedException();
        }

        void IMapController.SetEventStyle(List<GPSEventBase> events)
        {
            throw new NotSupportedException();
        }

        void IMapController.LoadMap(string pathToMap)
        {
            throw new NotSupportedException();
        }

        System.Windows.Forms.Control IMapController.GetMainControl()
        {
            throw new NotSupportedException();
        }

        System.Windows.Forms.Control IMapController.GetStyleSelector()
        {
            throw new NotSupportedException();
        }

        System.Windows.Forms.ToolStrip IMapController.GetToolSelector()
        {
            throw new NotSupportedException();
        }
    }
}
