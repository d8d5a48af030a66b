using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.Layer;
using Data.Gis.Model.Utility;

namespace Data.Gis.Model.MapController
{
    /// <summary>
    /// Инструменты карты
    /// </summary>
    public enum MapTools
    {
        Select, Pan, ZoomIn, ZoomOut, Info, Ruler, AreaSearch, SearchByRadius, Search, RectangleZoom,
        Selection, ChangeFlyTask, ViewFlyTask
    }

    /// <summary>
    /// Способ хранения пользовательского слоя
    /// </summary>
    public enum LayerSaveType
    {
        None, Layer, InDataTable, InMemory, Bullet
    }

    /// <summary>
    /// Вид карты, которой управляет контроллер: MapX или тайловая карта.
    /// Прочие имена - те же два вида под другими названиями.
    /// </summary>
    public enum MapControllerType
    {
        MapX, Tile,
        Mapx = MapX, X = MapX, GisMap = MapX, Local = MapX, WebMapX = MapX,
        TileMap = Tile, WebMap = Tile, WindowsForms = Tile, Desktop = Tile, DevExpress = Tile, FlashMap = Tile
    }

    /// <summary>
    /// Режим работы карты
    /// </summary>
    public enum WorkMode
    {
        Navigation, Planning
    }

    public delegate void MouseCoordEventHandler(object sender, MouseCoordEventArgs e);

    public delegate void OnToolUsedDelegate(MapTools tool, List<Geometry> geometries);

    public delegate void OnDeleteObjectDelegate(object deletedObject);

    /// <summary>
    /// Контроллер карты: рисование объектов, слои, инструменты и события карты
    /// </summary>
    public interface IMapController : IDisposable
    {
        event KeyEventHandler OnMapKeyUp;
        event KeyEventHandler OnMapKeyDown;
        event MouseEventHandler OnMapMouseMove;
        event Action<GPSPoint> OnMapMouseMoveGpsPoint;
        event MouseEventHandler OnMapMouseDown;
        event MouseCoordEventHandler OnMapMouseUp;
        event EventHandler OnMapMouseClick;
        event Action<List<object>> OnSelect;
        event Action<List<object>> OnHighlight;
        event Action<IDrawMobObject> OnMobObjSetStyle;
        event Action<GPSEventBase> OnEventSetStyle;
        event Action<Hashtable> OnDefaultSetChanged;
        event Action<List<KeyValuePair<string, object>>> OnSearchCoordinate;
        event Action<object> OnGetInfoAboutClickMap;
        event OnToolUsedDelegate OnMapToolUsed;
        event OnDeleteObjectDelegate OnDeleteObjectFromMap;
        event Action OnClearHighlight;
        event EventHandler OnMapControllerDisposed;
        event Action OnClearMap;

        MapControllerType MapType { get; }
        double DefaultWidth { get; set; }
        GPSPoint DefaultCenter { get; set; }
        string InstanceID { get; set; }
        bool IsAutoCentering { get; set; }
        LayerCollection Layers { get; }
        string CurrentMapPath { get; }
        object LockTrackObject { get; set; }

        string GetInstanceID();
        void ZoomTo(Data.Gis.Model.GeoObject.Geometries.Point pnt, double? zoom, double? scale1CmKm);
        void CenteringToObject(BoundingBox bbox);
        void Refresh();
        void LoadMap(string pathToMap);
        void SetCurrentTool(MapTools tool);
        void SetWorkMode(WorkMode workMode, Hashtable hashParam);
        void SetBaseSittings(Hashtable hashSet);
        void ChangeInfoAboutPoint(GPSPoint pnt);
        Image ExportMap(GPSPoint centerPoint, double needWidth, ImageFormat imageType, string filePath, int imageWidth = 320, int imageHeight = 240);

        void ClearUserLayers();
        void ClearUserLayer(string layerName);
        void CreateCustomLayer(LayerSaveType lType, DataTable data, bool selectable, bool labelVisible, int order);
        void RemoveCustomLayer(string layerName, bool isLayerGroup = false);
        void SaveLayerToFile(string path, string layerName);
        BoundingBox DrawThemeLayer(DataTable data, Hashtable addParams);
        void RemoveThemeLayer(string name);

        void DrawBitmap(GPSPoint drawBitmap, string layerName, Hashtable addParams);
        void RemoveBitmap(GPSPoint drawBitmap, string layerName);
        void DrawGPSTrack(GPSTrack gTrack, bool update, bool drawPoints, bool forceUpdate = false);
        void RemoveTrack(GPSTrack gTrack);
        void SetTrackPlayer(TrackPlayer trackPlayer);
        void DrawMobileObject(IDrawMobObject mobObject, bool forceUpdate = false);
        void DrawMobileObject(List<IDrawMobObject> mobObjects, bool forceUpdate = false);
        void DrawMobileObject(MobileObject mobObj);
        void RemoveMobileObject(IDrawMobObject mobObject);
        void RemoveMobileObject(MobileObject mobObj);
        void SetMobObjsToSetStyle(List<IDrawMobObject> mobObjects);
        void AddMobObjsToSetStyle(IDrawMobObject mobObject);
        void DrawPolygone(IDrawPolygon polyg, string layerName, Hashtable addParams);
        void DrawPolygone(DrawPolygon polyg, string layerName, Hashtable addParams);
        void RemovePolygone(IDrawPolygon polyg, string layerName);
        void RemovePolygone(DrawPolygon polyg, string layerName);
        void DrawFlyArea(GPSFlyArea fArea, bool forceUpdate = false);
        void RemoveFlyArea(GPSFlyArea fArea);
        void DrawLine(DrawLine line, string layerName, bool update, bool drawPoints, Hashtable addParams);
        void RemoveLine(DrawLine line, string layerName);
        void DrawMultiLine(DrawMultiLine multiLine, string layerName, bool update, bool drawPoints, Hashtable addParams);
        void RemoveMultiLine(DrawMultiLine multiLine, string layerName);
        void DrawEvents(IList<GPSEventBase> events);
        void DrawEvent(GPSEventBase Event);
        void RemoveEvent(GPSEventBase Event);
        void SetEventStyle(List<GPSEventBase> events);
        void SetGeomToCheckOutOfScreen(IList<Geometry> geoms);

        Control GetMainControl();
        Control GetStyleSelector();
        ToolStrip GetToolSelector();
    }

    /// <summary>
    /// Хранилище контроллеров карты одного вида
    /// </summary>
    public interface IMapControllersStorage : IDisposable
    {
        event Action<IMapController> OnNewMapControllerCreated;
        Dictionary<string, IMapController> MapControllers { get; }
        IMapController GetMapController(string id);
        void RemoveMapController(string id, bool disposeController = false);
    }

    /// <summary>
    /// Менеджер зарегистрированных в программе хранилищ
    /// </summary>
    public interface IMapControllersStorageManager
    {
        IList<IMapControllersStorage> Storages { get; set; }
    }
}
