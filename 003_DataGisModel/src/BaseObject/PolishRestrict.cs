/*
 * A turn restriction that lists the node points and road polylines it involves; both lists refer
 * to objects held by the graph.
 */
using System.Collections.Generic;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.BaseObject
{
    public class PolishRestrict
    {
        public List<GPSPoint> TraffPoints { get; private set; }
        public List<PolishPolyline> TraffRoads { get; private set; }
        
        public PolishRestrict()
        {
            TraffPoints = new List<GPSPoint>();
            TraffRoads = new List<PolishPolyline>();
        }

    }
}
