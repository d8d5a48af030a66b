/*
 * Exports flight areas to an ESRI shapefile or a MapInfo table, and draws meteo data on the map in
 * one of two ways: as a ranged theme over the "admpol" administrative polygons, or as station
 * bitmaps in an in-memory "Meteo" layer. It also shows, hides and locks layers by name, and
 * handles two MapX events. When the ruler tool (number 99) is used, Map_ToolUsed appends a point
 * to RulerPoints and refreshes the map. The refresh makes Map_DrawUserLayer paint the ruler path
 * and its distance hints. The same draw handler paints a text panel listing the properties of the
 * mobile objects.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AxMapXLib;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.Layer;
using Data.Gis.Model.MapController;
using Data.Gis.Model.Style;
using Data.Gis.Services.Converters;
using Torsalin.Gis.MapX.Controls;
using Torsalin.ReferenceCollector;
using MapXLib;
using Point = Data.Gis.Model.GeoObject.Geometries.Point;
using Rectangle = MapXLib.Rectangle;
using PointF = System.Drawing.PointF;
using Torsalin.Interfaces.Logging;
#endregion

namespace Torsalin.Gis.MapX
{
    public partial class MapController : Data.Gis.Model.MapController.IMapController, IDisposable, Data.Gis.Model.IAreaCalculator
    {
        #region zamer
        /// <summary>
        /// When flAreas is null, the areas come from the current selection. A type of "shp" or
        /// ".shp" writes a shapefile, and any other type writes a MapInfo table at path + "tab".
        /// Both formats get the same eight columns. Each area's year and date come from the last
        /// entry in its TrackFlyArea.TrackPoints.
        /// </summary>
        public void CreateLayerToExport(string path, string type,List<GPSFlyArea> flAreas=null)            // экспорт лётных участков 
        {
            //Экспорт в shape или mapinfo
            IList<GPSFlyArea> flightAreas = new List<GPSFlyArea>();
            // Only a null argument falls back to the selection. An explicitly passed empty list
            // reaches the check below and returns without exporting anything.
            if (flAreas == null)
                flightAreas = SelectObjects.Where(fArea => fArea is GPSFlyArea).OfType<GPSFlyArea>().ToList();
            else
                flightAreas = flAreas;

            // If there are no areas, nothing is written and no temporary layer is created.
            if (!flightAreas.Any()) return;

            // Path.ChangeExtension accepts the extension with or without the leading dot, so both
            // spellings of type produce the same ".shp" file name.
            if (type == "shp" || type == ".shp")
            {

                // The attribute rows are built in a DataTable whose rows line up with flightAreas
                // by position, and both are passed to SHP.
                SHP shpManager = new SHP();

                // Column order matters: Rows.Add below fills the values by position in exactly
                // this order.
                DataTable reportTable = new DataTable();
                reportTable.Columns.Add("god", typeof(int));
                reportTable.Columns.Add("id", typeof(string));
                reportTable.Columns.Add("pl", typeof(int));
                reportTable.Columns.Add("pl_les", typeof(int));
                reportTable.Columns.Add("dat_zam", typeof(string));
                reportTable.Columns.Add("MODIS_ID", typeof(string));
                reportTable.Columns.Add("n_isdm", typeof(string));
                reportTable.Columns.Add("num_oblet", typeof(int));

            
                foreach (GPSFlyArea area in flightAreas)
                {
                    // Last() throws if an area has no track points. The (int) cast truncates the
                    // area, so 12.9 becomes 12. The date is written with DateTime.ToString(), so
                    // its text depends on the current culture. The columns pl_les, MODIS_ID,
                    // n_isdm and num_oblet get fixed placeholders (0 or empty).
                    reportTable.Rows.Add(area.TrackFlyArea.TrackPoints.Last().Value.DateTime.Year, area.ID,
                                        (int)area.Area, 0,
                                        area.TrackFlyArea.TrackPoints.Last().Value.DateTime.ToString(), "", "", 0);
                }


                // A failed save is logged and reported to the user. The exception is not rethrown,
                // so the caller cannot tell success from failure.
                try
                {
                    // Path.ChangeExtension replaces whatever extension path already has, so
                    // "areas.tab" becomes "areas.shp".
                    shpManager.SaveFlyAreaToShapeFile(flightAreas, reportTable, Path.ChangeExtension(path, type));
                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex, true);
                    MessageBox.Show(ex.Message, "ГИС", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            // Mapinfo
            var stringCollection = new StringCollection { "god", "id", "pl", "pl_les", "dat_zam", "MODIS_ID", "n_isdm", "num_oblet" };

            // This first Fields collection defines the schema of the new table. The string widths
            // are 10, 20 and 10 characters.
            Fields fields = new FieldsClass();

            // miLayerInfoTypeNewTable makes MapX create a new table, described by the FileSpec,
            // Name and Fields parameters added below.
            LayerInfo layerInfo = new LayerInfoClass { Type = MapXLib.LayerInfoTypeConstants.miLayerInfoTypeNewTable };

            fields.AddIntegerField("god");
            fields.AddStringField("id", 10);
            fields.AddIntegerField("pl");
            fields.AddIntegerField("pl_les");
            fields.AddDateField("dat_zam");
            fields.AddStringField("MODIS_ID", 20);
            fields.AddStringField("n_isdm", 10);
            fields.AddIntegerField("num_oblet");

            // No dot is inserted here, so path must already end with "." to yield a ".tab" file.
            // For example, "C:\\out\\areas." gives "C:\\out\\areas.tab".
            layerInfo.AddParameter("FileSpec", path + "tab");
            layerInfo.AddParameter("Name", "TempLayer");
            layerInfo.AddParameter("Fields", fields);

            // The new layer is inserted at position 1 in the layer list. Its KeyField is "id".
            MapXLib.Layer templayer = Map.Layers.Add(layerInfo, 1);
            templayer.KeyField = "id";

            // This second Fields collection binds the dataset columns to the layer columns under
            // the same names. It is separate from the schema collection above.
            fields = new FieldsClass();
            fields.Add("god", "god", (AggregationFunctionConstants)5, FieldTypeConstants.miTypeInteger);
            fields.Add("id", "id", (AggregationFunctionConstants)4, FieldTypeConstants.miTypeString);
            fields.Add("pl", "pl", (AggregationFunctionConstants)5, FieldTypeConstants.miTypeInteger);
            fields.Add("pl_les", "pl_les", (AggregationFunctionConstants)5, FieldTypeConstants.miTypeInteger);
            fields.Add("dat_zam", "dat_zam", (AggregationFunctionConstants)5, FieldTypeConstants.miTypeDate);
            fields.Add("MODIS_ID", "MODIS_ID", (AggregationFunctionConstants)5, FieldTypeConstants.miTypeString);
            fields.Add("n_isdm", "n_isdm", (AggregationFunctionConstants)5, FieldTypeConstants.miTypeString);
            fields.Add("num_oblet", "num_oblet", (AggregationFunctionConstants)5, FieldTypeConstants.miTypeInteger);


            // The dataset is named "TempLayer", the same name the layer is removed by at the end.
            MapXLib.Dataset dataset = Map.DataSets.Add(DatasetTypeConstants.miDataSetLayer,
                                                          templayer, "TempLayer", null, null, null, fields, null);

            // For each area, only god, ID, pl and dat_zam get values. The other columns are left
            // unset in the added row.
            foreach (GPSFlyArea FlArea in flightAreas)
            {

                // MVs collects the RowValue objects for one area. Each RowValue must carry the
                // dataset and a field taken from dataset.Fields.
                MapXLib.RowValues MVs = new RowValuesClass();
                MapXLib.RowValue MV = new RowValueClass();

                MV.Dataset = dataset;
                GPSFlyArea curentArea = (GPSFlyArea)FlArea;

                // The year of the last track point, the same value used for the shapefile's "god"
                // column.
                MV.Field = dataset.Fields._Item("god");
                MV.Value = curentArea.TrackFlyArea.TrackPoints.Last().Value.DateTime.Year;
                MVs.Add(MV);

                MV = new RowValueClass();
                MV.Dataset = dataset;
                MV.Field = dataset.Fields._Item("ID");
                MV.Value = curentArea.ID;
                MVs.Add(MV);

                MV = new RowValueClass();
                MV.Dataset = dataset;
                MV.Field = dataset.Fields._Item("pl");
                MV.Value = (int)curentArea.Area;
                MVs.Add(MV);

                MV = new RowValueClass();
                MV.Dataset = dataset;
                MV.Field = dataset.Fields._Item("dat_zam");
                // Unlike the shapefile branch, the date is stored as a DateTime value in a date
                // column, not as text.
                MV.Value = curentArea.TrackFlyArea.TrackPoints.Last().Value.DateTime;
                MVs.Add(MV);

                // The polygon vertices follow the enumeration order of TrackPoints.Values. Each
                // point is added at index Count + 1, so it is appended after the last one (MapX
                // indexes start at 1).
                Points pPoints = new PointsClass();
                pPoints.RemoveAll();
                foreach (GPSPoint point in curentArea.TrackFlyArea.TrackPoints.Values)
                {
                    // Longitude is passed as X and latitude as Y.
                    pPoints.AddXY(point.Longitude, point.Latitude, pPoints.Count + 1);
                }

                // Each area becomes one region feature with a default StyleClass, and it is added
                // together with its attribute values.
                Feature feature = MapControl.CreateRegion(pPoints, new StyleClass());
                templayer.AddFeature(feature, MVs);

            }
            // The temporary layer is taken off the map after all features are added, so repeated
            // exports don't pile up layers named "TempLayer".
            Map.Layers.Remove("TempLayer");

            return;
        }
        #endregion

        /// <summary>
        /// With a null addParams, the admpol theme is drawn and the method always returns an empty
        /// box. With System set to "Yasen", station bitmaps are drawn and the method returns the
        /// box around the plotted stations, or an empty box if none were plotted. Any other
        /// addParams draws nothing and returns an empty box.
        /// </summary>
        public Data.Gis.Model.GeoObject.Geometries.BoundingBox DrawThemeLayer(DataTable meteoData, Hashtable addParams)
        {
            string TerCod = "TerCod";
            string MeteoKPO = "MeteoKPO";

            // The admpol branch needs meteoData with both key columns and at least one row.
            // Otherwise it returns an empty box before any theme is touched.
            if (addParams == null)
            {

                if (meteoData == null || !meteoData.Columns.Contains(TerCod) || !meteoData.Columns.Contains(MeteoKPO) || meteoData.Rows.Count == 0)
                {
                    return Data.Gis.Model.GeoObject.Geometries.BoundingBox.Empty;
                }

                string datasetName = "admpol";
                // This block checks that the admpol layer is loaded and that its dataset has both
                // fields. The field indexers throw on a missing field, and the catch turns that
                // into an empty box.
                try
                {
                    if (LayerCollection.ContainsKey(datasetName))
                    {
                        object terCodField = Map.DataSets[datasetName].Fields[TerCod];
                        object meteoKpoField = Map.DataSets[datasetName].Fields[MeteoKPO];
                    }
                    else
                    {
                        return Data.Gis.Model.GeoObject.Geometries.BoundingBox.Empty;
                    }
                }
                catch
                {
                    return Data.Gis.Model.GeoObject.Geometries.BoundingBox.Empty;
                }

                Dataset adminPolygonDataSet = Map.DataSets[datasetName];
                // Existing themes are removed first, so repeated calls replace the theme instead
                // of stacking one on top of another.
                adminPolygonDataSet.Themes.RemoveAll();

                foreach (DataRow row in meteoData.Rows)
                {
                    string rowCode = row[TerCod].ToString();
                    // The search matches the trimmed code as a quoted string, so codes are
                    // compared as text.
                    Features features = Map.Layers[datasetName].Search(TerCod + " = \"" + rowCode.Trim() + "\"", new VariablesClass());
                    RowValues datasetRow = null;
                    // The dataset rows are scanned linearly from 1 to RowCount. The first row
                    // whose trimmed TerCod equals the trimmed code is taken, so with duplicate
                    // codes only the first row is updated.
                    for (int i = 1; i <= adminPolygonDataSet.RowCount; i++)
                    {
                        if (adminPolygonDataSet.get__Value(i, TerCod).ToString().Trim() == rowCode.Trim())
                        {
                            datasetRow = adminPolygonDataSet.get_RowValues(i);
                            break;
                        }
                    }
                    // The MeteoKPO value is written only when both a map feature and a dataset row
                    // were found. Rows with codes that have no match are skipped silently.
                    if (features != null && features.Count > 0 && datasetRow != null)
                    {
                        // The unboxing cast needs the MeteoKPO column to hold int values. Any
                        // other type throws InvalidCastException, and nothing here catches it.
                        datasetRow._Item(MeteoKPO).Value = (int)row[MeteoKPO];
                        if (features.Count > 0)
                        {
                            // Only the first found feature is updated. Update failures are
                            // swallowed, so that polygon simply keeps its old value.
                            try { features[1].Update(features[1], datasetRow); }
                            catch { }
                        }
                    }
                }
                // The ranged theme is built from the MeteoKPO values just written into the
                // dataset. That is why it is created after the update loop.
                Theme theme = adminPolygonDataSet.Themes.Add(ThemeTypeConstants.miThemeRanged,
                                    MeteoKPO, "Метео-данные", true);

                theme.Properties.RoundRanges = true;
                theme.Properties.DistMethod = (DistribMethodConstants)2;
                // The values are split into 6 ranges, with range bounds rounded to 1.
                theme.Properties.NumRanges = 6; //количество диапазонов
                theme.Properties.RoundBy = 1;

                theme.Legend.Title = "Показатель КПО";
                theme.Legend.SubTitle = "";
                // The legend is placed 20 pixels from the right edge of the control. For example,
                // a width of 800 and a legend width of 150 give Left = 630.
                theme.Legend.Left = MapControl.ClientRectangle.Width - theme.Legend.Width - 20;
                theme.Legend.Top = 10;

                // The first legend entry is labelled as having no value. Each entry i from 2 on is
                // labelled "КПО " + (i - 1), so entry 2 reads "КПО 1".
                theme.Legend.LegendTexts[1].Text = "нет показателя";
                for (int i = 2; i <= theme.Legend.LegendTexts.Count; i++)
                    theme.Legend.LegendTexts[i].Text = "КПО " + (i - 1).ToString();
            }
            else if (addParams.ContainsKey("System") && Convert.ToString(addParams["System"]) == "Yasen")
            {
                // This table defines the columns of the "Meteo" custom layer. The BoldLabel
                // extended property is passed along with it.
                DataTable dt = new DataTable("Meteo");
                dt.Columns.Add("id", typeof(string));
                dt.Columns.Add("meteostationName", typeof(string));
                dt.ExtendedProperties.Add("BoldLabel", true);

                // Any previous "Meteo" layer is removed before an in-memory one is created, so a
                // second call shows only the new stations.
                RemoveCustomLayer("Meteo", false);
                CreateCustomLayer(LayerSaveType.InMemory, dt, true, true, 1);

                DrawLine line = new DrawLine();
                bool hasPoints = false;

                foreach (DataRow row in meteoData.Rows)
                {
                    // A row is plotted only if its KPO text is not "0" and both fShirota and
                    // fDolgota are non-null and non-zero. The (double) casts need both columns to
                    // hold double values.
                    if (row["KPO"] != null &&
                        !row["KPO"].ToString().Equals("0") &&
                        !(row["fShirota"] is DBNull) &&
                        !((double)row["fShirota"] == 0) &&
                        !(row["fDolgota"] is DBNull) &&
                        !((double)row["fDolgota"] == 0))
                    {
                        hasPoints = true;

                        // fShirota is passed as the first constructor argument and fDolgota as the
                        // second.
                        GPSPoint metPoint = new GPSPoint((double)row["fShirota"], (double)row["fDolgota"]);

                        // The ID is 10 characters taken from index 10 of a new GUID string, so it
                        // is random and differs on every call.
                        metPoint.ID = Guid.NewGuid().ToString().Substring(10, 10);
                        metPoint.Name = row["meteostationName"].ToString();

                        // Each non-null column becomes a named property with a Russian display
                        // key. Null columns are left out.
                        if (row["KPO"] != DBNull.Value)
                        {
                            metPoint.NamedProperties.Add(new KeyValuePair<string, object>("КПО", row["KPO"].ToString()));
                        }
                        if (row["Osadki"] != DBNull.Value)
                        {
                            metPoint.NamedProperties.Add(new KeyValuePair<string, object>("Осадки", row["Osadki"].ToString()));
                        }
                        if (row["Temperatura"] != DBNull.Value)
                        {
                            metPoint.NamedProperties.Add(new KeyValuePair<string, object>("Температура", row["Temperatura"].ToString()));
                        }
                        if (row["Rosa"] != DBNull.Value)
                        {
                            metPoint.NamedProperties.Add(new KeyValuePair<string, object>("Точка росы", row["Rosa"].ToString()));
                        }
                        if (row["Veter"] != DBNull.Value)
                        {
                            metPoint.NamedProperties.Add(new KeyValuePair<string, object>("Ветер", row["Veter"].ToString()));
                        }
                        if (row["Date"] != DBNull.Value)
                        {
                            // A DateTime value is formatted as day.month.year. Any other type is
                            // written with ToString().
                            metPoint.NamedProperties.Add(new KeyValuePair<string, object>("Дата", row["Date"] is DateTime ? ((DateTime)row["Date"]).ToString("dd.MM.yyyy") : row["Date"].ToString()));
                        }

                        // The DrawLine only collects the plotted points, so its bounding box can
                        // be returned as the extent of all stations.
                        line.Points.Add(metPoint);

                        Hashtable properties = new Hashtable();
                        properties["YasenTheme"] = true;
                        properties["KPO"] = row["KPO"].ToString();

                        // The YasenTheme flag and the KPO value are passed to DrawBitmap along
                        // with the point, into the "Meteo" layer.
                        DrawBitmap(metPoint, "Meteo", properties);
                    }
                }
                // If no row passed the filter, the user sees an error and the method falls through
                // to return an empty box.
                if (hasPoints)
                {
                    return line.GetBoundingBox();
                }
                else
                {
                    MessageBox.Show("Нет координат ни одной метеостанции либо не рассчитаны КПО.",
                                 "Ошибка вывода на карту", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return BoundingBox.Empty;
        }
        /// <summary>
        /// A null or empty name clears the themes on admpol, if that dataset exists. Any other name
        /// removes the "Meteo" layer, whatever the name's value.
        /// </summary>
        public void RemoveThemeLayer(string name)
        {

            if (String.IsNullOrEmpty(name))
            {
                if (Map.DataSets.Contains("admpol"))
                {
                    Map.DataSets["admpol"].Themes.RemoveAll();
                }
            }
            else
            {
                RemoveCustomLayer("Meteo", false);
            }

        }

        /// <summary>
        /// Looks the layer up by name in the MapX layer collection and reads its visibility.
        /// </summary>
        public bool GetLayerVisible(string layerName)
        {
            return Map.Layers[layerName].Visible;
        }

        /// <summary>
        /// Sets a layer's visibility, looked up by name.
        /// </summary>
        public void SetLayerVisible(string layerName, bool visible)
        {
            Map.Layers[layerName].Visible = visible;
        }

        /// <summary>
        /// Sets whether a layer's features can be selected, looked up by name.
        /// </summary>
        public void SetLayerSelectable(string layerName, bool selectable)
        {
            Map.Layers[layerName].Selectable = selectable;
        }

        #region Event of Map

        /// <summary>
        /// Paints directly on the device context that MapX supplies for a user layer. The Ruler
        /// layer gets the ruler path, and the Info layer gets the mobile-object text panel. Other
        /// layers are ignored.
        /// </summary>
        private void Map_DrawUserLayer(object sender, AxMapXLib.CMapXEvents_DrawUserLayerEvent e)
        {
            // A zero device-context handle means there is nothing to draw on, so the handler
            // returns before creating Graphics.
            if (e.hAttributeDC == 0) return;

            if ((e.layer as MapXLib.Layer).Name == StaticTablesDict.Ruler)
            {
                // The ruler is painted only while the ruler tool is selected. The points stay in
                // RulerPoints either way.
                if (!ToolSelector.IsRuler) return;


                using (Graphics g = Graphics.FromHdc(new System.IntPtr(e.hAttributeDC)))
                {
                    if (RulerPoints.Count <= 0) return;
                    Brush pointBrush = new SolidBrush(Color.Blue);
                    Pen pen = new Pen(Color.DarkOrchid, 3);
                    Brush rectangleBrush = new SolidBrush(Color.YellowGreen);
                    Pen rectanglePen = new Pen(Color.Yellow);


                    LabelStyle hintStyle = new LabelStyle();
                    hintStyle.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
                    hintStyle.BackColor = Color.Yellow;
                    hintStyle.ForeColor = Color.Black;
                    hintStyle.AlignmentToObject = LabelAlignment.СлеваВнизу;
                    hintStyle.AlignmentToObjectOffset = 10;
                    hintStyle.BodyTransparent = 200;
                    hintStyle.BorderColor = Color.YellowGreen;
                    hintStyle.BorderWidth = 1;
                    hintStyle.ForeColorTransparent = 255;
                    hintStyle.RectangleType = LabelRectangleType.Прямоугольник;

                    // RulerPoints are kept in map coordinates as added by Map_ToolUsed.
                    // ConvertCoord fills xx and yy from each x and y to give the pixel positions
                    // used for drawing.
                    List<System.Drawing.PointF> mapPoints = new List<PointF>();

                    foreach (PointF point in RulerPoints)
                    {
                        double x, y;

                        x = (double)point.X;
                        y = (double)point.Y;

                        float xx = 0;
                        float yy = 0;
                        Map.ConvertCoord(ref xx, ref yy, ref x, ref y, (ConversionConstants)0);

                        System.Drawing.PointF pt = new System.Drawing.PointF(xx, yy);
                        mapPoints.Add(pt);
                    }

                    // A path needs at least two vertices, so a single point is drawn only as its
                    // marker square.
                    if (RulerPoints.Count > 1)
                    {
                        g.DrawLines(pen, mapPoints.ToArray());
                    }

                    double dist = 0;
                    string azimuth = "";
                    for (int i = 0; i < mapPoints.Count; i++)
                    {
                        // Each vertex gets a 6×6 square centred on it, from 3 pixels left and
                        // above to 3 pixels right and below.
                        RectangleF rect = new RectangleF(mapPoints[i].X - 3, mapPoints[i].Y - 3, 6, 6);
                        g.FillRectangle(pointBrush, rect);
                        
                        ObjectHint hint = new ObjectHint();
                        
                        if (i > 0)
                        {
                           // dist is cumulative along the path, and azimuth describes only the
                           // latest segment. The distance is divided by 1000 and labelled km. For
                           // example, segments of 1500 and 2250 give "1.500" at the second vertex
                           // and "3.750" at the third. The first vertex shows 0.000 and an empty
                           // azimuth.
                           dist += GeoMath.Distance3(RulerPoints[i - 1], RulerPoints[i]) / 1000;
                           azimuth = GeoMath.GetAzim(RulerPoints[i - 1], RulerPoints[i]).ToString("0");
                        }

                        // In area mode the per-vertex distance hints are suppressed, and only the
                        // polygon summary below is shown.
                        if (!ToolSelector.IsAreaRuler)
                            hint.ShowHint(g, new System.Drawing.Point((int)mapPoints[i].X, (int)mapPoints[i].Y), hintStyle, "Д: " + dist.ToString("0.000") + " км\nА: " + azimuth);
                    }

                    // An area needs at least three vertices. The polygon is filled with the hint
                    // style's brush, and one hint at the first vertex shows the area and the
                    // perimeter.
                    if (ToolSelector.IsAreaRuler && RulerPoints.Count > 2)
                    {
                        ObjectHint hint = new ObjectHint();

                        g.FillPolygon(hintStyle.RectangleBrush, mapPoints.ToArray());
                        // The area is labelled "га". The perimeter is Distance3 over all ruler
                        // points, divided by 1000 and labelled km.
                        hint.ShowHint(g, new System.Drawing.Point((int)mapPoints[0].X, (int)mapPoints[0].Y), hintStyle, "Пл: " + MapControl.GetPolygonSquare(RulerPoints).ToString("0.0") + " га\nПер: " + (GeoMath.Distance3(RulerPoints) / 1000).ToString("0.000") + " км");
                    }
                }
            }
            else if ((e.layer as MapXLib.Layer).Name == StaticTablesDict.Info)
            {
                using (Graphics g = Graphics.FromHdc(new System.IntPtr(e.hAttributeDC)))
                {
                    // With no mobile objects the panel is not drawn at all, and _rectToInfo keeps
                    // its previous value.
                    if (MobileObjects.Count == 0) return;
                    if (strDrawInfo == null) strDrawInfo = new StringBuilder();
                    // The builder is reused across paints and emptied here, so text from the
                    // previous redraw doesn't carry over.
                    strDrawInfo.Length = 0;

                    // c counts the objects enumerated so far. A separator follows an object's
                    // properties unless that object is the last one enumerated. For example, three
                    // objects that all have properties give two separators.
                    int c = 0;
                    foreach (IDrawMobObject objectGPS in MobileObjects.Values)
                    {
                        c++;
                        // GPSLocation.NamedProperties
                        if (objectGPS.GPSLocation.NamedProperties != null &&
                            objectGPS.GPSLocation.NamedProperties.Count > 0)
                        {
                            foreach (KeyValuePair<string, object> param in objectGPS.GPSLocation.NamedProperties)
                            {
                                strDrawInfo.AppendLine(param.Key + ": " + param.Value.ToString());
                            }

                            if (c != MobileObjects.Count)
                            {
                                strDrawInfo.AppendLine("--------");
                                strDrawInfo.AppendLine();
                            }
                        }
                    }

                    Brush pointBrush = new SolidBrush(Color.Blue);
                    Pen pen = new Pen(Color.DarkOrchid, 3);

                    Brush rectangleBrush = new SolidBrush(Color.YellowGreen);
                    Pen rectanglePen = new Pen(Color.Yellow);


                    LabelStyle hintStyle = new LabelStyle();
                    hintStyle.Font = new Font("MS Sans Serif", 9, FontStyle.Bold);
                    hintStyle.BackColor = Color.Yellow;
                    hintStyle.ForeColor = Color.Blue;
                    hintStyle.AlignmentToObject = LabelAlignment.СлеваВверху;
                    hintStyle.AlignmentToObjectOffset = 0;
                    hintStyle.BodyTransparent = 180;
                    hintStyle.BorderColor = Color.Green;
                    hintStyle.BorderWidth = 1;
                    hintStyle.ForeColorTransparent = 255;
                    hintStyle.RectangleType = LabelRectangleType.Прямоугольник;
                    hintStyle.VerticalAlignment = StringAlignment.Near;
                    hintStyle.HorizontalAlignment = StringAlignment.Near;

                    ObjectHint hint = new ObjectHint();

                    // The panel is drawn with its top-left corner at (5, 5). ShowHint returns the
                    // size that the text occupied.
                    SizeF size = hint.ShowHint(g, new System.Drawing.Point(5, 5), hintStyle, strDrawInfo.ToString());

                    // _rectToInfo is rebuilt on every paint with the panel's position and the size
                    // just measured.
                    _rectToInfo  = new RectangleClass();
                    _rectToInfo.Set(5, 5, size.Width, size.Height);                    
                }
            }
        }

        /// <summary>
        /// Tool 99 adds a ruler point and then still falls through to the general notification.
        /// Tools 101 and 102 notify with their own tool kinds and return. Every other tool notifies
        /// with ToolSelector.LastTool. Every notification passes the clicked point as a single
        /// Point geometry.
        /// </summary>
        private void Map_ToolUsed(object sender, AxMapXLib.CMapXEvents_ToolUsedEvent e)
        {
            // ruller tool
            if (e.toolNum == 99)
            {

                // The coordinates are narrowed from double to float when stored.
                RulerPoints.Add(new PointF((float)e.x1, (float)e.y1));

                // Refresh redraws the map, so the ruler user layer is repainted with the new point
                // included.
                this.Map.Refresh();
            }

            // изменение полигона плана ЗПП
            if (e.toolNum == 101)
            {
                // GPSPoint takes e.y1 first and e.x1 second, while the Point sent to listeners
                // takes e.x1 first. The point is stamped with the current time.
                GPSPoint p = new GPSPoint(e.y1, e.x1);
                p.DateTime = DateTime.Now;
                // The point is appended to the flight-plan line only if one with _id_flightPlan
                // exists. The ChangeFlyTask notification is raised in either case.
                if (Lines.ContainsKey(_id_flightPlan))
                    Lines[_id_flightPlan].Points.Add(p);
                if (OnMapToolUsed != null)
                    OnMapToolUsed(MapTools.ChangeFlyTask, new List<Geometry>() { new Point(e.x1, e.y1) });
                return;
            }

            // просмотр полигона плана ЗПП
            if (e.toolNum == 102)
            {
                // Viewing only notifies listeners and does not change any line.
                if (OnMapToolUsed != null)
                    OnMapToolUsed(MapTools.ViewFlyTask, new List<Geometry>() { new Point(e.x1, e.y1) });
                return;
            }

            // This general notification runs for the ruler tool and every tool other than 101 and
            // 102.
            if (OnMapToolUsed != null)
                OnMapToolUsed(ToolSelector.LastTool, new List<Geometry>() { new Point(e.x1, e.y1) });
        }
        #endregion
    }
}
