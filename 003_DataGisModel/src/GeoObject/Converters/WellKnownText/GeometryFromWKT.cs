using System;
using System.Collections.Generic;
using System.Globalization;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.GeoObject.Converters.WellKnownText
{
    /// <summary>
    /// Reads geometries from Well-known Text: POINT, LINESTRING, POLYGON, MULTIPOINT,
    /// MULTILINESTRING, MULTIPOLYGON and GEOMETRYCOLLECTION, each possibly EMPTY.
    /// </summary>
    public static class GeometryFromWKT
    {
        /// <summary>
        /// Order of the two numbers of each coordinate: Standart is "x y" (longitude latitude),
        /// Reverse is "y x" (latitude longitude).
        /// </summary>
        public enum CoordOrientation
        {
            Standart,
            Reverse
        }

        /// <summary>
        /// Static for all callers: lock SyncRoot while it is switched for one parse.
        /// </summary>
        public static CoordOrientation CoordinateOrientation { get; set; }

        public static readonly object SyncRoot = new object();

        public static Geometry Parse(string wellKnownText)
        {
            var tokens = new WktTokenizer(wellKnownText);
            Geometry geometry = ReadGeometryTaggedText(tokens);
            if (tokens.Next() != TokenType.Eof)
                throw new FormatException("Unexpected text after the geometry: " + tokens.Value);
            return geometry;
        }

        private static Geometry ReadGeometryTaggedText(WktTokenizer tokens)
        {
            tokens.Expect(TokenType.Word);
            string type = tokens.Value.ToUpperInvariant();
            switch (type)
            {
                case "POINT":
                    var pts = ReadCoordinates(tokens);
                    return pts.Count == 0 ? new Point() : pts[0];
                case "LINESTRING":
                    return new LineString(ReadCoordinates(tokens));
                case "POLYGON":
                    return ReadPolygon(tokens);
                case "MULTIPOINT":
                    var mp = new MultiPoint();
                    foreach (var part in ReadParts(tokens, () => ReadPointOfMultiPoint(tokens)))
                        mp.Points.Add(part);
                    return mp;
                case "MULTILINESTRING":
                    var ml = new MultiLineString();
                    foreach (var part in ReadParts(tokens, () => new LineString(ReadCoordinates(tokens))))
                        ml.LineStrings.Add(part);
                    return ml;
                case "MULTIPOLYGON":
                    var mpol = new MultiPolygon();
                    foreach (var part in ReadParts(tokens, () => ReadPolygon(tokens)))
                        mpol.Polygons.Add(part);
                    return mpol;
                case "GEOMETRYCOLLECTION":
                    var gc = new GeometryCollection();
                    foreach (var part in ReadParts(tokens, () => ReadGeometryTaggedText(tokens)))
                        gc.Collection.Add(part);
                    return gc;
                default:
                    throw new FormatException("Geometry type not supported: " + type);
            }
        }

        /// <summary>
        /// Reads "EMPTY" or "(part, part, ...)".
        /// </summary>
        private static List<T> ReadParts<T>(WktTokenizer tokens, Func<T> readPart)
        {
            var parts = new List<T>();
            if (IsEmptyText(tokens)) return parts;
            do
            {
                parts.Add(readPart());
            } while (tokens.NextIs(","));
            tokens.ExpectSymbol(")");
            return parts;
        }

        private static bool IsEmptyText(WktTokenizer tokens)
        {
            TokenType t = tokens.Next();
            if (t == TokenType.Word && tokens.Value.ToUpperInvariant() == "EMPTY") return true;
            if (t != TokenType.Symbol || tokens.Value != "(")
                throw new FormatException("Expected '(' or EMPTY but found " + tokens.Value);
            return false;
        }

        private static Polygon ReadPolygon(WktTokenizer tokens)
        {
            var rings = ReadParts(tokens, () => new LinearRing(ReadCoordinates(tokens)));
            if (rings.Count == 0) return new Polygon();
            return new Polygon(rings[0], rings.GetRange(1, rings.Count - 1));
        }

        /// <summary>
        /// A point of a MULTIPOINT may be written with or without its own brackets.
        /// </summary>
        private static Point ReadPointOfMultiPoint(WktTokenizer tokens)
        {
            if (tokens.PeekIs("("))
                return ReadCoordinates(tokens)[0];
            return ReadCoordinate(tokens);
        }

        private static List<Point> ReadCoordinates(WktTokenizer tokens)
        {
            return ReadParts(tokens, () => ReadCoordinate(tokens));
        }

        private static Point ReadCoordinate(WktTokenizer tokens)
        {
            double a = tokens.ExpectNumber();
            double b = tokens.ExpectNumber();
            // a third (Z) or fourth (M) ordinate is read and left out
            while (tokens.PeekIsNumber())
                tokens.ExpectNumber();
            return CoordinateOrientation == CoordOrientation.Reverse ? new Point(b, a) : new Point(a, b);
        }

        /// <summary>
        /// Splits WKT into words, numbers and symbols.
        /// </summary>
        private class WktTokenizer
        {
            private readonly string _text;
            private int _pos;

            public WktTokenizer(string text)
            {
                if (text == null) throw new ArgumentNullException("wellKnownText");
                _text = text;
            }

            public string Value { get; private set; }

            public TokenType Next()
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
                if (_pos >= _text.Length)
                {
                    Value = "end of text";
                    return TokenType.Eof;
                }
                int start = _pos;
                char c = _text[_pos];
                if (char.IsLetter(c))
                {
                    while (_pos < _text.Length && char.IsLetter(_text[_pos])) _pos++;
                    Value = _text.Substring(start, _pos - start);
                    return TokenType.Word;
                }
                if (char.IsDigit(c) || c == '-' || c == '+' || c == '.')
                {
                    _pos++;
                    while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || "+-.eE".IndexOf(_text[_pos]) >= 0)) _pos++;
                    Value = _text.Substring(start, _pos - start);
                    return TokenType.Number;
                }
                _pos++;
                Value = c.ToString();
                return TokenType.Symbol;
            }

            private TokenType Peek(out string value)
            {
                int pos = _pos;
                string old = Value;
                TokenType t = Next();
                value = Value;
                _pos = pos;
                Value = old;
                return t;
            }

            public bool PeekIs(string symbol)
            {
                string value;
                return Peek(out value) == TokenType.Symbol && value == symbol;
            }

            public bool PeekIsNumber()
            {
                string value;
                return Peek(out value) == TokenType.Number;
            }

            public bool NextIs(string symbol)
            {
                if (!PeekIs(symbol)) return false;
                Next();
                return true;
            }

            public void Expect(TokenType type)
            {
                if (Next() != type)
                    throw new FormatException("Expected " + type + " but found " + Value);
            }

            public void ExpectSymbol(string symbol)
            {
                if (Next() != TokenType.Symbol || Value != symbol)
                    throw new FormatException("Expected '" + symbol + "' but found " + Value);
            }

            public double ExpectNumber()
            {
                Expect(TokenType.Number);
                return double.Parse(Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
        }
    }
}
