// Stand-in for Mapsui.Providers (Mapsui 1.x): features with their fields and styles, and the in-memory provider.
using System.Collections.Generic;
using System.Linq;
using Mapsui.Geometries;
using Mapsui.Styles;

namespace Mapsui.Providers
{
    public interface IFeature
    {
        IGeometry Geometry { get; set; }
        object this[string key] { get; set; }
        IEnumerable<string> Fields { get; }
        ICollection<IStyle> Styles { get; }
    }

    public class Feature : IFeature
    {
        private readonly Dictionary<string, object> dictionary = new Dictionary<string, object>();

        public Feature()
        {
            Styles = new List<IStyle>();
        }

        public IGeometry Geometry { get; set; }
        public ICollection<IStyle> Styles { get; set; }
        public IEnumerable<string> Fields { get { return dictionary.Keys; } }

        public object this[string key]
        {
            get { object v; return dictionary.TryGetValue(key, out v) ? v : null; }
            set { dictionary[key] = value; }
        }
    }

    public class Features : List<IFeature>
    {
        public Features() { PrimaryKey = "Id"; }
        public Features(string primaryKey) { PrimaryKey = primaryKey; }

        public string PrimaryKey { get; set; }

        public IFeature Find(object id)
        {
            return this.FirstOrDefault(f => Equals(f[PrimaryKey], id));
        }

        public void Delete(object id)
        {
            RemoveAll(f => Equals(f[PrimaryKey], id));
        }
    }

    public interface IProvider
    {
        string CRS { get; set; }
        IEnumerable<IFeature> GetFeaturesInView(BoundingBox box, double resolution);
        BoundingBox GetExtents();
    }

    public class MemoryProvider : IProvider
    {
        public MemoryProvider() { Features = new Features(); }
        public MemoryProvider(IEnumerable<IFeature> features) : this() { Features.AddRange(features); }
        public MemoryProvider(IGeometry geometry) : this() { Features.Add(new Feature { Geometry = geometry }); }

        public Features Features { get; set; }
        public string CRS { get; set; }

        public IFeature Find(object id) { lock (Features) return Features.Find(id); }

        public void Clear() { lock (Features) Features.Clear(); }

        public IEnumerable<IFeature> GetFeaturesInView(BoundingBox box, double resolution)
        {
            lock (Features)
                return Features.Where(f => f.Geometry != null && f.Geometry.GetBoundingBox().Intersects(box)).ToList();
        }

        public BoundingBox GetExtents()
        {
            lock (Features)
            {
                BoundingBox res = null;
                foreach (var b in Features.Where(f => f.Geometry != null).Select(f => f.Geometry.GetBoundingBox()))
                    res = res == null ? b.Clone() : new BoundingBox(System.Math.Min(res.MinX, b.MinX), System.Math.Min(res.MinY, b.MinY), System.Math.Max(res.MaxX, b.MaxX), System.Math.Max(res.MaxY, b.MaxY));
                return res;
            }
        }
    }
}
