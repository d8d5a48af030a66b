// Stand-in for BruTile.TileSource, BruTile.Web.HttpTileSource, BruTile.Cache.FileCache,
// BruTile.FileSystem.FileTileProvider and BruTile.Predefined.KnownTileSources (BruTile library):
// tile sources over web addresses and over tile folders on disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using BruTile.Cache;

namespace BruTile
{
    public class TileSource : ITileSource
    {
        private readonly ITileProvider provider;

        public TileSource(ITileProvider tileProvider, ITileSchema tileSchema)
        {
            provider = tileProvider;
            Schema = tileSchema;
        }

        public ITileSchema Schema { get; private set; }
        public string Name { get; set; }
        public byte[] GetTile(TileInfo tileInfo) { return provider.GetTile(tileInfo); }
    }
}

namespace BruTile.Cache
{
    public interface IPersistentCache<T>
    {
        void Add(TileIndex index, T tile);
        void Remove(TileIndex index);
        T Find(TileIndex index);
    }

    /// <summary>Tiles kept as files: directory/level/col/row.format.</summary>
    public class FileCache : IPersistentCache<byte[]>
    {
        private readonly string directory;
        private readonly string format;

        public FileCache(string directory, string format)
        {
            this.directory = directory;
            this.format = format;
        }

        public string GetFileName(TileIndex index)
        {
            return Path.Combine(directory, index.Level.ToString(), index.Col.ToString(), index.Row + "." + format);
        }

        public void Add(TileIndex index, byte[] tile)
        {
            var file = GetFileName(index);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, tile);
        }

        public void Remove(TileIndex index)
        {
            var file = GetFileName(index);
            if (File.Exists(file)) File.Delete(file);
        }

        public byte[] Find(TileIndex index)
        {
            var file = GetFileName(index);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }
}

namespace BruTile.FileSystem
{
    public class FileTileProvider : ITileProvider
    {
        private readonly FileCache cache;

        public FileTileProvider(FileCache fileCache) { cache = fileCache; }

        public byte[] GetTile(TileInfo tileInfo) { return cache.Find(tileInfo.Index); }
    }
}

namespace BruTile.Web
{
    /// <summary>
    /// Tiles read from a URL template with {x}, {y}, {z}, {s} (server node) and {k} (quad key);
    /// a tile found in the persistent cache is not requested again.
    /// </summary>
    public class HttpTileSource : ITileSource
    {
        private readonly string urlFormatter;
        private readonly List<string> serverNodes;
        private readonly IPersistentCache<byte[]> cache;
        private int nodeCounter;

        public HttpTileSource(ITileSchema tileSchema, string urlFormatter, IEnumerable<string> serverNodes = null,
            string apiKey = null, string name = null, IPersistentCache<byte[]> persistentCache = null)
        {
            Schema = tileSchema;
            this.urlFormatter = urlFormatter;
            this.serverNodes = serverNodes == null ? new List<string>() : serverNodes.ToList();
            Name = name;
            cache = persistentCache;
        }

        public ITileSchema Schema { get; private set; }
        public string Name { get; private set; }

        public Uri GetUri(TileInfo info)
        {
            var i = info.Index;
            var key = string.Concat(Enumerable.Range(1, i.Level).Select(l =>
                (char)('0' + (((i.Col >> (i.Level - l)) & 1) | (((i.Row >> (i.Level - l)) & 1) << 1)))));
            var url = urlFormatter.Replace("{x}", i.Col.ToString()).Replace("{y}", i.Row.ToString())
                .Replace("{z}", i.Level.ToString()).Replace("{k}", key);
            if (serverNodes.Count > 0)
                url = url.Replace("{s}", serverNodes[nodeCounter++ % serverNodes.Count]);
            return new Uri(url);
        }

        public byte[] GetTile(TileInfo tileInfo)
        {
            var tile = cache == null ? null : cache.Find(tileInfo.Index);
            if (tile != null) return tile;
            using (var client = new WebClient())
                tile = client.DownloadData(GetUri(tileInfo));
            if (cache != null) cache.Add(tileInfo.Index, tile);
            return tile;
        }
    }
}

namespace BruTile.Predefined
{
    public static class KnownTileSources
    {
        public static ITileSource Create(KnownTileSource source = KnownTileSource.OpenStreetMap, string apiKey = null,
            IPersistentCache<byte[]> persistentCache = null)
        {
            switch (source)
            {
                case KnownTileSource.OpenStreetMap:
                    return new Web.HttpTileSource(new GlobalSphericalMercator(0, 18), "https://{s}.tile.openstreetmap.org/{z}/{x}/{y}.png",
                        new[] { "a", "b", "c" }, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.BingAerial:
                    return new Web.HttpTileSource(new GlobalSphericalMercator("jpg", YAxis.OSM, 1, 19, "BingAerial"),
                        "https://t{s}.tiles.virtualearth.net/tiles/a{k}.jpeg?g=517&token=" + apiKey,
                        new[] { "0", "1", "2", "3", "4", "5", "6", "7" }, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.EsriWorldTopo:
                    return new Web.HttpTileSource(new GlobalSphericalMercator(0, 19),
                        "https://server.arcgisonline.com/ArcGIS/rest/services/World_Topo_Map/MapServer/tile/{z}/{y}/{x}",
                        name: source.ToString(), persistentCache: persistentCache);
                default:
                    throw new NotSupportedException("Tile source not known: " + source);
            }
        }
    }
}
