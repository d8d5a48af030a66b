/*
 * Converts between the application's GPS objects and ESRI shapefiles using DotSpatial. The save
 * methods build an in-memory polygon, line or point shapefile in WGS 1984 geographic coordinates,
 * copy optional attribute rows onto the features, and write the result with SaveAs. The read side
 * opens a shapefile, first extracting it from a zip archive when needed. It reads the shape type
 * from the header and hands the file to a private reader for that family, which returns GPSPoint,
 * DrawLine or DrawPolygon objects. Read failures surface as UIException; point-saving failures are
 * logged and rethrown as TorsalinException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using BO = Data.Gis.Model.BaseObject;
using GO = Data.Gis.Model.GeoObject;
using GU = Data.Gis.Model.Utility;

using DotSpatial.Data;
using DotSpatial.Topology;
using DotSpatial.Projections;
using System.Data;
using System.Text;


namespace Data.Gis.Services.Converters
{
    public class SHP
    {
        /// <summary>
        /// Writes each fly area's track as one closed polygon without holes; attributeTable, when
        /// given, supplies the column schema and one row per written polygon, matched by order.
        /// </summary>
        public void SaveFlyAreaToShapeFile(IList<BO.GPSFlyArea> flyAreas, DataTable attributeTable, string path)
        {
            // A null or empty list is rejected before any shapefile object is created.
            if ((flyAreas == null) || (flyAreas.Count == 0))
                throw new ArgumentException("Коллекция 'flyAreas' - не может быть пустой");

            using (PolygonShapefile shp = new PolygonShapefile())
            {
                //Можно потом использовать factory с нестандартными значениями
                shp.FeatureGeometryFactory = DotSpatial.Topology.GeometryFactory.Default;

                //Указываем,что покажем в географических координатах
                shp.Projection = KnownCoordinateSystems.Geographic.World.WGS1984;

                //Можно добавить атрибуты
                shp.Attributes = new AttributeTable();
                // DataTable.Clone copies only the columns, not the rows, so the shapefile gets the
                // caller's schema and the row values are copied feature by feature below.
                if (attributeTable != null)
                    shp.Attributes.Table = attributeTable.Clone();

                foreach (var flyArea in flyAreas)
                {
                    // Tracks with fewer than three points cannot form a ring and are skipped
                    // without a feature or an error.
                    if (flyArea.TrackFlyArea.TrackPoints.Count >= 3)
                    {
                        // Each point's X and Y go into the coordinate in that order, following the
                        // enumeration order of TrackPoints.Values.
                        var lnts = flyArea.TrackFlyArea.TrackPoints.Values.Select(pnt => new Coordinate(pnt.X, pnt.Y)).ToList();
                        // The first point is repeated at the end when the track does not already
                        // end with it, so the ring is closed.
                        if ((lnts[0].X != lnts[lnts.Count - 1].X) || (lnts[0].Y != lnts[lnts.Count - 1].Y))
                            lnts.Add(new Coordinate(lnts[0].X, lnts[0].Y));
                        ILinearRing ring = shp.FeatureGeometryFactory.CreateLinearRing(lnts);

                        IPolygon poly = shp.FeatureGeometryFactory.CreatePolygon(ring, null);

                        //Создаем объект для записи фигурного объекта - полигона в форме поля
                        IFeature newFeature = shp.AddFeature(poly);
                        // The feature count after adding serves as a 1-based row index: the third
                        // polygon written takes row 2. Skipped tracks use no row, and polygons
                        // beyond the last row keep empty attributes.
                        if ((attributeTable != null) && (shp.Features.Count <= attributeTable.Rows.Count))
                            newFeature.DataRow.ItemArray = attributeTable.Rows[shp.Features.Count - 1].ItemArray;
                    }
                }
                //Сохраняем в файл
                shp.SaveAs(path, true);
            }            
        }
        /// <summary>
        /// Same flow as the polygon writer, but each track becomes an open line string and no
        /// closing point is added.
        /// </summary>
        public void SaveGpsTrackToShapeFile(IList<BO.GPSTrack> gpsTracks, DataTable attributeTable, string path)
        {
            if ((gpsTracks == null) || (gpsTracks.Count == 0))
                throw new ArgumentException("Коллекция 'gpsTracks' - не может быть пустой");            

            using (LineShapefile shp = new LineShapefile())
            {
                //Можно потом использовать factory с нестандартными значениями
                shp.FeatureGeometryFactory = DotSpatial.Topology.GeometryFactory.Default;

                //Указываем,что покажем в географических координатах
                shp.Projection = KnownCoordinateSystems.Geographic.World.WGS1984;

                //Можно добавить атрибуты
                shp.Attributes = new AttributeTable();
                if (attributeTable != null)
                    shp.Attributes.Table = attributeTable.Clone();

                foreach (var gpsTrack in gpsTracks)
                {
                    // Tracks with fewer than three points are skipped and use no attribute row.
                    if (gpsTrack.TrackPoints.Count >= 3)
                    {
                        List<Coordinate> lnts = gpsTrack.TrackPoints.Values.Select(pnt => new Coordinate(pnt.X, pnt.Y)).ToList();
                        ILineString line = shp.FeatureGeometryFactory.CreateLineString(lnts);

                        //Создаем объект для записи линии в форме поля
                        IFeature newFeature = shp.AddFeature(line);
                        // Same pairing as for polygons: the n-th written line takes row n-1 while
                        // rows remain.
                        if ((attributeTable != null) && (shp.Features.Count <= attributeTable.Rows.Count))
                            newFeature.DataRow.ItemArray = attributeTable.Rows[shp.Features.Count - 1].ItemArray;
                    }
                }
                //Сохраняем в файл
                shp.SaveAs(path, true);
            }
        }

        /// <summary>
        /// Writes points with their NamedProperties as text attributes; the columns are the union
        /// of all keys, so a point that lacks a key leaves that field empty.
        /// </summary>
        public void SavePointsToShapeFile(IList<BO.GPSPoint> coords, string path)
        {
            try
            {
                using (PointShapefile shp = new PointShapefile())
                {
                    DataTable attr = new DataTable();

                    // The first pass only builds the schema: each distinct key adds one string
                    // column, and repeated keys are skipped by the Contains check.
                    foreach (var crd in coords)
                    {
                        foreach (var prop in crd.NamedProperties)
                        {
                            if (!attr.Columns.Contains(prop.Key))
                                attr.Columns.Add(new DataColumn(prop.Key, typeof(string)));
                        }
                    }

                    //Можно потом использовать factory с нестандартными значениями
                    shp.FeatureGeometryFactory = DotSpatial.Topology.GeometryFactory.Default;

                    //Указываем,что покажем в географических координатах
                    shp.Projection = KnownCoordinateSystems.Geographic.World.WGS1984;

                    //Можно добавить атрибуты
                    shp.Attributes = new AttributeTable() { Table = attr.Clone() };

                    foreach (var crd in coords)
                    {
                        // The second pass adds one feature per input point, in input order, and
                        // stores each property value as its ToString text.
                        IPoint pnt = shp.FeatureGeometryFactory.CreatePoint(new Coordinate(crd.X, crd.Y));
                        IFeature newFeature = shp.AddFeature(pnt);
                        foreach (var prop in crd.NamedProperties)
                        {
                            newFeature.DataRow.SetField<string>(prop.Key, prop.Value.ToString());
                        }
                    }
                    // Recalculates the shapefile's bounding box from the added features before
                    // saving.
                    shp.UpdateExtent();


                    //Сохраняем в файл
                    shp.SaveAs(path, true);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null list or a null property value, is logged through
                // the ILog resolved from RC and rethrown as TorsalinException with the original
                // inside.
                var log = Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>();
                log.Error(ex, true);
                throw new Torsalin.Exceptions.TorsalinException("Ошибка при создании SHAPE-файла с точками", ex);
            }
        }
        /// <summary>
        /// Reads each line-string feature as one GPSTrack, named from nameColumnName when that
        /// column exists; features of other geometry types are skipped.
        /// </summary>
        public IList<BO.GPSTrack> ReadGpsTrackFromShapeFile(string path, string nameColumnName = "Name")
        {
            var result = new List<BO.GPSTrack>();

            using (LineShapefile shp = new LineShapefile(path))
            {
                foreach (var feature in shp.Features)
                {
                    BO.GPSTrack track = new BO.GPSTrack();

                    var nameColumn = feature.DataRow.Table.Columns.Contains(nameColumnName) ? feature.DataRow.Table.Columns[nameColumnName] : null;
                    if (nameColumn != null)
                    {
                        string str = feature.DataRow[nameColumn].ToString();

                        // The name text is turned into bytes with the system default code page,
                        // and those bytes are decoded as UTF-8, so the result depends on that code
                        // page.
                        byte[] ascii = System.Text.Encoding.Default.GetBytes(str);
                        track.Name = System.Text.Encoding.UTF8.GetString(ascii);
                    }


                    var geom = feature.BasicGeometry as LineString;
                    if (geom != null)
                    {
                        // The file carries no times, so timestamps are generated. With 5 points
                        // the start is now minus 5 minutes and the points fall one minute apart,
                        // at now-5 through now-1, keeping the TrackPoints keys distinct and in
                        // order.
                        var tm = DateTime.Now.Subtract(new TimeSpan(0, geom.NumPoints, 0));

                        for (int i = 0; i < geom.NumPoints; i++)
                        {
                            var pnt = geom.GetPointN(i);
                            // Shapefile Y is passed first and X second, the same order the readers
                            // below use.
                            track.TrackPoints.Add(tm.AddMinutes(i), new BO.GPSPoint(pnt.Y, pnt.X));
                        }
                        result.Add(track);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts a .shp path or a .zip containing one. The Z and M variants go through the same
        /// reader as their plain type, so only X and Y reach the result.
        /// </summary>
        public List<GO.Geometries.Geometry> ReadGeometriesFromShapeZipShape(string path)
        {
            try
            {
                List<GO.Geometries.Geometry> result = new List<GO.Geometries.Geometry>();

                var pth = path;

                if (path.EndsWith("zip", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A null or blank result from extraction means no usable file was found, and
                    // it becomes a UIException.
                    pth = readShapeFromZip(path);
                    if (string.IsNullOrWhiteSpace(pth))
                    {
                        throw new Torsalin.Exceptions.UIException("В переданном zip-файле отсутствует либо повреждён shp-файл");
                    }
                }

                // Only the header is read here, to learn the shape type before opening the file
                // with the matching DotSpatial class.
                ShapefileHeader header = new ShapefileHeader(pth);

                switch (header.ShapeType)
                {
                    case ShapeType.Point:
                    case ShapeType.PointM:
                    case ShapeType.PointZ:
                        {
                            result.AddRange(readPointShapeFile(pth));
                        }
                        break;

                    case ShapeType.PolyLine:
                    case ShapeType.PolyLineM:
                    case ShapeType.PolyLineZ:
                        {
                            result.AddRange(readPolylineShapeFile(pth));
                        }
                        break;

                    case ShapeType.Polygon:
                    case ShapeType.PolygonM:
                    case ShapeType.PolygonZ:
                        {
                            result.AddRange(readPolygonShapeFile(pth));
                        }
                        break;

                    case ShapeType.MultiPoint:
                    case ShapeType.MultiPointM:
                    case ShapeType.MultiPointZ:
                        {
                            result.AddRange(readMultipointShapeFile(pth));
                        }
                        break;

                    default:
                        {
                            // Any other shape type, such as MultiPatch or NullShape, is rejected.
                            throw new Torsalin.Exceptions.UIException("Переданный shp-файл, не содержит известных форм");
                        }
                }
                return result;
            }
            catch (Torsalin.Exceptions.UIException)
            {
                // UIExceptions raised above keep their message; any other exception is wrapped
                // below.
                throw;
            }
            catch (Exception e)
            {
                throw new Torsalin.Exceptions.UIException("Ошибка считывания shape файла", e);
            }
        }

        /// <summary>
        /// Extracts the whole archive into a folder next to it, named after the zip with _Extracted
        /// appended: a.zip becomes a.zip_Extracted. Returns the first .shp or .kml file found
        /// there, or null.
        /// </summary>
        private string readShapeFromZip(string zipFile)
        {
            // A blank path, or one without a directory part, returns null, which the caller
            // reports as a missing shp file.
            if (string.IsNullOrWhiteSpace(zipFile))
            {
                return null;
            }

            string dirName = Path.GetDirectoryName(zipFile);
            if (string.IsNullOrWhiteSpace(dirName))
            {
                return null;
            }

            string destination = Path.Combine(dirName, Path.GetFileName(zipFile) + "_Extracted");

            string destinationRoot = Path.GetFullPath(destination);
            // The trailing separator makes the prefix test below exact, so a path in a sibling
            // folder such as a.zip_ExtractedX does not match a.zip_Extracted.
            if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                destinationRoot += Path.DirectorySeparatorChar;

            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(zipFile))
            {
                foreach (Ionic.Zip.ZipEntry entry in zip)
                {
                    // Each entry name is resolved against the destination and must stay inside it;
                    // a single entry outside, for example through ../, stops the import before
                    // anything is extracted.
                    string entryPath = Path.GetFullPath(Path.Combine(destinationRoot, entry.FileName));
                    if (!entryPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Torsalin.Exceptions.UIException("Переданный zip-файл содержит недопустимый путь к файлу");
                    }
                }

                // Files left over from an earlier extraction of the same archive are overwritten
                // without prompting.
                zip.ExtractAll(destination, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
            }

            //Так как в архиве один файл
            string fileName = Directory.GetFiles(destination).FirstOrDefault(f => f.EndsWith("shp") || f.EndsWith("kml"));
            // Only the top level of the folder is searched and the suffix test is case-sensitive,
            // so A.SHP or a file in a subfolder is not found.
            if (fileName == null)
                return null;

            return fileName;
        }

        /// <summary>
        /// Each Point feature becomes one GPSPoint built from Y then X; features with any other
        /// geometry are skipped.
        /// </summary>
        private List<BO.GPSPoint> readPointShapeFile(string shapeFile)
        {
            List<BO.GPSPoint> result = new List<BO.GPSPoint>();

            using (PointShapefile shp = new PointShapefile(shapeFile))
            {
                foreach (var feature in shp.Features)
                {
                    var geom = feature.BasicGeometry as Point;
                    if (geom != null)
                    {
                        BO.GPSPoint pnt = new BO.GPSPoint(geom.Coordinate.Y, geom.Coordinate.X);
                        result.Add(pnt);
                    }
                }
            }
            return result;
        }

        private List<BO.DrawLine> readPolylineShapeFile(string shapeFile)
        {
            List<BO.DrawLine> result = new List<BO.DrawLine>();

            using (LineShapefile shp = new LineShapefile(shapeFile))
            {
                foreach (var feature in shp.Features)
                {
                    var geom = feature.BasicGeometry as LineString;
                    if (geom != null)
                    {
                        // The line id is the feature's Fid in invariant culture, for example "12";
                        // vertices keep their file order.
                        var ln = new BO.DrawLine(feature.Fid.ToString(CultureInfo.InvariantCulture));
                        for (int i = 0; i < geom.NumPoints; i++)
                        {
                            var pnt = geom.GetPointN(i);
                            ln.Points.Add(new BO.GPSPoint(pnt.Y, pnt.X));
                        }

                        result.Add(ln);
                    }
                }
            }
            return result;
        }

        private List<BO.DrawPolygon> readPolygonShapeFile(string shapeFile)
        {
            List<BO.DrawPolygon> result = new List<BO.DrawPolygon>();

            using (PolygonShapefile shp = new PolygonShapefile(shapeFile))
            {
                foreach (var feature in shp.Features)
                {
                    var geom = feature.BasicGeometry as Polygon;
                    if (geom != null)
                    {
                        // Holes are collected first, then the outer ring; each ring's coordinates
                        // are copied in file order as Y, X pairs.
                        List<BO.DrawLinearRing> innerRings = new List<BO.DrawLinearRing>();
                        for (int i = 0; i < geom.NumHoles; i++)
                        {
                            ILineString ls = geom.GetInteriorRingN(i);
                            innerRings.Add(new BO.DrawLinearRing(ls.Coordinates.Select(s => new BO.GPSPoint(s.Y, s.X))));
                        }

                        BO.DrawLinearRing outerRing = new BO.DrawLinearRing(geom.ExteriorRing.Coordinates.Select(s => new BO.GPSPoint(s.Y, s.X)));

                        BO.DrawPolygon plg = new BO.DrawPolygon(feature.Fid.ToString(CultureInfo.InvariantCulture), outerRing, innerRings);
                        result.Add(plg);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each multipoint feature is flattened into separate GPSPoints, so the feature a point
        /// came from is not kept; parts that are not Points are skipped.
        /// </summary>
        private List<BO.GPSPoint> readMultipointShapeFile(string shapeFile)
        {
            List<BO.GPSPoint> result = new List<BO.GPSPoint>();

            using (MultiPointShapefile shp = new MultiPointShapefile(shapeFile))
            {
                foreach (var feature in shp.Features)
                {
                    var geom = feature.BasicGeometry as MultiPoint;
                    if (geom != null)
                    {
                        for (int i = 0; i < geom.NumGeometries; i++)
                        {
                            var pnt = geom.GetGeometryN(i) as Point;
                            if (pnt != null)
                            {
                                BO.GPSPoint gpsPnt = new BO.GPSPoint(pnt.Coordinate.Y, pnt.Coordinate.X);
                                result.Add(gpsPnt);
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
