/*
 * Converts between GPX track files and two in-memory forms in both directions: tables of
 * lat/lon/ele/time rows, and GPSTrack objects. Reading uses XmlDocument to walk every trk, its
 * trkseg children and their trkpt points. Writing goes through the private gpxBuilder, which
 * builds a fixed header on construction, then appends trk elements and fills the metadata time and
 * bounds in one Load call, and finally writes the document with Save. GpxToDataTable produces
 * tables with the column names and types that LoadDataTablePoints reads, so the two round-trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using Data.Gis.Model.BaseObject;
using System.Data;
using Data.Gis.Model;

namespace Data.Gis.Services.Converters
{
    public class GPX
    {
        /// <summary>
        /// Throws if the file cannot be loaded, if there is no gpx root, or if a point lacks lat or
        /// lon or has unparsable numbers; only the row add is guarded. Returns one table per trk in
        /// document order, or an empty list when there is none.
        /// </summary>
        public static List<DataTable> GpxToDataTable(string GpxFileName)
        {
            List<DataTable> Res = new List<DataTable>();
            System.Xml.XmlDocument gp = new System.Xml.XmlDocument();
            gp.Load(GpxFileName);
            foreach (XmlElement el in gp["gpx"].GetElementsByTagName("trk"))
            {
                // GetElementsByTagName searches all descendants, so the table name is the text of
                // the first name element anywhere under the trk, or empty when there is none.
                DataTable Track = new DataTable(el.GetElementsByTagName("name").Count != 0 ? el.GetElementsByTagName("name")[0].InnerText : "");
                Track.Columns.Add("lat", typeof(double));
                Track.Columns.Add("lon", typeof(double));
                Track.Columns.Add("ele", typeof(double));
                Track.Columns.Add("time", typeof(DateTime));
                foreach (XmlElement Segment in el.GetElementsByTagName("trkseg"))
                {
                    foreach (XmlElement TRKPT in Segment.GetElementsByTagName("trkpt"))
                    {
                        object[] row = new object[4];
                        // Coordinates are parsed with the invariant culture, so "58.834025" reads
                        // the same on any machine; a missing attribute makes Attributes[...] null
                        // and throws.
                        row[0] = Double.Parse(TRKPT.Attributes["lat"].Value, CultureInfo.InvariantCulture);
                        row[1] = Double.Parse(TRKPT.Attributes["lon"].Value, CultureInfo.InvariantCulture);
                        // Elevation is optional; when it is absent the cell gets DBNull, so the
                        // export can tell it apart from zero.
                        if (TRKPT.GetElementsByTagName("ele").Count != 0)
                        {                            
                            row[2] = Double.Parse(TRKPT.GetElementsByTagName("ele")[0].FirstChild.Value, CultureInfo.InvariantCulture);
                        }
                        else { row[2] = DBNull.Value; }
                        if (TRKPT.GetElementsByTagName("time").Count != 0)
                        {
                            // Time text is parsed with the current culture and converted to UTC. A
                            // value ending in Z keeps its instant; a value without a zone is
                            // treated as local time before conversion.
                            row[3] = DateTime.Parse(TRKPT.GetElementsByTagName("time")[0].FirstChild.Value).ToUniversalTime();
                        }
                        else { row[3] = DBNull.Value; }
                        // A row the table rejects is dropped without notice, and reading goes on
                        // with the next point.
                        try
                        {
                            Track.Rows.Add(row);
                        }
                        catch { }
                    }
                }
                Res.Add(Track);
            }
            return Res;
        }

        /// <summary>
        /// Every failure, from loading to parsing, is rethrown as InvalidOperationException with
        /// the original as inner exception. A missing elevation becomes 0 and a missing time is
        /// synthesised, so every point gets values.
        /// </summary>
        public static List<GPSTrack> GpxToTracks(string GpxFileName)
        {
            try
            {
                List<GPSTrack> Res = new List<GPSTrack>();
                // These are shared across all points but reassigned for every point before use, so
                // no value carries over from the previous point.
                double lat = 0, lon = 0, ele = 0; 
		        DateTime CurTime = DateTime.MinValue;
                System.Xml.XmlDocument gp = new System.Xml.XmlDocument();
                gp.Load(GpxFileName);
                foreach (XmlElement el in gp["gpx"].GetElementsByTagName("trk"))
                {
                    // The id is the first 10 hex digits of a new GUID in "N" format (32 digits, no
                    // dashes), so it is random and not derived from the file.
                    var Track = new GPSTrack(Guid.NewGuid().ToString("N").Remove(10));
                    // Clock for points without a time; it restarts at the current local time for
                    // each track.
                    var cur = DateTime.Now;
                    foreach (XmlElement Segment in el.GetElementsByTagName("trkseg"))
                    {
                        foreach (XmlElement TRKPT in Segment.GetElementsByTagName("trkpt"))
                        {
		                    if(TRKPT.GetElementsByTagName("time").Count!=0)
		                    {
				                CurTime=DateTime.Parse(TRKPT.GetElementsByTagName("time")[0].FirstChild.Value).ToUniversalTime();
		                    }
		                    else
		                    {
				                // Each point without a time is stamped one second after the
				                // previous synthetic stamp, so three such points get now+1 s,
				                // now+2 s and now+3 s. Points that carry a time do not move cur.
				                CurTime=cur.AddSeconds(1);
				                cur=CurTime;
		                    }
		                    lat=Double.Parse(TRKPT.Attributes["lat"].Value, CultureInfo.InvariantCulture);
 		                    lon=Double.Parse(TRKPT.Attributes["lon"].Value, CultureInfo.InvariantCulture);
		                    if(TRKPT.GetElementsByTagName("ele").Count!=0)					
							            ele=Double.Parse(TRKPT.GetElementsByTagName("ele")[0].FirstChild.Value, CultureInfo.InvariantCulture);
                            else
					            ele=0;


                            var pnt = new GPSPoint( Guid.NewGuid().ToString("N").Remove(10), lat, lon, CurTime); 
                            // The cast truncates toward zero, so 73.9 is stored as 73.
                            pnt.Altitude = (int)ele;
				            // Points are keyed by their time, which is why every point is given
				            // one.
				            Track.TrackPoints.Add(pnt.DateTime, pnt);
                        }
                    }
                    Res.Add(Track);
		        }
                return Res;
            }
            catch (Exception p)
            {
                throw new InvalidOperationException("Ошибка конвертации!", p);
            }
        }

        /// <summary>
        /// Builds the whole document under the default header and writes it to PathTo; the same
        /// colour goes on every track.
        /// </summary>
        public static void TracksToGpx(List<GPSTrack> GpsTracks, String PathTo, System.Drawing.Color color)
        {
            gpxBuilder b = new gpxBuilder();
            b.LoadGpsTracksPoints(GpsTracks, color);
            b.Save(PathTo);
        }

        /// <summary>
        /// Wraps the single track in a list so both overloads share one path.
        /// </summary>
        public static void TracksToGpx(GPSTrack Track, String PathTo, System.Drawing.Color color)
        {
            TracksToGpx(new List<GPSTrack>() { Track }, PathTo, color);
        }


        /// <summary>
        /// Expects tables shaped like those from GpxToDataTable: double lat and lon columns, plus
        /// ele and time columns holding double/DateTime or DBNull.
        /// </summary>
        public static void DataTableToGpx(List<DataTable> gpsTables, String PathTo, System.Drawing.Color color)
        {
            gpxBuilder b = new gpxBuilder();
            b.LoadDataTablePoints(gpsTables, color);
            b.Save(PathTo);
        }

        /// <summary>
        /// Holds one XmlDocument per instance. The order of use is constructor, then one Load call,
        /// then Save. A second Load call appends more trk elements and a second text node to
        /// metadata/time, and it overwrites the bounds with values from its own input only.
        /// </summary>
        private class gpxBuilder
        {
            /// <summary>
            /// Created in CreateHeader and then extended by the Load methods; every node they
            /// append must be created from this same document.
            /// </summary>
            XmlDocument xDoc;

            public gpxBuilder()
            {
                // Default creator label and GPX schema version, written into the root attributes.
                String Creator = "MapSource 6.13.7";
                String Version = "1.1";
                CreateHeader(Creator, Version);
            }

            public gpxBuilder(String Creator, String Version)
            {
                // The given creator text is prefixed with the same label word the default uses, so
                // only the suffix varies.
                CreateHeader("MapSource " + Creator, Version);
            }

            /// <summary>
            /// Produces the declaration, the gpx root with its namespace and schema attributes, and
            /// a metadata element. Metadata time starts empty and the bounds attributes are created
            /// without values; the Load methods later find both by path and fill them.
            /// </summary>
            private void CreateHeader(String Creator, String Version)
            {
                /*Генерация step1:

                +<?xml version="1.0" encoding="UTF-8" standalone="no" ?>
                - <gpx xmlns="http://www.topografix.com/GPX/1/1" creator="MapSource 6.13.7" version="1.1" xmlns:xsi="http://www.w3.org/
                2001/XMLSchema-instance" xsi:schemaLocation="http://www.garmin.com/xmlschemas/GpxExtensions/v3 http://www.garmin.com/x
                mlschemas/GpxExtensions/v3/GpxExtensionsv3.xsd http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.x
                sd">
                - <metadata>
                - <link href="http://www.garmin.com">
                  <text>Garmin International</text>
                  </link> 
                  <time /> 
                - <bounds maxlat="66.0379370000" maxlon="94.2430450000" minlat="56.2382920000" minlon="38.3610960000" />
                  </metadata> 
                  </gpx>*/

                xDoc = new XmlDocument();
                XmlDeclaration decl = (XmlDeclaration)xDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "", "");
                decl.Encoding = "UTF-8";
                decl.Standalone = "no";
                xDoc.AppendChild(decl);
                // The node is created with an empty namespace URI, which lets the Load methods
                // find it with plain "gpx" paths in SelectSingleNode and no namespace manager.
                XmlNode header = xDoc.CreateNode(XmlNodeType.Element, "gpx", "");
                header.Attributes.Append(xDoc.CreateAttribute("xmlns"));
                header.Attributes["xmlns"].Value = "http://www.topografix.com/GPX/1/1";
                header.Attributes.Append(xDoc.CreateAttribute("creator"));
                header.Attributes["creator"].Value = Creator;
                header.Attributes.Append(xDoc.CreateAttribute("version"));
                header.Attributes["version"].Value = Version;
                header.Attributes.Append(xDoc.CreateAttribute("xmlns:xsi"));
                header.Attributes["xmlns:xsi"].Value = "http://www.w3.org/2001/XMLSchema-instance";
                header.Attributes.Append(xDoc.CreateAttribute("xsi:schemaLocation"));
                header.Attributes["xsi:schemaLocation"].Value = "http://www.garmin.com/xmlschemas/GpxExtensions/v3" +
                    " http://www.garmin.com/xmlschemas/GpxExtensions/v3/GpxExtensionsv3.xsd http://www.topografix.com/GPX/1/1" +
                    " http://www.topografix.com/GPX/1/1/gpx.xsd";

                XmlNode metada = xDoc.CreateNode(XmlNodeType.Element, "metadata", "");

                XmlNode link = xDoc.CreateNode(XmlNodeType.Element, "link", "");
                link.Attributes.Append(xDoc.CreateAttribute("href"));
                link.Attributes["href"].Value = "http://www.garmin.com";

                XmlNode text = xDoc.CreateNode(XmlNodeType.Element, "text", "");
                XmlNode val = xDoc.CreateNode(XmlNodeType.Text, "", "");
                val.Value = "Garmin International";
                text.AppendChild(val);
                link.AppendChild(text);

                metada.AppendChild(link);

                XmlNode time = xDoc.CreateNode(XmlNodeType.Element, "time", "");

                metada.AppendChild(time);

                // The time variable is reused here for the bounds element; the four attributes
                // stay empty until the Load methods fill them from the point extremes.
                time = xDoc.CreateNode(XmlNodeType.Element, "bounds", "");
                time.Attributes.Append(xDoc.CreateAttribute("maxlat"));
                time.Attributes.Append(xDoc.CreateAttribute("maxlon"));
                time.Attributes.Append(xDoc.CreateAttribute("minlat"));
                time.Attributes.Append(xDoc.CreateAttribute("minlon"));

                metada.AppendChild(time);

                header.AppendChild(metada);
                xDoc.AppendChild(header);
            }

            public void Save(String path)
            {
                xDoc.Save(path);
            }


            public bool LoadDataTablePoints(List<DataTable> gpsPnts, System.Drawing.Color color)
            {
                // Bounds accumulate over all tables. Maxima start at 0, minimum latitude at 90 and
                // minimum longitude at 180, so with no rows the bounds come out as 0/0/90/180.
                double MaxX = 0, MaxY = 0, MinX = 90, MinY = 180;
                // Captured once, so metadata/time records when the export ran.
                DateTime cur = DateTime.Now;
                XmlNode node, val;
                foreach (DataTable data in gpsPnts)
                {
                    /*
                    - <trk>
                    <name>Route Log 11.02.2012 09:57:32</name>
                    - <extensions>
                    - <gpxx:TrackExtension xmlns:gpxx="http://www.garmin.com/xmlschemas/GpxExtensions/v3">
                      <gpxx:DisplayColor>DarkBlue</gpxx:DisplayColor>
                      </gpxx:TrackExtension>
                      </extensions> 
                    */

                    XmlNode trk = xDoc.CreateNode(XmlNodeType.Element, "trk", "");

                    node = xDoc.CreateNode(XmlNodeType.Element, "name", "");
                    val = xDoc.CreateNode(XmlNodeType.Text, "", "");
                    // TableName becomes the track name, so tables read by GpxToDataTable keep
                    // their original names.
                    val.Value = data.TableName;

                    node.AppendChild(val);

                    trk.AppendChild(node);

                    XmlNode ext = xDoc.CreateNode(XmlNodeType.Element, "extensions", "");
                    XmlNode ext2 = xDoc.CreateNode(XmlNodeType.Element, "gpxx:TrackExtension", "gpxx");
                    ext2.Attributes.Append(xDoc.CreateAttribute("xmlns:gpxx"));
                    ext2.Attributes["xmlns:gpxx"].Value = "http://www.garmin.com/xmlschemas/GpxExtensions/v3";
                    // color.Name is the known-colour name, such as DarkBlue, for named colours and
                    // a hex ARGB string otherwise; the same text goes on every track.
                    ext2.InnerXml = "<gpxx:DisplayColor>" + color.Name + "</gpxx:DisplayColor>"; 
                    ext.AppendChild(ext2);

                    trk.AppendChild(ext);

                    /*
                    - <trkseg>
                    - <trkpt lat="58.8340250000" lon="87.3110080000">
                      <ele>73.1000000000</ele> 
                      <time>2012-02-11T04:57:35.0000000Z</time> 
                      </trkpt>
                     */

                    XmlNode trseg = xDoc.CreateNode(XmlNodeType.Element, "trkseg", "");

                    node = null;
                    foreach (DataRow row in data.Rows)
                    {
                        // The casts need non-null lat and lon cells; a DBNull there throws before
                        // CreateTRKPT is reached.
                        if (MaxX < (double)row["lat"])
                            MaxX = (double)row["lat"];
                        if (MaxY < (double)row["lon"])
                            MaxY = (double)row["lon"];
                        if ((double)row["lat"] < MinX)
                            MinX = (double)row["lat"];
                        if ((double)row["lon"] < MinY)
                            MinY = (double)row["lon"];

                        // A missing elevation is written as 1, and a missing time is passed as
                        // DateTime.MinValue, which CreateTRKPT takes as "write no time element".
                        node = CreateTRKPT((double)row["lat"], (double)row["lon"],
                            row["ele"] == DBNull.Value ? 1 : (double)row["ele"], row["time"] == DBNull.Value ? DateTime.MinValue :
                            (DateTime)row["time"]);
                        // CreateTRKPT returns null when building a point fails, so that point is
                        // skipped instead of stopping the export.
                        if (node != null)
                            trseg.AppendChild(node);
                    }
                    trk.AppendChild(trseg);

                    // Each finished trk goes under the root after metadata, in input order.
                    xDoc.SelectSingleNode("gpx").AppendChild(trk);
                }
                // Metadata time and bounds are written once, after all tracks, from the values
                // gathered in the loop.
                node = xDoc.SelectSingleNode("gpx/metadata/time");
                val = xDoc.CreateNode(XmlNodeType.Text, "", "");
                val.Value = GetDateTimeTZ(cur);

                node.AppendChild(val);
                node = xDoc.SelectSingleNode("gpx/metadata/bounds");

                // Formatted to seven decimals in the current culture, then any comma separator is
                // turned into a dot, so 58.834025 becomes "58.8340250" under either decimal
                // convention.
                node.Attributes["maxlat"].Value = MaxX.ToString("##.0000000").Replace(',', '.');
                node.Attributes["maxlon"].Value = MaxY.ToString("###.0000000").Replace(',', '.');
                node.Attributes["minlat"].Value = MinX.ToString("##.0000000").Replace(',', '.');
                node.Attributes["minlon"].Value = MinY.ToString("###.0000000").Replace(',', '.');
                xDoc.InnerXml = xDoc.InnerXml.Replace("schemaLocation", "xsi:schemaLocation");
                return true; 
            }

            /// <summary>
            /// Produces the same output as LoadDataTablePoints, but points come from each track's
            /// TrackPoints values in that collection's order, and every track is named "Track".
            /// </summary>
            public bool LoadGpsTracksPoints(List<GPSTrack> gpsPnts, System.Drawing.Color  color)
            {
                double MaxX = 0, MaxY = 0, MinX = 90, MinY = 180;
                DateTime cur = DateTime.Now;
                XmlNode node, val;
                foreach (GPSTrack data in gpsPnts)
                {
                    /*
                    - <trk>
                    <name>Route Log 11.02.2012 09:57:32</name>
                    - <extensions>
                    - <gpxx:TrackExtension xmlns:gpxx="http://www.garmin.com/xmlschemas/GpxExtensions/v3">
                      <gpxx:DisplayColor>DarkBlue</gpxx:DisplayColor>
                      </gpxx:TrackExtension>
                      </extensions> 
                    */

                    XmlNode trk = xDoc.CreateNode(XmlNodeType.Element, "trk", "");

                    node = xDoc.CreateNode(XmlNodeType.Element, "name", "");
                    val = xDoc.CreateNode(XmlNodeType.Text, "", "");
                    val.Value = "Track"; 

                    node.AppendChild(val);

                    trk.AppendChild(node);

                    XmlNode ext = xDoc.CreateNode(XmlNodeType.Element, "extensions", "");
                    XmlNode ext2 = xDoc.CreateNode(XmlNodeType.Element, "gpxx:TrackExtension", "gpxx");
                    ext2.Attributes.Append(xDoc.CreateAttribute("xmlns:gpxx"));
                    ext2.Attributes["xmlns:gpxx"].Value = "http://www.garmin.com/xmlschemas/GpxExtensions/v3";
                    ext2.InnerXml = "<gpxx:DisplayColor>" + color.Name + "</gpxx:DisplayColor>";
                    ext.AppendChild(ext2);

                    trk.AppendChild(ext);

                    /*
                    - <trkseg>
                    - <trkpt lat="58.8340250000" lon="87.3110080000">
                      <ele>73.1000000000</ele> 
                      <time>2012-02-11T04:57:35.0000000Z</time> 
                      </trkpt>
                     */

                    XmlNode trseg = xDoc.CreateNode(XmlNodeType.Element, "trkseg", "");

                    node = null;
                    foreach (GPSPoint row in data.TrackPoints.Values)
                    {
                        if (MaxX < row.Latitude)
                            MaxX = row.Latitude;
                        if (MaxY < row.Longitude)
                            MaxY = row.Longitude;
                        if (row.Latitude < MinX)
                            MinX = row.Latitude;
                        if (row.Longitude < MinY)
                            MinY = row.Longitude;

                        // Altitude is passed as a whole number; a point whose DateTime is MinValue
                        // gets no time element.
                        node = CreateTRKPT(row.Latitude, row.Longitude, row.Altitude, row.DateTime);
                        if (node != null)
                            trseg.AppendChild(node);
                    }
                    trk.AppendChild(trseg);

                    xDoc.SelectSingleNode("gpx").AppendChild(trk);
                }
                node = xDoc.SelectSingleNode("gpx/metadata/time");
                val = xDoc.CreateNode(XmlNodeType.Text, "", "");
                val.Value = GetDateTimeTZ(cur);

                node.AppendChild(val);
                node = xDoc.SelectSingleNode("gpx/metadata/bounds");

                node.Attributes["maxlat"].Value = MaxX.ToString("##.0000000").Replace(',', '.');
                node.Attributes["maxlon"].Value = MaxY.ToString("###.0000000").Replace(',', '.');
                node.Attributes["minlat"].Value = MinX.ToString("##.0000000").Replace(',', '.');
                node.Attributes["minlon"].Value = MinY.ToString("###.0000000").Replace(',', '.');
                xDoc.InnerXml = xDoc.InnerXml.Replace("schemaLocation", "xsi:schemaLocation");
                return true;
            }

            /// <summary>
            /// Builds one trkpt with lat and lon attributes, an ele child that is always present,
            /// and a time child unless DTime is MinValue; any exception yields null.
            /// </summary>
            private XmlNode CreateTRKPT(double lat, double lon, double elev, DateTime DTime)
            {
                /*
                <trkpt lat="58.8340250000" lon="87.3110080000">
                <ele>73.1000000000</ele> 
                <time>2012-02-11T04:57:35.0000000Z</time> 
                </trkpt>
                 */
                try
                {
                    XmlNode trkpt = xDoc.CreateNode(XmlNodeType.Element, "trkpt", "");
                    trkpt.Attributes.Append(xDoc.CreateAttribute("lat"));
                    trkpt.Attributes.Append(xDoc.CreateAttribute("lon"));
                    trkpt.Attributes["lat"].Value = lat.ToString("##.0000000").Replace(',', '.');
                    trkpt.Attributes["lon"].Value = lon.ToString("###.0000000").Replace(',', '.');

                    XmlNode ele = xDoc.CreateNode(XmlNodeType.Element, "ele", "");

                    XmlNode val = xDoc.CreateNode(XmlNodeType.Text, "", "");
                    // Uses the current culture's default number format and swaps a comma separator
                    // for a dot, so 73.1 is written as "73.1".
                    val.Value = elev.ToString().Replace(',', '.');
                    ele.AppendChild(val);

                    trkpt.AppendChild(ele);
                    if (DTime != DateTime.MinValue)
                    {

                        XmlNode time = xDoc.CreateNode(XmlNodeType.Element, "time", "");
                        val = xDoc.CreateNode(XmlNodeType.Text, "", "");
                        val.Value = GetDateTimeTZ(DTime);
                        time.AppendChild(val);

                        trkpt.AppendChild(time);
                    }
                    return trkpt;
                }
                catch { return null; }

            }

            /// <summary>
            /// Assembles year-month-dayThh:mm:ssZ from the fields as stored, with no time-zone
            /// conversion and no fractional seconds; month 3 and minute 5 come out as "03" and
            /// "05".
            /// </summary>
            private string GetDateTimeTZ(DateTime DTime)
            {
                return DTime.Year.ToString() + "-" + AddZero(DTime.Month.ToString()) + "-" + AddZero(DTime.Day.ToString()) + "T" +
                    AddZero(DTime.Hour.ToString()) + ":" + AddZero(DTime.Minute.ToString()) + ":" + AddZero(DTime.Second.ToString()) + "Z";
            }

            /// <summary>
            /// Pads only one-character strings, which is enough for month, day, hour, minute and
            /// second because none exceeds two digits; the year is never passed through here.
            /// </summary>
            private string AddZero(string s)
            {
                if (s.Length == 1)
                    return "0" + s;
                else return s;
            }

        }
    }
}
