// Stand-in for BruTile.Cache.MemoryCache (BruTile library): a tile cache that trims itself to
// minTiles, dropping the least recently used tiles, once it holds more than maxTiles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BruTile.Cache
{
    public class MemoryCache<T>
    {
        private readonly Dictionary<TileIndex, T> bitmaps = new Dictionary<TileIndex, T>();
        private readonly Dictionary<TileIndex, long> touched = new Dictionary<TileIndex, long>();
        private readonly object syncRoot = new object();
        private long clock;

        public MemoryCache(int minTiles = 100, int maxTiles = 200)
        {
            if (minTiles >= maxTiles) throw new ArgumentException("minTiles should be smaller than maxTiles");
            if (minTiles < 0) throw new ArgumentException("minTiles should be larger than zero");
            MinTiles = minTiles;
            MaxTiles = maxTiles;
        }

        public int MinTiles { get; private set; }
        public int MaxTiles { get; private set; }
        public int TileCount { get { lock (syncRoot) return bitmaps.Count; } }

        public void Add(TileIndex index, T item)
        {
            lock (syncRoot)
            {
                bitmaps[index] = item;
                touched[index] = ++clock;
                if (bitmaps.Count > MaxTiles)
                    foreach (var old in touched.OrderBy(t => t.Value).Take(bitmaps.Count - MinTiles).Select(t => t.Key).ToList())
                        Remove(old);
            }
        }

        public void Remove(TileIndex index)
        {
            lock (syncRoot)
            {
                T item;
                if (!bitmaps.TryGetValue(index, out item)) return;
                var disposable = item as IDisposable;
                if (disposable != null) disposable.Dispose();
                bitmaps.Remove(index);
                touched.Remove(index);
            }
        }

        public T Find(TileIndex index)
        {
            lock (syncRoot)
            {
                T item;
                if (!bitmaps.TryGetValue(index, out item)) return default(T);
                touched[index] = ++clock;
                return item;
            }
        }

        public void Clear()
        {
            lock (syncRoot)
                foreach (var index in bitmaps.Keys.ToList()) Remove(index);
        }
    }
}
