using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Data.Gis.Model.GeoObject.CoordinateSystems;

namespace Data.Gis.Model.GeoObject.Converters.WellKnownText
{
    /// <summary>
    /// Reads a coordinate system from its Well-known Text (the text of a .prj file): GEOGCS and
    /// PROJCS with their names, datum and AUTHORITY codes.
    /// </summary>
    public static class CoordinateSystemWktReader
    {
        private class Node
        {
            public string Keyword;
            public readonly List<object> Items = new List<object>();

            public string Text(int i) { return Items.Count > i ? Items[i] as string : null; }
            public Node Child(string keyword) { return Items.OfType<Node>().FirstOrDefault(n => n.Keyword.Equals(keyword, StringComparison.OrdinalIgnoreCase)); }
        }

        public static CoordinateSystem Parse(string wkt)
        {
            if (string.IsNullOrWhiteSpace(wkt))
                throw new ArgumentException("Пустое описание системы координат");
            int pos = 0;
            var root = ReadNode(wkt, ref pos);
            switch (root.Keyword.ToUpperInvariant())
            {
                case "GEOGCS":
                    return Geographic(root);
                case "PROJCS":
                    var geog = root.Child("GEOGCS") == null ? null : Geographic(root.Child("GEOGCS"));
                    var pcs = new ProjectedCoordinateSystem
                    {
                        Name = root.Text(0),
                        GeographicCoordinateSystem = geog,
                        HorizontalDatum = geog == null ? null : geog.HorizontalDatum,
                        Projection = root.Child("PROJECTION") == null ? null : root.Child("PROJECTION").Text(0)
                    };
                    SetAuthority(pcs, root);
                    return pcs;
                default:
                    throw new NotSupportedException("Неподдерживаемая система координат: " + root.Keyword);
            }
        }

        private static GeographicCoordinateSystem Geographic(Node node)
        {
            var datumNode = node.Child("DATUM");
            var datum = new HorizontalDatum { Name = datumNode == null ? "" : datumNode.Text(0), DatumType = DatumType.HD_Classic };
            if (datumNode != null)
                SetAuthority(datum, datumNode);
            var gcs = new GeographicCoordinateSystem { Name = node.Text(0), HorizontalDatum = datum };
            SetAuthority(gcs, node);
            return gcs;
        }

        private static void SetAuthority(Info info, Node node)
        {
            var auth = node.Child("AUTHORITY");
            long code;
            if (auth == null)
                return;
            info.Authority = auth.Text(0);
            if (long.TryParse(auth.Text(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                info.AuthorityCode = code;
        }

        /// <summary>
        /// KEYWORD[item, item, ...] where an item is a quoted text, a number or another node.
        /// </summary>
        private static Node ReadNode(string s, ref int pos)
        {
            var node = new Node();
            int start = pos;
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_')) pos++;
            node.Keyword = s.Substring(start, pos - start).Trim();
            SkipSpace(s, ref pos);
            if (pos >= s.Length || (s[pos] != '[' && s[pos] != '('))
                return node;
            pos++;
            while (true)
            {
                SkipSpace(s, ref pos);
                if (pos >= s.Length)
                    throw new FormatException("Незавершённое описание системы координат");
                char c = s[pos];
                if (c == ']' || c == ')') { pos++; return node; }
                if (c == ',') { pos++; continue; }
                if (c == '"')
                {
                    int end = s.IndexOf('"', pos + 1);
                    node.Items.Add(s.Substring(pos + 1, end - pos - 1));
                    pos = end + 1;
                }
                else if (char.IsLetter(c))
                    node.Items.Add(ReadNode(s, ref pos));
                else
                {
                    start = pos;
                    while (pos < s.Length && ",])".IndexOf(s[pos]) < 0) pos++;
                    node.Items.Add(s.Substring(start, pos - start).Trim());
                }
            }
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }
    }
}
