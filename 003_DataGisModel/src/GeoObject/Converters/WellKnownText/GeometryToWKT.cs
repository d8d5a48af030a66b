using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.GeoObject.Converters.WellKnownText
{
    /// <summary>
    /// Writes geometries as Well-known Text, "x y" per coordinate, invariant culture.
    /// </summary>
    public static class GeometryToWKT
    {
        public static string Write(Geometry geometry)
        {
            var sb = new StringBuilder();
            Append(sb, geometry);
            return sb.ToString();
        }

        private static void Append(StringBuilder sb, Geometry g)
        {
            if (g is Point)
            {
                sb.Append("POINT ");
                var p = (Point)g;
                if (p.IsEmpty()) sb.Append("EMPTY");
                else AppendList(sb, new[] { p }, AppendCoordinate);
            }
            else if (g is LineString)
            {
                sb.Append("LINESTRING ");
                AppendList(sb, ((LineString)g).Vertices, AppendCoordinate);
            }
            else if (g is Polygon)
            {
                sb.Append("POLYGON ");
                AppendPolygon(sb, (Polygon)g);
            }
            else if (g is MultiPoint)
            {
                sb.Append("MULTIPOINT ");
                AppendList(sb, ((MultiPoint)g).Points, (s, p) => AppendList(s, new[] { p }, AppendCoordinate));
            }
            else if (g is MultiLineString)
            {
                sb.Append("MULTILINESTRING ");
                AppendList(sb, ((MultiLineString)g).LineStrings, (s, l) => AppendList(s, l.Vertices, AppendCoordinate));
            }
            else if (g is MultiPolygon)
            {
                sb.Append("MULTIPOLYGON ");
                AppendList(sb, ((MultiPolygon)g).Polygons, AppendPolygon);
            }
            else if (g is GeometryCollection)
            {
                sb.Append("GEOMETRYCOLLECTION ");
                AppendList(sb, new List<Geometry>((GeometryCollection)g), Append);
            }
            else
                throw new NotSupportedException("Geometry type not supported: " + g.GetType().Name);
        }

        private static void AppendPolygon(StringBuilder sb, Polygon p)
        {
            if (p.IsEmpty())
            {
                sb.Append("EMPTY");
                return;
            }
            var rings = new List<LinearRing> { p.ExteriorRing };
            rings.AddRange(p.InteriorRings);
            AppendList(sb, rings, (s, r) => AppendList(s, r.Vertices, AppendCoordinate));
        }

        private static void AppendCoordinate(StringBuilder sb, Point p)
        {
            sb.Append(p.X.ToString("R", CultureInfo.InvariantCulture)).Append(' ')
              .Append(p.Y.ToString("R", CultureInfo.InvariantCulture));
        }

        private static void AppendList<T>(StringBuilder sb, IEnumerable<T> items, Action<StringBuilder, T> appendItem)
        {
            bool first = true;
            foreach (T item in items)
            {
                sb.Append(first ? "(" : ", ");
                appendItem(sb, item);
                first = false;
            }
            sb.Append(first ? "EMPTY" : ")");
        }
    }
}
