/*
 * Draws GPS tracks and mobile objects on MapX layers and keeps the controller's dictionaries of
 * tracks, mobile objects and their styles matched to the features on the map. A track is either
 * drawn from scratch, with optional point features and one line feature, or extended by appending
 * only points newer than the date stored on its line feature. For that lookup the track layer's
 * key field is switched to the date column and then restored. A single mobile object is queued
 * through methodInv and later drawn by the list overload, which adds or updates one point feature
 * per moved object, rotates the map or the symbol by course, and may recenter the map. One
 * counter, read through canZoomOrRotate, gates map rotation, coordinate search and track
 * extension. Saving a user layer to a .tab file and key-driven panning are also handled here.
 */
namespace Torsalin.Gis.MapX
{
    using Data.Gis.Model;
    using Data.Gis.Model.BaseObject;
    using Data.Gis.Model.GeoObject;
    using Data.Gis.Model.GeoObject.Geometries;
    using Data.Gis.Model.MapController;
    using Torsalin.Gis.MapX.Controls;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using MapXLib;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using ToolStripItem = System.Windows.Forms.ToolStripItem;
    using Point = MapXLib.Point;

    public partial class MapController : IMapController, IDisposable, IAreaCalculator
    {
        /// <summary>
        /// When the ID is unknown or Update is false, the track is registered and drawn in full.
        /// Otherwise new points are appended to the existing line, but only when forceUpdate is set
        /// or the counter is at its maximum. Nothing happens while the map has no datasets.
        /// </summary>
        public void DrawGPSTrackInternal(GPSTrack GTrack,bool Update,bool DrawPoints, bool forceUpdate)
        {
            if (Map.DataSets.Count == 0) return;
            string ID = GTrack.ID;

            // On first use the serialized default style is stored on the track object itself, so
            // later calls deserialize the same style.
            if (GTrack.Style == null)
            {
                GTrack.Style = StyleWork.Serialize(StyleWork.GetDefaultLineAndPointStyle());
            }
            Style s = StyleWork.Deserialize(GTrack.Style);

            Point p;
            Feature f;

            Points points = new PointsClass();
            RowValue rowValue;
            RowValues rowValues;
            // This condition is equivalent to "ID not registered or Update is false"; the else
            // branch therefore handles a registered ID with Update set.
            if (!GpsTracks.ContainsKey(ID) || (GpsTracks.ContainsKey(ID) && !Update))  
            {
                if (GpsTracks.ContainsKey(ID))
                {
                    RemoveTrack(GTrack);
                }
                // An entry already under this ID is first passed to RemoveTrack, so its features
                // are cleared before the track is drawn again.
                GpsTracks.Add(ID,GTrack);
                
                Dataset TrackLayer = Map.DataSets[StaticTablesDict.Track] as Dataset;
                Dataset PntLayer = Map.DataSets[StaticTablesDict.Point] as Dataset;

                // A track with no points stays registered, but nothing is drawn for it.
                int count = GpsTracks[ID].TrackPoints.Count;
                if (count > 0)
                {
                    List<GPSPoint> pnsts = null;

                    // The point values are copied to a list while holding the track's LockObject.
                    // The drawing loop below then works on a snapshot, not on the live collection.
                    // The lock is released in finally only if Monitor.Enter actually took it.
                    object LockListObject = GpsTracks[ID].LockObject;
                    bool lockTaken = false;

                    try
                    {
                        Monitor.Enter(LockListObject, ref lockTaken);
                        pnsts = GpsTracks[ID].TrackPoints.Values.ToList();
                    }
                    finally
                    {
                        if (lockTaken) Monitor.Exit(LockListObject);
                    }

                // Null entries are skipped, both as point features and as line vertices.
                foreach (GPSPoint item in pnsts)
                {
                    if (item != null)
                    {
                        if (DrawPoints)
                        {
                            p = new PointClass();
                            p.Set(item.X, item.Y);
                            f = MapControl.CreatePoint(p, s);

                            rowValues = new RowValuesClass();
                            rowValue = new RowValueClass();
                            rowValue.Dataset = PntLayer;
                            // Column 0 of the point layer receives the point ID and column 1 its
                            // date as text. The returned FeatureKey is kept in item.ID2 so the
                            // feature can be found again.
                            rowValue.Field = PntLayer.Fields[UserLayers[StaticTablesDict.Point].Columns[0].ColumnName];
                            rowValue.Value = item.ID;
                            rowValues.Add(rowValue);



                            rowValue = new RowValueClass();
                            rowValue.Dataset = PntLayer;
                            rowValue.Field = PntLayer.Fields[UserLayers[StaticTablesDict.Point].Columns[1].ColumnName];
                            rowValue.Value = item.DateTime.ToString();
                            rowValues.Add(rowValue);

                            item.ID2 = (Map.Layers[StaticTablesDict.Point] as Layer).AddFeature(f, rowValues).FeatureKey;
                        }
                        // Passing Count + 1 as the position appends each vertex after the last
                        // one, keeping the snapshot's order.
                        points.AddXY(item.X, item.Y, (points.Count + 1));
                    }

                }
                // A line needs at least two entries. With exactly one, at most its point feature
                // is drawn and ID2 of the track is not set.
                if (count > 1)
                {
                    Feature ft = MapControl.CreateLine(points, s);
                    rowValues = new RowValuesClass();
                    rowValue = new RowValueClass();
                    rowValue.Dataset = TrackLayer;
                    rowValue.Field = TrackLayer.Fields[UserLayers[StaticTablesDict.Track].Columns[0].ColumnName];
                    rowValue.Value = GpsTracks[ID].ID;
                    rowValues.Add(rowValue);

                    rowValue = new RowValueClass();
                    rowValue.Dataset = TrackLayer;
                    rowValue.Field = TrackLayer.Fields[UserLayers[StaticTablesDict.Track].Columns[1].ColumnName];
                    // The date text written here is what the update branch later reads back
                    // through KeyValue and parses, to decide which points are new.
                    rowValue.Value = pnsts.Last().DateTime.ToString();
                    rowValues.Add(rowValue);

                    // The line's FeatureKey is stored in the track's ID2. The update branch uses
                    // it to fetch this feature.
                    GpsTracks[ID].ID2 = (Map.Layers[StaticTablesDict.Track] as Layer).AddFeature(ft, rowValues).FeatureKey;

                    return;
                }
                }
            }
            else if (GpsTracks.ContainsKey(ID) & Update)
            {
                // Example: if the maximum is 5 and the counter is 3, and forceUpdate is false, the
                // call returns without touching the map.
                if (forceUpdate || canZoomOrRotate())
                {
                    //заменяем ключевое поле на дату
                    (Map.Layers[StaticTablesDict.Track] as Layer).KeyField = UserLayers[StaticTablesDict.Track].Columns[1].ColumnName;
                    // The finally below sets the key field back to column 0 on every exit from
                    // this block, including the early returns and exceptions.
                    try
                    {
                    Dataset TrackLayer = Map.DataSets[StaticTablesDict.Track] as Dataset;
                    Dataset PntLayer = Map.DataSets[StaticTablesDict.Point] as Dataset;

                    //берем feature с историей трека по ее ключу-дате
                    Feature ft;
                    try
                    {
                        ft = (Map.Layers[StaticTablesDict.Track] as Layer).GetFeatureByKey(GpsTracks[ID].ID2.ToString());
                    }
                    catch
                    {
                        // Without a line feature the whole track is drawn again with the ID key field.
                        (Map.Layers[StaticTablesDict.Track] as Layer).KeyField = UserLayers[StaticTablesDict.Track].Columns[0].ColumnName;
                        DrawGPSTrackInternal(GTrack, false, DrawPoints, forceUpdate);
                        return;
                    }
                    // KeyValue is read while the key field is the date column, so it holds the
                    // text written by the last full draw or update. ToString drops fractions of a
                    // second, which is why new points are compared after truncation.
                    DateTime dtLastP = DateTime.Parse(ft.KeyValue);


                    List<GPSPoint> pnsts = null;
                    object LockListObject = GpsTracks[ID].LockObject;
                    bool lockTaken = false;

                    try
                    {
                        Monitor.Enter(LockListObject, ref lockTaken);
                        pnsts = GpsTracks[ID].TrackPoints.Values.ToList();
                    }
                    finally
                    {
                        if (lockTaken) Monitor.Exit(LockListObject);
                    }

                    // Only points strictly newer than the stored date, compared in whole seconds as
                    // the date is stored, are appended, in time order.
                    // A point with exactly the stored time is never added.
                    var items = pnsts.Where(pnt => pnt != null && pnt.DateTime.AddTicks(-(pnt.DateTime.Ticks % TimeSpan.TicksPerSecond)) > dtLastP).OrderBy(pnt => pnt.DateTime);

                    // Example: with a stored date of 12:00:05, a point at 12:00:05.700 truncates
                    // to 12:00:05 and is skipped, while one at 12:00:06.100 truncates to 12:00:06
                    // and is appended. With no new points the method returns here.
                    if (!items.Any())
                        return;

                    foreach (GPSPoint item in items)
                    {
                        // Each new point feature is built as in the full draw. Its vertex is
                        // appended to part 1 of the fetched line feature, and that change reaches
                        // the layer only through UpdateFeature after the loop.
                        if (DrawPoints)
                        {
                            p = new PointClass();
                            p.Set(item.X, item.Y);
                            f = MapControl.CreatePoint(p, s);

                            rowValues = new RowValuesClass();
                            rowValue = new RowValueClass();
                            rowValue.Dataset = PntLayer;
                            rowValue.Field = PntLayer.Fields[UserLayers[StaticTablesDict.Point].Columns[0].ColumnName];
                            rowValue.Value = item.ID;
                            rowValues.Add(rowValue);

                            rowValue = new RowValueClass();
                            rowValue.Dataset = PntLayer;
                            rowValue.Field = PntLayer.Fields[UserLayers[StaticTablesDict.Point].Columns[1].ColumnName];
                            rowValue.Value = item.DateTime.ToString();
                            rowValues.Add(rowValue);

                            item.ID2 = (Map.Layers[StaticTablesDict.Point] as Layer).AddFeature(f, rowValues).FeatureKey;
                        }
                        (ft.Parts[1] as Points).AddXY(item.X, item.Y, (ft.Parts[1] as Points).Count + 1);
                        ft.Style = s;
                        // The items are in time order, so after the loop this holds the newest
                        // appended point's full time. That value becomes the stored date for the
                        // next update.
                        dtLastP = item.DateTime;
                        
                    }

                    // The row values rewrite the track ID and the new date, so the next lookup
                    // starts from the newest appended point.
                    rowValues = new RowValuesClass();
                    rowValue = new RowValueClass();
                    rowValue.Dataset = TrackLayer;
                    rowValue.Field = TrackLayer.Fields[UserLayers[StaticTablesDict.Track].Columns[0].ColumnName];
                    rowValue.Value = GpsTracks[ID].ID;
                    rowValues.Add(rowValue);

                    rowValue = new RowValueClass();
                    rowValue.Dataset = TrackLayer;
                    rowValue.Field = TrackLayer.Fields[UserLayers[StaticTablesDict.Track].Columns[1].ColumnName];
                    rowValue.Value = dtLastP.ToString();
                    rowValues.Add(rowValue);
                    
                    //Если см-ка не найдет нужный слой, то вызовет исключение. клиенту дисконнекшн
                    try
                    {
                        (Map.Layers[StaticTablesDict.Track] as Layer).UpdateFeature(ft, null, rowValues);
                    }
                    catch { }
                    }
                    finally
                    {
                    //возвращаем ключевое поле на ID
                    (Map.Layers[StaticTablesDict.Track] as Layer).KeyField = UserLayers[StaticTablesDict.Track].Columns[0].ColumnName;
                    }
                }
            }
        }
       
