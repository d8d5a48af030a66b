/*
 * Wraps another layer in a rasterizing layer that also offers a tile schema and a feature memory
 * cache, so it can be used where a tile layer is expected. It sorts the wrapped layer's shapefile
 * geometry into a point, line or polygon group. It also filters view changes, so the base
 * rasterizer runs only when the extent or resolution really moves. _extent and _resolution hold
 * the last view that was passed on to the base.
 */
using BruTile;
using BruTile.Cache;
using Mapsui;
using Mapsui.Data.Providers;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Providers;
using Mapsui.Styles;
using System;
using System.Collections.Generic;

namespace Torsalin.Gis.Tile.BruTile
{
    public class RasterizingLayerByTile : RasterizingLayer, ITileLayer
    {
        private ITileSchema _cheme;
        private ILayer _passedLayer;
        /// <summary>
        /// Built with a minimum of 200 and a maximum of 300 tiles and exposed through MemoryCache;
        /// this class itself never adds or reads features.
        /// </summary>
        private readonly MemoryCache<Feature> _memoryCache;
        private BoundingBox _extent;
        private double _resolution;
        /// <summary>
        /// Z and M variants appear in the same list as their plain type, so they map to the same
        /// base kind in ShapeLayerType.
        /// </summary>
        List<ShapeType> _pointShapeTypes = new List<ShapeType>() { ShapeType.Point, ShapeType.Multipoint, ShapeType.PointZ, ShapeType.MultiPointZ, ShapeType.PointM, ShapeType.MultiPointM };
        List<ShapeType> _lineShapeTypes = new List<ShapeType>() { ShapeType.PolyLine, ShapeType.PolyLineZ, ShapeType.PolyLineM };
        List<ShapeType> _polygonShapeTypes = new List<ShapeType>() { ShapeType.Polygon, ShapeType.PolygonZ, ShapeType.PolygonM };
        public RasterizingLayerByTile(ILayer layer, ITileSchema scheme, int delayBeforeRasterize = 500, double renderResolutionMultiplier = 1,
            Mapsui.Rendering.IRenderer rasterizer = null) : base(layer, delayBeforeRasterize, renderResolutionMultiplier, rasterizer)
        {
            _passedLayer = layer;
            _cheme = scheme;
            _memoryCache = new MemoryCache<Feature>(minTiles: 200, maxTiles: 300);
        }

        /// <summary>
        /// Yields None when the wrapped layer is not a Layer, when its source is not a ShapeFile,
        /// or when the shape type is in none of the three lists.
        /// </summary>
        internal BaseShapeType ShapeLayerType
        {
            get
            {
                var layer = _passedLayer as Layer;

                if (layer == null) return BaseShapeType.None;

                var shpfile = layer.DataSource as ShapeFile;

                if (shpfile == null) return BaseShapeType.None;

                if (_pointShapeTypes.Contains(shpfile.ShapeType))
                {
                    return BaseShapeType.Point;
                }
                else if (_lineShapeTypes.Contains(shpfile.ShapeType))
                {
                    return BaseShapeType.Line;
                }
                else if (_polygonShapeTypes.Contains(shpfile.ShapeType))
                {
                    return BaseShapeType.Polygon;
                }
                else
                {
                    return BaseShapeType.None;
                }
            }
        }

        /// <summary>
        /// Null when the wrapped layer is not a Layer.
        /// </summary>
        public IProvider DataSource
        {
            get
            {
                var layer = _passedLayer as Layer;

                if (layer == null) return null;

                return layer.DataSource;
            }
        }

        public override void ViewChanged(bool majorChange, BoundingBox extent, double resolution)
        {
            // Passes the call on when there is no stored extent yet, when the extent is null, or
            // when any edge or the resolution moved by more than 1e-07. A shift of Top by only
            // 1e-08 is dropped.
            if (_extent == null || extent == null
                || Math.Abs(_extent.Top - extent.Top) > 1e-07
                || Math.Abs(_extent.Bottom - extent.Bottom) > 1e-07
                || Math.Abs(_extent.Left - extent.Left) > 1e-07
                || Math.Abs(_extent.Right - extent.Right) > 1e-07
                || Math.Abs(resolution - _resolution) > 1e-07)
            {
                base.ViewChanged(majorChange, extent, resolution);

                // A null extent keeps the old _extent, but the next call still passes because of
                // the null test above.
                if (extent != null)
                {
                    // Stores a copy, so later comparisons are made against this view and not
                    // against the caller's object.
                    _extent = extent.Clone();
                }

                _resolution = resolution;
            }
        }

        public ITileSchema Schema
        {
            get { return _cheme; }
        }

        public MemoryCache<Feature> MemoryCache
        {
            get { return _memoryCache; }
        }
    }
}
