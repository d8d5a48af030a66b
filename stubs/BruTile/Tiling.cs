// Stand-in for BruTile (BruTile library): extents, tile indexes and tile schemas with their tile math.
using System;
using System.Collections.Generic;

namespace BruTile
{
    public struct Extent
    {
        public Extent(double minX, double minY, double maxX, double maxY) : this()
        {
            MinX = minX; MinY = minY; MaxX = maxX; MaxY = maxY;
        }

        public double MinX { get; private set; }
        public double MinY { get; private set; }
        public double MaxX { get; private set; }
        public double MaxY { get; private set; }
        public double Width { get { return MaxX - MinX; } }
        public double Height { get { return MaxY - MinY; } }

        public bool Intersects(Extent other)
        {
            return !(other.MinX > MaxX || other.MaxX < MinX || other.MinY > MaxY || other.MaxY < MinY);
        }
    }

    public struct TileIndex
    {
        public TileIndex(int col, int row, int level) : this()
        {
            Col = col; Row = row; Level = level;
        }

        public int Col { get; private set; }
        public int Row { get; private set; }
        public int Level { get; private set; }

        public override string ToString()
        {
            return Level + "/" + Col + "/" + Row;
        }
    }

    public class TileInfo
    {
        public TileIndex Index { get; set; }
        public Extent Extent { get; set; }
    }

    public struct Resolution
    {
        public Resolution(int level, double unitsPerPixel) : this()
        {
            Level = level; UnitsPerPixel = unitsPerPixel;
        }

        public int Level { get; private set; }
        public double UnitsPerPixel { get; private set; }
    }

    public enum YAxis
    {
        TMS,
        OSM
    }

    public interface ITileSchema
    {
        string Name { get; }
        string Srs { get; }
        Extent Extent { get; }
        string Format { get; }
        YAxis YAxis { get; }
        IDictionary<int, Resolution> Resolutions { get; }
        IEnumerable<TileInfo> GetTileInfos(Extent extent, int level);
    }

    public interface ITileProvider
    {
        byte[] GetTile(TileInfo tileInfo);
    }

    public interface ITileSource : ITileProvider
    {
        ITileSchema Schema { get; }
        string Name { get; }
    }

    /// <summary>
    /// A schema of square tiles over an extent with one resolution per level.
    /// </summary>
    public class TileSchema : ITileSchema
    {
        public TileSchema()
        {
            Resolutions = new Dictionary<int, Resolution>();
            TileWidth = TileHeight = 256;
        }

        public string Name { get; set; }
        public string Srs { get; set; }
        public Extent Extent { get; set; }
        public string Format { get; set; }
        public YAxis YAxis { get; set; }
        public double OriginX { get; set; }
        public double OriginY { get; set; }
        public int TileWidth { get; set; }
        public int TileHeight { get; set; }
        public IDictionary<int, Resolution> Resolutions { get; private set; }

        public IEnumerable<TileInfo> GetTileInfos(Extent extent, int level)
        {
            double res = Resolutions[level].UnitsPerPixel;
            double tw = TileWidth * res, th = TileHeight * res;
            extent = new Extent(Math.Max(extent.MinX, Extent.MinX), Math.Max(extent.MinY, Extent.MinY),
                Math.Min(extent.MaxX, Extent.MaxX), Math.Min(extent.MaxY, Extent.MaxY));
            if (extent.Width <= 0 || extent.Height <= 0) yield break;
            int minCol = (int)Math.Floor((extent.MinX - OriginX) / tw);
            int maxCol = (int)Math.Ceiling((extent.MaxX - OriginX) / tw) - 1;
            for (int col = minCol; col <= maxCol; col++)
            {
                double minX = OriginX + col * tw;
                if (YAxis == YAxis.OSM)
                {
                    int minRow = (int)Math.Floor((OriginY - extent.MaxY) / th);
                    int maxRow = (int)Math.Ceiling((OriginY - extent.MinY) / th) - 1;
                    for (int row = minRow; row <= maxRow; row++)
                        yield return new TileInfo { Index = new TileIndex(col, row, level), Extent = new Extent(minX, OriginY - (row + 1) * th, minX + tw, OriginY - row * th) };
                }
                else
                {
                    int minRow = (int)Math.Floor((extent.MinY - OriginY) / th);
                    int maxRow = (int)Math.Ceiling((extent.MaxY - OriginY) / th) - 1;
                    for (int row = minRow; row <= maxRow; row++)
                        yield return new TileInfo { Index = new TileIndex(col, row, level), Extent = new Extent(minX, OriginY + row * th, minX + tw, OriginY + (row + 1) * th) };
                }
            }
        }
    }
}
