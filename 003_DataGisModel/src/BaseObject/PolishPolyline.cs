/*
 * Holds one road section from the map file: its raw point data, label, routing parameters, OSM
 * category and way ID, level, road ID, and the ordered GPSPoints along it.
 */
using System.Collections.Generic;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.BaseObject
{
    public class PolishPolyline
    {
        public string Data { get; set; }
        public string Label{ get; set; }
        public string RouteParams{ get; set; }
        public OsmRoad OsmRoadType{ get; set; }
        public int EndLevel{ get; set; }
        public int RoadID{ get; set; }
        
        public string OsmWayID{ get; set; }
        public string RoadType { get; set; }

        public List<GPSPoint> Nodes { get; private set; }
        
        public PolishPolyline()
        {
            // These defaults apply when a section has no highway or RoadID line. ParseFile treats
            // RoadID -1 as missing and replaces it.
            OsmRoadType = OsmRoad.unclassified;
            Nodes = new List<GPSPoint>();
            RoadID = -1;
        }

    }
}
