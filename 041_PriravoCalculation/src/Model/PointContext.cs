/*
 * Pairs a point's state with the apportionment area linked to it.
 */
using Data.Gis.Model.GeoObject.Geometries;

namespace Priravo.Calculation.Model
{
    class PointContext
    {
        public PointState State { get; set; }
        public ApportionmentClass Apportionment { get; set; }
    }
}
