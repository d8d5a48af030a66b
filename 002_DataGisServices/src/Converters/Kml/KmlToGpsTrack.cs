/*
 * Builds KML documents with the SharpKml library from GPS tracks, fly-area outlines, event points
 * and bare point lists, and reads a track back out of a parsed KML file. Each builder method
 * creates a Kml root whose Document feature holds named styles and style maps first, then
 * placemarks that point at those style maps through relative "#id" URIs. The builders return a
 * KmlFile; the XML-string methods save that file to a memory stream and turn the bytes into a
 * string. KmlToTrack goes the other way: it picks one LineString, multi-geometry or set of Point
 * placemarks and rebuilds a GPSTrack with made-up timestamps one minute apart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Utility;
using Torsalin.Exceptions;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using ExtendedData = SharpKml.Dom.ExtendedData;
using TimeStamp = SharpKml.Dom.Timestamp;
using Color = System.Drawing.Color;
using Point = SharpKml.Dom.Point;

namespace Data.Gis.Services.Converters.Kml
{
    public class KmlToGpsTrack
    {
        /// <summary>
        /// Saves the KmlFile built by TrackToKml to memory and returns it as a string; every
        /// argument is passed on unchanged, so the same rules apply for empty tracks and null
        /// areas.
        /// </summary>
        public static string TrackToXmlString(GPSTrack gpsTrack,
        IList<GPSEventBase> events, GPSFlyAreaCollection areas, Uri flightFileName, IList<GPSFlyArea> areaInList = null)
        {
            String xmlResult = null;

            using (var stream = new MemoryStream())
            {
                TrackToKml(gpsTrack, events, areas, flightFileName, areaInList).Save(stream);
                // The bytes are decoded as UTF-8 and the XML declaration
                // is rewritten from utf-16 to utf-8 so the string declares the encoding callers
                // expect.
                xmlResult = Encoding.UTF8.GetString(stream.ToArray()).Replace("utf-16", "utf-8");
            }

            return xmlResult;
        }

        /// <summary>
        /// Builds one document holding the track as a styled line, each fly area as a styled
        /// polygon, and each event as a point placemark, added in that order. The track must have
        /// at least one point, because the duration and name read its first and last entries.
        /// </summary>
        public static KmlFile TrackToKml(GPSTrack gpsTrack,
        IList<GPSEventBase> events, GPSFlyAreaCollection areas, Uri flightFileName, IList<GPSFlyArea> areaInList = null)
        {
            // A non-null areaInList replaces whatever was passed in areas, copied into a new
            // collection; otherwise areas is used as given and must not be null, or the foreach
            // further down throws.
            if (areaInList != null)
            {
                areas = new GPSFlyAreaCollection();
                foreach (GPSFlyArea gpsFlyArea in areaInList)
                {
                    areas.Add(gpsFlyArea);
                }
            }
            // Styles are added to the Document before any placemark so that every "#id" reference
            // used by a placemark names a style already in the same document.
            var Kml = new SharpKml.Dom.Kml();
            var Document = new Document();
            Kml.Feature = Document;

            //normalLineColor
            Style style;
            // KML stores colours as aabbggrr, so the Color32 constructor gets alpha, blue, green
            // and red in that order rather than the RGB order System.Drawing uses.
            style = new Style
            {
                Id = "normalLineColor",
                Line = new LineStyle
                {
                    Color = new Color32(Color.Red.A, Color.Red.B, Color.Red.G, Color.Red.R),
                    Width = 4
                }
            };
            Document.AddStyle(style);
            //highlightLineColor

            style = new Style
            {
                Id = "highlightLineColor",
                Line = new LineStyle
                {
                    Color = new Color32(Color.Red.A, Color.Red.B, Color.Red.G, Color.Red.R),
                    Width = 5
                }
            };
            Document.AddStyle(style);
            //tracktStyle
            var stylemapTrack = new StyleMapCollection
            {
                Id = "trackStyle"
            };
            stylemapTrack.Add(new Pair
            {
                State = StyleState.Normal,
                StyleUrl = new Uri("#normalLineColor", UriKind.Relative)
            });
            stylemapTrack.Add(new Pair
            {
                State = StyleState.Highlight,
                StyleUrl = new Uri("#highlightLineColor", UriKind.Relative)
            });
            Document.AddStyle(stylemapTrack);

            //Стиль обелта
            style = new Style
            {
                Id = "normalObletColor",
                Line = new LineStyle
                {
                    Color = SharpKml.Base.Color32.Parse("ff00aa55"),
                    Width = 2d
                },
                Polygon = new PolygonStyle
                {
                    Color = SharpKml.Base.Color32.Parse("d992fff6"),
                }
            };
            Document.AddStyle(style);
            var stylemapObletTrack = new StyleMapCollection
            {
                Id = "obletStyle"
            };
            stylemapObletTrack.Add(new Pair
            {
                State = StyleState.Normal,
                StyleUrl = new Uri("#normalObletColor", UriKind.Relative)
            });
            // Both the normal and the highlight state point to the same style, so highlighting a
            // fly area does not change how it looks.
            stylemapObletTrack.Add(new Pair
            {
                State = StyleState.Highlight,
                StyleUrl = new Uri("#normalObletColor", UriKind.Relative)
            });
            Document.AddStyle(stylemapObletTrack);

            //Стиль меток
            style = new Style
            {
                Id = "normalPointColor",
                Icon = new IconStyle
                {
                    Hotspot = new Hotspot
                    {
                        X = 32,
                        Y = 1,
                    },
                    Icon = new IconStyle.IconLink(new Uri("http://maps.google.com/mapfiles/kml/paddle/grn-circle.png"))
                },
            };
            Document.AddStyle(style);
            //highlightPointColor

            style = new Style
            {
                Id = "highlightPointColor",
                Icon = new IconStyle
                {
                    Scale = 1.18182,
                    Hotspot = new Hotspot
                    {
                        X = 32,
                        Y = 1,
                    },
                    Icon = new IconStyle.IconLink(new Uri("http://maps.google.com/mapfiles/kml/paddle/grn-circle.png"))
                }
            };
            Document.AddStyle(style);
            var stylemap = new StyleMapCollection
            {
                Id = "pointStyle"
            };
            stylemap.Add(new Pair
            {
                State = StyleState.Normal,
                StyleUrl = new Uri("#normalPointColor", UriKind.Relative)
            });
            stylemap.Add(new Pair
            {
                State = StyleState.Highlight,
                StyleUrl = new Uri("#highlightPointColor", UriKind.Relative)
            });
            Document.AddStyle(stylemap);

            //Рисую линию
            var lineString = new LineString
            {
                Tessellate = true,
                Coordinates = new CoordinateCollection()
            };
            // Coordinates are added in the order TrackPoints yields its values, and altitude is
            // carried over as well as latitude and longitude.
            foreach (GPSPoint pnt in gpsTrack.TrackPoints.Values)
            {
                lineString.Coordinates.Add(new Vector
                {
                    Altitude = pnt.Altitude,
                    Latitude = pnt.Latitude,
                    Longitude = pnt.Longitude,
                });
            }
            // The duration is taken from the first and last entries in TrackPoints' enumeration
            // order; First and Last throw InvalidOperationException when the track has no points.
            var time = gpsTrack.TrackPoints.Last().Value.DateTime - gpsTrack.TrackPoints.First().Value.DateTime;

            // The description shows the length divided by 1000 with three decimals and the
            // duration with its milliseconds part removed; for example, a Length of 12345.6 gives
            // "12.346", and 01:02:03.456 becomes 01:02:03. The name is a fixed prefix followed by
            // the first point's DateTime in the current culture.
            Document.AddFeature(new Placemark
            {
                Id = gpsTrack.ID.GetByteId(),
                Description = new Description
                {
                    Text = string.Format("Расстояние: {0} км.\nПродолжительность: {1}", (gpsTrack.Length / 1000D).ToString("0.000"),
                                         time.Subtract(TimeSpan.FromMilliseconds(time.Milliseconds)))
                },
                Name = "Трек " + gpsTrack.TrackPoints.First().Value.DateTime.ToString(),
                StyleUrl = new Uri("#trackStyle", UriKind.Relative),
                Geometry = lineString,
            });

            // Each area becomes its own polygon placemark; the time variable from the track
            // section is reused for each area's duration.
            foreach (GPSFlyArea area in areas)
            {
                //вывожу кромку обрабатываемой области
                var polygon = new Polygon
                {
                    OuterBoundary = new OuterBoundary
                    {
                        LinearRing = new LinearRing
                        {
                            Coordinates = new CoordinateCollection
                            {
                            }
                        }
                    },
                    Tessellate = true
                };

                // The outer ring gets the area's points in enumeration order and nothing is added,
                // so the ring is closed only if the area's own last point repeats its first.
                foreach (GPSPoint pnt in area.TrackFlyArea.TrackPoints.Values)
                {
                    polygon.OuterBoundary.LinearRing.Coordinates.Add(new Vector
                    {
                        Altitude = pnt.Altitude,
                        Latitude = pnt.Latitude,
                        Longitude = pnt.Longitude,
                    });
                }
                // Like the track, an area with no points throws here because First and Last need
                // at least one element.
                time = area.TrackFlyArea.TrackPoints.Values.Last().DateTime - area.TrackFlyArea.TrackPoints.Values.First().DateTime;
                double square = 0;
                // Any exception from the area calculation is swallowed, so square stays 0 and the
                // description shows "0.0" instead of the whole document failing.
                try
                {
                    square = GeoMath.GetPolygonFullSquare(area.TrackFlyArea.TrackPoints.Values.ToList());
                }
                catch
                { }

                //обелт
                var placemark = new Placemark
                {
                    Id = area.ID.GetByteId(),
                    Description = new Description
                    {
                        Text = string.Format("Площадь: {0} га.,\nРасстояние по кромке: {1} км.\nПродолжительность: {2}",
                                             square.ToString("0.0"),
                                             (area.TrackFlyArea.Length / 1000D).ToString("0.000"),
                                             time.Subtract(TimeSpan.FromMilliseconds(time.Milliseconds)))
                    },
                    Name = "Облет " + area.TrackFlyArea.TrackPoints.First().Value.DateTime.ToString(),
                    StyleUrl = new Uri("#obletStyle", UriKind.Relative),
                    Geometry = polygon,
                };
                // The area placemark refers to the "#obletStyle" map and uses the area's ID,
                // formatted by GetByteId, as its KML id.
                Document.AddFeature(placemark);
            }

            // Each event becomes a point placemark after all track and area features, so it
            // appears later in the document.
            foreach (var gpsEvent in events)
            {
                // The event time is written as local time in the TimeStamp but as the raw Date
                // value in the description text. The SharpKml Vector constructor takes latitude,
                // longitude and altitude in that order, matching the arguments passed.
                var placemark2 = new Placemark
                {
                    Id = gpsEvent.ID.GetByteId(),
                    Name = gpsEvent.ToString(),
                    Description = new Description
                    {
                        Text = "Время: " + gpsEvent.Date.ToString()
                    },
                    Time = new TimeStamp { When = gpsEvent.Date.ToLocalTime() },
                    GXBalloonVisibility = true,
                    StyleUrl = new Uri("#pointStyle", UriKind.Relative),
                    Geometry = new Point
                    {
                        Coordinate = new Vector(gpsEvent.GPSLocation.Latitude, gpsEvent.GPSLocation.Longitude,
                                                gpsEvent.GPSLocation.Altitude)
                    },
                    ExtendedData = new ExtendedData()
                };
                // The sensor graph id is stored as the Name of a KML Data element with no value,
                // which is how the event's link to a sensor graph is kept in the file.
                placemark2.ExtendedData.AddData(new SharpKml.Dom.Data()
                {
                    Name = gpsEvent.SensorGraphID
                });
                Document.AddFeature(placemark2);


            }

            // The second argument of KmlFile.Create lets elements share an id, so repeated values
            // from GetByteId do not make creation fail.
            return KmlFile.Create(Kml, true);
        }


        /// <summary>
        /// Builds a document with only the fly-area style and one polygon placemark per area, the
        /// same way the area part of TrackToKml does; areas must not be null and each area needs at
        /// least one point.
        /// </summary>
        public static KmlFile FlyAreasToKml(GPSFlyAreaCollection areas)
        {
            var Kml = new SharpKml.Dom.Kml();
            var Document = new Document();
            Kml.Feature = Document;

            //Стиль обелта
            var style = new Style
            {
                Id = "normalObletColor",
                Line = new LineStyle
                {
                    Color = SharpKml.Base.Color32.Parse("ff00aa55"),
                    Width = 2d
                },
                Polygon = new PolygonStyle
                {
                    Color = SharpKml.Base.Color32.Parse("d992fff6"),
                }
            };
            Document.AddStyle(style);
            var stylemapObletTrack = new StyleMapCollection
            {
                Id = "obletStyle"
            };
            stylemapObletTrack.Add(new Pair
            {
                State = StyleState.Normal,
                StyleUrl = new Uri("#normalObletColor", UriKind.Relative)
            });
            stylemapObletTrack.Add(new Pair
            {
                State = StyleState.Highlight,
                StyleUrl = new Uri("#normalObletColor", UriKind.Relative)
            });
            Document.AddStyle(stylemapObletTrack);

            // The loop body mirrors the area section of TrackToKml, so a change to the area
            // description or geometry there usually needs the same change here.
            foreach (GPSFlyArea area in areas)
            {
                //вывожу кромку обрабатываемой области
                var polygon = new Polygon
                {
                    OuterBoundary = new OuterBoundary
                    {
                        LinearRing = new LinearRing
                        {
                            Coordinates = new CoordinateCollection
                            {
                            }
                        }
                    },
                    Tessellate = true
                };

                foreach (GPSPoint pnt in area.TrackFlyArea.TrackPoints.Values)
                {
                    polygon.OuterBoundary.LinearRing.Coordinates.Add(new Vector
                    {
                        Altitude = pnt.Altitude,
                        Latitude = pnt.Latitude,
                        Longitude = pnt.Longitude,
                    });
                }
                // The first and last points in enumeration order set the duration; an area with no
                // points throws here.
                var time = area.TrackFlyArea.TrackPoints.Values.Last().DateTime - area.TrackFlyArea.TrackPoints.Values.First().DateTime;
                double square = 0;
                // A failed area calculation is ignored and shows as "0.0" in the description.
                try
                {
                    square = GeoMath.GetPolygonFullSquare(area.TrackFlyArea.TrackPoints.Values.ToList());
                }
                catch
                { }

                //обелт
                var placemark = new Placemark
                {
                    Id = area.ID.GetByteId(),
                    Description = new Description
                    {
                        Text = string.Format("Площадь: {0} га.,\nРасстояние по кромке: {1} км.\nПродолжительность: {2}",
                                             square.ToString("0.0"),
                                             (area.TrackFlyArea.Length/1000D).ToString("0.000"),
                                             time.Subtract(TimeSpan.FromMilliseconds(time.Milliseconds)))
                    },
                    Name = "Облет " + area.TrackFlyArea.TrackPoints.First().Value.DateTime.ToString(),
                    StyleUrl = new Uri("#obletStyle", UriKind.Relative),
                    Geometry = polygon,
                };
                Document.AddFeature(placemark);
            }

            return KmlFile.Create(Kml, true);
        }

        /// <summary>
        /// Draws the given points as a single line whose colour comes from the caller, under the
        /// same "trackStyle" map that TrackToKml uses.
        /// </summary>
        public static KmlFile PointsToKml(IList<GPSPoint> pnts, Color lineColor)
        {
            var Kml = new SharpKml.Dom.Kml();
            var Document = new Document();
            Kml.Feature = Document;
            Style style;
            // The caller's colour is passed as alpha, blue, green and red to match the KML
            // aabbggrr order; the normal and highlight styles differ only in width, 4 and 5.
            style = new Style
            {
                Id = "normalLineColor",
                Line = new LineStyle
                {
                    Color = new Color32(lineColor.A, lineColor.B, lineColor.G, lineColor.R),
                    Width = 4
                }
            };
            Document.AddStyle(style);
            var style1 = new Style
            {
                Id = "highlightLineColor",
                Line = new LineStyle
                {
                    Color = new Color32(lineColor.A, lineColor.B, lineColor.G, lineColor.R),
                    Width = 5
                }
            };
            Document.AddStyle(style1);
            var stylemapTrack = new StyleMapCollection
            {
                Id = "trackStyle"
            };
            stylemapTrack.Add(new Pair
            {
                State = StyleState.Normal,
                StyleUrl = new Uri("#normalLineColor", UriKind.Relative)
            });
            stylemapTrack.Add(new Pair
            {
                State = StyleState.Highlight,
                StyleUrl = new Uri("#highlightLineColor", UriKind.Relative)
            });
            Document.AddStyle(stylemapTrack);

            var lineString = new LineString
            {
                Tessellate = true,
                Coordinates = new CoordinateCollection()
            };
            // Points are written in list order, so the caller's order decides the drawing order of
            // the line.
            foreach (var pnt in pnts)
            {
                lineString.Coordinates.Add(new Vector
                {
                    Altitude = pnt.Altitude,
                    Latitude = pnt.Latitude,
                    Longitude = pnt.Longitude,
                });
            }
            // The placemark gets a new Guid as its id on each call and has no name; its
            // description shows the GeoMath.Distance3 result for the list, divided by 1000 with
            // three decimals.
            Document.AddFeature(new Placemark
            {
                Id = Guid.NewGuid().ToString(),
                Description = new Description
                {
                    Text = string.Format("Расстояние: {0} км.\n", (GeoMath.Distance3(pnts.ToList()) / 1000D).ToString("0.000"))
                },
                StyleUrl = new Uri("#trackStyle", UriKind.Relative),
                Geometry = lineString,
            });
            return KmlFile.Create(Kml, true);
        }

        /// <summary>
        /// Draws the given points as the outer ring of one polygon in the caller's colour. Only
        /// line styles are defined, so no fill colour is set by this document.
        /// </summary>
        public static KmlFile PointsToKmlPolygon(IList<GPSPoint> pnts, Color lineColor)
        {
            var Kml = new SharpKml.Dom.Kml();
            var Document = new Document();
            Kml.Feature = Document;
            Style style;
            style = new Style
            {
                Id = "normalLineColor",
                Line = new LineStyle
                {
                    Color = new Color32(lineColor.A, lineColor.B, lineColor.G, lineColor.R),
                    Width = 4
                }
            };
            Document.AddStyle(style);
            var style1 = new Style
            {
                Id = "highlightLineColor",
                Line = new LineStyle
                {
                    Color = new Color32(lineColor.A, lineColor.B, lineColor.G, lineColor.R),
                    Width = 5
                }
            };
            Document.AddStyle(style1);
            // The map is named "polygonStyle", and the placemark below refers to that id; the two
            // line styles behind it reuse the ids from PointsToKml.
            var stylemapTrack = new StyleMapCollection
            {
                Id = "polygonStyle"
            };
            stylemapTrack.Add(new Pair
            {
                State = StyleState.Normal,
                StyleUrl = new Uri("#normalLineColor", UriKind.Relative)
            });
            stylemapTrack.Add(new Pair
            {
                State = StyleState.Highlight,
                StyleUrl = new Uri("#highlightLineColor", UriKind.Relative)
            });
            Document.AddStyle(stylemapTrack);

            // The ring takes the points in list order and appends nothing, so closing it is up to
            // the caller's list.
            var obl = new OuterBoundary();
            obl.LinearRing = new LinearRing
            {
                Tessellate = true,
                Coordinates = new CoordinateCollection()
            };
            foreach (var pnt in pnts)
            {
                obl.LinearRing.Coordinates.Add(new Vector
                {
                    Altitude = pnt.Altitude,
                    Latitude = pnt.Latitude,
                    Longitude = pnt.Longitude,
                });
            }
            var polygon = new Polygon
            {
                Tessellate = true,
                OuterBoundary = obl,
               
            };
            // Like PointsToKml, the placemark id is a fresh Guid, so two calls with the same
            // points still give different ids.
            var placemark2 = new Placemark
            {
                Id = Guid.NewGuid().ToString(),
                Description = new Description
                {
                    Text = string.Format("Полигон kml")
                },
                StyleUrl = new Uri("#polygonStyle", UriKind.Relative),
                Geometry = polygon,
            };
            Document.AddFeature(placemark2);
            return KmlFile.Create(Kml, true);
        }

        /// <summary>
        /// Returns the PointsToKml document as a string, using the same UTF-8 decoding and
        /// declaration rewrite as TrackToXmlString.
        /// </summary>
        public static string PointsToXmlString(IList<GPSPoint> pnts, Color lineColor)
        {
            String xmlResult;

            using (var stream = new MemoryStream())
            {
                PointsToKml(pnts, lineColor).Save(stream);
                xmlResult = Encoding.UTF8.GetString(stream.ToArray()).Replace("utf-16", "utf-8");
            }

            return xmlResult;
        }

        /// <summary>
        /// Returns the PointsToKmlPolygon document as a string, decoded and rewritten the same way
        /// as the other string methods.
        /// </summary>
        public static string PointsToPolygonXmlString(IList<GPSPoint> pnts, Color lineColor)
        {
            String xmlResult;

            using (var stream = new MemoryStream())
            {
                PointsToKmlPolygon(pnts, lineColor).Save(stream);
                xmlResult = Encoding.UTF8.GetString(stream.ToArray()).Replace("utf-16", "utf-8");
            }

            return xmlResult;
        }

        /// <summary>
        /// Rebuilds a GPSTrack from a parsed KML file by choosing one source, in order of
        /// preference: a LineString placemark, then a multi-geometry containing a LineString, then
        /// all Point placemarks. It returns null when none of these is found.
        /// </summary>
        public static GPSTrack KmlToTrack(KmlFile file)
        {
            // A root other than a Kml element is reported through UIException with a user-facing
            // message rather than a null return.
            var kml = file.Root as SharpKml.Dom.Kml;

            if (kml == null)
            {
                throw new UIException("Ошибка чтения KML файла");
            }

            // The Kml element's feature must be a Document; a file whose top feature is a Folder
            // or a Placemark is rejected with the same message.
            var doc = kml.Feature as Document;
            if (doc == null)
            {
                throw new UIException("Ошибка чтения KML файла");
            }

            // Placemarks are gathered from the document itself and from folders directly inside
            // it; folders nested deeper are not searched.
            var placemarks = new List<Placemark>();
            placemarks.AddRange(doc.Features.OfType<Placemark>());
            foreach (var folder in doc.Features.OfType<Folder>())
            {
                placemarks.AddRange(folder.Features.OfType<Placemark>());
            }

            // Only the first LineString placemark is used, so other lines in the file are ignored,
            // while every Point placemark is kept for the fallback.
            var placemark = placemarks.FirstOrDefault(q => q.Geometry is LineString);
            var placemarkPoints = placemarks.Where(q => q.Geometry is Point).ToList();
            var placemartMulti = placemarks.FirstOrDefault(q => q.Geometry is MultipleGeometry && (q.Geometry as MultipleGeometry).Geometry.Any(f => f is LineString));
            // The multi-geometry is used only when no plain LineString placemark exists.
            if (placemartMulti != null && placemark == null)
            {
                placemark = placemartMulti;
                // The first LineString inside the multi-geometry replaces the placemark's geometry
                // on the parsed document object itself; only a multi-geometry holding a
                // LineString is chosen above.
                placemark.Geometry = (placemartMulti.Geometry as MultipleGeometry).Geometry.FirstOrDefault(f => f is LineString);
            }

            // Once a line is found, Point placemarks are ignored even if present.
            if (placemark != null)
            {
                var result = new GPSTrack();
                // The name comes from the first SimpleData entry called "name" in any letter case
                // across all SchemaData blocks, and falls back to the placemark's own Name.
                var extData = placemark.ExtendedData != null && placemark.ExtendedData.SchemaData != null
                    ? placemark.ExtendedData.SchemaData.SelectMany(sm => sm.SimpleData).FirstOrDefault(w => w.Name.ToUpperInvariant() == "NAME")
                    : null;
                result.Name = extData != null
                    ? extData.Text
                    : placemark.Name;
                var linestring = placemark.Geometry as LineString;
                // Timestamps are made up: the first is now minus one minute per coordinate, and
                // each next point adds a minute; for 3 coordinates read at 12:00 the keys are
                // 11:57, 11:58 and 11:59.
                var testDate = DateTime.Now.Subtract(new TimeSpan(0, linestring.Coordinates.Count, 0));
                for (int i = 0; i < linestring.Coordinates.Count; i++)
                {
                    var p = linestring.Coordinates.ElementAt(i);
                    // Only latitude and longitude are copied, so any altitude in the KML
                    // coordinates is dropped.
                    result.TrackPoints.Add(testDate.AddMinutes(i), new GPSPoint(p.Latitude, p.Longitude));
                }
                return result;
            }
            // The fallback turns every Point placemark, in the order collected, into one track
            // point.
            if (placemarkPoints.Any())
            {
                var result = new GPSTrack();
                // The track name joins the first and last placemark names with " - ", for example
                // "A - C" for points named A, B and C.
                result.Name = string.Format("{0} - {1}", placemarkPoints.FirstOrDefault().Name, placemarkPoints.LastOrDefault().Name);
                var testDate = DateTime.Now.Subtract(new TimeSpan(0, placemarkPoints.Count, 0));
                for (int i = 0; i < placemarkPoints.Count(); i++)
                {
                    var pmark = placemarkPoints[i];
                    var pnt = pmark.Geometry as Point;
                    var extData = pmark.ExtendedData != null && pmark.ExtendedData.SchemaData != null
                        ? pmark.ExtendedData.SchemaData.SelectMany(sm => sm.SimpleData).FirstOrDefault(w => w.Name.ToUpperInvariant() == "NAME")
                        : null;
                    // Each point gets its list index as an invariant-culture string, the "name"
                    // SimpleData text or an empty string, and the point's latitude and longitude;
                    // altitude is dropped here too.
                    var gpsPnt = new GPSPoint(i.ToString(CultureInfo.InvariantCulture),
                                              extData != null ? extData.Text : "",
                                              pnt.Coordinate.Latitude, pnt.Coordinate.Longitude);
                    // Every point is keyed by a synthetic timestamp one minute apart, so keys
                    // stay unique and follow the list order.
                    result.TrackPoints.Add(testDate.AddMinutes(i), gpsPnt);
                }
                return result;
            }
            // Null means the document had neither a usable line nor any point placemark; callers
            // must check for it.
            return null;
        }
    }
}
