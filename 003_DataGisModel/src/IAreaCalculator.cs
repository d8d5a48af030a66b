/*
 * Contract for computing the area enclosed by a list of GPS points.
 */
using System.Collections.Generic;
using Data.Gis.Model.BaseObject;

namespace Data.Gis.Model
{
    public interface IAreaCalculator
    {
        double GetPolygonSquare(List<GPSPoint> points);
    }
}
