/*
 * Queries what lies at a map point or inside a drawn fly area, draws fly areas and events as
 * features on the MapX control, and loads and saves map settings in a shared hashtable.
 * SetMappingParameters fills MappingParameters, whose rows drive the layer queries in
 * SearchCoordinateOnMap. GetInfoAboutClickMap builds its result tree from those queries and from
 * region layers. The public Draw methods queue work on the map's thread with BeginInvoke. The
 * internal methods first delete an object's previous feature through the matching Remove method,
 * then add a new one and store its FeatureKey in ID2, which removal and search later use.
 * SetBaseSittings keeps the caller's hashtable, and SaveDefaultSet writes current state back into
 * it.
 */
using AxMapXLib;
using Torsalin.ReferenceCollector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Torsalin.Gis.MapX.Controls;
using GeoObject = Data.Gis.Model.GeoObject;
using Data.Gis.Services.Interfaces;
using System.Collections.Concurrent;
using Torsalin.Interfaces.Logging;
using Data.Gis.Model.MapController;

namespace Torsalin.Gis.MapX
{
    public partial class MapController : IMapController, IDisposable, IAreaCalculator
    {
        /// <summary>
        /// Raises OnMobObjSetStyle only when a handler is attached and then persists settings
        /// through SaveDefaultSet; with no handler nothing is saved.
        /// </summary>
        public void OnSetStyleToMobObj(IDrawMobObject mobObj)
        {
            if (OnMobObjSetStyle != null)
            {
                OnMobObjSetStyle(mobObj);
                SaveDefaultSet();
            }
        }
        /// <summary>
        /// Like OnSetStyleToMobObj, settings are saved only when an OnEventSetStyle handler is
        /// attached.
        /// </summary>
        public void OnToEventSetStyle(GPSEventBase baseEvent)
        {
            if (OnEventSetStyle != null)
            {
                OnEventSetStyle(baseEvent);
                SaveDefaultSet();
            }
        }
        /// <summary>
        /// Заполнение таблицы на основании файлов: FileMapping и FileFilter
        /// </summary>
        public void SetMappingParameters()
        {
            // Rebuilds MappingParameters from the current GeoSet; each row supplies LayerName,
            // FieldName, ParamName, IsLabel and LayerLabelType, as read here and in
            // SearchCoordinateOnMap.
            MappingParameters = MappingParameter.ReadMappingParameters(Map.GeoSet);
            foreach (DataRow drRow in MappingParameters.Rows)
            {
                // Each row has its own try, so a row whose layer, dataset or field cannot be
                // resolved is logged and the loop goes on with the next row.
                try
                {
                    if (!string.IsNullOrEmpty(drRow["LayerName"].ToString()))
                    {
                        // Labels are configured only for non-raster layers; raster layers are
                        // skipped.
                        if (Map.Layers[drRow["LayerName"].ToString()].Type != MapXLib.LayerTypeConstants.miLayerTypeRaster)
                        {
                            MapXLib.LabelProperties lp = Map.Layers[drRow["LayerName"].ToString()].LabelProperties;
                            MapXLib.Dataset ds = Map.DataSets[drRow["LayerName"].ToString()];
                            // Overlap and Duplicate are enabled so labels are still drawn when
                            // they collide or repeat.
                            lp.Overlap = true;
                            lp.Duplicate = true;
                            lp.Dataset = ds;
                            //Если параметр строка подписи связана как источник для параметра D1
                            if ((bool)drRow["IsLabel"])
                            {
                                // IsLabel is cast straight to bool, so a DBNull value throws and
                                // ends up in the row's catch.
                                lp.DataField = ds.Fields[drRow["FieldName"].ToString()];
                            }
                            // Эта фигня нужна, чтобы всегда показывало какую-либо надпись иначе все пропадает если подпись в слое невидна
                            else if (ds.Fields.Count > 0)
                            {
                                // MapX collections are 1-based, so index 1 is the first field of
                                // the dataset.
                                lp.DataField = ds.Fields[1];
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
            // Runs after label setup on the same GeoSet; GetInfoAboutObjectOnMap later uses
            // MappingParameter.TabDBStore as the per-layer column template.
            MappingParameter.ReadTabDBStore(Map.GeoSet);
        }
        /// <summary>
        /// Поиск координат объекта на карте
        /// </summary>
        /// <param name="ObjectToSearch"></param>
        public List<KeyValuePair<string, object>> SearchCoordinateOnMap(object ObjectToSearch, bool InvokeOnSearchCoordinate)
        {
            // The list is returned empty when the point cannot be set, when nothing matches, or
            // for a GPSTrack, whose branch adds nothing.
            var NamedProperties = new List<KeyValuePair<string, object>>();
            MapXLib.Features featsCur;
            MapXLib.Point SearchPoint = new MapXLib.Point();
            string nameObj = "";
            try
            {
                if (ObjectToSearch is Data.Gis.Model.BaseObject.GPSPoint)
                {
                    try
                    {
                        // If Set throws, the method returns at once, without assigning
                        // NamedProperties and without raising OnSearchCoordinate.
                        SearchPoint.Set((ObjectToSearch as Data.Gis.Model.BaseObject.GPSPoint).X, (ObjectToSearch as Data.Gis.Model.BaseObject.GPSPoint).Y);
                    }
                    catch
                    {
                        return NamedProperties;
                    }

                    foreach (DataRow drRow in MappingParameters.Rows)
                    {
                        if (!string.IsNullOrEmpty(drRow["LayerName"].ToString()))
                        {
                            // Setting FieldName as the layer's KeyField makes KeyValue of the
                            // features found return that field. It stays set after the method
                            // returns.
                            Map.Layers[drRow["LayerName"]].KeyField = drRow["FieldName"].ToString();
                            // Rows whose label type contains "Вхождение" are answered by the
                            // features containing the point; other rows are answered by the
                            // nearest object within MaxRadiusForSearch.
                            if (drRow["LayerLabelType"].ToString().Contains("Вхождение"))
                            {
                                featsCur = Map.Layers[drRow["LayerName"]].SearchAtPoint(SearchPoint, MapXLib.SearchResultTypeConstants.miSearchResultAll);
                                nameObj = "";
                                // Each key is appended with a "; " prefix, so keys A and B give ";
                                // A; B".
                                for (int i = 1; i <= featsCur.Count; i++)
                                {
                                    nameObj += "; " + featsCur[i].KeyValue;
                                }

                                if (!string.IsNullOrEmpty(nameObj))
                                {
                                    // Only the leading semicolon is removed, so "; A; B" becomes "
                                    // A; B", with a leading space.
                                    nameObj = nameObj.Remove(0, 1);
                                }

                                NamedProperties.Add(new KeyValuePair<string, object>(drRow["ParamName"].ToString(),
                                            nameObj));
                            }
                            else
                            {
                                // The radius is cast to int, dropping any fraction. The returned
                                // hashtable supplies Name, Distance and AzimuthFromMe, and null
                                // means nothing was found within the radius.
                                Hashtable htFind = CalcDistAndAzimuth(SearchPoint.X, SearchPoint.Y,drRow["LayerName"].ToString(), drRow["FieldName"].ToString(), (int)MaxRadiusForSearch);
                                if (htFind != null)
                                {
                                    NamedProperties.Add(new KeyValuePair<string, object>(drRow["ParamName"].ToString(), htFind["Name"]));
                                    // The "0 м" format rounds to a whole number followed by " м",
                                    // so 152.6 becomes "153 м".
                                    NamedProperties.Add(new KeyValuePair<string, object>("Расст. до " + drRow["ParamName"].ToString().ToLower(), ((double)htFind["Distance"]).ToString("0 м")));
                                    // The azimuth is rounded to a whole number with no unit.
                                    NamedProperties.Add(new KeyValuePair<string, object>("Азимут. до " + drRow["ParamName"].ToString().ToLower(), ((double)htFind["AzimuthFromMe"]).ToString("0")));
                                }
                                else
                                {
                                    // This message shows MaxRadiusForSearch as stored, without the
                                    // int cast used for the search.
                                    NamedProperties.Add(new KeyValuePair<string, object>(drRow["ParamName"].ToString(), "В радиусе " + MaxRadiusForSearch + " м. нет объектов"));
                                }
                            }
                        }
                    }
                    (ObjectToSearch as Data.Gis.Model.BaseObject.GPSPoint).NamedProperties = NamedProperties;
                }
                else if (ObjectToSearch is GPSTrack)
                {

                }
                else if (ObjectToSearch is GPSFlyArea)
                {
                    GPSFlyArea SearchFArea = (GPSFlyArea)ObjectToSearch;
                    // The fly area's polygon is found by the ID2 key that DrawFlyAreaInternal
                    // stored from AddFeature. If it is null, the empty list is still assigned to
                    // the area.
                    MapXLib.Feature FeatFArea = Map.Layers[StaticTablesDict.FlyArea].GetFeatureByKey(SearchFArea.ID2.ToString());
                    if (FeatFArea != null)
                    {
                        foreach (DataRow drRow in MappingParameters.Rows)
                        {

                            if (!string.IsNullOrEmpty(drRow["LayerName"].ToString()))
                            {
                                Map.Layers[drRow["LayerName"]].KeyField = drRow["FieldName"].ToString();
                                // PartiallyWithin also returns features that only overlap the fly
                                // area's polygon.
                                featsCur = Map.Layers[drRow["LayerName"]].SearchWithinFeature(FeatFArea, MapXLib.SearchTypeConstants.miSearchTypePartiallyWithin);
                                nameObj = "";
                                for (int i = 1; i <= featsCur.Count; i++)
                                {
                                    // A key is appended only if its text does not already occur in
                                    // nameObj, so features sharing one value are listed once.
                                    if(!nameObj.Contains(featsCur[i].KeyValue))
                                        nameObj += "; " + featsCur[i].KeyValue;
                                }

                                if (!string.IsNullOrEmpty(nameObj))
                                {
                                    nameObj = nameObj.Remove(0, 1);
                                }

                                NamedProperties.Add(new KeyValuePair<string, object>(drRow["ParamName"].ToString(),
                                            nameObj));
                            }
                        }
                    }
                    (ObjectToSearch as GPSFlyArea).NamedProperties = NamedProperties;
                }
                // The event is raised only when requested and something was found. BeginInvoke
                // queues it on the map control's thread, so handlers run after this method
                // returns.
                if (InvokeOnSearchCoordinate && OnSearchCoordinate != null)
                {
                    if (NamedProperties.Count > 0)
                    {
                        Map.BeginInvoke(OnSearchCoordinate, NamedProperties);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged, and whatever the list holds at that moment is still
                // returned.
                RC.Get<ILog>().Error(ex, true);
            }
            return NamedProperties;
        }


        public void GetInfoAboutClickMap(double X, double Y)
        {
            MapXLib.Features featsCur = null;
            MapXLib.Point SearchPoint = new MapXLib.Point();
            SearchPoint.Set(X, Y);
            // The GPSPoint constructor takes Y first, the same order SetBaseSittings uses to build
            // DefaultCenter from Map.CenterY and Map.CenterX.
            GPSPoint gpsPoint = new GPSPoint(Y, X);
            // Passing false keeps OnSearchCoordinate from firing; these results reach the caller
            // through the tree instead.
            var NamedProperties = SearchCoordinateOnMap(gpsPoint, false);
            TreeNode RootNode = new TreeNode("RootNode");
            TreeNode NodeMain = new TreeNode("ОСНОВНЫЕ");
            // The "ОСНОВНЫЕ" node is attached only when properties were found, while "СЛОИ" is
            // always attached, even if it ends up empty.
            if(NamedProperties.Count > 0)
            {
                RootNode.Nodes.Add(NodeMain);
            }
            TreeNode NodeLayers = new TreeNode("СЛОИ");
            RootNode.Nodes.Add(NodeLayers);
            foreach (var item in NamedProperties)
            {
                NodeMain.Nodes.Add(item.Key.ToString() + " : " + item.Value?.ToString());
            }
            // Only layers registered as LayerType.Region in LayerCollection are searched.
            foreach (string itemName in LayerCollection.Where(kvp => kvp.Value == LayerType.Region).Select(kvp => kvp.Key))
            {
                try
                {
                    // Resetting to null before each search keeps a failed search from reusing the
                    // previous layer's features.
                    featsCur = null;
                    featsCur = Map.Layers[itemName].SearchAtPoint(SearchPoint, MapXLib.SearchResultTypeConstants.miSearchResultAll);
                }
                catch
                {

                }
                if(featsCur != null && featsCur.Count > 0)
                {
                    TreeNode NodeCur = new TreeNode(itemName);
                    MapXLib.Dataset ds = Map.DataSets[itemName];
                    string oldKeyField = Map.Layers[itemName].KeyField;
                    // For each dataset field, KeyField is switched to it so featsCur[1].KeyValue
                    // yields that field's value; only the first feature found is reported, and the
                    // original key field is restored afterwards.
                    for (int i = 1; i <= ds.Fields.Count; i++)
                    {
                        Map.Layers[itemName].KeyField = ds.Fields[i].Name;
                        NodeCur.Nodes.Add(new TreeNode(ds.Fields[i].Name + ": " + featsCur[1].KeyValue));
                    }
                    NodeLayers.Nodes.Add(NodeCur);
                    Map.Layers[itemName].KeyField = oldKeyField;
                }
            }

            if (OnGetInfoAboutClickMap != null)
            {
               // The handler is called synchronously with the clicked point and the root node,
               // even when both child lists are empty.
               OnGetInfoAboutClickMap(new Tuple<Data.Gis.Model.BaseObject.GPSPoint, TreeNode>(gpsPoint, RootNode));
            }

            

        }

        public DataTable GetInfoAboutObjectOnMap(MapXLib.Feature feat)
        {
            string layerName = feat.Layer.Name;
            // Clone copies the column schema of the layer's stored table without its rows, so the
            // result holds exactly one row, added below.
            DataTable dt = MappingParameter.TabDBStore[layerName].Clone();
            MapXLib.Dataset ds = Map.DataSets[layerName];
            string oldKeyField = Map.Layers[layerName].KeyField;
            DataRow drRow = dt.NewRow();
            for (int i = 1; i <= ds.Fields.Count; i++)
            {
                string fieldName = ds.Fields[i].Name;
                // Only dataset fields that also exist as template columns are filled; other
                // template columns are left at their default.
                if (dt.Columns.Contains(fieldName))
                {
                    Map.Layers[layerName].KeyField = fieldName;
                    // KeyValue is read after KeyField is switched to this field and is converted
                    // by GetTypedValue according to the MapX field type.
                    drRow[fieldName] = MappingParameter.GetTypedValue(ds.Fields[i].Type, feat.KeyValue);
                }
            }
            dt.Rows.Add(drRow);
            // The layer's previous key field is restored before returning.
            Map.Layers[layerName].KeyField = oldKeyField;
            return dt;
        }
        /// <summary>
        /// Рисует самоходку на карте (если требуется - перемещает)
        /// </summary>
        /// <param name="FArea">Объект отображения</param>
        /// <param name="forceUpdate">Форсировать отерисовку</param>
        public void DrawFlyArea(GPSFlyArea FArea, bool forceUpdate = false)
        {            
            // Only queues the drawing on the map's thread and returns before anything is drawn.
            Map.BeginInvoke(new System.Action(() =>
            {
                DrawFlyAreaInternal(FArea, forceUpdate);
            }));

        }
        /// <summary>
        /// Рисует самоходку на карте (если требуется - перемещает)
        /// </summary>
        /// <param name="FArea">Объект отображения</param>
        /// <param name="forceUpdate">Форсировать отерисовку</param>
        public void DrawFlyAreaInternal(GPSFlyArea FArea, bool forceUpdate = false)
        {
            // Unless forceUpdate is set, nothing is drawn when canZoomOrRotate(false) returns
            // false.
            if (!forceUpdate && !canZoomOrRotate(false))
                return;
            string IDGPSObj = FArea.ID;
            if (FArea.Style == null)
            {
                // A default region style is serialized and stored back on the area, so later
                // redraws reuse it.
                FArea.Style = StyleWork.Serialize(StyleWork.GetDefaultRegionStyle());
            }
            MapXLib.Style currentStyle = StyleWork.Deserialize(FArea.Style, null);
            MapXLib.Points points = new MapXLib.Points();
            MapXLib.RowValue rv = null;
            MapXLib.RowValues rvs = null;
            // The previous entry is removed first, deleting its feature and dictionary entry, so
            // the Add below does not meet an existing key.
            if (GpsFlyAreas.ContainsKey(IDGPSObj))
            {
                RemoveFlyArea(FArea);
            }
            // The label style of the whole fly-area layer is set to this area's style.
            Map.Layers[StaticTablesDict.FlyArea].LabelProperties.Style = currentStyle;
            GpsFlyAreas.Add(IDGPSObj, FArea);
            MapXLib.Dataset ds = Map.DataSets[StaticTablesDict.FlyArea];
            // A region needs more than one point. With 0 or 1 track points the area is still
            // registered in GpsFlyAreas, but no feature is added and ID2 is not updated.
            if (GpsFlyAreas[IDGPSObj].TrackFlyArea.TrackPoints.Count > 1)
            {
                MapXLib.Feature fe;
                List<GPSPoint> CollectionTrackPoints = new List<GPSPoint>();
                // The points are copied under the track's lock so concurrent changes to
                // TrackPoints do not interfere while the region is built from the copy.
                lock (GpsFlyAreas[IDGPSObj].TrackFlyArea.LockObject)
                {
                    CollectionTrackPoints = GpsFlyAreas[IDGPSObj].TrackFlyArea.TrackPoints.Values.ToList();
                }
                foreach (GPSPoint itemPoint in CollectionTrackPoints)
                {
                    if (itemPoint != null)
                    {
                        // The third argument, Count + 1, appends each point at the next 1-based
                        // position; null points are skipped.
                        points.AddXY(itemPoint.X, itemPoint.Y, points.Count + 1);
                    }
                }
                fe = MapControl.CreateRegion(points, currentStyle);
                // The area is taken from the created region, rounded by RoundArea, stored on the
                // object and written to the label column with a " га" suffix.
                GpsFlyAreas[IDGPSObj].Area = MapControl.RoundArea(fe.Area);
                rv = new MapXLib.RowValue();
                rvs = new MapXLib.RowValues();
                rv.Dataset = ds;
                // Id техники
                rv.Field = ds.Fields[UserLayers[StaticTablesDict.FlyArea].Columns[0].ColumnName];
                rv.Value = GpsFlyAreas[IDGPSObj].ID;
                rvs.Add(rv);
                // Площадь
                rv.Field = ds.Fields[UserLayers[StaticTablesDict.FlyArea].Columns[1].ColumnName];
                rv.Value = GpsFlyAreas[IDGPSObj].Area.ToString() + " га";
                rvs.Add(rv);
                // RemoveFlyArea and the GPSFlyArea branch of SearchCoordinateOnMap find the
                // polygon by this FeatureKey.
                GpsFlyAreas[IDGPSObj].ID2 = Map.Layers[StaticTablesDict.FlyArea].AddFeature(fe, rvs).FeatureKey;
            }
        }
        /// <summary>
        /// Видаляет самоходку с карты
        /// </summary>
        /// <param name="FArea">Объект отображения</param>
        public void RemoveFlyArea(GPSFlyArea FArea)
        {
            string IDGPSObj = FArea.ID;

            // Удаление фигуры с которой была нарисована самоходка (на замену)
            if (GpsFlyAreas.ContainsKey(IDGPSObj))
            {
                // Удаление фигуры с которой была нарисована самоходка (на замену)
                try
                {
                    // Errors while looking up or deleting the feature are swallowed, so the layer
                    // is still packed and the entry is still removed.
                    MapXLib.Feature fUpdate = Map.Layers[StaticTablesDict.FlyArea].GetFeatureByKey((string)GpsFlyAreas[IDGPSObj].ID2);
                    Map.Layers[StaticTablesDict.FlyArea].DeleteFeature(fUpdate);
                }
                catch
                {

                }
                // Both pack modes run after each deletion.
                Map.Layers[StaticTablesDict.FlyArea].Pack(MapXLib.LayerPackConstant.miPackTemporary);
                Map.Layers[StaticTablesDict.FlyArea].Pack(MapXLib.LayerPackConstant.miPackPermanent);

                // The entry is removed whether or not the feature deletion succeeded.
                GpsFlyAreas.Remove(IDGPSObj);
            }
        }

        /// <summary>
        /// Установка карты по умолчанию
        /// При ее смене - происходит сохранение
        /// В ней так же может содержаться карта быстрого доступа, закодированная в байты
        /// </summary>
        /// <param name="hashSet"></param>
        public void SetBaseSittings(Hashtable hashSet)
        {
            // The caller's table is kept by reference; SaveDefaultSet writes into the same object,
            // so the caller sees later updates.
            hashSettings = hashSet;

            #region Настройки карты
            if (hashSet.ContainsKey("DefaultCenterY"))
            {
                // Only DefaultCenterY is checked, but DefaultCenterX is read as well.
                // Convert.ChangeType accepts values stored as strings or other numeric types.
                DefaultCenter = new GPSPoint((double)Convert.ChangeType(hashSet["DefaultCenterY"], typeof(double)), (double)Convert.ChangeType(hashSet["DefaultCenterX"], typeof(double)));
            }
            else
            {
                // With no saved center, the backing field is set from the current map center
                // instead of the DefaultCenter property.
                _DefaultCenter = new GPSPoint(Map.CenterY, Map.CenterX);
            }
            if (hashSet.ContainsKey("IsAutoCentering"))
            {
                IsAutoCentering = (bool)Convert.ChangeType(hashSet["IsAutoCentering"], typeof(bool));
            }
            // IsMapRotate is applied only when the map has no raster layer.
            if (hashSet.ContainsKey("IsMapRotate") && !MapControl.HasRasterLayer())
            {
                IsMapRotate = (bool)Convert.ChangeType(hashSet["IsMapRotate"], typeof(bool));
            }
            if (hashSet.ContainsKey("DefaultWidth"))
            {
                DefaultWidth = (double)Convert.ChangeType(hashSet["DefaultWidth"], typeof(double));
            }
            else
            {
                // With no saved width, the backing field takes the current zoom.
                _DefaultWidth = Map.Zoom;
            }
            if (hashSet.ContainsKey("FlightPlanStyle"))
            {
                // A byte-array style is decoded as UTF-8 text, the form in which SaveDefaultSet
                // stores it.
                if (hashSet["FlightPlanStyle"].GetType() == typeof(Byte[]))
                {
                    FlightPlanStyle = System.Text.Encoding.UTF8.GetString((Byte[])Convert.ChangeType(hashSet["FlightPlanStyle"], typeof(Byte[])));
                }
                else
                {
                    // A value whose text contains "system.byte", such as the "System.Byte[]" text
                    // of a byte array, is removed from the settings instead of being used as a
                    // style.
                    if (!hashSet["FlightPlanStyle"].ToString().ToLower().Contains("system.byte"))
                    {
                        FlightPlanStyle = hashSet["FlightPlanStyle"];
                    }
                    else
                    {
                        hashSet.Remove("FlightPlanStyle");
                    }
                }
            }
            if (hashSet.ContainsKey("ISDMStyle"))
            {
                if (hashSet["ISDMStyle"].GetType() == typeof(Byte[]))
                {
                    ISDMStyle = System.Text.Encoding.UTF8.GetString((Byte[])Convert.ChangeType(hashSet["ISDMStyle"], typeof(Byte[])));
                }
                else
                {
                    if (!hashSet["ISDMStyle"].ToString().ToLower().Contains("system.byte"))
                    {
                        ISDMStyle = hashSet["ISDMStyle"];
                    }
                    else
                    {
                        hashSet.Remove("ISDMStyle");
                        
                    }
                }
            }
            // When the user-loaded flag is set, settings are saved once and the flag is cleared.
            if (IsMapUserLoaded)
            {
                SaveDefaultSet();
                IsMapUserLoaded = false;
            }
            #endregion


            #region Быстрый доступ
            var quickMapSaver = RC.Get<IQuickMapSaver>();
            // Quick-map data is passed on only when it is stored as a byte array. The
            // true/false argument depends on whether the saver already holds maps.
            if (hashSet.ContainsKey("QuickMap") && hashSet["QuickMap"] is byte[])
            {
                if (quickMapSaver.QMaps.Count > 0)
                {
                    quickMapSaver.Initialize((byte[])hashSet["QuickMap"], true);
                }
                else
                {
                    quickMapSaver.Initialize((byte[])hashSet["QuickMap"], false);
                }
            }

            #endregion
        }
        /// <summary>
        /// Does nothing until SetBaseSittings has supplied a settings table.
        /// </summary>
        public void SaveDefaultSet()
        {
            if(hashSettings != null)
            {
                hashSettings["MapPath"] = Map.GeoSet;
                hashSettings["IsAutoCentering"] = IsAutoCentering;
                hashSettings["IsMapRotate"] = IsMapRotate;
                // A width of zero is not written, so any earlier stored width remains.
                if (DefaultWidth != 0)
                {
                    hashSettings["DefaultWidth"] = DefaultWidth;
                }
                if (DefaultCenter != null)
                {
                    hashSettings["DefaultCenterY"] = DefaultCenter.Y;
                    hashSettings["DefaultCenterX"] = DefaultCenter.X;
                }
                if (FlightPlanStyle != null)
                {
                    // Styles are stored as UTF-8 bytes of their text, which SetBaseSittings
                    // decodes back into a string.
                    hashSettings["FlightPlanStyle"] = System.Text.Encoding.UTF8.GetBytes(FlightPlanStyle.ToString());
                }
                if (ISDMStyle != null)
                {
                    hashSettings["ISDMStyle"] = System.Text.Encoding.UTF8.GetBytes(ISDMStyle.ToString());
                }
                
                if (OnDefaultSetChanged != null)
                {
        
                    // The handler runs before QuickMap is refreshed, so it still sees the previous
                    // quick-map bytes.
                    OnDefaultSetChanged(hashSettings);
                }
               
                hashSettings["QuickMap"] = RC.Get<IQuickMapSaver>().SaveBytes();
            }
        }
        /// <summary>
        /// Rebuilds the style table keyed by SensorGraphID; an event with no icon name gets a
        /// random one, written onto the event itself.
        /// </summary>
        public void SetEventStyle(List<GPSEventBase> Events)
        {
            GpsEventsStyle.Clear();
            foreach (GPSEventBase event_ in Events)
            {
                if (string.IsNullOrEmpty(event_.BitmapName))
                {
                    event_.BitmapName = StyleWork.GetRandomIconName(event_);
                }
                GpsEventsStyle.Add(event_.SensorGraphID, event_);
            }
        }
        /// <summary>
        /// Отрисоконка событий
        /// </summary>
        /// <param name="Events"></param>
        public void DrawEvents(IList<GPSEventBase> Events)
        {
            // Each event is queued separately through DrawEvent.
            foreach (GPSEventBase event_ in Events)
            {
                DrawEvent(event_);
            }
        }
        /// <summary>
        /// Отрисоконка события
        /// </summary>
        /// <param name="Event"></param>
        public void DrawEvent(GPSEventBase Event)
        {
            // Only queues the drawing on the map's thread.
            Map.BeginInvoke(new System.Action(() =>
            {
                DrawEventInternal(Event);
            }));
        }
        /// <summary>
        /// Отрисоконка события
        /// </summary>
        /// <param name="Event"></param>
        public void DrawEventInternal(GPSEventBase Event)
        {
            
            // The previous drawing is removed first, so the GpsEvents.Add below does not meet the
            // same ID.
            RemoveEvent(Event);
            // The icon comes from the style table when the event's SensorGraphID is configured;
            // otherwise a random icon is chosen on each redraw.
            if (GpsEventsStyle.ContainsKey(Event.SensorGraphID))
            {
                Event.BitmapName = GpsEventsStyle[Event.SensorGraphID].BitmapName;
            }
            else
            {
                Event.BitmapName = StyleWork.GetRandomIconName(Event);
            }
            GpsEvents.Add(Event.ID, Event);
            MapXLib.Style currentStyle = StyleWork.GetIconStyle(Event.BitmapName);
            MapXLib.Feature ft = null;
            MapXLib.Point p = null;
            MapXLib.RowValue rv = null;
            MapXLib.RowValues rvs = null;
            p = new MapXLib.Point();
            // Longitude is used as X and latitude as Y.
            p.Set(Event.GPSLocation.Longitude, Event.GPSLocation.Latitude);
            ft = MapControl.CreatePoint(p, currentStyle);
            rv = new MapXLib.RowValue();
            rvs = new MapXLib.RowValues();
            rv.Dataset = Map.DataSets[StaticTablesDict.Events];
            // Id тревоги
            rv.Field = Map.DataSets[StaticTablesDict.Events].Fields[UserLayers[StaticTablesDict.Events].Columns[0].ColumnName];
            rv.Value = Event.ID;
            rvs.Add(rv);
            // Комментарий тревоги
            rv.Field = Map.DataSets[StaticTablesDict.Events].Fields[UserLayers[StaticTablesDict.Events].Columns[1].ColumnName];
            // For "Mark" events with non-empty text that text becomes the comment; otherwise the
            // event's ToString() is used.
            if (Event.SensorGraphID == "Mark" && !string.IsNullOrEmpty(Event.TextValue))
            {
                rv.Value = Event.TextValue;
            }
            else
            {
                rv.Value = Event.ToString();
            }
            rvs.Add(rv);
            // RemoveEvent finds this feature again by the FeatureKey stored in ID2.
            Event.ID2 = Map.Layers[StaticTablesDict.Events].AddFeature(ft, rvs).FeatureKey;
        }
        /// <summary>
        /// Видаляет с карты событие
        /// </summary>
        /// <param name="Event"></param>
        public void RemoveEvent(GPSEventBase Event)
        {
            string IDGPSObj = Event.ID;
            if (GpsEvents.ContainsKey(IDGPSObj))
            {
                // Удаление фигуры, которой было нарисовано событие (на замену)
                try
                {
                    // Errors here are swallowed, so the layer is still packed and the entry is
                    // still dropped.
                    MapXLib.Feature fUpdate = Map.Layers[StaticTablesDict.Events].GetFeatureByKey((string)GpsEvents[IDGPSObj].ID2);
                    Map.Layers[StaticTablesDict.Events].DeleteFeature(fUpdate);
                }
                catch
                {

                }
                Map.Layers[StaticTablesDict.Events].Pack(MapXLib.LayerPackConstant.miPackTemporary);
                Map.Layers[StaticTablesDict.Events].Pack(MapXLib.LayerPackConstant.miPackPermanent);
                // The entry is removed whether or not the feature deletion succeeded.
                GpsEvents.Remove(IDGPSObj);
            }
        }
    }
}
