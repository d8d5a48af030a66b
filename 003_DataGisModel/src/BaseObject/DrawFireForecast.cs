/*
 * Wraps one polygon, given as text and parsed by GeometryFromWKT, into a drawable, styleable map
 * object. The constructor places the parsed polygon as the only member of a new MultiPolygon and
 * stores the ID and caption strings; Name, Hint and Label cannot be changed after construction.
 * Clone builds a new instance through the same constructor from the string form of the current
 * MultiPolygon.
 */
using System;
using System.Collections.Generic;
using Data.Gis.Model.GeoObject.Converters.WellKnownText;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.BaseObject
{
    public class DrawFireForecast : IDrawPolygon,
                                    IDraw,
                                    IStyle, ICloneable
    {
        #region Constructor
        public DrawFireForecast(string id, string wktPolygon, string name, string label, string hint)
        {
            NamedProperties = new List<KeyValuePair<string, object>>();

            this.ID = id;
            this.Name = name;
            this.Label = label;
            this.Hint = hint;

            // If the text does not describe a single Polygon, the `as` cast yields null, and that
            // null is what gets added to the MultiPolygon.
            var polygon = GeometryFromWKT.Parse(wktPolygon) as Polygon;
            this.Polygon = new MultiPolygon();
            Polygon.Polygons.Add(polygon);
            // Puts the parser's static orientation setting back to Standart, the same value
            // ISDMFire's constructor restores after its reversed parse.
            GeometryFromWKT.CoordinateOrientation = GeometryFromWKT.CoordOrientation.Standart;
            this.Visible = true;
        }
        #endregion
        #region IDraw Members

        public string ID { get; set; }

        public object ID2 { get; set; }

        public string Name { get; private set; }

        public string Hint { get; private set; }

        public string Label { get; private set; }

        public List<KeyValuePair<string, object>> NamedProperties { get; set; }

        public bool Visible { get; set; }

        public int DrawPriority { get; set; }

        #endregion
        #region IStyle Members

        public object Style { get; set; }

        #endregion
        #region IDrawPolygon Members

        public MultiPolygon Polygon { get; set; }

        #endregion
        #region Clone
        public object Clone()
        {
            // Only the ID, the geometry text and the three captions reach the copy; ID2, Style,
            // DrawPriority and the NamedProperties entries do not, and the copy starts visible.
            return new DrawFireForecast(ID,Polygon.ToString(),Name,Label,Hint);
        }
        #endregion
    }
}
