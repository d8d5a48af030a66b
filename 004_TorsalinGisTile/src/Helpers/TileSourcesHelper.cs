using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BruTile;
using BruTile.Cache;
using BruTile.FileSystem;
using BruTile.Predefined;
using BruTile.Web;
using Mapsui.Data.Providers;
using Mapsui.Layers;
using Mapsui.Styles;
using Torsalin.Gis.Tile.BruTile;
using Torsalin.Gis.Tile.Model;

namespace Torsalin.Gis.Tile.Helpers
{
    /// <summary>
    /// Создаёт слои карты по описаниям источников (TileSourceConfig2)
    /// </summary>
    public static class TileSourcesHelper
    {
        private static readonly List<ITileLayer> createdLayers = new List<ITileLayer>();

        /// <summary>
        /// Слои источника: первый - данные, второй (если задано поле подписи shape-файла) - подписи.
        /// Имя слоя данных - Id источника.
        /// </summary>
        public static List<ILayer> Create(TileSourceConfig2 config, string fileCachePath)
        {
            var result = new List<ILayer>();
            if (config.CustomTileSource != null)
            {
                result.Add(Remember(new TileLayer(config.CustomTileSource) { Name = config.Id }));
                return result;
            }

            bool isShape = config.SourceType == SourceType.Shape ||
                           (!string.IsNullOrEmpty(config.Uri) && config.Uri.EndsWith(".shp", StringComparison.OrdinalIgnoreCase));
            if (isShape)
            {
                var shape = new ShapeFile(config.Uri, true) { CRS = string.IsNullOrEmpty(config.Crs) ? "EPSG:4326" : config.Crs };
                var layer = new Layer(config.Id) { DataSource = shape, CRS = shape.CRS, Style = config.Style ?? GetDefaultVectorStyle() };
                SetVisibility(layer, config.MinZoom, config.MaxZoom);
                result.Add(Remember(new RasterizingLayerByTile(layer, new GlobalSphericalMercator(0, 19, null)) { Name = config.Id }));
                if (!string.IsNullOrEmpty(config.LabelColumn))
                {
                    var label = new LabelLayer(config.Id + " Labels")
                    {
                        DataSource = shape,
                        CRS = shape.CRS,
                        LabelColumn = config.LabelColumn,
                        MultipartGeometryBehaviour = LabelLayer.MultipartGeometryBehaviourEnum.CommonCenter,
                        Style = config.LabelStyle ?? GetDefaultLabelStyle()
                    };
                    SetVisibility(label, config.MinLabelZoom, config.MaxLabelZoom);
                    result.Add(label);
                }
                return result;
            }

            var yAxis = config.YAxis == "TMS" ? YAxis.TMS : YAxis.OSM;
            var schema = new GlobalSphericalMercator(config.TileFormat, yAxis, config.MinZoom, config.MaxZoom, config.Id);
            ITileSource source;
            switch (config.SourceType)
            {
                case SourceType.Directory:
                    // Папка с тайлами: уровень/столбец/строка.формат
                    source = new TileSource(new FileTileProvider(new FileCache(config.Uri, config.TileFormat)), schema) { Name = config.Id };
                    break;
                case SourceType.Web:
                    // Кэш тайлов веб-источника хранится в папке кэша карт, по папке на источник.
                    // Кэш в файле MbTiles требует SQLite, которого в сборке нет.
                    var cache = config.CacheType == CacheType.None || string.IsNullOrEmpty(fileCachePath)
                        ? null
                        : new FileCache(Path.Combine(fileCachePath, config.Id), config.TileFormat);
                    KnownTileSource known;
                    source = string.IsNullOrEmpty(config.Uri) && Enum.TryParse(config.Id, out known)
                        ? KnownTileSources.Create(known, config.ApiKey, cache)
                        : new HttpTileSource(schema, config.Uri, null, config.ApiKey, config.Id, cache);
                    break;
                default:
                    throw new TileMapException("Источник карт этого типа не поддерживается: " + config.SourceType);
            }
            result.Add(Remember(new TileLayer(source) { Name = config.Id, Enabled = config.Enabled }));
            return result;
        }

        /// <summary>
        /// Очищает тайлы, запомненные созданными слоями
        /// </summary>
        public static void CloseAllCaches()
        {
            lock (createdLayers)
            {
                foreach (var layer in createdLayers)
                    layer.MemoryCache.Clear();
                createdLayers.Clear();
            }
        }

        /// <summary>
        /// Кладёт рядом с программой библиотеку SQLite.Interop.dll из папки x86 или x64 под
        /// разрядность процесса, если её там ещё нет
        /// </summary>
        public static void WriteSqliteInterop()
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var target = Path.Combine(baseDir, "SQLite.Interop.dll");
            var source = Path.Combine(baseDir, System.Environment.Is64BitProcess ? "x64" : "x86", "SQLite.Interop.dll");
            if (!File.Exists(target) && File.Exists(source))
                File.Copy(source, target);
        }

        public static VectorStyle GetDefaultVectorStyle()
        {
            return new VectorStyle
            {
                Fill = new Brush(new Color(255, 255, 255, 128)),
                Outline = new Pen(Color.Black, 1),
                Line = new Pen(Color.Black, 1)
            };
        }

        public static LabelStyle GetDefaultLabelStyle()
        {
            return new LabelStyle { ForeColor = Color.Black, BackColor = null, Font = new Font { FontFamily = "Arial", Size = 10 } };
        }

        /// <summary>
        /// Запас к разрешению уровня, чтобы слой оставался виден у самой границы уровня:
        /// четверть разрешения уровня (половина разницы с соседним, более крупным уровнем)
        /// </summary>
        public static double GetLevelZoomKoef(int level)
        {
            var schema = new GlobalSphericalMercator(0, 19, null);
            return schema.Resolutions.ContainsKey(level) ? schema.Resolutions[level].UnitsPerPixel / 4 : 0;
        }

        /// <summary>
        /// Уровни 0 означают "без ограничения", как в окне добавления слоя
        /// </summary>
        private static void SetVisibility(BaseLayer layer, int minZoom, int maxZoom)
        {
            var schema = new GlobalSphericalMercator(0, 19, null);
            layer.MaxVisible = minZoom == 0 ? double.MaxValue : schema.Resolutions[minZoom].UnitsPerPixel + GetLevelZoomKoef(minZoom);
            layer.MinVisible = maxZoom == 0 || maxZoom > 16 ? 0 : schema.Resolutions[maxZoom].UnitsPerPixel - GetLevelZoomKoef(maxZoom);
        }

        private static ILayer Remember(ILayer layer)
        {
            var tileLayer = layer as ITileLayer;
            if (tileLayer != null)
                lock (createdLayers) createdLayers.Add(tileLayer);
            return layer;
        }
    }
}
