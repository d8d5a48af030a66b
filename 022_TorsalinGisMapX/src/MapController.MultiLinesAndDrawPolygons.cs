namespace Torsalin.Gis.MapX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Data.Gis.Model.BaseObject;
    using Data.Gis.Model.GeoObject.Geometries;
    using Data.Gis.Model.MapController;

    /// <summary>
    /// Members of IMapController that the MapX controller carries out through its own drawing of
    /// lines and polygons.
    /// </summary>
    public partial class MapController
    {
        /// <summary>
        /// Each line of the multi-line is drawn on the layer as a line of its own.
        /// </summary>
        public void DrawMultiLine(DrawMultiLine multiLine, string layerName, bool update, bool drawPoints, Hashtable addParams)
        {
            foreach (DrawLine line in multiLine.DrawLines)
                DrawLine(line, layerName, update, drawPoints, addParams);
        }

        public void RemoveMultiLine(DrawMultiLine multiLine, string layerName)
        {
            foreach (DrawLine line in multiLine.DrawLines)
                RemoveLine(line, layerName);
        }

        /// <summary>
        /// The polygon is drawn as a one-part IDrawPolygon that keeps its ID, style and labels.
        /// </summary>
        public void DrawPolygone(DrawPolygon polyg, string layerName, Hashtable addParams)
        {
            DrawPolygone(new DrawPolygonItem(polyg), layerName, addParams);
        }

        public void RemovePolygone(DrawPolygon polyg, string layerName)
        {
            RemovePolygone(polyg.ID, layerName);
        }

        // Mobile objects are drawn on this map as IDrawMobObject; the track player and the
        // out-of-screen check belong to the tile map.
        void IMapController.DrawMobileObject(MobileObject mobObj)
        {
            throw new NotSupportedException();
        }

        void IMapController.RemoveMobileObject(MobileObject mobObj)
        {
            throw new NotSupportedException();
        }

        void IMapController.SetTrackPlayer(TrackPlayer trackPlayer)
        {
            throw new NotSupportedException();
        }

        void IMapController.SetGeomToCheckOutOfScreen(IList<Geometry> geoms)
        {
            throw new NotSupportedException();
        }

        private class DrawPolygonItem : IDrawPolygon
        {
            private readonly DrawPolygon polygon;

            public DrawPolygonItem(DrawPolygon polygon)
            {
                this.polygon = polygon;
            }

            public string ID { get { return polygon.ID; } set { polygon.ID = value; } }
            public object ID2 { get { return polygon.ID2; } set { polygon.ID2 = value; } }
            public string Name { get { return polygon.Name; } }
            public string Hint { get { return polygon.Hint; } }
            public string Label { get { return polygon.Label; } }
            public List<KeyValuePair<string, object>> NamedProperties { get { return polygon.NamedProperties; } set { polygon.NamedProperties = value; } }
            public bool Visible { get { return polygon.Visible; } set { polygon.Visible = value; } }
            public int DrawPriority { get; set; }
            public object Style { get { return polygon.Style; } set { polygon.Style = value; } }

            public MultiPolygon Polygon
            {
                get
                {
                    return new MultiPolygon(new List<Polygon> { new Polygon(new LinearRing(polygon.ExteriorRing.GetLineString().Vertices),
                        polygon.InteriorRings.Select(r => new LinearRing(r.GetLineString().Vertices)).ToList<LinearRing>()) });
                }
                set { throw new NotSupportedException(); }
            }

            public object Clone()
            {
                return MemberwiseClone();
            }
        }
    }
}