        /// <summary>
        /// Nothing is drawn here. The object and forceUpdate are stored as the pending arguments of
        /// DrawMobileObjectInternal in methodInv.MethodsToInvoke, under a lock on that collection.
        /// Every call writes under the same MethodInfo key. GetMethod finds the method by its name
        /// among public methods, so renaming DrawMobileObjectInternal, making it non-public or
        /// overloading it breaks this lookup.
        /// </summary>
        public void DrawMobileObject(IDrawMobObject MobObject, bool forceUpdate = false)
        {
          
            lock (methodInv.MethodsToInvoke)
            {
                methodInv.MethodsToInvoke[GetType().GetMethod("DrawMobileObjectInternal")] = new object[] { MobObject, forceUpdate };
            }
        }

        /// <summary>
        /// The single object is wrapped in a list and passed to the list overload. Any exception
        /// from drawing is swallowed.
        /// </summary>
        public void DrawMobileObjectInternal(IDrawMobObject MobObject, bool forceUpdate = false)
        {
            try
            {
                List<IDrawMobObject> lst = new List<IDrawMobObject>();
                lst.Add(MobObject);
                DrawMobileObject(lst, forceUpdate);

            }
            catch { }
        }

        /// <summary>
        /// Runs under LockTrackObject. Every object gets default styles filled in and is registered
        /// in MobileObjectsStyle. Only objects flagged IsMoved are drawn, counted and considered
        /// for centering.
        /// </summary>
        public void DrawMobileObject(List<IDrawMobObject> MobObjects, bool forceUpdate = false)
        {

            Style mobStyle;

            // One point instance is reused for all objects and reset from each location before its
            // feature is created.
            Point mPoint = new PointClass();

            lock (LockTrackObject) // чтобы работал корректно SelectTrack
            {

                foreach (IDrawMobObject mobOject in MobObjects)
                {
                    if (mobOject.Style == null)
                    {
                        mobOject.Style = StyleWork.Serialize(StyleWork.GetDefaultMobObjStyle());
                    }

                    if (mobOject.TrackStyle == null)
                    {
                        mobOject.TrackStyle = StyleWork.Serialize(StyleWork.GetDefaultLineAndPointStyle());
                    }

                    if (mobOject.FlyAreaStyle == null)
                    {
                        mobOject.FlyAreaStyle = StyleWork.Serialize(StyleWork.GetDefaultRegionStyle());
                    }

                    // The GPS layer's label style is set from each object in turn, so after the
                    // loop it carries the last object's style.
                    mobStyle = StyleWork.Deserialize(mobOject.Style, mobOject.ID);
                    (Map.Layers[StaticTablesDict.Gps] as Layer).LabelProperties.Style = mobStyle;

                    if (!MobileObjectsStyle.ContainsKey(mobOject.ID))
                    {
                        MobileObjectsStyle.Add(mobOject.ID, mobOject);
                    }
                    if (mobOject.IsMoved)
                    {
                        mPoint.Set(mobOject.GPSLocation.X, mobOject.GPSLocation.Y);
                        // Example: if map rotation is on and the counter is at its maximum, a
                        // course of 90 turns the map to 270. At other ticks, with a course of 100
                        // and a map rotation of 270, the symbol is turned by 100 - 90 = 10.
                        // Without map rotation, the symbol takes the course directly. The short
                        // cast drops any fraction.
                        if (IsMapRotate && canZoomOrRotate())
                        {
                            double a = (360 - mobOject.GPSLocation.Course);
                            Map.Rotation = a;
                        }
                        else if (IsMapRotate)
                        {
                            mobStyle.SymbolFontRotation = (short)(mobOject.GPSLocation.Course  - (360 - Map.Rotation));
                        }
                        else if (!IsMapRotate)
                        {
                            mobStyle.SymbolFontRotation = (short)mobOject.GPSLocation.Course;
                        }

                        Feature pntFeature = MapControl.CreatePoint(mPoint, mobStyle);

                        RowValue rowValue = new RowValueClass();
                        RowValues rowValues = new RowValuesClass();
                        rowValue.Dataset = Map.DataSets[StaticTablesDict.Gps] as Dataset;
                        rowValue.Field = (Map.DataSets[StaticTablesDict.Gps] as Dataset).Fields[UserLayers[StaticTablesDict.Gps].Columns[0].ColumnName];
                        rowValue.Value = mobOject.ID;
                        rowValues.Add(rowValue);
                        rowValue = new RowValueClass();
                        rowValue.Dataset = Map.DataSets[StaticTablesDict.Gps] as Dataset;
                        rowValue.Field = (Map.DataSets[StaticTablesDict.Gps] as Dataset).Fields[UserLayers[StaticTablesDict.Gps].Columns[1].ColumnName];
                        rowValue.Value = mobOject.Label;
                        rowValues.Add(rowValue);

                        #region Обновление слева о от ъекте
                        //Обновление слева о оъекте
                        if (canZoomOrRotate() | forceUpdate)
                        {
                            // When forced or when the counter is at its maximum, a new coordinate
                            // search runs and its result is cached in SearchResult. Otherwise the
                            // cached result of an earlier search is attached.
                            mobOject.GPSLocation.NamedProperties = SearchResult = SearchCoordinateOnMap(mobOject.GPSLocation, true);
                        }
                        else
                        {
                            mobOject.GPSLocation.NamedProperties = SearchResult;
                        }
                        #endregion

                        // On the first draw the object is recorded and its new FeatureKey is kept
                        // in ID2. Later draws look up that feature by ID2 and replace its
                        // geometry, style and row values.
                        if (!MobileObjects.ContainsKey(mobOject.ID))
                        {
                            MobileObjects.Add(mobOject.ID, mobOject);
                            mobOject.ID2 = (Map.Layers[StaticTablesDict.Gps] as Layer).AddFeature(pntFeature, rowValues).FeatureKey;
                        }
                        else
                        {
                            //Если см-ка не найдет нужный слой, то вызовет исключение. клиенту дисконнекшн
                            try
                            {
                                Feature sourceFeature = (Map.Layers[StaticTablesDict.Gps] as Layer).GetFeatureByKey(mobOject.ID2.ToString());
                                (Map.Layers[StaticTablesDict.Gps] as Layer).UpdateFeature(sourceFeature, pntFeature, rowValues);
                            }
                            catch { }

                        }

                        // Clearing the flag keeps the object from being redrawn until its location
                        // is flagged as moved again.
                        mobOject.IsMoved = false;

                    // The rotation and search checks above read the counter before this increment,
                    // so both fire on the same tick. When the counter was at its maximum it is
                    // reset to 0. Each moved object in one call advances the counter once.
                    if (canZoomOrRotate(true))
                    {
                        CountBetweenZoomAndRotate = 0;
                    }

                    // If any registered object has a non-empty AutoCenteringGroup, the map centers
                    // on the joined bounding box of those objects. Otherwise it recenters at the
                    // current zoom on this object, once its location leaves the visible bounds.
                    if (IsAutoCentering)
                    {
                        var q = MobileObjectsStyle.Where(x => !string.IsNullOrEmpty(x.Value.AutoCenteringGroup));
                        if (q.Any())
                        {
                            // Objects without a location, or with a latitude or longitude of
                            // exactly 0, are left out. If none remain, the box stays Empty and no
                            // centering happens.
                            Data.Gis.Model.GeoObject.Geometries.BoundingBox bb = q.Where(x => x.Value.GPSLocation != null && x.Value.GPSLocation.Latitude != 0 && x.Value.GPSLocation.Longitude != 0)
                                .Aggregate(Data.Gis.Model.GeoObject.Geometries.BoundingBox.Empty, (current, mov) => current.Join(mov.Value.GPSLocation.GetBoundingBox()));
                             if (bb != Data.Gis.Model.GeoObject.Geometries.BoundingBox.Empty)
                                 CenteringToObject(bb);
                        }
                        else
                        {
                            Data.Gis.Model.GeoObject.Geometries.BoundingBox currentBounderies = new Data.Gis.Model.GeoObject.Geometries.BoundingBox(Map.CtlBounds.XMin, Map.CtlBounds.YMin, Map.CtlBounds.XMax, Map.CtlBounds.YMax);
                            if (!currentBounderies.Contains(mobOject.GPSLocation.GetBoundingBox()))
                            {
                                Map.ZoomTo(Map.Zoom, mobOject.GPSLocation.X, mobOject.GPSLocation.Y);
                            }
                        }
                    }
                    }


                }
            }
            return;
        }

