/*
 * Contracts for map-drawable objects: common identity, text and visibility members, a style
 * holder, and bitmap, polygon and mobile-object specialisations that combine them.
 */
using System.Collections.Generic;
using System.Drawing;
using Data.Gis.Model.Style;

namespace Data.Gis.Model.BaseObject
{
    public interface IDraw 
    {
        string ID { get; }
        object ID2 { get; set; }
        string Name { get; }
        string Hint { get; }
        string Label { get; } //подпись
        List<KeyValuePair<string, object>> NamedProperties { get; set; }
        bool Visible { get; set; }
        int DrawPriority { get; set; }

    }

    public interface IStyle
    {
        object Style { get; set; }
    }

    public interface IDrawBitmap : IDraw
    { 
        Bitmap Bitmap { get; set; }
        string BitmapName { get; set; }
        Size BitmapSize { get; set; }
    }

    public interface IDrawPolygon : IDraw, IStyle, System.ICloneable
    {
        /// <summary>
        /// Hides IDraw.ID with a version that adds a setter; Label and Hint in IDrawMobObject
        /// likewise redeclare the inherited read-only members.
        /// </summary>
        new string ID{ get; set; }
        Data.Gis.Model.GeoObject.Geometries.MultiPolygon Polygon { get; set; }
    }

    public interface IDrawMobObject  : IDrawBitmap, IStyle
    {
        string Nick { get; }
        string Label { get; }
        string Hint { get; }
        object TrackStyle { get; set; }
        object FlyAreaStyle { get; set; }
        GPSPoint GPSLocation { get; set; }
        bool IsMoved { get; set; }
        string Number { get; }
        string AutoCenteringGroup { get; set; }
        bool IsSelected { get; set; }
    }
}
