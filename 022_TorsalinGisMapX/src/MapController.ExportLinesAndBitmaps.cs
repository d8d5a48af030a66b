/*
 * Renders map views to image files or the clipboard, and draws and removes line and icon features
 * on named MapX layers. ExportMap hides the Info layer, exports either one view or a square grid
 * of tiles at a finer scale, and stitches the tiles into one bitmap before restoring the view.
 * DrawLine, RemoveLine, DrawBitmap and RemoveBitmap keep the Lines and Bitmaps dictionaries in
 * step with layer features. Each object keeps the MapX feature key of what was drawn for it in
 * ID2, and that key is later used to find and delete the feature. Every feature gets two attribute
 * values: the object's ID in the layer's first column and its Name in the second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using AxMapXLib;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Layer;
using Data.Gis.Model.MapController;
using Data.Gis.Services;
using MapXLib;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Point = MapXLib.Point;
using Clipboard = System.Windows.Forms.Clipboard;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Monitor = System.Threading.Monitor;

namespace Torsalin.Gis.MapX
{
    /// <summary>
    /// Контроллер карты
    /// </summary>
    public partial class MapController : Data.Gis.Model.MapController.IMapController, IDisposable, Data.Gis.Model.IAreaCalculator
    {
        /// <summary>
        /// Экспорт карты
        /// </summary>
        /// <param name="CenterPoint">Координаты центра</param>
        /// <param name="NeedWidth">Размер картинки</param>
        /// <param name="ImageType">Тип выходного файла</param>
        /// <param name="FilePath">Путь выходного файла</param>
        /// <param name="imageWidth">Ширина выходного файла</param>
        /// <param name="imageHeight">Высота выходного файла</param>
        public Image ExportMap(GPSPoint CenterPoint, double NeedWidth, ImageFormat ImageType, string FilePath,
            int imageWidth = 320, int imageHeight = 240)
        {
            // A NeedWidth of -1 means the current scale, found the same way as Scale below, so the
            // ratio Scale / NeedWidth comes out as 1 and one image is exported.
            if (NeedWidth == -1)
            {
                NeedWidth = Map.Zoom / (Map.MapPaperWidth * 100.0);
            }
            // The temporary export path lies in the common application data folder. Its name is
            // taken from a fresh temp file name and its extension from FilePath, so MapX writes to
            // a name with the requested extension.
            string temp = Path.GetTempFileName();
            temp = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Path.GetFileNameWithoutExtension(temp) + Path.GetExtension(FilePath));
            // The Info layer's visibility is saved and the layer is hidden for the export. Every
            // path that completes restores the saved value.
            bool info = ((CMapXLayer)Map.Layers[StaticTablesDict.Info]).Visible;
            ((CMapXLayer)Map.Layers[StaticTablesDict.Info]).Visible = false;
            // A null ImageType, BMP or any format other than GIF, JPEG, PNG and TIFF keeps the BMP
            // default. The four others map to their MapX constants.
            ExportFormatConstants needExportType = ExportFormatConstants.miFormatBMP;
            if ((ImageType == null) || ((ImageType.Guid != ImageFormat.Bmp.Guid) && (ImageType.Guid != ImageFormat.Gif.Guid) && (ImageType.Guid != ImageFormat.Jpeg.Guid) && (ImageType.Guid != ImageFormat.Png.Guid) && (ImageType.Guid != ImageFormat.Tiff.Guid)))
            {
                needExportType = ExportFormatConstants.miFormatBMP;
            }
            else
            {
                if (ImageType.Guid == ImageFormat.Gif.Guid)
                {
                    needExportType = ExportFormatConstants.miFormatGIF;
                }
                else if (ImageType.Guid == ImageFormat.Jpeg.Guid)
                {
                    needExportType = ExportFormatConstants.miFormatJPEG;
                }
                else if (ImageType.Guid == ImageFormat.Png.Guid)
                {
                    needExportType = ExportFormatConstants.miFormatPNG;
                }
                else if (ImageType.Guid == ImageFormat.Tiff.Guid)
                {
                    needExportType = ExportFormatConstants.miFormatTIF;
                }
            }

            // Pixel sizes are converted to paper units by dividing by pixels per paper unit. For
            // example, a control 640 pixels wide over 10 paper units gives 64 pixels per unit, so
            // 320 pixels become 5 units.
            int imageMapWidth = Convert.ToInt32(imageWidth / (MapControl.Width / Map.MapPaperWidth));
            int imageMapHeight = Convert.ToInt32(imageHeight / (MapControl.Height / Map.MapPaperHeight));

            float X = 0;
            float Y = 0;
            double x = 0;
            double y = 0;
            // Recentres the map on the given point at the current zoom. The start zoom and centre
            // are read after this, so the final restore returns to the recentred view.
            if (CenterPoint != null)
            {
                Map.ZoomTo(Map.Zoom, CenterPoint.X, CenterPoint.Y);
            }
            double StartZoom = Map.Zoom;
            double CenterX = Map.CenterX;
            double CenterY = Map.CenterY;
            // Scale is the zoom divided by a hundred times the paper width. For example, a zoom of
            // 5000 over paper 10 wide gives 5.
            double Scale = Map.Zoom / (Map.MapPaperWidth * 100.0);
            Image img = null;
            // If the scale is at most 1 or the target is coarser than the current scale, one view
            // is exported as it stands. No tiling is done.
            if ((Scale <= 1) || ((Scale / NeedWidth) < 1))
            {
                if (string.IsNullOrEmpty(FilePath))
                {
                    FilePath = Path.GetTempPath() + Path.GetRandomFileName();
                }

                // Экспортируем карту во временный файл
                Map.ExportMap(temp, needExportType, imageMapWidth, imageMapHeight);
                // Only the single-image paths treat the name "clipboard.png" specially: the export
                // is loaded and placed on the clipboard instead of being copied to a file.
                if (FilePath == "clipboard.png")
                {
                    using (Image _img = img = Image.FromFile(temp))
                    {
                        Clipboard.SetImage(img);
                    }
                }
                else
                {
                    File.Copy(temp, FilePath, true);
                }
                // The temp file is deleted after the clipboard image is disposed. Image.FromFile
                // keeps the file open until then.
                File.Delete(temp);
                img = null;
                ((CMapXLayer)Map.Layers[StaticTablesDict.Info]).Visible = info;
                return img;
            }
            // The grid is imageCount by imageCount tiles, with the ratio rounded half away from
            // zero. For example, Scale 5 and NeedWidth 2 give 2.5, which rounds to 3, so there are
            // 9 tiles. A ratio below 1.5 rounds to 1 and takes the single-image path below.
            int imageCount = Convert.ToInt32(Math.Round(Scale / NeedWidth, 0, MidpointRounding.AwayFromZero));
            // This branch is the single-image export repeated for ratios that round to one tile.
            if (imageCount==1)
            {
                if (string.IsNullOrEmpty(FilePath))
                {
                    FilePath = Path.GetTempPath() + Path.GetRandomFileName();
                }

                // Экспортируем карту во временный файл
                Map.ExportMap(temp, needExportType, imageMapWidth, imageMapHeight);
                if (FilePath == "clipboard.png")
                {
                    using (Image _img = img = Image.FromFile(temp))
                    {
                        Clipboard.SetImage(img);
                    }
                }
                else
                {
                    File.Copy(temp, FilePath, true);
                }
                File.Delete(temp);
                img = null;
                ((CMapXLayer)Map.Layers[StaticTablesDict.Info]).Visible = info;
                return img;
            }
            // Центр карты
            Map.ConvertCoord(ref X, ref Y, ref x, ref y, ConversionConstants.miScreenToMap);
            Point p = new PointClass();
            p.Set(x, y);

            // перемещаем карту в центр нового диапазона            
            Map.ZoomTo(NeedWidth * Map.MapPaperWidth * 100.0, p.X, p.Y);

            // Вычисляем координаты тайлов карты
            X = Map.Bounds.Width;
            Y = Map.Bounds.Height;
            double x1 = 0;
            double y1 = 0;
            // Map.Bounds width and height are used as a screen position and converted to map
            // coordinates in x1 and y1. This point is the start of every tile row.
            Map.ConvertCoord(ref X, ref Y, ref x1, ref y1, ConversionConstants.miScreenToMap);

            // Восстанавливаем карту на нужное место
            Map.ZoomTo(NeedWidth * Map.MapPaperWidth * 100.0, x1, y1);
            // j is the 1-based row counter. IsFirst marks the first column of each row, where a
            // new DataTable row is created.
            int j = 1;
            bool IsFirst = false;
            // The DataTable records the grid of tile file paths. It has one column per tile
            // column, named "1", "2", and so on, and one row per tile row.
            DataTable dtImages = new DataTable();
            string APPDATA = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

            for (j = 1; j <= imageCount; j++)
            {
                IsFirst = true;
                for (int i = 1; i <= imageCount; i++)
                {
                    // Tile files have fixed names such as Row2_Col3.bmp in the common application
                    // data folder, so exports running at the same time would share them.
                    string sFile = Path.Combine(APPDATA, "Row" + j + "_Col" + i + ".bmp");

                    // Columns are created only while the first row is filled. Later rows find them
                    // already present.
                    if (!dtImages.Columns.Contains(i.ToString()))
                    {
                        dtImages.Columns.Add(i.ToString(), typeof(string));
                    }
                    // The first tile of each row adds a new DataRow holding its path. The
                    // remaining tiles are set into row j-1 under their column name.
                    if (IsFirst)
                    {
                        dtImages.Rows.Add(new[] { sFile });
                        IsFirst = false;
                    }
                    else
                        dtImages.Rows[j - 1][i.ToString()] = sFile;
                    // A leftover file with the same name is removed before MapX writes the tile.
                    if (File.Exists(sFile))
                    {
                        File.Delete(sFile);
                    }
                    // Tiles are always exported as BMP, whatever ImageType says. After each export
                    // the map pans one view width to the right for the next column.
                    Map.ExportMap(sFile, ExportFormatConstants.miFormatBMP, imageMapWidth, imageMapHeight);
                    Map.Pan(Map.Bounds.Width, 0);
                }
                // Between rows the map returns to the start point and pans one view height j
                // times. Row j+1 therefore begins j view heights away from the first row.
                if (j != imageCount)
                {
                    Map.ZoomTo(NeedWidth * Map.MapPaperWidth * 100.0, x1, y1);
                    for (int i = 0; i < j; i++)
                    {
                        Map.Pan(0, -Map.Bounds.Height);
                    }

                }
            }
            ((CMapXLayer)Map.Layers[StaticTablesDict.Info]).Visible = info;
            // Restores the zoom and centre captured before tiling, once the Info layer's
            // visibility is back.
            Map.ZoomTo(StartZoom, CenterX, CenterY);

            // Each tile file is loaded into an Image array per row and stored in the Hashtable
            // under the 0-based row index. Null cells stay null.
            Hashtable ht = new Hashtable();
            for (int rowIndex = 0; rowIndex < dtImages.Rows.Count; rowIndex++)
            {
                Image[] imgs = new Image[dtImages.Columns.Count];
                for (int i = 0; i < dtImages.Columns.Count; i++)
                {
                    if (dtImages.Rows[rowIndex][i] != DBNull.Value)
                        imgs[i] = Image.FromFile((string)dtImages.Rows[rowIndex][i]);
                    else
                        imgs[i] = null;
                }
                ht.Add(rowIndex, imgs);
            }

            try
            {
                // The tile size is read from the first tile of row 0. The composite assumes all
                // tiles share it, so it measures columns times width by rows times height.
                int widthImage = ((Image[])ht[0])[0].Width;
                int heightImage = ((Image[])ht[0])[0].Height;

                // Создаем картинку, на которую вставляем все остальные
                using (Bitmap result = new Bitmap(widthImage * dtImages.Columns.Count, heightImage * dtImages.Rows.Count))
                {
                    // Обьект для рисования
                    using (Graphics g = Graphics.FromImage(result))
                    {
                        // Each tile's position comes from the Hashtable key and its array index.
                        // For example, row 1, column 2 with 320 by 240 tiles is drawn at (640,
                        // 240). Hashtable enumeration order therefore does not matter.
                        foreach (DictionaryEntry _v in ht)
                        {
                            Image[] curr = (Image[])_v.Value;
                            for (int i = 0; i < curr.Length; i++)
                            {
                                if (curr[i] != null)
                                {
                                    System.Drawing.Point _point = new System.Drawing.Point(widthImage * i, heightImage * (int)_v.Key);
                                    g.DrawImage(curr[i], _point);
                                }
                            }
                        }
                        // The composite is saved only when FilePath is non-empty, since this path
                        // never substitutes a temp name. A null ImageType saves as BMP.
                        if (!string.IsNullOrEmpty(FilePath))
                        {
                            // BMP or no format is saved as BMP. All other formats
                            // are passed explicitly.
                            result.Save(FilePath, ImageType ?? ImageFormat.Bmp);
                        }
                        img = null;
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // The images are disposed before their files are deleted. Bitmaps loaded with
                // Image.FromFile hold the file open until disposal.
                foreach (DictionaryEntry item in ht)
                {
                    if (item.Value is Image[])
                    {
                        foreach (var img1 in (Image[])item.Value)
                        {
                            if (img1 != null)
                            {
                                img1.Dispose();
                            }
                        }
                    }
                }
                // Every tile file listed in the DataTable is deleted. A failed delete is logged
                // through the registered ILog and does not stop the rest.
                dtImages.Rows.Cast<DataRow>().ToList().ForEach(dataRow =>
                {
                    dataRow.ItemArray.ToList().ForEach(f =>
                    {
                        if (File.Exists(f.ToString()))
                        {
                            try
                            {
                                File.Delete(f.ToString());
                            }
                            catch (Exception ex)
                            {
                                RC.Get<ILog>().Error(ex, true);
                            }
                        }

                    });
                });
            }

            return img;


        }

        /// <summary>
        /// Draws the line in one of two ways: a full redraw that removes and re-adds all features,
        /// or an incremental update that appends only new points to the existing line feature.
        /// </summary>
        public void DrawLine(DrawLine Line, string LayerName, bool Update, bool DrawPoints,
            Hashtable AddParams)
        {
            // Flight plan lines remember their ID in _id_flightPlan and always use
            // FlightPlanStyle, replacing any style the caller set.
            if (AddParams != null && AddParams.Contains("IsFlightPlan"))
            {
                _id_flightPlan = Line.ID;
                Line.Style = FlightPlanStyle;
            }

            string id = Line.ID;
            // A missing style is filled with the serialized default line-and-point style. It is
            // written back onto Line, so the stored object keeps it.
            if (Line.Style == null)
            {
                Line.Style = StyleWork.Serialize(StyleWork.GetDefaultLineAndPointStyle());
            }

            Style ms = StyleWork.Deserialize(Line.Style);
            Point p = null;
            Feature feature;
            Points ps = new PointsClass();
            RowValue row = null;
            RowValues rows = null;
            Dataset ds = null;

            // For flight plans, the FlightPlan layer's label style is set to the same deserialized
            // style.
            if (AddParams != null && AddParams.Contains("IsFlightPlan"))
            {
                ((CMapXLayer)Map.Layers[StaticTablesDict.FlightPlan]).LabelProperties.Style = ms;
            }
            // A line with no points is registered in Lines, replacing any previous entry and its
            // features, but nothing is drawn.
            if (Line.Points.Count == 0)
            {
                if (Lines.ContainsKey(id))
                {
                    RemoveLine(Line, LayerName);
                }
                Lines.Add(id, Line);
                return;
            }

            // A full redraw happens for a new ID, for a known ID when Update is false, or for two
            // or fewer points. Only a known ID with Update and three or more points takes the
            // incremental branch.
            if (!Lines.ContainsKey(id) || (Lines.ContainsKey(id) && !Update) || Line.Points.Count <= 2)
            {
                if (Lines.ContainsKey(id))
                {
                    RemoveLine(Line, LayerName);
                }
                if (Line.Points.Count > 0)
                {
                    Lines.Add(id, Line);

                    ds = Map.DataSets[LayerName];
                    List<GPSPoint> polytmp = null;
                    // The points are copied under the line's LockObject, so the loop works on a
                    // snapshot if another thread appends points.
                    lock (Lines[id].LockObject)
                    {
                        polytmp = Lines[id].Points.ToList();
                    }

                    foreach (GPSPoint point in polytmp)
                    {
                        if (point != null)
                        {
                            if (DrawPoints)
                            {
                                p = new PointClass();
                                p.Set(point.X, point.Y);


                                // The point whose ID matches AddParams["CurrentFlightPoint"] is
                                // drawn with a cloned style: the vector symbol is 20 larger, the
                                // font 7 points larger, and the font colour is 255.
                                if (AddParams != null && AddParams.ContainsKey("CurrentFlightPoint") && AddParams["CurrentFlightPoint"] != null
                                    && (AddParams["CurrentFlightPoint"] as GPSPoint).ID == point.ID)
                                {
                                    Style bigStyle = ms.Clone();
                                    bigStyle.SymbolVectorSize += 20;
                                    var f = bigStyle.SymbolFont;
                                    f.Size = f.Size + 7;
                                    bigStyle.SymbolFontColor = 255;
                                    feature = MapControl.CreatePoint(p, bigStyle);
                                }
                                else
                                {
                                    feature = MapControl.CreatePoint(p, ms);
                                }

                                // The point feature's attributes are the point's ID and Name, and
                                // its feature key is stored in the point's ID2 for later removal.
                                rows = new RowValues();
                                row = new RowValue();
                                row.Dataset = ds;
                                row.Field = ds.Fields[UserLayers[LayerName].Columns[0].ColumnName];
                                row.Value = point.ID;
                                rows.Add(row);
                                row = new RowValue();
                                row.Dataset = ds;
                                row.Field = ds.Fields[UserLayers[LayerName].Columns[1].ColumnName];
                                row.Value = point.Name;
                                rows.Add(row);

                                point.ID2 = ((CMapXLayer)Map.Layers[LayerName]).AddFeature(feature, rows).FeatureKey;
                            }
                            // Every non-null point is added to the polyline whether or not point
                            // markers are drawn. Count + 1 appends at the end of the 1-based
                            // collection.
                            ps.AddXY(point.X, point.Y, ps.Count + 1);
                        }
                    }
                }
                // A polyline feature needs at least two points. A single point yields only its
                // marker, if DrawPoints is set.
                if (Line.Points.Count > 1)
                {
                    Feature line = MapControl.CreateLine(ps, ms);
                    rows = new RowValues();
                    row = new RowValue();
                    row.Dataset = ds;
                    row.Field = ds.Fields[UserLayers[LayerName].Columns[0].ColumnName];
                    row.Value = Lines[id].ID;
                    rows.Add(row);
                    row = new RowValue();
                    row.Dataset = ds;
                    row.Field = ds.Fields[UserLayers[LayerName].Columns[1].ColumnName];
                    row.Value = Lines[id].Name;
                    rows.Add(row);
                    Lines[id].ID2 =
                        ((CMapXLayer)Map.Layers[LayerName]).AddFeature(line, rows).FeatureKey;
                }
            }
            else if (Lines.ContainsKey(id) && Update && Line.Points.Count > 1)
            {
                // The existing line feature is found by the key saved in the stored line's ID2.
                // Counts and new points come from the DrawLine stored under id, and the Line
                // argument supplies only its ID and style.
                ds = Map.DataSets[LayerName];
                Feature lins = ((CMapXLayer)Map.Layers[LayerName]).GetFeatureByKey((string)Lines[id].ID2);
                List<GPSPoint> drawPoints = new List<GPSPoint>();
                List<GPSPoint> allPoints = new List<GPSPoint>();
                lock (Lines[id].LockObject)
                {
                    allPoints = Lines[id].Points.ToList();
                }

                // The number of new points is the stored point count minus the vertex count of the
                // feature's first part; MapX parts are 1-based. For example, 7 stored points
                // against 5 drawn gives 2, so the last two points are appended. A difference of 0
                // means nothing to do.
                int pszf = Lines[id].Points.Count - ((CMapXPoints)((CMapXParts)lins.Parts)[1]).Count;
                if (pszf == 0)
                    return;

                for (int i = 0; i < pszf; i++)
                {
                    drawPoints.Add(allPoints[allPoints.Count - pszf + i]);
                }

                // New points get markers with the base style only (no current-point enlargement)
                // and are appended to the end of part 1. The line style is reapplied after each
                // one.
                foreach (GPSPoint point in drawPoints)
                {
                    if (DrawPoints)
                    {
                        p = new PointClass();
                        p.Set(point.X, point.Y);
                        feature = MapControl.CreatePoint(p, ms);


                        rows = new RowValues();
                        row = new RowValue();
                        row.Dataset = ds;
                        row.Field = ds.Fields[UserLayers[LayerName].Columns[0].ColumnName];
                        row.Value = point.ID;
                        rows.Add(row);
                        row = new RowValue();
                        row.Dataset = ds;
                        row.Field = ds.Fields[UserLayers[LayerName].Columns[1].ColumnName];
                        row.Value = point.Name;
                        rows.Add(row);

                        point.ID2 = ((CMapXLayer)Map.Layers[LayerName]).AddFeature(feature, rows).FeatureKey;
                    }


                    ((CMapXPoints)((CMapXParts)lins.Parts)[1]).AddXY(point.X, point.Y, ((CMapXPoints)((CMapXParts)lins.Parts)[1]).Count + 1);
                    lins.Style = ms;
                }

                // The ID and Name attributes are rebuilt and the modified feature is written back
                // with UpdateFeature. An exception from that call is discarded.
                rows = new RowValues();
                row = new RowValue();
                row.Dataset = ds;
                row.Field = ds.Fields[UserLayers[LayerName].Columns[0].ColumnName];
                row.Value = Lines[id].ID;
                rows.Add(row);
                row = new RowValue();
                row.Dataset = ds;
                row.Field = ds.Fields[UserLayers[LayerName].Columns[1].ColumnName];
                row.Value = Lines[id].Name;
                rows.Add(row);
                try
                {
                    ((CMapXLayer)Map.Layers[LayerName]).UpdateFeature(lins, null, rows);
                }
                catch { }
            }
        }
        /// <summary>
        /// Удалить линию
        /// </summary>
        /// <param name="Line">Линия(объект)</param>
        /// <param name="LayerName">Слой</param>
        public void RemoveLine(DrawLine Line, string LayerName)

        {
            // Removing an unknown ID does nothing. Points and the line are looked up through the
            // stored entry, not through Line.
            string id = Line.ID;
            if (Lines.Count > 0 && Lines.ContainsKey(id))
            {

                // When this is the only tracked line, the layer is cleared with ClearUserLayer
                // instead of deleting features one by one.
                if (Lines.Count == 1)
                {
                    ClearUserLayer(LayerName);
                }
                else
                {
                    Feature fe;
                    // Each point's marker is deleted by its ID2 key while the points are locked.
                    // Points whose feature lookup or delete throws are skipped.
                    lock (Lines[id].LockObject)
                    {
                        foreach (GPSPoint point in Lines[id].Points)
                        {
                            try
                            {
                                fe = ((CMapXLayer)Map.Layers[LayerName]).GetFeatureByKey((string)point.ID2);
                                ((CMapXLayer)Map.Layers[LayerName]).DeleteFeature(fe);
                            }
                            catch { }
                        }
                    }
                    // The polyline feature is deleted by the line's ID2. The layer is then packed,
                    // first the table and then for display speed, to drop the deleted records.
                    try
                    {
                        fe = ((CMapXLayer)Map.Layers[LayerName]).GetFeatureByKey((string)Lines[id].ID2);
                        ((CMapXLayer)Map.Layers[LayerName]).DeleteFeature(fe);
                    }
                    catch { }

                    ((CMapXLayer)Map.Layers[LayerName]).Pack(LayerPackConstant.miPackTAB);     // Packs the layer
                    ((CMapXLayer)Map.Layers[LayerName]).Pack(LayerPackConstant.miPackDisplaySpeed); //Sorts
                }
                // The entry leaves Lines in both branches, even if some feature deletions failed.
                Lines.Remove(id);
            }
        }

        /// <summary>
        /// Нарисовать битмап
        /// </summary>
        /// <param name="DrawBitmap">Битмап</param>
        /// <param name="LayerName">Имя слоя</param>
        public void DrawBitmap(GPSPoint DrawBitmap, string LayerName, Hashtable AddParams)
        {
            // Any feature already drawn for this ID is removed first, and the object then replaces
            // the dictionary entry, so repeated calls leave one icon per ID.
            RemoveBitmap(DrawBitmap, LayerName);
            Bitmaps.Add(DrawBitmap.ID, DrawBitmap);

            // The style is chosen by the first rule that applies: a "Fires" key picks a fire icon
            // from the "Текущ. сост." value, "YasenTheme" picks an icon from "KPO" at size 20, and
            // "PhotoPoint" uses foto_points.bmp at size 20. Otherwise the object's own serialized
            // style is used, then the default icon style.
            Style currentStyle = null;
            if (AddParams != null && AddParams.ContainsKey("Fires"))
            {
                currentStyle =
                    StyleWork.GetIconStyle(StyleWork.GetFireStyle(AddParams["Текущ. сост."].ToString()));
            }
            else if (AddParams != null && AddParams.ContainsKey("YasenTheme"))
            {
                currentStyle = StyleWork.GetIconStyle(StyleWork.GetYasenThemeStyle(AddParams["KPO"].ToString()), 20);
            }
            else if (AddParams != null && AddParams.ContainsKey("PhotoPoint"))
            {
                currentStyle = StyleWork.GetIconStyle("foto_points.bmp", 20);
            }
            else if (DrawBitmap.Style != null)
            {
                currentStyle = StyleWork.Deserialize(DrawBitmap.Style);
            }
            else
            {
                currentStyle = StyleWork.GetDefaultIconStyle();
            }

            Feature feature = null;
            Point p = null;
            RowValue row = null;
            RowValues rows = null;
            p = new PointClass();
            p.Set(DrawBitmap.X, DrawBitmap.Y);
            feature = MapControl.CreatePoint(p, currentStyle);
            row = new RowValue();
            rows = new RowValues();
            // If the layer has no dataset, the bitmap stays registered in Bitmaps but no feature
            // is added and ID2 is left unchanged.
            if (Map.DataSets.Contains(LayerName))
            {
                row.Dataset = Map.DataSets[LayerName];
                row.Field = Map.DataSets[LayerName].Fields[UserLayers[LayerName].Columns[0].ColumnName];
                row.Value = DrawBitmap.ID;
                rows.Add(row);
                row = new RowValue();
                row.Dataset = Map.DataSets[LayerName];
                row.Field = Map.DataSets[LayerName].Fields[UserLayers[LayerName].Columns[1].ColumnName];
                row.Value = DrawBitmap.Name;
                rows.Add(row);

                DrawBitmap.ID2 = ((CMapXLayer)Map.Layers[LayerName]).AddFeature(feature, rows).FeatureKey;
            }
        }

        /// <summary>
        /// Удалить битмап
        /// </summary>
        /// <param name="DrawBitmap">Битмап (Объект)</param>
        /// <param name="LayerName">Имя слоя</param>
        public void RemoveBitmap(GPSPoint DrawBitmap, string LayerName)
        {
            // Only IDs tracked in Bitmaps are handled. The feature is found by the stored entry's
            // ID2, deleted, and the layer is packed.
            string id = DrawBitmap.ID;
            if (Bitmaps.ContainsKey(id))
            {
                try
                {
                    Feature fe = ((CMapXLayer)Map.Layers[LayerName]).GetFeatureByKey((string)Bitmaps[id].ID2);
                    ((CMapXLayer)Map.Layers[LayerName]).DeleteFeature(fe);
                    ((CMapXLayer)Map.Layers[LayerName]).Pack(LayerPackConstant.miPackTAB);     // Packs the layer
                    ((CMapXLayer)Map.Layers[LayerName]).Pack(LayerPackConstant.miPackDisplaySpeed); //Sorts
                }
                catch { }
                // The entry is dropped even when the lookup, delete or pack throws, so a later
                // DrawBitmap starts fresh.
                Bitmaps.Remove(id);
            }
        }

    }
}
