/*
 * Keeps the map's user layers in step with DataTable schemas and draws, clears and removes them,
 * plus zooming and GPS track drawing. CreateCustomLayer turns a table's columns into MapX fields
 * and a temporary layer, then records the table in UserLayers with its Selectable, LabelVisible
 * and Order values. ClearUserLayer reads those values back to rebuild an emptied layer, so a table
 * has to pass through CreateCustomLayer before it can be cleared. RemoveCustomLayer drops both the
 * map layer and the UserLayers entry. GPS tracks live in the shared Point and Track layers, and
 * their drawing is either queued or posted to the map's UI thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Torsalin.Gis.MapX
{

    using System;
    using System.Reflection;
    using AxMapXLib;
    using Data.Gis.Model.BaseObject;
    using Data.Gis.Model.GeoObject.Geometries;
    using Data.Gis.Model.Layer;
    using Data.Gis.Model.MapController;
    using MapXLib;
    using System.Data;
    using Layer = MapXLib.Layer;
    

    /// <summary>
    /// Контроллер карты на базе MapX
    /// </summary>
    public partial class MapController : IMapController, IDisposable, Data.Gis.Model.IAreaCalculator
    {
        #region Методы для работы с слоями

        /// <summary>
        /// Очистка пользовательских слоёв
        /// </summary>
        public void ClearUserLayers()
        {
            // Tables to delete are gathered first and removed after the loop, because
            // RemoveCustomLayer removes entries from UserLayers and that would change the
            // collection while it is being enumerated.
            List<DataTable> dttodelete = new List<DataTable>();
            foreach (DataTable dt in UserLayers.Values)
            {
                // The flag must be present and stored as a boxed bool that is true. A missing flag
                // or false means the layer is emptied but stays registered.
                if (dt.ExtendedProperties.Contains("DeleteWhenClear") && (bool)dt.ExtendedProperties["DeleteWhenClear"])
                {
                    dttodelete.Add(dt);
                }
                else
                {
                    ClearUserLayer(dt.TableName);
                }

            }
            dttodelete.ForEach(dt => RemoveCustomLayer(dt.TableName));
        }

        /// <summary>
        /// Очистыка конкретного слоя
        /// </summary>
        /// <param name="LayerName">Имя слоя</param>
        public void ClearUserLayer(string LayerName)
        {
            // The query is lazy. Count and each ElementAt below run it again over
            // UserLayers.Values.
            var dtLayerExists = from DataTable dt in UserLayers.Values
                                where dt.TableName == LayerName
                                select dt;
            if (dtLayerExists.Count() != 0)
            {
                this.MapControl.RemoveLayer(LayerName);
                //Пересоздаем слой с той же структурой, безопаснее чем удаление каждого объекта по отдельности
                this.CreateCustomLayer(Data.Gis.Model.MapController.LayerSaveType.Layer, dtLayerExists.ElementAt(0), (bool)dtLayerExists.ElementAt(0).ExtendedProperties["Selectable"], (bool)dtLayerExists.ElementAt(0).ExtendedProperties["LabelVisible"], (int)dtLayerExists.ElementAt(0).ExtendedProperties["Order"]);
            }
            // Rebuilding the GPS layer makes a new MapX layer object, so the animation layer is
            // pointed at the new one again.
            if (LayerName==StaticTablesDict.Gps)
            {
              Map.Layers.AnimationLayer=Map.Layers[StaticTablesDict.Gps];
            }
        }

        /// <summary>
        /// Перерисовывает карту с текущими слоями
        /// </summary>
        public void Refresh()
        {
            Map.Refresh();
        }

        #endregion Методы для работы с слоями

        #region Методы для карты

        /// <summary>
        /// Перемещает карту в точку с заданным зумом или текущим, если null.
        /// </summary>
        /// <param name="pnt">точка или null для текущей точки карты</param>
        /// <param name="zoom">зум или null, если не важен</param>
        /// <param name="scale1CmKm">scale или null</param>
        public void ZoomTo(Data.Gis.Model.GeoObject.Geometries.Point pnt, double? zoom, double? scale1CmKm)
        {
            // A null or non-positive scale leaves zoom as passed. For example, with MapPaperWidth
            // 20 and scale1CmKm 2, zoom becomes 20 * 2 / 10 * 1000 = 4000, and this overrides any
            // zoom argument.
            if (scale1CmKm != null && scale1CmKm > 0)
            {
                zoom = Convert.ToDouble(Map.MapPaperWidth * scale1CmKm / 10) * 1000;
            }
            if (pnt != null)
            {
                // With a point but no zoom and no scale, the current zoom is kept and the map only
                // re-centres.
                Map.ZoomTo(zoom ?? Map.Zoom, pnt.X, pnt.Y);
            }

            // With no point but a zoom, the map zooms about its current centre. With no point, no
            // zoom and no positive scale, nothing happens.
            if (pnt == null && zoom != null)
            {
                Map.ZoomTo((double)zoom, Map.CenterX, Map.CenterY);
            }
        }
        #endregion Методы для карты

        #region Методы для отрисовки слоёв на карте
        /// <summary>
        /// Builds a MapX layer from the table's schema and, on first creation, registers the table
        /// in UserLayers. Only LayerSaveType.Layer is supported. The first column is the key field,
        /// so it needs a supported type. Calling it again with the same name replaces the map layer
        /// but keeps the existing UserLayers entry.
        /// </summary>
        public void CreateCustomLayer(Data.Gis.Model.MapController.LayerSaveType LType, DataTable DataScheme, bool Selectable, bool LabelVisible, int Order)
        {
            if (LType == Data.Gis.Model.MapController.LayerSaveType.Layer)
            {
             
                if (DataScheme == null)
                {
                    throw new ArgumentNullException("DataScheme не может быть равным null");
                }
                if (DataScheme.Columns.Count == 0)
                {
                    throw new ArgumentException("DataScheme должен содержать минимум одну колонку - id  объекта");
                }
                // Zero or a negative order is raised to 1. The raised value is what gets stored as
                // "Order" below.
                if (Order <= 0)
                {
                    Order = 1;
                }

                LayerInfo linfo = new LayerInfo();
                //if user needs to draw on MapX (using MapX tools for drawing)
                if (DataScheme.ExtendedProperties.ContainsKey("UserDraw") && (bool)DataScheme.ExtendedProperties["UserDraw"] && DataScheme.TableName!="Info")
                {

                    MapControl.RemoveLayer(DataScheme.TableName);

                    linfo.Type = LayerInfoTypeConstants.miLayerInfoTypeUserDraw;
                    linfo.AddParameter("Name", DataScheme.TableName);
                    Map.Layers.Add(linfo, Order);

                }
                else
                //if user needs to draw objects from DataTable (using AddFeature method)
                {

                    // fields defines the temporary layer's storage. LayerFields defines the
                    // dataset binding. Both get the same column names in the same order.
                    Fields fields = new Fields();
                    Fields LayerFields = new Fields();

                    linfo.Type = LayerInfoTypeConstants.miLayerInfoTypeTemp;

                    linfo.AddParameter("Name", DataScheme.TableName);

                    Layer lr = null;
                    Dataset ds = null;

                    // Each string column gets a fixed width of 200, and each decimal column gets
                    // precision 10 and scale 10.
                    int stLen = 200;
                    int numberLength = 10, decimalLength = 10;

                    int i = 0;

                    foreach (DataColumn col in DataScheme.Columns)
                    {
                        AggregationFunctionConstants afc = AggregationFunctionConstants.miAggregationAuto;
                        // Only the first column, the key, uses individual aggregation. Every later
                        // column uses automatic aggregation.
                        if (i == 0)
                        {
                            afc = AggregationFunctionConstants.miAggregationIndividual;
                        }
                        i++;
                        // Columns whose type matches none of the branches below (for example long
                        // or Guid) are skipped and never appear in the layer or the dataset.
                        if (col.DataType == typeof(String))
                        {
                            fields.AddStringField(col.ColumnName, stLen);
                            LayerFields.Add(col.ColumnName, col.ColumnName,
                                            afc,
                                            FieldTypeConstants.miTypeString);
                        }
                        else if (col.DataType == typeof(int))
                        {
                            fields.AddIntegerField(col.ColumnName);
                            LayerFields.Add(col.ColumnName, col.ColumnName,
                                            afc,
                                            FieldTypeConstants.miTypeInteger);
                        }
                        else if (col.DataType == typeof(double) || col.DataType == typeof(float))
                        {
                            fields.AddFloatField(col.ColumnName);
                            LayerFields.Add(col.ColumnName, col.ColumnName,
                                           afc,
                                            FieldTypeConstants.miTypeFloat);
                        }
                        else if (col.DataType == typeof(DateTime))
                        {
                            fields.AddDateField(col.ColumnName);
                            LayerFields.Add(col.ColumnName, col.ColumnName,
                                             afc,
                                             FieldTypeConstants.miTypeDate);
                        }
                        else if (col.DataType == typeof(bool))
                        {
                            fields.AddLogicalField(col.ColumnName);
                            LayerFields.Add(col.ColumnName, col.ColumnName,
                                            afc,
                                            FieldTypeConstants.miTypeLogical);
                        }
                        else if (col.DataType == typeof(byte))
                        {
                            fields.AddSmallIntField(col.ColumnName);
                            LayerFields.Add(col.ColumnName, col.ColumnName,
                                            afc,
                                            FieldTypeConstants.miTypeSmallInt);
                        }
                        else if (col.DataType == typeof(decimal))
                        {
                            fields.AddNumericField(col.ColumnName, numberLength, decimalLength);
                            LayerFields.Add(col.ColumnName, col.ColumnName,
                                            afc,
                                            FieldTypeConstants.miTypeNumeric);
                        }

                    }
                    linfo.AddParameter("Fields", fields);

                    // An existing layer with this name is removed first, so the Add below creates
                    // a fresh layer rather than a duplicate.
                    MapControl.RemoveLayer(DataScheme.TableName);
                    lr = Map.Layers.Add(linfo, Order);
                    // The dataset binds the new layer under the table's name using LayerFields.
                    // The label settings below read their fields from this dataset.
                    ds = Map.DataSets.Add(DatasetTypeConstants.miDataSetLayer, lr, DataScheme.TableName, null, null, null, LayerFields, null);
                    lr.KeyField = DataScheme.Columns[0].ColumnName;
                    lr.Selectable = Selectable;
                    lr.AutoLabel = LabelVisible;
                    // Editing is off unless the table's "Editable" property turns it on.
                    lr.Editable = false;

                    if (DataScheme.ExtendedProperties.ContainsKey("ShowNodes"))
                        lr.ShowNodes = (bool)DataScheme.ExtendedProperties["ShowNodes"];

                    if (DataScheme.ExtendedProperties.ContainsKey("ShowLineDirection"))
                        lr.ShowLineDirection = (bool)DataScheme.ExtendedProperties["ShowLineDirection"];

                    if (DataScheme.ExtendedProperties.ContainsKey("Editable"))
                        lr.Editable = (bool)DataScheme.ExtendedProperties["Editable"];

                    if (DataScheme.ExtendedProperties.ContainsKey("BoldLabel"))
                        lr.LabelProperties.Style.TextFont.Bold = (bool)DataScheme.ExtendedProperties["BoldLabel"];
                    if (DataScheme.ExtendedProperties.ContainsKey("LabelOffset"))
                        lr.LabelProperties.Offset = (short)Convert.ChangeType(DataScheme.ExtendedProperties["LabelOffset"], typeof(short));
                    else
                        lr.LabelProperties.Offset = 10;

                    // LabelZoomMax, ZoomMax and LabelPosition are unboxed directly. They must be
                    // stored as exactly double, double and PositionConstants, or the cast throws
                    // InvalidCastException. LabelOffset goes through Convert.ChangeType, so any
                    // convertible number works for it.
                    if (DataScheme.ExtendedProperties.ContainsKey("LabelZoomMax"))
                        lr.LabelProperties.LabelZoomMax = (double)DataScheme.ExtendedProperties["LabelZoomMax"];

                    if (DataScheme.ExtendedProperties.ContainsKey("ZoomMax"))
                        lr.ZoomMax = (double)DataScheme.ExtendedProperties["ZoomMax"];

                    if (DataScheme.ExtendedProperties.ContainsKey("LabelPosition"))
                        lr.LabelProperties.Position = (PositionConstants)DataScheme.ExtendedProperties["LabelPosition"];

                    lr.LabelProperties.Overlap = true;
                    lr.LabelProperties.Duplicate = true;
                    lr.LabelProperties.Dataset = ds;
                    // Labels show the second column when there is one. A table with only a key
                    // column is labelled with its key.
                    if (DataScheme.Columns.Count > 1)
                        lr.LabelProperties.DataField = ds.Fields[DataScheme.Columns[1].ColumnName];
                    else
                        lr.LabelProperties.DataField = ds.Fields[DataScheme.Columns[0].ColumnName];

                    // The keys are added only on first registration. ExtendedProperties.Add would
                    // throw on a duplicate key if a layer were recreated through this path.
                    if (UserLayers.Values.Where(dt => dt.TableName == DataScheme.TableName).Count() == 0)
                    {
                        DataScheme.ExtendedProperties.Add("Selectable", Selectable);
                        DataScheme.ExtendedProperties.Add("LabelVisible", LabelVisible);
                        DataScheme.ExtendedProperties.Add("Order", Order);
                        DataScheme.ExtendedProperties["UserDraw"] = false;
                        UserLayers.Add(DataScheme.TableName, DataScheme);
                    }
                    
                }

                // This runs for both the user-draw and the temporary-layer branch.
                LayerCollection.Add(DataScheme.TableName, LayerType.User);//регистрация нового слоя
            }
            else
            {
                throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Удаляет слой
        /// </summary>
        /// <param name="layerName">имя слоя</param>
        /// <param name="isLayerGroup">true если develNNNN, iteml3nM5MKQ или что-то подобное</param>
        public void RemoveCustomLayer(string layerName, bool isLayerGroup = false)
        {
            List<DataTable> Layers = null;

            // In group mode, every registered table whose name contains layerName as a substring
            // matches, not only an exact name.
            if (!isLayerGroup)
            {
                Layers = (from DataTable dt in UserLayers.Values
                         where dt.TableName == layerName
                         select dt).ToList();
            }
            else
            {
                Layers = (from DataTable dt in UserLayers.Values
                          where dt.TableName.Contains(layerName)
                          select dt).ToList();
            }

            if (!Layers.Any())
            {
                return;
            }
            // Layers is a separate list, so removing from UserLayers inside the loop is allowed. A
            // table with a "Static" key stops the loop with an exception whatever the key's value,
            // and any tables before it in the list have already been removed.
            foreach (DataTable dt in Layers)
            {
                if (!dt.ExtendedProperties.ContainsKey("Static"))
                {
                    MapControl.RemoveLayer(dt.TableName);
                    UserLayers.Remove(dt.TableName);
                }
                else
                {
                    throw new System.ArgumentException("Зарезервированный слой удалить нельзя");
                } 
            }
        }


        public void RemoveTrack(GPSTrack GTrack)
        {
            String TrackID = GTrack.ID;
            if (GpsTracks.ContainsKey(TrackID))
            {
                // When this is the last track, both shared layers are emptied by rebuilding them
                // instead of deleting features one by one.
                if(GpsTracks.Count==1)
                {
                    ClearUserLayer(StaticTablesDict.Point);
                    ClearUserLayer(StaticTablesDict.Track);
                }
                else
                {
                    Feature feature;
                    // The track's points are read under its own lock, so the point set does not
                    // change while their features are deleted.
                    lock (GpsTracks[TrackID].LockObject)
                    {
                        foreach (GPSPoint gp in GpsTracks[TrackID].TrackPoints.Values)
                        {
                            // Points without an ID2 value have no feature to look up. Lookup or
                            // delete failures, such as a feature that is already gone, are ignored
                            // so the remaining points are still processed.
                            if (gp.ID2 != null)
                            {
                                try{
                                  feature = (Feature)Map.Layers[StaticTablesDict.Point].GetFeatureByKey(Convert.ToString(gp.ID2));
                                  Map.Layers[StaticTablesDict.Point].DeleteFeature(feature);
                                }catch{}
                            }
                        }
                    }
                    try{
                      // The track's line feature is keyed by the track's own ID2 in the Track
                      // layer.
                      feature = Map.Layers[StaticTablesDict.Track].GetFeatureByKey(Convert.ToString(GpsTracks[TrackID].ID2));
                      Map.Layers[StaticTablesDict.Track].DeleteFeature(feature);
                    }catch{}

                    // Packing after the deletions clears orphan nodes and reclaims storage in both
                    // shared layers.
                    Map.Layers[StaticTablesDict.Point].Pack(LayerPackConstant.miPackOrphanNodes);
                    Map.Layers[StaticTablesDict.Point].Pack(LayerPackConstant.miPackStorage);

                    Map.Layers[StaticTablesDict.Track].Pack(LayerPackConstant.miPackOrphanNodes);
                    Map.Layers[StaticTablesDict.Track].Pack(LayerPackConstant.miPackStorage);
                }
                // The track leaves GpsTracks on both paths, but only when its ID was present. An
                // unknown ID changes nothing.
                GpsTracks.Remove(TrackID);
            }
        }

        /// <summary>
        /// Schedules the drawing instead of drawing directly. Update calls are queued through
        /// methodInv, and other calls are posted to the map control's thread.
        /// </summary>
        public void DrawGPSTrack(GPSTrack GTrack, bool Update, bool DrawPoints, bool forceUpdate=false)
        {
            if (Update)
            {
                lock (methodInv.MethodsToInvoke)
                {
                    // GetMethod(string) searches only public members by name, so
                    // DrawGPSTrackInternal must stay public and keep this exact name. The entry is
                    // keyed by that MethodInfo, so every queued Update call writes its arguments
                    // under the same key.
                    methodInv.MethodsToInvoke[GetType().GetMethod("DrawGPSTrackInternal")] = new object[] { GTrack, Update, DrawPoints, forceUpdate };                    
                }              

            }
            else
            {
                // BeginInvoke returns at once. The drawing runs later on the thread that owns the
                // map control, in the order it was posted.
                Map.BeginInvoke(new Action(() => DrawGPSTrackInternal(GTrack, Update, DrawPoints,forceUpdate)));
            }
            
        }
        #endregion Методы для отрисовки слоёв на карте

        /// <summary>
        /// Exposes the MapX control so a host form can place it.
        /// </summary>
        public Control GetMainControl() 
        {
            return MapControl;
        }
        /// <summary>
        /// Returns the tool selector's strip so the host can place it next to the map.
        /// </summary>
        public ToolStrip GetToolSelector() 
        {
            return ToolSelector.toolStrip;
        }
    }
}
