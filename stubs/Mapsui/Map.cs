// Stand-in for Mapsui.Map, Mapsui.Viewport, Mapsui.Projection and Mapsui.UI.WinForms.MapControl
// (Mapsui 1.x): the map with its layers, view and EPSG:4326/EPSG:3857 transformation, and the
// Windows Forms control that shows it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Projection;
using Mapsui.Providers;

namespace Mapsui
{
    public class ViewChangedEventArgs : EventArgs
    {
        public bool Userchanged { get; set; }
    }

    /// <summary>Mouse position over the map, in the units the sender states.</summary>
    public class MapMouseMoveEventArgs : EventArgs
    {
        public double MouseX { get; set; }
        public double MouseY { get; set; }
    }

    /// <summary>The feature found under a mouse click.</summary>
    public class MouseInfoEventArgs : EventArgs
    {
        public string LayerName { get; set; }
        public IFeature Feature { get; set; }
        public Geometries.Point Location { get; set; }
    }

    /// <summary>
    /// What part of the world is shown: center, resolution (map units per pixel), rotation and
    /// the screen size in pixels.
    /// </summary>
    public class Viewport
    {
        public Viewport() { Center = new Geometries.Point(0, 0); Resolution = 1; }

        public Geometries.Point Center { get; set; }
        public double Resolution { get; set; }
        public double Rotation { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public BoundingBox Extent
        {
            get
            {
                return new BoundingBox(Center.X - Width * Resolution / 2, Center.Y - Height * Resolution / 2,
                    Center.X + Width * Resolution / 2, Center.Y + Height * Resolution / 2);
            }
        }

        public Geometries.Point ScreenToWorld(double x, double y)
        {
            return new Geometries.Point(Center.X + (x - Width / 2) * Resolution, Center.Y - (y - Height / 2) * Resolution);
        }

        public Geometries.Point WorldToScreen(double x, double y)
        {
            return new Geometries.Point((x - Center.X) / Resolution + Width / 2, (Center.Y - y) / Resolution + Height / 2);
        }
    }

    public class Map
    {
        public Map()
        {
            Layers = new List<ILayer>();
            Viewport = new Viewport();
            Resolutions = new List<double>();
            // The web mercator levels 0..19 of 256-pixel tiles.
            for (int i = 0; i < 20; i++)
                Resolutions.Add(2 * Math.PI * 6378137 / 256 / Math.Pow(2, i));
        }

        public List<ILayer> Layers { get; private set; }
        public string CRS { get; set; }
        public ITransformation Transformation { get; set; }
        public Viewport Viewport { get; private set; }
        public IList<double> Resolutions { get; private set; }

        public BoundingBox Envelope
        {
            get
            {
                var boxes = Layers.Where(l => l.Enabled).Select(l => l.Envelope).Where(b => b != null).ToList();
                return boxes.Count == 0 ? null : new BoundingBox(boxes.Min(b => b.MinX), boxes.Min(b => b.MinY), boxes.Max(b => b.MaxX), boxes.Max(b => b.MaxY));
            }
        }

        public void NavigateTo(Geometries.Point center) { Viewport.Center = center; }

        public void NavigateTo(BoundingBox extent, double width, double height)
        {
            Viewport.Center = extent.Centroid;
            Viewport.Resolution = Math.Max(extent.Width / Math.Max(1, width), extent.Height / Math.Max(1, height));
        }

        public void ViewChanged(bool majorChange)
        {
            foreach (var layer in Layers.ToList())
                layer.ViewChanged(majorChange, Viewport.Extent, Viewport.Resolution);
        }

        public void AbortFetch() { }

        public void ClearCache() { }
    }
}

namespace Mapsui.Projection
{
    public interface ITransformation
    {
        /// <summary>Changes the geometry's coordinates in place and returns it.</summary>
        IGeometry Transform(string fromCRS, string toCRS, IGeometry geometry);
    }

    /// <summary>EPSG:4326 (longitude, latitude) to and from EPSG:3857 (spherical mercator).</summary>
    public class MinimalTransformation : ITransformation
    {
        public IGeometry Transform(string fromCRS, string toCRS, IGeometry geometry)
        {
            if (geometry == null || fromCRS == toCRS) return geometry;
            Action<Geometries.Point> f;
            if (fromCRS == "EPSG:4326" && toCRS == "EPSG:3857") f = SphericalMercator.FromLonLat;
            else if (fromCRS == "EPSG:3857" && toCRS == "EPSG:4326") f = SphericalMercator.ToLonLat;
            else throw new NotSupportedException(fromCRS + " -> " + toCRS);
            foreach (var p in Points(geometry)) f(p);
            return geometry;
        }

        private static IEnumerable<Geometries.Point> Points(IGeometry g)
        {
            if (g is Geometries.Point) return new[] { (Geometries.Point)g };
            if (g is LineString) return ((LineString)g).Vertices;
            if (g is Polygon) return ((Polygon)g).ExteriorRing.Vertices.Concat(((Polygon)g).InteriorRings.SelectMany(r => r.Vertices));
            if (g is MultiPoint) return ((MultiPoint)g).Points;
            if (g is MultiLineString) return ((MultiLineString)g).LineStrings.SelectMany(Points);
            if (g is MultiPolygon) return ((MultiPolygon)g).Polygons.SelectMany(Points);
            return new Geometries.Point[0];
        }
    }

