// Stand-in for SharpKml.Dom (SharpKml library): the KML elements that Data.Gis.Services builds and
// reads, each able to write itself to and read itself from XML.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SharpKml.Base;

namespace SharpKml.Dom
{
    public abstract class Element
    {
        internal static readonly XNamespace Ns = "http://www.opengis.net/kml/2.2";
        internal static readonly XNamespace Gx = "http://www.google.com/kml/ext/2.2";

        public string Id { get; set; }

        internal abstract string Tag { get; }

        internal XElement ToXml()
        {
            var e = new XElement(Ns + Tag);
            if (Id != null) e.Add(new XAttribute("id", Id));
            WriteContent(e);
            return e;
        }

        internal virtual void WriteContent(XElement e) { }
        internal virtual void ReadContent(XElement e) { }

        /// <summary>
        /// Builds the element named by e (any KML namespace); unknown elements give null.
        /// </summary>
        internal static Element Parse(XElement e)
        {
            Element el = Create(e.Name.LocalName);
            if (el == null) return null;
            el.Id = (string)e.Attribute("id");
            el.ReadContent(e);
            return el;
        }

        private static Element Create(string tag)
        {
            switch (tag)
            {
                case "kml": return new Kml();
                case "Document": return new Document();
                case "Folder": return new Folder();
                case "Placemark": return new Placemark();
                case "Style": return new Style();
                case "StyleMap": return new StyleMapCollection();
                case "Pair": return new Pair();
                case "LineStyle": return new LineStyle();
                case "PolyStyle": return new PolygonStyle();
                case "IconStyle": return new IconStyle();
                case "LineString": return new LineString();
                case "LinearRing": return new LinearRing();
                case "Polygon": return new Polygon();
                case "Point": return new Point();
                case "MultiGeometry": return new MultipleGeometry();
                case "TimeStamp": return new Timestamp();
                case "ExtendedData": return new ExtendedData();
                case "Data": return new Data();
                case "SchemaData": return new SchemaData();
                case "SimpleData": return new SimpleData();
                default: return null;
            }
        }

        internal static XElement Child(XElement e, string name)
        {
            return e.Elements().FirstOrDefault(x => x.Name.LocalName == name);
        }

        internal static string ChildText(XElement e, string name)
        {
            XElement c = Child(e, name);
            return c == null ? null : c.Value;
        }

        internal static double? ChildDouble(XElement e, string name)
        {
            string s = ChildText(e, name);
            return s == null ? (double?)null : double.Parse(s, CultureInfo.InvariantCulture);
        }

        internal static IEnumerable<T> Children<T>(XElement e) where T : Element
        {
            return e.Elements().Select(Parse).OfType<T>().ToList();
        }

        internal static void Add(XElement e, string name, object value)
        {
            if (value == null) return;
            if (value is double) value = ((double)value).ToString(CultureInfo.InvariantCulture);
            if (value is bool) value = (bool)value ? "1" : "0";
            e.Add(new XElement(Ns + name, value));
        }

        internal static void Add(XElement e, Element child)
        {
            if (child != null) e.Add(child.ToXml());
        }

        internal static bool? ParseBool(string s)
        {
            return s == null ? (bool?)null : s.Trim() == "1" || s.Trim().ToLowerInvariant() == "true";
        }
    }

    public class Kml : Element
    {
        public Feature Feature { get; set; }

        internal override string Tag { get { return "kml"; } }

        internal override void WriteContent(XElement e)
        {
            e.Add(new XAttribute(XNamespace.Xmlns + "gx", Gx.NamespaceName));
            Add(e, Feature);
        }

        internal override void ReadContent(XElement e)
        {
            Feature = Children<Feature>(e).FirstOrDefault();
        }
    }

    public class Description
    {
        public string Text { get; set; }
    }

    public abstract class TimePrimitive : Element
    {
    }

    public class Timestamp : TimePrimitive
    {
        public DateTime? When { get; set; }

        internal override string Tag { get { return "TimeStamp"; } }

        internal override void WriteContent(XElement e)
        {
            if (When.HasValue) Add(e, "when", When.Value.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture));
        }