        /// <summary>
        /// Returns true only when the counter equals its maximum exactly. With increaseCounter, the
        /// counter is incremented after the comparison, so the caller still sees the value it had
        /// before.
        /// </summary>
        private bool canZoomOrRotate(bool increaseCounter = false)
        {
            bool result = false;

            if (CountBetweenZoomAndRotate == maxCountBetweenZoomAndRotate)
            {
                result = true;
            }

            if (increaseCounter)
            {
                CountBetweenZoomAndRotate++;
            }

            return result;
        }


        /// <summary>
        /// The point receives the result cached before this call, not the result of the search
        /// started here. If a search is already running, the method stops there. Otherwise the flag
        /// is set and a pool work item runs the search, stores its result, invalidates the Info
        /// layer's rectangle when set and visible, and logs failures. Because of the one-second
        /// sleep before the flag clears, a new search starts at least one second after the previous
        /// one ends.
        /// </summary>
        private void SearchCoordinateOnMapParallel(GPSPoint p, bool InvokeUI)
        {

            lock ("search")
            {
                p.NamedProperties = SearchResult;
                if (IsParallelSearchWorking) return;
                IsParallelSearchWorking = true;
            }

            ThreadPool.QueueUserWorkItem((e) =>
            {
                try
                {
                    SearchResult = SearchCoordinateOnMap(p, InvokeUI);
                    if (_rectToInfo != null && (Map.Layers[StaticTablesDict.Info] as Layer).Visible)
                    {
                        (Map.Layers[StaticTablesDict.Info] as Layer).Invalidate(_rectToInfo);
                    }
                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex, true);
                }
                Thread.Sleep(1000);
                IsParallelSearchWorking = false;
            });


        }

