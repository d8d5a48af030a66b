/*
 * Turns events from the MapX map control into the controller's own state and events.
 * Map_SelectionChanged walks every layer in LayerCollection and matches each selected MapX feature
 * to a domain object in the controller's dictionaries, such as mobile objects, tracks, polygons
 * and bitmaps. It then hands the collected list to OnSelect. Mouse-down stores LastPosition, which
 * the next selection pass converts to map coordinates; mouse moves and view changes refresh the
 * coordinate and scale labels, and key-up drives auto-centering, ruler edits, flight-plan point
 * deletion, panning and zoom. Map_MapDraw keeps a time-limited record of how long each redraw
 * took.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using AxMapXLib;
using MapXLib;
using System.Drawing;
using System.Data;
using Torsalin.Gis.MapX.Controls;
using System.Windows.Forms;
using Data.Gis.Model.Utility;
using System.Collections.Specialized;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using Torsalin.Common.Utilities;
using Data.Gis.Model;
using Data.Gis.Model.Layer;

namespace Torsalin.Gis.MapX
{
    public partial class MapController : IMapController
    {

        /// <summary>
        /// SelectObjects is rebuilt from scratch on every selection change, so nothing from an
        /// earlier selection lingers; OnSelect fires only when at least one object was found.
        /// </summary>
        void Map_SelectionChanged(object sender, EventArgs e)
        {
            SelectObjects = new List<object>();
            // Converts the screen point saved by Map_MouseDownEvent into map coordinates; it is
            // used below to append a point selection on bitmap-style layers.
            GPSPoint cCurrent = this.GetCoordinateFromMap(this.LastPosition.X, this.LastPosition.Y);

            foreach(KeyValuePair<string, LayerType> keyVal in this.LayerCollection)
            {
                try
                {
                    // Skips user-draw layers, raster layers and layers with nothing selected. If
                    // this lookup throws, the exception is swallowed and the layer still goes on
                    // to the branches below.
                    if(((CMapXLayer)Map.Layers[keyVal.Key]).Type == MapXLib.LayerTypeConstants.miLayerTypeUserDraw || ((CMapXLayer)Map.Layers[keyVal.Key]).Type == MapXLib.LayerTypeConstants.miLayerTypeRaster || ((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection).Count == 0)
                        continue;
                }
                catch
                {
                }

                if(keyVal.Value == LayerType.UserLayer)
                {

                    if(((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection).Count > 0)
                    {
                        //Определяем инфу о выбранном обьекте

                        //Пользовательские слои
                        var allDT = SelectObjects.OfType<DataTable>();

                        DataTable DataScheme = null;
                        // MapX selection collections are 1-based, so i runs from 1 to Count
                        // inclusive.
                        for(int i = 1; i <= ((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection).Count; i++)
                        {
                            DataScheme = this.GetInfoAboutObjectOnMap(((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]);
                            // Features from the same table are merged. The first one adds its
                            // whole DataTable; later ones append only their first row. Example:
                            // three selected features from table A, each returning one row, give a
                            // single DataTable named A with three rows.
                            var findDT = allDT.FirstOrDefault(dt => dt.TableName == DataScheme.TableName);

                            if(findDT == null)
                            {
                                SelectObjects.Add(DataScheme);
                            }
                            else
                            {
                                findDT.Rows.Add(DataScheme.Rows[0].ItemArray);
                            }
                        }
                    }
                }
                else if(keyVal.Value == LayerType.StaticLayer)
                {
                    // count is read once. The ISDM branch below adds features to this same
                    // selection, and those added features are not visited in this pass.
                    for(int i = 1, count = ((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection).Count; i <= count; i++)
                    {
                        if(keyVal.Key == StaticTablesDict.Gps)
                        {
                            //Объекты которые движутся
                            SelectObjects.Add(MobileObjects[((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue]);
                            continue;
                        }
                        else if(keyVal.Key == StaticTablesDict.FlyArea)
                        {
                            //ОЗ которые были накинуты при полётах
                            SearchCoordinateOnMap(GpsFlyAreas[((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue], false);
                            // The fly area is first located on the map with SearchCoordinateOnMap
                            // and then added to the selection list.
                            SelectObjects.Add(GpsFlyAreas[((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue]);
                            continue;
                        }
                        else if(keyVal.Key == StaticTablesDict.Track)
                        {
                            //Всегда существующие треки
                            try
                            {
                                // Failed track lookups are ignored, so a selected feature with no
                                // matching track adds nothing.
                                SelectObjects.Add(GpsTracks[((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue]);
                            }
                            catch { }

                            continue;
                        }
                        else if(keyVal.Key == StaticTablesDict.Point)
                        {
                            //Точки для треков
                            foreach(var track in this.GpsTracks.Values.ToList())
                            {
                                // Each track's points are copied under its LockObject, so the ID
                                // search below runs on a snapshot rather than on the live
                                // TrackPoints collection.
                                List<GPSPoint> trCopyPoints = null;

                                lock(track.LockObject)
                                {
                                    trCopyPoints = track.TrackPoints.Values.ToList();
                                }
                                    string tempID = ((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue;
                                    // The first point whose ID equals the feature key is added.
                                    // The search goes through all tracks, so a matching ID in
                                    // several tracks adds one point per track.
                                    var findPoints = trCopyPoints.Where(pnt => pnt.ID == tempID);
                                if(findPoints.Count() != 0) SelectObjects.Add(findPoints.ElementAt(0));
                            }
                            continue;
                        }
                        else if(keyVal.Key == StaticTablesDict.Events)
                        {
                            //События на карте
                            SearchCoordinateOnMap(GpsEvents[((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue].GPSLocation, false);
                            SelectObjects.Add(GpsEvents[((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue]);
                        }
                        else if(keyVal.Key == StaticTablesDict.ISDM || keyVal.Key.Contains("FireForecast"))
                        {

                            //Полигоны
                            if(keyVal.Key == StaticTablesDict.ISDM)
                            {
                                //Для ИСДМ у нас несколько сплайнов хранится по id
                                //Найдем основной полигон
                                string idSel = ((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue;
                                // The first 10 characters of a key identify the base polygon, and
                                // every other polygon sharing that prefix is treated as a related
                                // spline. Keys must be at least 10 characters long for Substring
                                // to succeed.
                                string idBase = idSel.Substring(0, 10);

                                var allSplain = Polygones.Where(x => x.Key.Substring(0, 10) == idBase && x.Key != idSel).Select(x => x.Value);

                                if(allSplain.Any())
                                {
                                    try
                                    {
                                        // The handler unsubscribes itself while it adds the
                                        // related splines to the selection, so AddByID does not
                                        // re-enter Map_SelectionChanged. The finally block
                                        // restores the subscription even if an add fails.
                                        Map.SelectionChanged -= this.Map_SelectionChanged;

                                        //Выделяем все подчиненные полигоны
                                        foreach(IDrawPolygon splain in allSplain)
                                        {
                                            ((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection).AddByID(splain.ID2);
                                        }
                                    }
                                    finally
                                    {
                                        Map.SelectionChanged += this.Map_SelectionChanged;
                                    }
                                }
                                // Only the base polygon, looked up by the bare 10-character
                                // prefix, goes into the result; the individual splines do not.
                                SelectObjects.Add(Polygones[idBase]);
                                continue;
                            }
                            else
                            {
                                SelectObjects.Add(Polygones[((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).KeyValue]);
                            }
                        }
                        else if(keyVal.Key == StaticTablesDict.FlightPlan)
                        {
                            // From the flight-plan layer, only line features are taken, and only
                            // when a line keyed by _id_flightPlan exists in Lines.
                            if (!(((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[keyVal.Key]).Selection)[i]).Type== MapXLib.FeatureTypeConstants.miFeatureTypeLine && Lines.ContainsKey(this._id_flightPlan)))
                                continue;
                            SelectObjects.Add(Lines[this._id_flightPlan]);
                            
                        }
                        else if(keyVal.Key == StaticTablesDict.Fire || keyVal.Key == "Meteo" || keyVal.Key == "PhotoPoint" || keyVal.Key.Contains("dozor") || keyVal.Key.Contains("Alo") || keyVal.Key.Contains("Okatok"))
                        {
                            try
                            {
                                //Для загрязнения без атрибута ID с указанной координатой



                                var selec = ((CMapXLayer)Map.Layers[keyVal.Key]).Selection;

                                // selectionChangedOneTime limits the point selection at cCurrent
                                // to once per handler call, even when several of these layers have
                                // selections. It is reset after the layer loop.
                                if(!this.selectionChangedOneTime)
                                {
                                    this.selectionChangedOneTime = true;
                                    ((CMapXSelection)selec).SelectByPoint(cCurrent.X, cCurrent.Y, MapXLib.SelectionTypeConstants.miSelectionAppend, Type.Missing);
                                }

                                // Bitmap objects are keyed by the feature's KeyValue, and Contains
                                // keeps one bitmap from being added twice. Features with no entry
                                // in Bitmaps end in the KeyNotFoundException catch and are
                                // skipped.
                                var pnt = Bitmaps[((CMapXFeature)((CMapXSelection)selec)[i]).KeyValue];

                                if(!SelectObjects.Contains(pnt))
                                {
                                    SelectObjects.Add(pnt);
                                }
                                continue;
                            }
                            catch(KeyNotFoundException)
                            {
                                //Не существуют в словаре
                            }
                            catch { }
                        }
                    }
                }
            }

            // Cleared so that the next selection change can append the point selection again.
            this.selectionChangedOneTime = false;

            if(this.OnSelect != null && SelectObjects.Count > 0)
            {
                this.OnSelect(this.SelectObjects);
            }
        }

        /// <summary>
        /// Scale is Zoom divided by MapPaperWidth times 100, rounded to three decimals with
        /// midpoints away from zero. Example: Zoom 50 and MapPaperWidth 10 give 50 / 1000 = 0.05,
        /// which is written into the scale label.
        /// </summary>
        void Map_MapViewChanged(object sender, EventArgs e)
        {
            //Отобразим масштаб
            currentScale = Math.Round(Map.Zoom / (Map.MapPaperWidth * 100), 3, MidpointRounding.AwayFromZero);
            MapControl.tlblScaleView.Text = "Масштаб: 1 см = " + currentScale.ToString() + " км";

            // The event carries the map centre as (CenterY, CenterX), the same latitude-first
            // order that GetCoordinateFromMap uses. The scale label text goes in Name and the
            // numeric scale in Course.
            if(this.OnMapViewChanged != null)
                this.OnMapViewChanged(new GPSPoint(Map.CenterY, Map.CenterX) { Name = MapControl.tlblScaleView.Text, Course = currentScale });
        }


        void Map_MapInitialized(object sender, EventArgs e)
        {
        }
        #region Определение состояния панели инструментов

        //Здесь мы отслеживаем, когда карта отрисована
        void Map_MapDraw(object sender, CMapXEvents_MapDrawEvent e)
        {
            // flag 1 marks the start of a redraw. Any other value is treated as the end, and the
            // time elapsed since the recorded start is then stored under that start time.
            if(e.flag == 1)
            {
                lastTimeMapStartDrawing = DateTime.Now;
            }
            else
            {
                tokenTimeToDraw[lastTimeMapStartDrawing] = DateTime.Now.Subtract(lastTimeMapStartDrawing);

                // Entries older than analalyzePeriodForDrawing are collected first and removed
                // afterwards, because the collection cannot be changed while it is being
                // enumerated.
                List<DateTime> removeList = new List<DateTime>();

                foreach(KeyValuePair<DateTime, TimeSpan> one in tokenTimeToDraw)
                {
                    if(DateTime.Now.Subtract(one.Key) > analalyzePeriodForDrawing)
                        removeList.Add(one.Key);
                }

                foreach(DateTime del in removeList)
                {
                    tokenTimeToDraw.Remove(del);
                }
            }
        }

        void Map_KeyUpEvent(object sender, CMapXEvents_KeyUpEvent e)
        {
            // Ctrl+A toggles auto-centering. A pressed without exactly Control as the modifier
            // falls through to the W/A/S/D branch further down.
            if(e.keyCode == (short)System.Windows.Forms.Keys.A && Control.ModifierKeys == Keys.Control)
            {
                this.IsAutoCentering = !this.IsAutoCentering;
            }
                //Отмена измерения расстояния
            else if(e.keyCode == (short)System.Windows.Forms.Keys.Escape)
            {
                // Escape while the ruler is active calls the ruler button's click handler, which
                // takes the same path as clicking the button.
                if(ToolSelector.IsRuler)
                    this.ToolSelector.tbntRuler_Click(null, null);
            }
                //Удалить последнюю точку линейки
            else if(e.keyCode == (short)System.Windows.Forms.Keys.Back)
            {
                // Backspace drops the last ruler point, then refreshes the map so the ruler is
                // redrawn without it.
                if(ToolSelector.IsRuler && RulerPoints.Count > 0)
                {
                    RulerPoints.RemoveAt(RulerPoints.Count - 1);
                    this.Map.Refresh();
                }
            }
            else if(e.keyCode == (short)System.Windows.Forms.Keys.Delete)
            {
                // Delete first gathers the KeyValues of all selected flight-plan features, then
                // removes matching points from the flight-plan line.
                if(((CMapXSelection)((CMapXLayer)Map.Layers[StaticTablesDict.FlightPlan]).Selection).Count > 0)
                {
                    //Определяем инфу о выбранном обьекте

                    //Пользовательские слои
                    StringCollection collection = new StringCollection();
                    for(int i = 1; i <= ((CMapXSelection)((CMapXLayer)Map.Layers[StaticTablesDict.FlightPlan]).Selection).Count; i++)
                    {
                        collection.Add(((CMapXFeature)((CMapXSelection)((CMapXLayer)Map.Layers[StaticTablesDict.FlightPlan]).Selection)[i]).KeyValue);

                    }
                    foreach(string id in collection)
                    {

                        // Point numbers are used as 1-based positions in Points. Example: a point
                        // with Number 3 is removed at index 2.
                        var findPoints = Lines[_id_flightPlan].Points.Where(pnt => pnt.ID == id).Select(pnt => pnt.Number);
                        if(findPoints.Count() != 0)
                            Lines[_id_flightPlan].Points.RemoveAt(findPoints.ElementAt(0) - 1);
                    }
                }
            }
                //Стрелки
            else if(e.keyCode == (short)System.Windows.Forms.Keys.W || e.keyCode == (short)System.Windows.Forms.Keys.D || e.keyCode == (short)System.Windows.Forms.Keys.A || e.keyCode == (short)System.Windows.Forms.Keys.S)
            {
                // Releasing W, A, S or D resets PressArrowTick.
                PressArrowTick = 0;
            }
            else if(e.keyCode == (short)System.Windows.Forms.Keys.Left || e.keyCode == (short)System.Windows.Forms.Keys.Up || e.keyCode == (short)System.Windows.Forms.Keys.Right || e.keyCode == (short)System.Windows.Forms.Keys.Down)
            {
                MoveMapWithArrow(e.keyCode);
            }
            else if(e.keyCode == (short)System.Windows.Forms.Keys.Add || e.keyCode == (short)System.Windows.Forms.Keys.Oemplus)
            {
                //Увеличение
                if(Map.CtlBounds.Width >= 0.001)
                    this.Map.ZoomTo(Map.Zoom / 2.0, Map.CenterX, Map.CenterY);

            }
            else if(e.keyCode == (short)System.Windows.Forms.Keys.OemMinus || e.keyCode == (short)System.Windows.Forms.Keys.Subtract)
            {
                //Уменьшение
                if(Map.CtlBounds.Width <= _maximumZoom)
                    this.Map.ZoomTo(Map.Zoom * 2.0, Map.CenterX, Map.CenterY);
            }

            // OnMapKeyUp is queued with BeginInvoke, so subscribers run after this handler
            // returns. The MapX key code is converted straight to a Keys value.
            if(this.OnMapKeyUp != null)
            {
                //обеспечиваем никакого блокирования во время работы метода
                this.Map.BeginInvoke(this.OnMapKeyUp, this, new KeyEventArgs((Keys)Enum.ToObject(typeof(Keys), e.keyCode)));
            }
        }

        public event KeyEventHandler OnMapKeyUp;
        public event Action<List<object>> OnHighlight;
        public event KeyEventHandler OnMapKeyDown;
        public event OnToolUsedDelegate OnMapToolUsed;
        public event OnDeleteObjectDelegate OnDeleteObjectFromMap;

      
        void Map_KeyPressEvent(object sender, AxMapXLib.CMapXEvents_KeyPressEvent e)
        {
            // Key presses pass the character code to MoveMapWithArrow, whereas key-up passes the
            // key code.
            MoveMapWithArrow(e.keyAscii);
        }

        void Map_KeyDownEvent(object sender, AxMapXLib.CMapXEvents_KeyDownEvent e)
        {
        }
        #endregion

        #region События мыши
        void Map_ClickEvent(object sender, EventArgs e)
        {
            if (OnMapMouseClick != null)
                OnMapMouseClick(this, new EventArgs());
        }

        //Клик на карте
        void Map_MouseUpEvent(object sender, CMapXEvents_MouseUpEvent e)
        {
            // Map.CurrentTool is compared with tool number 100 to decide whether the click should
            // draw a marker and request information at that point.
            const MapXLib.ToolConstants infoTool = (MapXLib.ToolConstants)100;

            try
            {
                #region Определение координат в системе Gcs_WGS_1984
                // Screen pixels are converted to latitude and longitude before any subscriber sees
                // them.
                GPSPoint Position = GetCoordinateFromMap(e.x, e.y);
                #endregion

                if (OnGetInfoAboutClickMap  != null && Map.CurrentTool == infoTool)
                {
                    // The same fixed ID and icon style are set here and in ChangeInfoAboutPoint,
                    // so every marker drawn by the two paths has the same ID.
                    Position.ID = "A1B7BAA7-BBBA-48F9-B02B-FC4E1046F741";

                    Position.Style = StyleWork.Serialize(StyleWork.GetIconStyle("Info256a.bmp", 20));

                    DrawBitmap(Position, "Info", null);
                    GetInfoAboutClickMap(Position.X, Position.Y);
                }

                // MapX button 1 maps to Left, 2 to Right and any other value to Middle. The event
                // also carries the converted latitude and longitude.
                if (OnMapMouseUp != null)
                    OnMapMouseUp(this, new MouseCoordEventArgs((MouseButtons)(e.button == 1 ? MouseButtons.Left : e.button == 2 ? MouseButtons.Right : MouseButtons.Middle), 0, (int)e.x, (int)e.y, 0, Position.Latitude, Position.Longitude));

            }
            catch (Exception ex)
            {
                // Errors are logged only when an ILog is registered with RC; otherwise they are
                // dropped.
                if (RC.IsRegistered<ILog>())
                    RC.Get<ILog>().Error("Ошибка обработки клика на карте", ex, true);
            }
        }

        /// <summary>
        /// Does the same marker and info steps as the info-tool branch of the mouse-up handler for
        /// a given point. It does not check OnGetInfoAboutClickMap or the current tool.
        /// </summary>
        public void ChangeInfoAboutPoint(GPSPoint pnt)
        {
            try
            {
                //Другая точка
                pnt.ID = "A1B7BAA7-BBBA-48F9-B02B-FC4E1046F741";

                pnt.Style = StyleWork.Serialize(StyleWork.GetIconStyle("Info256a.bmp", 20));

                DrawBitmap(pnt, "Info", null);
                GetInfoAboutClickMap(pnt.X, pnt.Y);

            }
            catch (Exception ex)
            {
                if (RC.IsRegistered<ILog>())
                    RC.Get<ILog>().Error("Ошибка обработки клика на карте", ex, true);
            }
        }

        //Нажатие кнопки мыши на карте
        void Map_MouseDownEvent(object sender, CMapXEvents_MouseDownEvent e)
        {
            // Stored for Map_SelectionChanged, which converts it to map coordinates when the
            // selection changes.
            this.LastPosition = new PointF(e.x, e.y);

            if (OnMapMouseDown != null)
                OnMapMouseDown(this, new System.Windows.Forms.MouseEventArgs(MouseButtons.None, 0, (int)e.x, (int)e.y, 0));


        }

        void Map_MouseMoveEvent(object sender, CMapXEvents_MouseMoveEvent e)
        {
            GPSPoint  pos = null;

            // The coordinate label is updated only once the control's handle exists; otherwise
            // conversion waits for the GPS-point subscriber branch below.
            if (MapControl.IsHandleCreated)
            {
                pos = GetCoordinateFromMap(e.x, e.y);
                MapControl.tlblCoordView.Text = pos.ToString("DMS");
            }

            if (OnMapMouseMove != null)
            {
                OnMapMouseMove(this, new System.Windows.Forms.MouseEventArgs(MouseButtons.None, 0, (int)e.x, (int)e.y, 0));
            }

            if (this.OnMapMouseMoveGpsPoint != null)
            {
                // Reuses the point converted above when there is one, so a move is converted at
                // most once.
                if (pos == null)
                    pos = GetCoordinateFromMap(e.x, e.y);

                // Subscribers run through BeginInvoke on the map's UI thread after this handler
                // returns.
                this.Map.BeginInvoke(OnMapMouseMoveGpsPoint, pos);
            }
        }

        GPSPoint GetCoordinateFromMap(float screenX, float screenY)
        {


            double lat = 0, lon = 0;

            // MapX writes longitude into lon and latitude into lat; the GPSPoint is then built
            // latitude first.
            Map.ConvertCoord(ref screenX, ref screenY, ref lon, ref lat, MapXLib.ConversionConstants.miScreenToMap);

            //Определим координаты
            var p = new GPSPoint(lat, lon);
            // The returned point also carries the current scale label text and scale value, the
            // same fields Map_MapViewChanged fills.
            p.Name = MapControl.tlblScaleView.Text;
            p.Course = currentScale;
            return p;

        }


        public double GetPolygonSquare(List<GPSPoint> points)
        {
            return this.MapControl.GetPolygonSquare(points);
        }
        #endregion

        #region Управление режимом работы карты + применение режимов
        /// <summary>
        /// Only Planning mode gets 36-pixel icons and a strip height of 100. Every other mode gets
        /// 24-pixel icons and a height of 10. The strip width is kept as it was.
        /// </summary>
        public void SetWorkMode(WorkMode workMode, System.Collections.Hashtable hashParam)
        {

            if(workMode == WorkMode.Planning)
            {
                //Для планшета панели больше
                this.ToolSelector.toolStrip.ImageScalingSize = new Size(36, 36);
                this.ToolSelector.toolStrip.Size = new Size(this.ToolSelector.toolStrip.Size.Width, 100);
            }
            else
            {
                this.ToolSelector.toolStrip.ImageScalingSize = new Size(24, 24);
                this.ToolSelector.toolStrip.Size = new Size(this.ToolSelector.toolStrip.Size.Width, 10);
            }
        }
        #endregion


        public event Action OnClearHighlight;
        public event Action<GPSPoint> OnMapViewChanged;
        public event EventHandler OnMapControllerDisposed;


        #region Имплентированые методы

        public void RaiseClearMap()
        {
            if (OnClearMap != null)
                OnClearMap();
        }

        public MapControllerType MapType
        {
            get
            {
                return MapControllerType.Mapx;
            }
        }

        /// <summary>
        /// A new LayerCollection is built on each get, listing every UserLayers key with
        /// LayerType.StaticLayer.
        /// </summary>
        public LayerCollection Layers
        {
            get
            {
                var col = new LayerCollection();
                foreach (KeyValuePair<string, System.Data.DataTable> kvp in UserLayers)
                { col.AddLayer(new Data.Gis.Model.Layer.Layer(kvp.Key, LayerType.StaticLayer)); }
                return col;
            }
           
        }
        #endregion
    }
}
