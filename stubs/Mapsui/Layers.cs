// Stand-in for Mapsui.Layers and Mapsui.Rendering (Mapsui 1.x): layers over providers, the label and tile layers, the layer that
// renders another layer, and the tile layer contract.
using System;
using System.Collections.Generic;
using System.Linq;
using BruTile;
using BruTile.Cache;
using Mapsui.Geometries;
using Mapsui.Providers;
using Mapsui.Styles;

namespace Mapsui.Rendering
{
    public interface IRenderer
    {
        System.IO.MemoryStream RenderToBitmapStream(BoundingBox extent, double resolution, IEnumerable<Layers.ILayer> layers);
    }
}

namespace Mapsui.Layers
{
    public interface ILayer
    {
        string Name { get; set; }
        bool Enabled { get; set; }
        IStyle Style { get; set; }
        string CRS { get; set; }
        int Id { get; }
        double MinVisible { get; set; }
        double MaxVisible { get; set; }
        BoundingBox Envelope { get; }
        IEnumerable<IFeature> GetFeaturesInView(BoundingBox extent, double resolution);
        void ViewChanged(bool majorChange, BoundingBox extent, double resolution);
        event EventHandler DataChanged;
    }

    public interface ITileLayer
    {
        ITileSchema Schema { get; }
        MemoryCache<Feature> MemoryCache { get; }
    }

    public abstract class BaseLayer : ILayer
    {
        private static int instanceCounter;

        protected BaseLayer() { Enabled = true; Style = new VectorStyle(); Id = System.Threading.Interlocked.Increment(ref instanceCounter); MaxVisible = double.MaxValue; }
        protected BaseLayer(string name) : this() { Name = name; }

        public string Name { get; set; }
        public bool Enabled { get; set; }
        public IStyle Style { get; set; }
        public string CRS { get; set; }
        public int Id { get; private set; }
        public double MinVisible { get; set; }
        public double MaxVisible { get; set; }
        public virtual BoundingBox Envelope { get { return null; } }
        public event EventHandler DataChanged;

        public abstract IEnumerable<IFeature> GetFeaturesInView(BoundingBox extent, double resolution);
        public abstract void ViewChanged(bool majorChange, BoundingBox extent, double resolution);

        protected void OnDataChanged() { var h = DataChanged; if (h != null) h(this, EventArgs.Empty); }
    }

    /// <summary>A layer over a provider.</summary>
    public class Layer : BaseLayer
    {
        public Layer() { }
        public Layer(string name) : base(name) { }

        public IProvider DataSource { get; set; }
        public int FetchingPostponedInMilliseconds { get; set; }
        public override BoundingBox Envelope { get { return DataSource == null ? null : DataSource.GetExtents(); } }

        public override IEnumerable<IFeature> GetFeaturesInView(BoundingBox extent, double resolution)
        {
            return DataSource == null ? new IFeature[0] : DataSource.GetFeaturesInView(extent, resolution);
        }

        public override void ViewChanged(bool majorChange, BoundingBox extent, double resolution)
        {
            if (majorChange) OnDataChanged();
        }
    }

    /// <summary>A layer that draws the LabelColumn value of its data source's features.</summary>
    public class LabelLayer : Layer
    {
        public enum MultipartGeometryBehaviourEnum { All, CommonCenter, Largest, First }

        public LabelLayer(string name) : base(name) { }

        public string LabelColumn { get; set; }
        public MultipartGeometryBehaviourEnum MultipartGeometryBehaviour { get; set; }
    }

    /// <summary>A layer whose features are held in memory by a MemoryProvider.</summary>
    public class MemoryLayer : Layer
    {
        public MemoryLayer() { }
        public MemoryLayer(string name) : base(name) { }

        public new MemoryProvider DataSource { get { return base.DataSource as MemoryProvider; } set { base.DataSource = value; } }
    }