        /// <summary>
        /// The style registry is emptied and rebuilt from the list. For duplicate IDs, the first
        /// object is kept.
        /// </summary>
        public void SetMobObjsToSetStyle(List<IDrawMobObject> MobObjects)
        {
            MobileObjectsStyle.Clear();

            foreach (IDrawMobObject item in MobObjects)
            {
                AddMobObjsToSetStyle(item);
            }
        }
        /// <summary>
        /// Only unknown IDs are added, with missing styles filled with defaults. An existing entry
        /// is neither replaced nor changed.
        /// </summary>
        public void AddMobObjsToSetStyle(IDrawMobObject MobObject)
        {
            if (!MobileObjectsStyle.ContainsKey(MobObject.ID))
            {
                if (MobObject.Style == null)
                {
                    MobObject.Style = StyleWork.Serialize(StyleWork.GetDefaultMobObjStyle());
                }

                if (MobObject.TrackStyle == null)
                {
                    MobObject.TrackStyle = StyleWork.Serialize(StyleWork.GetDefaultLineAndPointStyle());
                }

                if (MobObject.FlyAreaStyle == null)
                {
                    MobObject.FlyAreaStyle = StyleWork.Serialize(StyleWork.GetDefaultRegionStyle());
                }



                MobileObjectsStyle.Add(MobObject.ID, MobObject);
            }
        }
        /// <summary>
        /// Acts only on a non-null object recorded in MobileObjects. Failures while deleting and
        /// packing its feature are swallowed, yet the object is still removed from MobileObjects.
        /// Its entry in MobileObjectsStyle is kept.
        /// </summary>
        public void RemoveMobileObject(IDrawMobObject MobObject)
        {
            Feature f = null;
            Variables v = new VariablesClass();
            var count = (Map.Layers[StaticTablesDict.Gps] as Layer).AllFeatures.Count;
            if ((MobObject != null) && (MobileObjects.ContainsKey(MobObject.ID)))
            {
                try
                {
                    f = (Map.Layers[StaticTablesDict.Gps] as Layer).GetFeatureByKey(MobObject.ID2.ToString());
                    (Map.Layers[StaticTablesDict.Gps] as Layer).DeleteFeature(f);
                    (Map.Layers[StaticTablesDict.Gps] as Layer).Pack(LayerPackConstant.miPackSelectedRecords);
                    (Map.Layers[StaticTablesDict.Gps] as Layer).Pack(LayerPackConstant.miPackDeletedRecords);
                }
                catch { }

                MobileObjects.Remove(MobObject.ID);
            }
        }
        /// <summary>
        /// Only layers recorded as LayerType.User are accepted. The extension match is
        /// case-sensitive, so ".TAB" is rejected. The file is written by adding a temporary layer
        /// of the TAB file subset type, built from the source layer's features, and then removing
        /// it by its name.
        /// </summary>
        public void SaveLayerToFile(string PathToFile, string LayerName)
        {
            if (LayerCollection.ContainsKey(LayerName) && LayerCollection[LayerName] == LayerType.User)
            {
                if (Path.GetExtension(PathToFile) == ".tab")
                {
                    MapXLib.LayerInfo li = new MapXLib.LayerInfoClass();
                    li.Type = MapXLib.LayerInfoTypeConstants.miLayerInfoTypeTABFileSubset;
                    li.AddParameter("FileSpec", PathToFile);
                    li.AddParameter("Name", "TempLayer");
                    li.AddParameter("Features", (Map.Layers[LayerName] as Layer).AllFeatures); // Pass features object to the Open method

                    Map.Layers.Add(li, 1);

                    Map.Layers.Remove("TempLayer");
                }
                else if (Path.GetExtension(PathToFile) == ".shp")
                { 
                    throw new NotImplementedException();
                }
                else
                {
                    // Any extension other than the two checked above raises ArgumentException with
                    // the extension in the message.
                    throw new ArgumentException(string.Format("{0} - неизвестный тип файла", Path.GetExtension(PathToFile)));
                }

            }
            else
            {
                throw new ArgumentException(string.Format("{0} не является пользовательским слоем", LayerName));
            }
        }