        internal override void ReadContent(XElement e)
        {
            string s = ChildText(e, "when");
            if (s != null) When = DateTime.Parse(s, CultureInfo.InvariantCulture);
        }
    }

    public abstract class Feature : Element
    {
        private readonly List<StyleSelector> _styles = new List<StyleSelector>();

        public string Name { get; set; }
        public Description Description { get; set; }
        public TimePrimitive Time { get; set; }
        public Uri StyleUrl { get; set; }
        public ExtendedData ExtendedData { get; set; }
        public bool? GXBalloonVisibility { get; set; }

        public IEnumerable<StyleSelector> Styles { get { return _styles; } }

        public void AddStyle(StyleSelector style)
        {
            _styles.Add(style);
        }

        internal override void WriteContent(XElement e)
        {
            Add(e, "name", Name);
            if (Description != null) Add(e, "description", Description.Text);
            Add(e, Time);
            if (StyleUrl != null) Add(e, "styleUrl", StyleUrl.OriginalString);
            foreach (StyleSelector s in _styles) Add(e, s);
            Add(e, ExtendedData);
            if (GXBalloonVisibility.HasValue) e.Add(new XElement(Gx + "balloonVisibility", GXBalloonVisibility.Value ? "1" : "0"));
        }

        internal override void ReadContent(XElement e)
        {
            Name = ChildText(e, "name");
            string d = ChildText(e, "description");
            if (d != null) Description = new Description { Text = d };
            Time = Children<TimePrimitive>(e).FirstOrDefault();
            string url = ChildText(e, "styleUrl");
            if (url != null) StyleUrl = new Uri(url.Trim(), UriKind.RelativeOrAbsolute);
            _styles.AddRange(Children<StyleSelector>(e));
            ExtendedData = Children<ExtendedData>(e).FirstOrDefault();
            GXBalloonVisibility = ParseBool(ChildText(e, "balloonVisibility"));
        }
    }

    public abstract class Container : Feature
    {
        private readonly List<Feature> _features = new List<Feature>();

        public IEnumerable<Feature> Features { get { return _features; } }

        public void AddFeature(Feature feature)
        {
            _features.Add(feature);
        }

        internal override void WriteContent(XElement e)
        {
            base.WriteContent(e);
            foreach (Feature f in _features) Add(e, f);
        }

        internal override void ReadContent(XElement e)
        {
            base.ReadContent(e);
            _features.AddRange(Children<Feature>(e));
        }
    }

    public class Document : Container
    {
        internal override string Tag { get { return "Document"; } }
    }

    public class Folder : Container
    {
        internal override string Tag { get { return "Folder"; } }
    }

    public class Placemark : Feature
    {
        public Geometry Geometry { get; set; }

        internal override string Tag { get { return "Placemark"; } }

        internal override void WriteContent(XElement e)
        {
            base.WriteContent(e);
            Add(e, Geometry);
        }

        internal override void ReadContent(XElement e)
        {
            base.ReadContent(e);
            Geometry = Children<Geometry>(e).FirstOrDefault();
        }
    }

    #region Extended data
    public class ExtendedData : Element
    {
        private readonly List<Data> _data = new List<Data>();
        private readonly List<SchemaData> _schemaData = new List<SchemaData>();

        public IEnumerable<Data> Data { get { return _data; } }
        public IEnumerable<SchemaData> SchemaData { get { return _schemaData; } }

        public void AddData(Data data)
        {
            _data.Add(data);
        }

        public void AddSchemaData(SchemaData data)
        {
            _schemaData.Add(data);
        }

        internal override string Tag { get { return "ExtendedData"; } }

        internal override void WriteContent(XElement e)
        {
            foreach (Data d in _data) Add(e, d);
            foreach (SchemaData d in _schemaData) Add(e, d);
        }

        internal override void ReadContent(XElement e)
        {
            _data.AddRange(Children<Data>(e));
            _schemaData.AddRange(Children<SchemaData>(e));
        }
    }

    public class Data : Element
    {
        public string Name { get; set; }
        public string Value { get; set; }

        internal override string Tag { get { return "Data"; } }

        internal override void WriteContent(XElement e)
        {
            if (Name != null) e.Add(new XAttribute("name", Name));
            Add(e, "value", Value);
        }

        internal override void ReadContent(XElement e)
        {
            Name = (string)e.Attribute("name");
            Value = ChildText(e, "value");
        }
    }

    public class SchemaData : Element
    {
        private readonly List<SimpleData> _simpleData = new List<SimpleData>();

        public Uri SchemaUrl { get; set; }
        public IEnumerable<SimpleData> SimpleData { get { return _simpleData; } }

        public void AddData(SimpleData data)
        {
            _simpleData.Add(data);
        }

        internal override string Tag { get { return "SchemaData"; } }

        internal override void WriteContent(XElement e)
        {
            if (SchemaUrl != null) e.Add(new XAttribute("schemaUrl", SchemaUrl.OriginalString));
            foreach (SimpleData d in _simpleData) Add(e, d);
        }

        internal override void ReadContent(XElement e)
        {
            string url = (string)e.Attribute("schemaUrl");
            if (url != null) SchemaUrl = new Uri(url, UriKind.RelativeOrAbsolute);
            _simpleData.AddRange(Children<SimpleData>(e));
        }
    }

    public class SimpleData : Element
    {
        public string Name { get; set; }
        public string Text { get; set; }

        internal override string Tag { get { return "SimpleData"; } }

        internal override void WriteContent(XElement e)
        {
            if (Name != null) e.Add(new XAttribute("name", Name));
            if (Text != null) e.Add(Text);
        }

        internal override void ReadContent(XElement e)
        {
            Name = (string)e.Attribute("name");
            Text = e.Value;
        }
    }
    #endregion

    #region Styles
    public abstract class StyleSelector : Element
    {
    }

    public enum StyleState
    {
        Normal,
        Highlight
    }

    public class Style : StyleSelector
    {
        public IconStyle Icon { get; set; }
        public LineStyle Line { get; set; }
        public PolygonStyle Polygon { get; set; }

        internal override string Tag { get { return "Style"; } }

        internal override void WriteContent(XElement e)
        {
            Add(e, Icon);
            Add(e, Line);
            Add(e, Polygon);
        }

        internal override void ReadContent(XElement e)
        {
            Icon = Children<IconStyle>(e).FirstOrDefault();
            Line = Children<LineStyle>(e).FirstOrDefault();
            Polygon = Children<PolygonStyle>(e).FirstOrDefault();
        }
    }

    public class Pair : Element
    {
        public StyleState State { get; set; }
        public Uri StyleUrl { get; set; }

        internal override string Tag { get { return "Pair"; } }

        internal override void WriteContent(XElement e)
        {
            Add(e, "key", State == StyleState.Normal ? "normal" : "highlight");
            if (StyleUrl != null) Add(e, "styleUrl", StyleUrl.OriginalString);
        }

        internal override void ReadContent(XElement e)
        {
            State = ChildText(e, "key") == "highlight" ? StyleState.Highlight : StyleState.Normal;
            string url = ChildText(e, "styleUrl");
            if (url != null) StyleUrl = new Uri(url.Trim(), UriKind.RelativeOrAbsolute);
        }
    }

    public class StyleMapCollection : StyleSelector, IEnumerable<Pair>
    {
        private readonly List<Pair> _pairs = new List<Pair>();

        public void Add(Pair pair)
        {
            _pairs.Add(pair);
        }

        public IEnumerator<Pair> GetEnumerator()
        {
            return _pairs.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override string Tag { get { return "StyleMap"; } }

        internal override void WriteContent(XElement e)
        {
            foreach (Pair p in _pairs) Add(e, p);
        }

        internal override void ReadContent(XElement e)
        {
            _pairs.AddRange(Children<Pair>(e));
        }
    }

    public abstract class ColorStyle : Element
    {
        public Color32? Color { get; set; }

        internal override void WriteContent(XElement e)
        {
            if (Color.HasValue) Add(e, "color", Color.Value.ToString());
        }

        internal override void ReadContent(XElement e)
        {
            string c = ChildText(e, "color");
            if (c != null) Color = Color32.Parse(c);
        }
    }

    public class LineStyle : ColorStyle
    {
        public double? Width { get; set; }

        internal override string Tag { get { return "LineStyle"; } }

        internal override void WriteContent(XElement e)
        {
            base.WriteContent(e);
            Add(e, "width", Width);
        }

        internal override void ReadContent(XElement e)
        {
            base.ReadContent(e);
            Width = ChildDouble(e, "width");
        }
    }

    public class PolygonStyle : ColorStyle
    {
        internal override string Tag { get { return "PolyStyle"; } }
    }

    public class Hotspot
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class IconStyle : ColorStyle
    {
        public double? Scale { get; set; }
        public IconLink Icon { get; set; }
        public Hotspot Hotspot { get; set; }

        internal override string Tag { get { return "IconStyle"; } }

        internal override void WriteContent(XElement e)
        {
            base.WriteContent(e);
            Add(e, "scale", Scale);
            if (Icon != null && Icon.Href != null) e.Add(new XElement(Ns + "Icon", new XElement(Ns + "href", Icon.Href.OriginalString)));
            if (Hotspot != null)
                e.Add(new XElement(Ns + "hotSpot",
                    new XAttribute("x", Hotspot.X.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute("y", Hotspot.Y.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute("xunits", "pixels"), new XAttribute("yunits", "pixels")));
        }

        internal override void ReadContent(XElement e)
        {
            base.ReadContent(e);
            Scale = ChildDouble(e, "scale");
            XElement icon = Child(e, "Icon");
            if (icon != null && ChildText(icon, "href") != null)
                Icon = new IconLink(new Uri(ChildText(icon, "href").Trim(), UriKind.RelativeOrAbsolute));
            XElement hs = Child(e, "hotSpot");
            if (hs != null)
                Hotspot = new Hotspot
                {
                    X = double.Parse((string)hs.Attribute("x") ?? "0", CultureInfo.InvariantCulture),
                    Y = double.Parse((string)hs.Attribute("y") ?? "0", CultureInfo.InvariantCulture)
                };
        }

        public class IconLink
        {
            public IconLink(Uri href)
            {
                Href = href;
            }

            public Uri Href { get; set; }
        }
    }
    #endregion

    #region Geometries
    public abstract class Geometry : Element
    {
    }

    /// <summary>
    /// Coordinates written as "lon,lat[,alt]" tuples separated by spaces.
    /// </summary>
    public class CoordinateCollection : Collection<Vector>
    {
        internal XElement ToXml()
        {
            return new XElement(Element.Ns + "coordinates", string.Join(" ", this.Select(v =>
                string.Format(CultureInfo.InvariantCulture, "{0},{1}", v.Longitude, v.Latitude) +
                (v.Altitude.HasValue ? "," + v.Altitude.Value.ToString(CultureInfo.InvariantCulture) : ""))));
        }

        internal static CoordinateCollection Parse(XElement e)
        {
            var result = new CoordinateCollection();
            if (e == null) return result;
            foreach (string tuple in e.Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double[] v = tuple.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                result.Add(v.Length > 2 ? new Vector(v[1], v[0], v[2]) : new Vector(v[1], v[0]));
            }
            return result;
        }
    }

    public class LineString : Geometry
    {
        public bool? Tessellate { get; set; }
        public CoordinateCollection Coordinates { get; set; }

        internal override string Tag { get { return "LineString"; } }

        internal override void WriteContent(XElement e)
        {
            Add(e, "tessellate", Tessellate);
            if (Coordinates != null) e.Add(Coordinates.ToXml());
        }

        internal override void ReadContent(XElement e)
        {
            Tessellate = ParseBool(ChildText(e, "tessellate"));
            Coordinates = CoordinateCollection.Parse(Child(e, "coordinates"));
        }
    }

    public class LinearRing : LineString
    {
        internal override string Tag { get { return "LinearRing"; } }
    }

    public class OuterBoundary
    {
        public LinearRing LinearRing { get; set; }
    }

    public class InnerBoundary
    {
        public LinearRing LinearRing { get; set; }
    }

    public class Polygon : Geometry
    {
        private readonly List<InnerBoundary> _inner = new List<InnerBoundary>();

        public bool? Tessellate { get; set; }
        public OuterBoundary OuterBoundary { get; set; }
        public IEnumerable<InnerBoundary> InnerBoundary { get { return _inner; } }

        public void AddInnerBoundary(InnerBoundary inner)
        {
            _inner.Add(inner);
        }

        internal override string Tag { get { return "Polygon"; } }

        internal override void WriteContent(XElement e)
        {
            Add(e, "tessellate", Tessellate);
            if (OuterBoundary != null && OuterBoundary.LinearRing != null)
                e.Add(new XElement(Ns + "outerBoundaryIs", OuterBoundary.LinearRing.ToXml()));
            foreach (InnerBoundary b in _inner)
                if (b.LinearRing != null) e.Add(new XElement(Ns + "innerBoundaryIs", b.LinearRing.ToXml()));
        }

        internal override void ReadContent(XElement e)
        {
            Tessellate = ParseBool(ChildText(e, "tessellate"));
            XElement outer = Child(e, "outerBoundaryIs");
            if (outer != null) OuterBoundary = new OuterBoundary { LinearRing = Children<LinearRing>(outer).FirstOrDefault() };
            foreach (XElement inner in e.Elements().Where(x => x.Name.LocalName == "innerBoundaryIs"))
                _inner.Add(new InnerBoundary { LinearRing = Children<LinearRing>(inner).FirstOrDefault() });
        }
    }

    public class Point : Geometry
    {
        public Vector Coordinate { get; set; }

        internal override string Tag { get { return "Point"; } }

        internal override void WriteContent(XElement e)
        {
            if (Coordinate != null) e.Add(new CoordinateCollection { Coordinate }.ToXml());
        }

        internal override void ReadContent(XElement e)
        {
            Coordinate = CoordinateCollection.Parse(Child(e, "coordinates")).FirstOrDefault();
        }
    }

    public class MultipleGeometry : Geometry
    {
        private readonly List<Geometry> _geometry = new List<Geometry>();

        public IEnumerable<Geometry> Geometry { get { return _geometry; } }

        public void AddGeometry(Geometry geometry)
        {
            _geometry.Add(geometry);
        }

        internal override string Tag { get { return "MultiGeometry"; } }

        internal override void WriteContent(XElement e)
        {
            foreach (Geometry g in _geometry) Add(e, g);
        }

        internal override void ReadContent(XElement e)
        {
            _geometry.AddRange(Children<Geometry>(e));
        }
    }
    #endregion
}