    /// <summary>
    /// Shows another layer as one raster feature: when the view changes it renders the layer with
    /// the renderer for that extent and resolution.
    /// </summary>
    public class RasterizingLayer : BaseLayer
    {
        private readonly ILayer layer;
        private readonly double renderResolutionMultiplier;
        private readonly Rendering.IRenderer rasterizer;
        private readonly List<IFeature> cache = new List<IFeature>();

        public RasterizingLayer(ILayer layer, int delayBeforeRasterize = 500, double renderResolutionMultiplier = 1, Rendering.IRenderer rasterizer = null)
            : base(layer.Name)
        {
            this.layer = layer;
            this.renderResolutionMultiplier = renderResolutionMultiplier;
            this.rasterizer = rasterizer;
            Enabled = layer.Enabled;
            CRS = layer.CRS;
        }

        public ILayer ChildLayer { get { return layer; } }
        public override BoundingBox Envelope { get { return layer.Envelope; } }

        public override IEnumerable<IFeature> GetFeaturesInView(BoundingBox extent, double resolution)
        {
            lock (cache) return cache.ToArray();
        }

        public override void ViewChanged(bool majorChange, BoundingBox extent, double resolution)
        {
            if (extent == null) return;
            layer.ViewChanged(majorChange, extent, resolution);
            if (rasterizer == null) return;
            var stream = rasterizer.RenderToBitmapStream(extent, resolution / renderResolutionMultiplier, new[] { layer });
            lock (cache)
            {
                cache.Clear();
                cache.Add(new Feature { Geometry = new Raster(stream, extent) });
            }
            OnDataChanged();
        }
    }
}

namespace Mapsui.Geometries
{
    /// <summary>A rendered image placed over an extent.</summary>
    public class Raster : IGeometry
    {
        private readonly BoundingBox box;

        public Raster(System.IO.MemoryStream data, BoundingBox box)
        {
            Data = data;
            this.box = box;
        }

        public System.IO.MemoryStream Data { get; private set; }
        public BoundingBox GetBoundingBox() { return box; }
        public byte[] AsBinary() { return Data.ToArray(); }
    }
}

namespace Mapsui.Layers
{
    /// <summary>
    /// Shows the tiles of a tile source: for a view it picks the schema level nearest the
    /// resolution and returns the tiles over the extent as raster features, keeping them in memory.
    /// </summary>
    public class TileLayer : BaseLayer, ITileLayer
    {
        private readonly ITileSource source;
        private readonly MemoryCache<Feature> memoryCache = new MemoryCache<Feature>(200, 300);

        public TileLayer(ITileSource tileSource, int minTiles = 200, int maxTiles = 300)
        {
            source = tileSource;
            Name = tileSource.Name;
            CRS = tileSource.Schema.Srs;
        }

        public ITileSource TileSource { get { return source; } }
        public ITileSchema Schema { get { return source.Schema; } }
        public MemoryCache<Feature> MemoryCache { get { return memoryCache; } }

        public override BoundingBox Envelope
        {
            get { var e = source.Schema.Extent; return new BoundingBox(e.MinX, e.MinY, e.MaxX, e.MaxY); }
        }

        public override IEnumerable<IFeature> GetFeaturesInView(BoundingBox extent, double resolution)
        {
            var levels = source.Schema.Resolutions;
            if (extent == null || levels.Count == 0) yield break;
            var level = levels.Values.OrderBy(r => Math.Abs(r.UnitsPerPixel - resolution)).First().Level;
            foreach (var info in source.Schema.GetTileInfos(new Extent(extent.MinX, extent.MinY, extent.MaxX, extent.MaxY), level))
            {
                var feature = memoryCache.Find(info.Index);
                if (feature == null)
                {
                    var data = source.GetTile(info);
                    if (data == null) continue;
                    feature = new Feature { Geometry = new Raster(new System.IO.MemoryStream(data),
                        new BoundingBox(info.Extent.MinX, info.Extent.MinY, info.Extent.MaxX, info.Extent.MaxY)) };
                    memoryCache.Add(info.Index, feature);
                }
                yield return feature;
            }
        }

        public override void ViewChanged(bool majorChange, BoundingBox extent, double resolution) { }
    }
}
