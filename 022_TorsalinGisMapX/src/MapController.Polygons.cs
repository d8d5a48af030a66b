/*
 * Fits the MapX view to a bounding box, turns IDrawPolygon geometry into MapX region features on a
 * named layer, removes those features again, and finds the nearest keyed feature to a point. Both
 * drawing methods build regions through MapControl.CreateRegion and record each drawn polygon in
 * the shared Polygones dictionary by ID. They write the ID and label into the layer's first two
 * columns and store the returned feature key in ID2. RemovePolygone uses that ID2 to delete the
 * feature, so a polygon must be removed with the same layer name it was drawn on.
 * CalcDistAndAzimuth widens a square search area step by step until it finds keyed features, then
 * measures distance and both bearings to the closest one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using AxMapXLib;
using MapXLib;
using Data.Gis.Model;
using Data.Gis.Model.Layer;
using Torsalin.Gis.MapX.Controls;
using Data.Gis.Model.MapController;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Style;
using Data.Gis.Model.GeoObject.Geometries;

namespace Torsalin.Gis.MapX
{
    public partial class MapController : IMapController, IDisposable, IAreaCalculator
    {
        public void CenteringToObject(Data.Gis.Model.GeoObject.Geometries.BoundingBox bbox)
        {
            // The call does nothing while auto-centring is off, so callers cannot force a refit
            // through this method.
            if (!_IsAutoCentring) return;

            // A box that shrinks to one point has no extent to fit, so the map is only recentred
            // there at its current zoom.
            if (bbox.Min.X == bbox.Max.X & bbox.Min.Y == bbox.Max.Y)
            {
                Map.ZoomTo(Map.Zoom, bbox.Min.X, bbox.Min.Y);
                return;
            }

            double W, H, NewCX, NewCY, NewZoom, Distance, MaxH, y2;

            // x and y1 are the minimum corner and x2 and y are the maximum corner; the names do
            // not pair up, so keep this mapping in mind when editing the arithmetic.
            var x = bbox.Min.X;
            var y1 = bbox.Min.Y;
            var x2 = bbox.Max.X;
            var y = bbox.Max.Y;

            // Only the minimum corner is tested: if either of its coordinates is 361 or more, the
            // call returns without moving the map.
            if (x >= 361 || y1 >= 361)
                return;

            W = x2 - x;
            H = y - y1;
            NewCX = x + W / 2;
            NewCY = y1 + H / 2;
                       
            // Distance is the horizontal extent measured along the centre latitude, and MaxH is
            // the vertical extent measured along the centre longitude, both as returned by
            // Map.Distance.
            Distance = Map.Distance(x, NewCY, x2, NewCY);
            MaxH = Map.Distance(NewCX, y1, NewCX, y);

            if (Distance <= 0 && MaxH <= 0)
            {
                Map.CenterX = NewCX;
                Map.CenterY = NewCY;
                return;
            }

            // For small boxes the width is raised to 1000, which then also exceeds MaxH; for
            // example, width 200 and height 400 give Distance 1000, so the branch below zooms to
            // 1000 plus 15%, which is 1150.
            if (Distance < 1000 && MaxH < 1000)
            {
                Distance = 1000;
            }
            
            // A wide box gets a 15% margin up front; a tall box starts at exactly MaxH and relies
            // on the loop below to grow the zoom until the height fits.
            if (Distance >= MaxH)
            {
                NewZoom = Distance;
                NewZoom += NewZoom * 0.15;
                Map.ZoomTo(NewZoom, NewCX, NewCY);
            }
            else
            {
                NewZoom = MaxH;                
                Map.ZoomTo(NewZoom, NewCX, NewCY);
            }

            // Zoom is the visible width, so the visible height is the width scaled by the screen's
            // aspect ratio; for example, zoom 1150 on an 800×600 control gives 862.5.
            y2 = Map.Zoom * Map.MapScreenHeight / Map.MapScreenWidth; //максимальное значение видимой высоты при данном zoom в метрах

            // While the visible height does not exceed the box height, the zoom is doubled if the
            // view is still at most half as tall, and otherwise grown by 15%. For example, MaxH
            // 3000 on 800×600 starting at 1150 gives 2300, 2645, 3041.75, 3498 and then 4022.7,
            // where the height 3017 fits, assuming the control keeps each requested zoom.
            while (y2 <= MaxH)
            {
                if (y2 * 2 <= MaxH)
                {
                    NewZoom *= 2;
                    Map.ZoomTo(NewZoom, NewCX, NewCY);
                    y2 = Map.Zoom * Map.MapScreenHeight / Map.MapScreenWidth; //максимальное значение видимой высоты при данном zoom в метрах
                    continue;
                }
                if (y2 <= MaxH)
                {
                    NewZoom += NewZoom * 0.15;
                }
                Map.ZoomTo(NewZoom, NewCX, NewCY);
                y2 = Map.Zoom * Map.MapScreenHeight / Map.MapScreenWidth; //максимальное значение видимой высоты при данном zoom в метрах
            }

            //хак за хака. баг MapX с неправильным расчётом
            NewZoom += NewZoom;
            // The fitted zoom is doubled once more before the final ZoomTo, so 4022.7 from the
            // example becomes 8045.4.
            Map.ZoomTo(NewZoom, NewCX, NewCY);
        }       

        /// <summary>
        /// Each polygon part becomes one region with its interior rings erased as holes. All parts
        /// are then merged into a single feature, which is added as one row under the polygon's own
        /// ID.
        /// </summary>
        public void DrawPolygone3(IDrawPolygon polyg, string LayerName, Hashtable AddParams)
        {
            MapXLib.Style style = null;
            var pnts = new MapXLib.Points();
            MapXLib.Feature fResult = null;
            MapXLib.Feature fResult2 = null;

            MapXLib.RowValue rset = null;
            MapXLib.RowValues rsets = null;
            MapXLib.Dataset ds = null;

            List<Data.Gis.Model.GeoObject.Geometries.Point> vertices = new List<Data.Gis.Model.GeoObject.Geometries.Point>();

            // An ISDM entry in AddParams selects a modified ISDM style and leaves polyg.Style
            // untouched. Otherwise a missing style is filled with the default region style and
            // written back to polyg, so later draws reuse it.
            if (AddParams != null && AddParams.ContainsKey("ISDM"))
            {
                style = StyleWork.GetModifyISDMStyle(ISDMStyle, AddParams["ISDM"].ToString());
            }
            else
            {
                if (polyg.Style == null)
                {
                    polyg.Style = StyleWork.Serialize(StyleWork.GetDefaultRegionStyle());
                }
                style = StyleWork.Deserialize(polyg.Style, null);
            }
            

            try
            {
                var fres = new List<MapXLib.Feature>();
                // pnts is one shared buffer that is cleared before each ring. A part whose
                // exterior ring has fewer than three vertices is skipped, and continue still runs
                // the finally block.
                foreach (Polygon p in polyg.Polygon.Polygons)
                {
                    try
                    {
                        // The reset stops the finally block from adding the previous part's
                        // feature a second time when this part is skipped or fails early.
                        fResult2 = null;
                        pnts.RemoveAll();
                        if (p.ExteriorRing.Vertices.Count < 3)
                            continue;

                        foreach (Data.Gis.Model.GeoObject.Geometries.Point pnt in p.ExteriorRing.Vertices)
                        {
                            pnts.AddXY(pnt.X, pnt.Y, pnt.NumOrdinates);
                            vertices.Add(pnt);
                        }

                        fResult2 = MapControl.CreateRegion(pnts, style);
                        // Interior rings with at least three vertices are built as regions and
                        // erased from the exterior to cut holes; shorter rings are ignored.
                        foreach (Data.Gis.Model.GeoObject.Geometries.LinearRing linear in p.InteriorRings)
                        {
                            pnts.RemoveAll();
                            if (linear.Vertices.Count < 3)
                                continue;

                            foreach (Data.Gis.Model.GeoObject.Geometries.Point pnt in linear.Vertices)
                            {
                                pnts.AddXY(pnt.X, pnt.Y, pnt.NumOrdinates);
                            }
                            fResult = MapControl.CreateRegion(pnts, style);
                            fResult2 = Map.FeatureFactory.EraseFeature(fResult2, fResult);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing part is logged under the polygon's label and the loop moves
                        // on. If the exterior was already built, finally still adds it, possibly
                        // with only some holes cut.
                        Exception exc = new Exception(polyg.Label, ex);
                        Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc, true);
                    }
                    finally
                    {
                        // Only a part whose exterior region was created is added; skipped rings
                        // add nothing.
                        if (fResult2 != null)
                            fres.Add(fResult2);
                    }

                }
                // Parts are merged pairwise from left to right. If any merge throws, only the
                // first part is drawn. With no usable parts, the exception below goes to the outer
                // handler, and nothing is registered.
                if (fres.Count > 1)
                {
                    try
                    {
                        MapXLib.Feature f = Map.FeatureFactory.CombineFeatures(fres[0], fres[1]);
                        for (int i = 2; i < fres.Count; i++)
                        {
                            f = Map.FeatureFactory.CombineFeatures(f, fres[i]);
                        }
                        fResult = f;
                    }
                    catch
                    {
                       fResult = fres[0];
                    }
                }
                else if (fres.Count == 1)
                {
                    fResult = fres[0];
                }
                else
                    throw new Exceptions.TorsalinException("Полигон не содержит точек.");

                fResult.Style = style;

                // Redrawing an existing ID first deletes the old feature and entry, so the Add
                // below does not hit a duplicate key; the old feature is looked up on the layer
                // passed to this call.
                if (Polygones.ContainsKey(polyg.ID))
                {
                    RemovePolygone(polyg, LayerName);
                }

                Polygones.Add(polyg.ID, polyg);

                // The layer's first user column receives the polygon ID and the second receives
                // its label, so the layer needs at least two columns.
                ds = Map.DataSets[LayerName];
                rset = new RowValueClass();
                rsets = new RowValuesClass();

                rset.Dataset = ds;

                //назначаем первое поле ID (переименовываем)
                rset.Field = ds.Fields[UserLayers[LayerName].Columns[0].ColumnName];
                rset.Value = Polygones[polyg.ID].ID;
                rsets.Add(rset);

                rset = new RowValueClass();
                rset.Dataset = ds;

                rset.Field = ds.Fields[UserLayers[LayerName].Columns[1].ColumnName];
                rset.Value = Polygones[polyg.ID].Label;
                // The feature key that AddFeature returns is kept as ID2, and RemovePolygone later
                // finds the feature by that key.
                rsets.Add(rset);

                ((IDraw)Polygones[polyg.ID]).ID2 = Map.Layers[LayerName].AddFeature(fResult, rsets).FeatureKey;
            }
            catch (Exception ex)
            {
                // Every failure ends here and is only printed. A failure after the Add above
                // leaves the polygon in Polygones without a fresh ID2.
                Console.WriteLine(ex.Message);
            }
            
        }


        /// <summary>
        /// Создание (отрисовка) полигона.
        /// </summary>
        /// <param name="polyg">объект IDrawPolygon</param>
        /// <param name="LayerName">имя слоя</param>
        /// <param name="AddParams">дополнительные параметры</param>
        public void DrawPolygone(IDrawPolygon polyg, string LayerName, Hashtable AddParams)
        {
            // Unlike DrawPolygone3, this ignores interior rings and adds each usable part as its
            // own feature and its own Polygones entry.
            MapXLib.Style style = null;
            var pnts = new MapXLib.Points();
            MapXLib.Feature fResult = null;

            MapXLib.RowValue rset = null;
            MapXLib.RowValues rsets = null;
            MapXLib.Dataset ds = null;

            List<Data.Gis.Model.GeoObject.Geometries.Point> vertices = new List<Data.Gis.Model.GeoObject.Geometries.Point>();

            if (AddParams != null && AddParams.ContainsKey("ISDM"))
            {
                style = StyleWork.GetModifyISDMStyle(ISDMStyle, AddParams["ISDM"].ToString());
                // The ISDM branch also applies the chosen style to the label properties of the
                // ISDM static layer.
                Map.Layers[Data.Gis.Model.MapController.StaticTablesDict.ISDM].LabelProperties.Style = style;
            }
            else
            {
                if (polyg.Style == null)
                {
                    polyg.Style =  StyleWork.Serialize(StyleWork.GetDefaultRegionStyle());
                }
                style =  StyleWork.Deserialize(polyg.Style, null);
            }

            try
            {
                List<MapXLib.Feature> fres = new List<MapXLib.Feature>();

                foreach (Polygon p in (polyg.Polygon.Polygons))
                {
                    try
                    {
                        // The reset keeps a skipped or failed part from adding the previous part's
                        // region again in finally.
                        fResult = null;
                        pnts.RemoveAll();
                        if (p.ExteriorRing.Vertices.Count < 3)
                            continue;

                        foreach (Data.Gis.Model.GeoObject.Geometries.Point pnt in p.ExteriorRing.Vertices)
                        {
                            pnts.AddXY(pnt.X, pnt.Y, pnt.NumOrdinates);
                            vertices.Add(pnt);
                        }

                        fResult = MapControl.CreateRegion(pnts, style);
                    }
                    catch (Exception ex)
                    {
                        Exception exc = new Exception(polyg.Label, ex);
                        Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc, true);
                    }
                    finally
                    {
                        if (fResult != null)
                            fres.Add(fResult);
                    }
                   
                }

                // Part 0 keeps the original object and ID. Part i is a clone whose ID gets i
                // appended, so parts of "P7" become "P7", "P71" and "P72". Only part 0 shows the
                // label; the other parts get a single space. If there are no parts, nothing is
                // added and no error is raised.
                for (int i = 0; i < fres.Count; i++)
                {
                        
                    IDrawPolygon ipolyg = null;
                    MapXLib.Feature rset2 = fres[i];
                    string iDK = polyg.ID;
                    if (i == 0)
                        ipolyg = polyg;
                    if (i > 0)
                    {
                        iDK = iDK + i.ToString();
                        ipolyg = ((ICloneable)polyg).Clone() as IDrawPolygon;
                        ipolyg.ID = iDK;
                    }

                    // Each key is replaced individually through the string overload, because the
                    // suffixed part IDs exist only as dictionary keys.
                    if (Polygones.ContainsKey(iDK))
                    {
                        RemovePolygone(iDK, LayerName);
                    }

                    Polygones.Add(iDK, ipolyg);

                    ds = Map.DataSets[LayerName];
                    rset = new RowValueClass();
                    rsets = new RowValuesClass();

                    rset.Dataset = ds;

                    //назначаем первое поле ID (переименовываем)
                    rset.Field = ds.Fields[UserLayers[LayerName].Columns[0].ColumnName];
                    rset.Value = iDK;
                    rsets.Add(rset);

                    rset = new RowValueClass();
                    rset.Dataset = ds;

                    rset.Field = ds.Fields[UserLayers[LayerName].Columns[1].ColumnName];
                    rset.Value = i == 0 ? Polygones[iDK].Label : " ";
                    rsets.Add(rset);

                    ((IDraw)Polygones[iDK]).ID2 = Map.Layers[LayerName].AddFeature(rset2, rsets).FeatureKey;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Удаление полигона.
        /// </summary>
        /// <param name="Polyg">Полигон</param>
        public void RemovePolygone(IDrawPolygon Polyg, string LayerName)
        {
            // An unknown ID does nothing. Otherwise errors while finding or deleting the feature
            // are swallowed, the layer is still packed, and the entry is always dropped from
            // Polygones.
            string iDK = Polyg.ID;
            if (Polygones.ContainsKey(iDK))
            {
                try
                {
                    Feature f = Map.Layers[LayerName].GetFeatureByKey((string)Polygones[iDK].ID2);
                    Map.Layers[LayerName].DeleteFeature(f);
                }
                catch {}
                // The layer is packed twice on every removal, so removing many polygons repacks
                // the layer once per call.
                Map.Layers[LayerName].Pack(LayerPackConstant.miPackCleanupUndeleted);
                Map.Layers[LayerName].Pack(LayerPackConstant.miPackAll);
                Polygones.Remove(iDK);
            }
        }

        public void RemovePolygone(string id, string LayerName)
        {
            // This overload works the same way but takes the dictionary key directly, which
            // DrawPolygone needs for its suffixed part IDs.
            string iDK = id;
            if (Polygones.ContainsKey(iDK))
            {
                try
                {
                    Feature f = Map.Layers[LayerName].GetFeatureByKey((string)Polygones[iDK].ID2);
                    Map.Layers[LayerName].DeleteFeature(f);
                }
                catch {}
                Map.Layers[LayerName].Pack(LayerPackConstant.miPackCleanupUndeleted);
                Map.Layers[LayerName].Pack(LayerPackConstant.miPackAll);
                Polygones.Remove(iDK);
            }
        }

        public Hashtable CalcDistAndAzimuth(double X, double Y, string LayerName, string KeyField, int MaxDistance)
        {
            // Setting KeyField makes each found feature's KeyValue read that column; features with
            // an empty key are ignored below.
            Map.Layers[LayerName].KeyField = KeyField;
            var pnt1 = new MapXLib.PointClass();
            pnt1.Set(X, Y);
            // GPSPoint is built with Y before X, and feature centres and vertices below use the
            // same order.
            var BasePoint = new GPSPoint(Y, X);
            double TorsalinMeters = 0;

            MapXLib.Features fts1 = Map.Layers[LayerName].NoFeatures;

            MapXLib.Rectangle SearchArea = new MapXLib.RectangleClass();
            // Each pass grows the search by 300 until keyed features are found or the size passes
            // MaxDistance. With MaxDistance 1000, searches run at 300, 600, 900 and finally 1200,
            // because 900 still enters the loop.
            while ((fts1.Count == 0) && (TorsalinMeters <= MaxDistance))
            {
                TorsalinMeters += 300;

                try
                {
                    // The distance is TorsalinMeters/1000 times 1.414 (about √2), so the corners
                    // at bearings 315 and 135 lie on the diagonal of a square whose half-side is
                    // TorsalinMeters/1000 in GetNextPoint's units; the first pass uses 0.4242.
                    GPSPoint pnt1_sun_135 = GeoMath.GetNextPoint(BasePoint, (TorsalinMeters / 1000) * 1.414, 315);
                    GPSPoint pnt1_sun_315 = GeoMath.GetNextPoint(BasePoint, (TorsalinMeters / 1000) * 1.414, 135);
                    SearchArea.Set(pnt1_sun_135.X, pnt1_sun_135.Y, pnt1_sun_315.X, pnt1_sun_315.Y);

                    // Only features lying entirely inside the square are returned, so a large
                    // feature is found only once the square covers it completely.
                    fts1 = Map.Layers[LayerName].SearchWithinRectangle(SearchArea, SearchTypeConstants.miSearchTypeEntirelyWithin);
                }
                catch { return null; }

                // If every found feature has an empty key, the result is replaced with an empty
                // set so the loop widens the square again.
                if (fts1.Count > 0)
                {
                    string ss = "";
                    for (int i1 = 1; i1 <= fts1.Count; i1++)
                    {
                        ss += fts1[i1].KeyValue;
                    }
                    if (String.IsNullOrEmpty(ss))
                    {
                        fts1 = Map.Layers[LayerName].NoFeatures;
                    }
                }
            }

            if (fts1.Count > 1)
            {
                TorsalinMeters = 0;
            }

            if (fts1.Count == 0)
            {
                return null;
            }

            // Despite its name, MaxDist holds the smallest distance seen so far; it starts at
            // double.MaxValue so the first keyed feature always wins.
            double MaxDist = double.MaxValue;
            double bearing = 0;
            double azimuth = 0;
            string keyValue = "";

            // MapX collections here are 1-based. Point, text, multipoint and region features are
            // measured from their centre, and lines to each vertex of their first part only. Types
            // not listed in the switch are skipped.
            for (int i = 1; i <= fts1.Count; i++)
            {
                switch (fts1[i].Type)
                {
                    case FeatureTypeConstants.miFeatureTypeSymbol:
                    case FeatureTypeConstants.miFeatureTypeText:
                    case FeatureTypeConstants.miFeatureTypeMultipoint:
                    case FeatureTypeConstants.miFeatureTypeRegion:
                        GPSPoint tmpPoint = new GPSPoint(fts1[i].CenterY, fts1[i].CenterX);
                        double Dist1 = GeoMath.Distance3(BasePoint, tmpPoint);
                        if ((Dist1 < MaxDist) && !string.IsNullOrEmpty(fts1[i].KeyValue))
                        {
                            MaxDist = Dist1;
                            // bearing is measured from the base point to the feature, and azimuth
                            // is the reverse bearing from the feature back to the base point.
                            bearing = GeoMath.GetAzim(BasePoint, tmpPoint);
                            azimuth = GeoMath.GetAzim(tmpPoint, BasePoint);

                            keyValue = fts1[i].KeyValue;
                        }
                        break;
                    case FeatureTypeConstants.miFeatureTypeLine:
                        if (fts1[i].Parts.Count > 0)
                        {
                            for (int j = 1; j <= fts1[i].Parts[1].Count; j++)
                            {
                                GPSPoint tmpPoint2 = new GPSPoint(fts1[i].Parts[1][j].Y, fts1[i].Parts[1][j].X);
                                double Dist2 = GeoMath.Distance3(BasePoint, tmpPoint2);
                                if ((Dist2 < MaxDist) && !string.IsNullOrEmpty(fts1[i].KeyValue))
                                {
                                    MaxDist = Dist2;
                                    bearing = GeoMath.GetAzim(BasePoint, tmpPoint2);
                                    azimuth = GeoMath.GetAzim(tmpPoint2, BasePoint);
                                    keyValue = fts1[i].KeyValue;
                                }
                            }
                        }
                        else
                            return null;
                        break;
                    case FeatureTypeConstants.miFeatureTypeCollection:
                    case FeatureTypeConstants.miFeatureTypeMixed:
                    case FeatureTypeConstants.miFeatureTypeUnknown:
                    case FeatureTypeConstants.miFeatureTypeNull:
                        // A single collection, mixed, unknown or null feature in the results makes
                        // the whole call return null.
                        return null;
                }
            }

            // Distance is in GeoMath.Distance3 units. When no feature had a non-empty key, Name
            // stays empty and Distance stays double.MaxValue.
            return new System.Collections.Hashtable
                    {
                        {"Name", keyValue},
                        {"Distance", MaxDist},
                        {"AzimuthFromMe", bearing},
                        {"AzimuthToMe", azimuth}

                    };
        }
    }
}