        /// <summary>
        /// Returns the StyleSelector instance held by the controller, not a new control.
        /// </summary>
        public System.Windows.Forms.Control GetStyleSelector()
        {
            return StyleSelector;
        }


        /// <summary>
        /// Arrow keys and lowercase w, a, s, d pan the map in steps of 10 while PressArrowTick is
        /// below 6, and in steps of 30 afterwards. Each handled key increments the tick. Any other
        /// key, including uppercase letters, does nothing.
        /// </summary>
        private void MoveMapWithArrow(short key)
        {
            switch (key)
            {
                case (short)Keys.Down:
                case (short)'s':
                    {

                        if (PressArrowTick < 6)
                        {

                            Map.Pan(0f, -10f);
                        }
                        else
                        {
                            Map.Pan(0f, -30f);
                        }
                        PressArrowTick++;
                    }
                    break;

                case (short)Keys.Up:
                case (short)'w':
                    {
                        if (PressArrowTick < 6)
                        {

                            Map.Pan(0f, 10f);
                        }
                        else
                        {
                            Map.Pan(0f, 30f);
                        }
                        PressArrowTick++;
                    }
                    break;

                case (short)Keys.Left:
                case (short)'a':
                    {
                        if (PressArrowTick < 6)
                        {

                            Map.Pan(-10f, 0f);
                        }
                        else
                        {
                            Map.Pan(-30f, 0f);
                        }
                        PressArrowTick++;
                    }
                    break;

                case (short)Keys.Right:
                case (short)'d':
                    {
                        if (PressArrowTick < 6)
                        {

                            Map.Pan(10f, 0f);
                        }
                        else
                        {
                            Map.Pan(30f, 0f);
                        }
                        PressArrowTick++;
                    }
                    break;
            }
        }
    }
}
