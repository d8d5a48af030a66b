/*
 * Reads KML or KMZ files from disk through SharpKml and turns their content into the application's
 * own objects. A private loader picks the format by file extension and returns the parsed KmlFile.
 * One public method hands that file to a track converter. The other walks the file's placemarks
 * and maps lines, polygons and points to DrawLine, DrawPolygon and GPSPoint geometries, reporting
 * any failure as a UIException.
 */
namespace Data.Gis.Services.Converters
{
    using Data.Gis.Model.BaseObject;
    using Torsalin.Exceptions;

    using SharpKml.Base;
    using SharpKml.Dom;
    using SharpKml.Engine;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;


    public class KmlFileReader
    {
        public GPSTrack ReadTrackFromKmlKmzFile(string filePath)
        {
            // Exceptions from loading or converting are not wrapped here, unlike in the geometry
            // reader.
            return Kml.KmlToGpsTrack.KmlToTrack(readFile(filePath));
        }

        public List<global::Data.Gis.Model.GeoObject.Geometries.Geometry> ReadGeometriesFromKmlFile(string filePath)
        {
            try
            {
                var Kml = readFile(filePath).Root as SharpKml.Dom.Kml;

                // The root must be a kml element whose feature is a Document; a file whose top
                // feature is, for example, a bare Folder is rejected.
                if (Kml == null)
                {
                    throw new UIException("Ошибка чтения KML файла");
                }

                var Doc = Kml.Feature as Document;
                if (Doc == null)
                {
                    throw new UIException("Ошибка чтения KML файла");
                }

                List<global::Data.Gis.Model.GeoObject.Geometries.Geometry> result = new List<global::Data.Gis.Model.GeoObject.Geometries.Geometry>();

                List<Placemark> pms = new List<Placemark>();

                // Placemarks are gathered from the document's top level and from folders directly
                // inside it; placemarks in deeper nested folders are not visited.
                pms.AddRange(Doc.Features.OfType<Placemark>());
                foreach (var f in Doc.Features.OfType<Folder>())
                {
                    pms.AddRange(f.Features.OfType<Placemark>());
                }

                List<Geometry> geometries;
                geometries = pms.Select(s => s.Geometry).ToList();


                List<Geometry> allSimpleGeometries = new List<Geometry>();
                // MultipleGeometry containers are flattened by one level, so their parts become
                // separate items, listed after the plain geometries.
                allSimpleGeometries.AddRange(geometries.Where(w => !(w is MultipleGeometry)).ToList());
                allSimpleGeometries.AddRange(geometries.OfType<MultipleGeometry>().SelectMany(s => s.Geometry));


                foreach (var geom in allSimpleGeometries)
                {
                    var ln = geom as LineString;
                    var pg = geom as Polygon;
                    var pnt = geom as SharpKml.Dom.Point;

                    // A geometry matches at most one of the three casts; any other kind of
                    // geometry adds nothing to the result.
                    if (ln != null)
                    {
                        DrawLine drawLn = new DrawLine(ln.Id, ln.Coordinates.Select(s => new GPSPoint(s.Latitude, s.Longitude)));
                        result.Add(drawLn);
                    }

                    if (pg != null)
                    {
                        // The outer boundary becomes the exterior ring and each inner boundary a
                        // hole, with coordinates passed as latitude then longitude.
                        DrawPolygon drawPg = new DrawPolygon(
                            pg.Id,
                            new DrawLinearRing(pg.OuterBoundary.LinearRing.Coordinates.Select(s => new GPSPoint(s.Latitude, s.Longitude))),
                            pg.InnerBoundary.Select(s => new DrawLinearRing(s.LinearRing.Coordinates.Select(ss => new GPSPoint(ss.Latitude, ss.Longitude)))));

                        result.Add(drawPg);
                    }

                    if (pnt != null)
                    {
                        GPSPoint drawPnt = new GPSPoint(pnt.Coordinate.Latitude, pnt.Coordinate.Longitude);
                        result.Add(drawPnt);
                    }
                }

                return result;
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as a missing file or unreadable XML, is wrapped so
                // callers only need to handle UIException.
                throw new UIException("Ошибка считывания Kml файла", e);
            }
        }


        private KmlFile readFile(string filePath)
        {
            KmlFile file;

            // Only a case-insensitive kmz suffix selects the archive path; any other path is
            // parsed as plain KML. FileShare.ReadWrite lets the file be opened even while another
            // process has it open for writing.
            if (filePath.EndsWith("kmz", System.StringComparison.InvariantCultureIgnoreCase))
            {
                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var kmz = KmzFile.Open(stream);
                    file = kmz.GetDefaultKmlFile();
                }
            }
            else
            {
                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    file = KmlFile.Load(stream);
                }
            }
            return file;
        }
    }
}
