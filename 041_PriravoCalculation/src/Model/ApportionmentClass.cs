/*
 * Holds one apportionment area: its polygon outline, stand attributes, and the weather territory
 * and meteostation ids. Each ordered property carries a DataMember order. IsGood marks usable
 * records. Contains tests a point against a cached envelope box first and then against the exact
 * polygon. The Wkpo link and the computed BoundingBox carry no DataMember.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Data.Gis.Model.GeoObject.Geometries;
using Priravo.Calculation.Model.Forecast;
using Priravo.Calculation.Services;

namespace Priravo.Calculation.Model
{
    public class ApportionmentClass
    {
        private WeatherFireClass _wkpo;

        private string _id;
        private string _name;
        private Polygon _polygon;
        /// <summary>
        /// Cache used only by Contains. It is filled from the polygon envelope on the first call
        /// and reused on later calls.
        /// </summary>
        private BoundingBox boundingBox;
        private double _windV;
        private double _completeness;
        private Dictionary<string, int> _composition;
        private string _provodink;
        private double _age;
        private double _averageHeight;
        private string _weatherTerritoryId;
        private string _weatherMeteostationId;

        /// <summary>
        /// True only when a polygon with at least one coordinate and a composition both exist; an
        /// empty composition dictionary still passes.
        /// </summary>
        public bool IsGood()
        {
            return _polygon != null && _polygon.Coordinates.Length > 0 && _composition != null;
        }

        /// <summary>
        /// Polygon must be set before the first call, because the envelope is read from it. The box
        /// test runs first so points outside the envelope are rejected before the exact polygon
        /// test, and &amp;&amp; stops at the first false check.
        /// </summary>
        public bool Contains(Point geom)
        {
            if (boundingBox == null)
            {
                boundingBox = (BoundingBox)_polygon.EnvelopeInternal;
            }
            return (boundingBox != null && boundingBox.Contains(geom) && _polygon.Contains(geom));
        }

        public WeatherFireClass Wkpo
        {
            get { return _wkpo; }
            set { _wkpo = value; }
        }

        [DataMember(Order = 1)]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataMember(Order = 2)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember(Order = 3)]
        public Polygon Polygon
        {
            get { return _polygon; }
            set { _polygon = value; }
        }

        /// <summary>
        /// Recomputed from the polygon on every read and null when there is no polygon; it neither
        /// reads nor fills the cached field used by Contains.
        /// </summary>
        public BoundingBox BoundingBox
        {
            get
            {
                return _polygon != null ? (BoundingBox)_polygon.EnvelopeInternal : null;
            }
        }

        [DataMember(Order = 4)]
        public double WindV
        {
            get { return _windV; }
            set { _windV = value; }
        }

        [DataMember(Order = 5)]
        public double Completeness
        {
            get { return _completeness; }
            set { _completeness = value; }
        }

        [DataMember(Order = 6)]
        public Dictionary<string, int> Composition
        {
            get { return _composition; }
            set { _composition = value; }
        }

        [DataMember(Order = 7)]
        public string Provodink
        {
            get { return _provodink; }
            set { _provodink = value; }
        }

        [DataMember(Order = 8)]
        public double Age
        {
            get { return _age; }
            set { _age = value; }
        }

        [DataMember(Order = 9)]
        public double AverageHeight
        {
            get { return _averageHeight; }
            set { _averageHeight = value; }
        }

        [DataMember(Order = 10)]
        public string WeatherTerritoryId
        {
            get { return _weatherTerritoryId; }
            set { _weatherTerritoryId = value; }
        }

        [DataMember(Order = 11)]
        public string WeatherMeteostationId
        {
            get { return _weatherMeteostationId; }
            set { _weatherMeteostationId = value; }
        }
    }
}