    public static class SphericalMercator
    {
        private const double Radius = 6378137;

        public static void FromLonLat(Geometries.Point p)
        {
            double lat = Math.Max(-85.05112878, Math.Min(85.05112878, p.Y));
            p.X = p.X * Math.PI / 180 * Radius;
            p.Y = Math.Log(Math.Tan(Math.PI / 4 + lat * Math.PI / 360)) * Radius;
        }

        public static void ToLonLat(Geometries.Point p)
        {
            p.X = p.X / Radius * 180 / Math.PI;
            p.Y = (2 * Math.Atan(Math.Exp(p.Y / Radius)) - Math.PI / 2) * 180 / Math.PI;
        }
    }
}

namespace Mapsui.UI.WinForms
{
    /// <summary>
    /// Shows a Map in a Windows Forms window: keeps the viewport's size in step with the control,
    /// zooms along the map's resolutions and reports mouse moves and clicks in map terms.
    /// </summary>
    public class MapControl : System.Windows.Forms.Control
    {
        private Map map = new Map();

        public MapControl()
        {
            MouseInfoUpLayers = new List<ILayer>();
        }

        public event EventHandler<ViewChangedEventArgs> ViewChanged;
        public event EventHandler<MapMouseMoveEventArgs> MapMouseMove;
        public event EventHandler ErrorMessageChanged;
        public event EventHandler<MouseInfoEventArgs> MouseInfoUp;

        public Map Map
        {
            get { return map; }
            set { map = value; RefreshMap(); }
        }

        public IList<ILayer> MouseInfoUpLayers { get; private set; }
        public string ErrorMessage { get; private set; }

        public void RefreshMap(bool majorChange = true)
        {
            map.Viewport.Width = Width;
            map.Viewport.Height = Height;
            map.ViewChanged(majorChange);
            var h = ViewChanged;
            if (h != null) h(this, new ViewChangedEventArgs());
            Invalidate();
        }

        public void ZoomIn() { Zoom(+1, null); }

        public void ZoomOut() { Zoom(-1, null); }

        /// <summary>Zooms one level in, keeping the world point under the mouse in place.</summary>
        public void ZoomIn(System.Drawing.Point mousePosition) { Zoom(+1, mousePosition); }

        public void ZoomOut(System.Drawing.Point mousePosition) { Zoom(-1, mousePosition); }

        private void Zoom(int step, System.Drawing.Point? at)
        {
            var res = map.Resolutions;
            if (res.Count == 0) return;
            int level = 0;
            for (int i = 0; i < res.Count; i++)
                if (Math.Abs(res[i] - map.Viewport.Resolution) < Math.Abs(res[level] - map.Viewport.Resolution)) level = i;
            var anchor = at.HasValue ? map.Viewport.ScreenToWorld(at.Value.X, at.Value.Y) : null;
            map.Viewport.Resolution = res[Math.Max(0, Math.Min(res.Count - 1, level + step))];
            if (anchor != null)
                map.Viewport.Center = map.Viewport.Center + anchor - map.Viewport.ScreenToWorld(at.Value.X, at.Value.Y);
            RefreshMap();
        }

        public void ZoomToFullEnvelope()
        {
            var env = map.Envelope;
            if (env != null) map.NavigateTo(env, Width, Height);
            RefreshMap();
        }

        public void ZoomToBox(Geometries.Point min, Geometries.Point max)
        {
            map.NavigateTo(new BoundingBox(min, max), Width, Height);
            RefreshMap();
        }

        /// <summary>Saves what the control shows to a file, or to the clipboard for "clipboard".</summary>
        public void SaveScreenShot(string fileName, string extension)
        {
            using (var bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                if (fileName == "clipboard")
                    System.Windows.Forms.Clipboard.SetImage(bmp);
                else
                    bmp.Save(fileName, string.Equals(extension, "jpg", StringComparison.OrdinalIgnoreCase) ? System.Drawing.Imaging.ImageFormat.Jpeg
                        : string.Equals(extension, "bmp", StringComparison.OrdinalIgnoreCase) ? System.Drawing.Imaging.ImageFormat.Bmp
                        : System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            map.Viewport.Width = Width;
            map.Viewport.Height = Height;
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var h = MapMouseMove;
            if (h != null) h(this, new MapMouseMoveEventArgs { MouseX = e.X, MouseY = e.Y });
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var h = MouseInfoUp;
            if (h == null) return;
            var world = map.Viewport.ScreenToWorld(e.X, e.Y);
            var args = new MouseInfoEventArgs { Location = world };
            var tolerance = new BoundingBox(world.X - 5 * map.Viewport.Resolution, world.Y - 5 * map.Viewport.Resolution,
                world.X + 5 * map.Viewport.Resolution, world.Y + 5 * map.Viewport.Resolution);
            foreach (var layer in MouseInfoUpLayers.Reverse())
            {
                var feature = layer.GetFeaturesInView(tolerance, map.Viewport.Resolution)
                    .FirstOrDefault(f => f.Geometry != null && f.Geometry.GetBoundingBox().Intersects(tolerance));
                if (feature != null) { args.Feature = feature; args.LayerName = layer.Name; break; }
            }
            h(this, args);
        }

        protected void OnErrorMessageChanged(string message)
        {
            ErrorMessage = message;
            var h = ErrorMessageChanged;
            if (h != null) h(this, EventArgs.Empty);
        }
    }
}
