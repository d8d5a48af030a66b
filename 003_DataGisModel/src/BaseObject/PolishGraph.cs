/*
 * Builds a road graph from a text map file made of blank-line-separated sections. Sections with
 * [POLYLINE] become PolishPolyline objects with geometry and shared nodes, and sections with
 * [Restrict] become PolishRestrict objects that refer back to those nodes and polylines. Nodes are
 * shared through the Nodes dictionary, keyed by the node number in the file, so polylines that
 * meet at a node hold the same GPSPoint instance. Polylines are parsed fully before restrictions,
 * because restrictions only resolve IDs that already exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Data.Gis.Model.GeoObject;
using Data.Gis.Model.GeoObject.Converters.WellKnownText;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.Style;
using Torsalin.Common.Data;

namespace Data.Gis.Model.BaseObject
{
    public class PolishGraph
    {
        /// <summary>
        /// Count of polylines that had no RoadID; it is used to hand out substitute IDs counting
        /// down from Int32.MaxValue, and it keeps growing across repeated ParseFile calls.
        /// </summary>
        private int _countPolylinesWithoutID = 0;
        public Dictionary<int, GPSPoint> Nodes { get; private set; }
        public Dictionary<int, PolishPolyline> Polylines { get; private set; }
        public List<PolishRestrict> Restricts { get; private set; }
        public List<string> StreetNames { get; private set; }

        public PolishGraph()
        {
            Nodes = new Dictionary<int, GPSPoint>();
            Polylines = new Dictionary<int, PolishPolyline>(); 
            Restricts = new List<PolishRestrict>();
            StreetNames = new List<string>();
        }
        public PolishGraph(string fileName, List<OsmRoad> ignoreOsmRoads) : this()
        {
            ParseFile(fileName, ignoreOsmRoads);
        }

        /// <summary>
        /// Results accumulate into the existing collections. A second call adds to them, and a
        /// RoadID that was already seen makes Polylines.Add throw ArgumentException.
        /// </summary>
        public void ParseFile(string fileName, List<OsmRoad> ignoreOsmRoads)
        {
            // Starts from every OsmRoad name and removes the ignored ones; a polyline section is
            // kept only if one of the remaining names appears in it.
            List<string> osmRoads = new List<string>();
            osmRoads.AddRange(Enum.GetNames(typeof(OsmRoad)));
            if (ignoreOsmRoads != null)
            {
                foreach (OsmRoad road in ignoreOsmRoads)
                    osmRoads.Remove(road.ToString());
            }

            // Sections are separated by an empty line in CRLF form; files that use only LF line
            // endings would come through as one section.
            string[] dataStrings = File.ReadAllText(fileName, Encoding.Default).ToString().Split(new string[] { "\r\n\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            List<StringBuilder> dataStringsPolyline = new List<StringBuilder>();
            List<StringBuilder> dataStringsRestrict = new List<StringBuilder>();
            for (int i = 0; i < dataStrings.Length; i++)
            {
                // A section is dropped entirely if the word "error" appears anywhere in it, in any
                // case.
                if (!dataStrings[i].ToLower().Contains("error"))
                {
                    if (dataStrings[i].ToLower().Contains("[polyline]") && ContainsOsmRoadType(osmRoads, dataStrings[i]))
                        dataStringsPolyline.Add(new StringBuilder(dataStrings[i]));

                    if (dataStrings[i].ToLower().Contains("[restrict]"))
                        dataStringsRestrict.Add(new StringBuilder(dataStrings[i]));
                }
            }

            foreach (StringBuilder sb in dataStringsPolyline)
            {
                #region Polyline
                string wkt = "";
                Dictionary<int, int> tmpNodes = new Dictionary<int, int>();
                string[] pars = sb.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                PolishPolyline pp = new PolishPolyline();
                foreach (string par in pars)
                {
                    // The wayid and highway lines are found by Contains rather than by prefix, and
                    // the literal ";wayid=" or ";highway=" is stripped after the spaces are
                    // removed.
                    if (par.ToLower().Contains("wayid"))
                        pp.OsmWayID = par.ToLower().Replace(" ", "").Replace(";wayid=", "");

                    // The highway value is accepted only if it names an OsmRoad member; otherwise
                    // the constructor default, unclassified, is kept.
                    if (par.ToLower().Contains("highway") && Enum.IsDefined(typeof(OsmRoad), (par.ToLower().Replace(" ", "").Replace(";highway=", ""))))
                        pp.OsmRoadType = (OsmRoad)Enum.Parse(typeof(OsmRoad), par.ToLower().Replace(" ", "").Replace(";highway=", ""));

                    if (par.Length >= 4 && par.Substring(0, 4).ToLower() == "type")
                        pp.RoadType = par.ToLower().Replace("type=", "");

                    if (par.Length >= 8 && par.Substring(0, 8).ToLower() == "endlevel")
                    {
                        int level = 0;
                        // A malformed EndLevel leaves 0, because TryParse writes 0 on failure.
                        int.TryParse(par.ToLower().Replace("endlevel=", ""), out level);
                        pp.EndLevel = level;
                    }

                    if (par.Length >= 5 && par.Substring(0, 5).ToLower() == "data0")
                    {
                        pp.Data = par.ToLower().Replace("data0=", "");
                        wkt = par.ToLower().Replace("data0=", "");
                        // Converts the point list to WKT. For example, "(1,2),(3,4)" becomes "(1
                        // 2,3 4)" and then "LINESTRING(1 2,3 4)". The % character is a temporary
                        // marker for the separators between points.
                        wkt = wkt.Replace("),(", "%");
                        wkt = wkt.Replace(",", " ");
                        wkt = wkt.Replace("%", ",");
                        wkt = "LINESTRING" + wkt;
                    }

                    if (par.Length >= 5 && par.Substring(0, 5).ToLower() == "label")
                    {
                        // The label keeps its original case; only the exact prefix "Label=" is
                        // removed. Each distinct label is added to StreetNames once.
                        pp.Label = par.Replace("Label=", "");
                        if(!StreetNames.Contains(pp.Label))
                            StreetNames.Add(pp.Label);
                    }

                    if (par.Length >= 6 && par.Substring(0, 6).ToLower() == "roadid")
                    {
                        int rId = 0;
                        int.TryParse(par.ToLower().Replace("roadid=", ""), out rId);
                        pp.RoadID = rId;
                    }

                    if (par.Length >= 11 && par.Substring(0, 11).ToLower() == "routeparams")
                        pp.RouteParams = par.ToLower().Replace("routeparams=", "");

                    if (par.Length >= 3 && par.Substring(0, 3).ToLower() == "nod")
                    {
                        // Removes the prefix "nod" + N + "=", where N is the number of Nod lines
                        // already read, so the lines are expected to be numbered in order. The
                        // first value is the vertex index and the second is the node number.
                        // int.Parse throws on malformed text, and a repeated vertex index makes
                        // Add throw.
                        string[] pntString = par.ToLower().Replace("nod" + tmpNodes.Count + "=", "").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        tmpNodes.Add(int.Parse(pntString[0]), int.Parse(pntString[1]));
                    }
                }
                // A polyline with no RoadID line keeps the sentinel -1 and gets a substitute ID.
                // The first such polyline gets Int32.MaxValue - 1 = 2147483646, the next
                // 2147483645, and so on.
                if (pp.RoadID == -1)
                {
                    _countPolylinesWithoutID += 1;
                    pp.RoadID = Int32.MaxValue - _countPolylinesWithoutID;
                }
                // CoordinateOrientation is static shared state. It must be set before Parse and
                // set back to Standart afterwards, also when Parse throws.
                GeometryFromWKT.CoordinateOrientation = GeometryFromWKT.CoordOrientation.Reverse;
                LineString ls;
                try
                {
                    ls = (LineString)GeometryFromWKT.Parse(wkt);
                }
                finally
                {
                    GeometryFromWKT.CoordinateOrientation = GeometryFromWKT.CoordOrientation.Standart;
                }

                // Vertices listed in a Nod line reuse or create the shared node with that number,
                // and their ID2 is set to the node number. All other vertices get a fresh
                // GPSPoint. The Y and X values of the parsed vertex are passed to the constructor
                // in that order.
                for (int i = 0; i < ls.Vertices.Count; i++)
                {
                    GPSPoint gpsPnt = null;
                    if (tmpNodes.ContainsKey(i))
                    {
                        if (Nodes.ContainsKey(tmpNodes[i]))
                            gpsPnt = Nodes[tmpNodes[i]];
                        else
                        {
                            gpsPnt = new GPSPoint(cGuid.Guid(), ls.Vertices[i].Y, ls.Vertices[i].X, DateTime.Now);
                            gpsPnt.ID2 = tmpNodes[i];
                            Nodes.Add(tmpNodes[i], gpsPnt);
                        }
                    }
                    else
                        gpsPnt = new GPSPoint(cGuid.Guid(), ls.Vertices[i].Y, ls.Vertices[i].X, DateTime.Now);
                    
                    pp.Nodes.Add(gpsPnt);
                }

                Polylines.Add(pp.RoadID, pp);
                #endregion
            }

            foreach (StringBuilder sb in dataStringsRestrict)
            {
                #region Restrict

                string[] pars = sb.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                PolishRestrict pr = new PolishRestrict();
                for (int i = 0; i < pars.Length; i++)
                {
                    // Node numbers that are not in Nodes are skipped silently, and the same
                    // applies to road IDs below. int.Parse still throws on text that is not a
                    // number.
                    if (pars[i].Length >= 11 && pars[i].Substring(0, 11).ToLower() == "traffpoints")
                    {
                        string[] npIDs = pars[i].ToLower().Replace("traffpoints=", "").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int j = 0; j < npIDs.Length; j++)
                        {
                            if (Nodes.ContainsKey(int.Parse(npIDs[j])))
                                pr.TraffPoints.Add(Nodes[int.Parse(npIDs[j])]);
                        }
                    }

                    if (pars[i].Length >= 10 && pars[i].Substring(0, 10).ToLower() == "traffroads")
                    {
                        string[] polyIDs = pars[i].ToLower().Replace("traffroads=", "").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int j = 0; j < polyIDs.Length; j++)
                        {
                            if (Polylines.ContainsKey(int.Parse(polyIDs[j])))
                                pr.TraffRoads.Add(Polylines[int.Parse(polyIDs[j])]);
                        }
                    }
                }
                // A restriction is kept only if at least 2 roads and 3 points resolved; otherwise
                // it is discarded.
                if (pr.TraffRoads.Count >= 2 && pr.TraffPoints.Count >= 3)
                    Restricts.Add(pr);
                #endregion
            }
            dataStringsRestrict.Clear();
            dataStringsRestrict = null;
            dataStringsPolyline.Clear();
            dataStringsPolyline = null;
        }

        /// <summary>
        /// This is an ordinal, case-sensitive whole-word match against the whole section text.
        /// </summary>
        private bool ContainsOsmRoadType(List<string> allOsmRoads, string needLine)
        {
            foreach (string osmRoad in allOsmRoads)
            {
                int idx = needLine.IndexOf(osmRoad, StringComparison.Ordinal);
                while (idx >= 0)
                {
                    int end = idx + osmRoad.Length;
                    // A match counts only when the characters on both sides are not letters,
                    // digits or underscores. For example, "trunk" inside "trunk_link" is rejected
                    // because '_' follows it, and "track" inside "tracktype" is rejected because
                    // 't' follows it.
                    bool startOk = idx == 0 || !IsRoadNameChar(needLine[idx - 1]);
                    bool endOk = end >= needLine.Length || !IsRoadNameChar(needLine[end]);
                    if (startOk && endOk)
                        return true;
                    // Searches again one character further on, so a name that first appears inside
                    // a longer word can still match later as a whole word.
                    idx = needLine.IndexOf(osmRoad, idx + 1, StringComparison.Ordinal);
                }
            }
            return false;
        }

        private static bool IsRoadNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

    }
}
