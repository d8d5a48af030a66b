/*
 * Map settings. They hold the last view centre and zoom level, the chosen base and annotation
 * source ids, the list of tile sources, the cache path, a flag for default layers and the renderer
 * choice. The constructor sets fallbacks. GetDefaultConfig builds on the constructor's result with
 * an object initializer, setting a start point and filling the constructor's list with seven
 * sources: five of LayerType.Base and two of LayerType.Annotation.
 */
using System;
using System.Collections.Generic;
using BruTile.Predefined;

namespace Torsalin.Gis.Tile.Model
{
    /// <summary>
    /// Класс, описывающий файл настроек к карте:
    /// - Последняя открытая точка
    /// - Степень приближения
    /// - Список всех источников и добавленных слоёв
    /// - Путь до местоположения карт на диске 
    /// </summary>
    public class TileMapConfig
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public TileMapConfig()
        {
            // Sources has a private setter, so outside code can change the list's contents but
            // never replace the list. The list must exist here, because the `Sources = { ... }`
            // initializer in GetDefaultConfig calls Add on it and would throw
            // NullReferenceException if it were null.
            Sources = new List<TileSourceConfig2>();
            // This default is a bare relative name, not an absolute path.
            FileCachePath = "TileMapCache";
            // This gives the enum member's name text, for example "OpenStreetMap". It is the same
            // Id a new TileSourceConfig2 gets by default, so a default config points at the OSM
            // entry.
            LastSourceId = KnownTileSource.OpenStreetMap.ToString();
            // Gdi is the renderer unless a caller assigns another one.
            MapRenderer = MapRenderer.Gdi;
        }

        /// <summary>
        /// Latitude - широта
        /// </summary>
        public double Lat { get; set; }

        /// <summary>
        /// Longitude - долгота
        /// </summary>
        public double Long { get; set; }

        /// <summary>
        /// Уровень приближения
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Идентификатор последнего вида карты, выбранного в программе
        /// </summary>
        public string LastSourceId { get; set; }

        /// <summary>
        /// Идентификатор последней подписи к карте, выбранной в программе
        /// </summary>
        public string LastAnnotationId { get; set; }

        /// <summary>
        /// Источники данных для инициализации карты
        /// </summary>
        public IList<TileSourceConfig2> Sources { get; private set; }

        /// <summary>
        /// Путь до файлового кэша, откуда берутся карты для работы в офлайне
        /// </summary>
        public string FileCachePath { get; set; }

        /// <summary>
        /// Определяет, создавать ли слои по умолчанию
        /// </summary>
        public bool IsCreateDefaultLayers { get { return isCrtDefLayrs; } set { isCrtDefLayrs = value; } }

        /// <summary>
        /// The property shares its type's name, so inside this class the expression MapRenderer.Gdi
        /// still resolves to the enum member through C#'s rule for a member named like its type.
        /// </summary>
        public MapRenderer MapRenderer { get; set; }

        /// <summary>
        /// Field initializers run before the constructor body, so every instance, including those
        /// from GetDefaultConfig, starts with IsCreateDefaultLayers true.
        /// </summary>
        private bool isCrtDefLayrs = true;

        /// <summary>
        /// Получение настроек по умолчанию
        /// </summary>
        /// <returns></returns>
        public static TileMapConfig GetDefaultConfig()
        {
            // The initializer runs after the constructor. LastSourceId is set again to the same
            // value. Lat, Long and Level replace their zero defaults, for example Level goes from
            // 0 to 11. The seven sources are added to the list the constructor created.
            // FileCachePath, MapRenderer and the default-layer flag keep their constructor values,
            // and LastAnnotationId stays null. Each call returns a new instance with its own list,
            // so callers may change it freely.
            return new TileMapConfig
            {
                LastSourceId = KnownTileSource.OpenStreetMap.ToString(),
                Lat = 56.504764556884766,
                Long = 85.02623748779297,
                Level = 11,
                // Центр координат экрана Long = 85.02623748779297 Lat = 56.504764556884766
                Sources =
                {
                    new TileSourceConfig2
                    {
                        // Entries for known sources use the enum name as Id and set no Uri. Custom
                        // entries give a Uri template with {x}, {y} and {z} placeholders and
                        // explicit zoom bounds. Entries without bounds keep TileSourceConfig2's
                        // defaults of 0 to 19. Every entry sets CacheType.MbTiles explicitly,
                        // replacing the constructor default of None.
                        Id = KnownTileSource.OpenStreetMap.ToString(),
                        Caption = "OSM",
                        CacheType = CacheType.MbTiles,
                        SourceType = SourceType.Web,
                        LayerType = LayerType.Base,
                    }, 
                    new TileSourceConfig2
                    {
                        Id = KnownTileSource.BingAerial.ToString(),
                        Caption = "Bing спутник",
                        CacheType = CacheType.MbTiles,
                        SourceType = SourceType.Web,
                        LayerType = LayerType.Base,
                    }, 
                    new TileSourceConfig2
                    {
                        Id = "MarhrutyRu",
                        Caption = "Генштаб 0.5-5 км",
                        Uri = "http://maps.marshruty.ru/ml.ashx?al=1&i=1&x={x}&y={y}&z={z}",
                        MinZoom = 0,
                        MaxZoom = 15,
                        CacheType = CacheType.MbTiles,
                        SourceType = SourceType.Web,
                        LayerType = LayerType.Base,
                    }, 
                    new TileSourceConfig2
                    {
                        Id = "Rosreetr",
                        Caption = "Росреестр",
                        Uri = "http://c.maps.rosreestr.ru/arcgis/rest/services/BaseMaps/BaseMap/MapServer/tile/{z}/{y}/{x}",
                        MinZoom = 0,
                        MaxZoom = 14,
                        CacheType = CacheType.MbTiles,
                        SourceType = SourceType.Web,
                        LayerType = LayerType.Base,
                    },
                    new TileSourceConfig2
                    {
                        Id = KnownTileSource.EsriWorldTopo.ToString(),
                        Caption = "Esri World",
                        CacheType = CacheType.MbTiles,
                        SourceType = SourceType.Web,
                        LayerType = LayerType.Base,
                    }, 
                    new TileSourceConfig2
                    {
                        Id = "OSMAnno",
                        Caption = "Подписи OSM",
                        Uri = "http://129.206.74.245:8003/tms_h.ashx?z={z}&x={x}&y={y}",
                        MinZoom = 0,
                        MaxZoom = 18,
                        CacheType = CacheType.MbTiles,
                        SourceType = SourceType.Web,
                        LayerType = LayerType.Annotation,
                    },
                    new TileSourceConfig2
                    {
                        Id = "RosreetrAnno",
                        Caption = "Подписи Росреестр",
                        Uri = "http://b.maps.rosreestr.ru/arcgis/rest/services/BaseMaps/Anno/MapServer/tile/{z}/{y}/{x}",
                        MinZoom = 0,
                        MaxZoom = 14,
                        CacheType = CacheType.MbTiles,
                        SourceType = SourceType.Web,
                        LayerType = LayerType.Annotation,
                    }
                }
            };
        }
    }
}
