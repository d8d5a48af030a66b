// Stand-in for BruTile.Predefined (BruTile library): the web mercator schema and the names of known sources.
using System.Collections.Generic;

namespace BruTile.Predefined
{
    public enum KnownTileSource
    {
        OpenStreetMap,
        OpenCycleMap,
        OpenCycleMapTransport,
        BingAerial,
        BingHybrid,
        BingRoads,
        EsriWorldTopo,
        EsriWorldPhysical,
        EsriWorldShadedRelief,
        EsriWorldReferenceOverlay,
        EsriWorldTransportation,
        EsriWorldBoundariesAndPlaces,
        EsriWorldDarkGrayBase
    }

    /// <summary>
    /// Web mercator (EPSG:3857) with 256 pixel tiles: level z has 2^z tiles across the
    /// 40075016.686 m wide world.
    /// </summary>
    public class GlobalSphericalMercator : TileSchema
    {
        private const double ScaleFactor = 78271.51696401953125;
        private const double Half = 20037508.342789;

        public GlobalSphericalMercator(int minZoomLevel = 0, int maxZoomLevel = 19, string name = null)
            : this("png", YAxis.OSM, minZoomLevel, maxZoomLevel, name)
        {
        }

        public GlobalSphericalMercator(string format, YAxis yAxis, int minZoomLevel, int maxZoomLevel, string name)
        {
            Name = name ?? "GlobalSphericalMercator";
            Srs = "EPSG:3857";
            Format = format;
            YAxis = yAxis;
            Extent = new Extent(-Half, -Half, Half, Half);
            OriginX = -Half;
            OriginY = yAxis == YAxis.OSM ? Half : -Half;
            for (int z = minZoomLevel; z <= maxZoomLevel; z++)
                Resolutions[z] = new Resolution(z, 2 * ScaleFactor / (1 << z));
        }
    }
}
