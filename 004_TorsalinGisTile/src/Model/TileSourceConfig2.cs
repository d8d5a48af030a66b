using BruTile;
using BruTile.Predefined;
using Mapsui.Styles;

namespace Torsalin.Gis.Tile.Model
{
    /// <summary>
    /// Расширение ConfigTileSource
    /// </summary>
    public class TileSourceConfig2
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public TileSourceConfig2()
        {
            // Defaults: a web source with no cache and a base layer, zoom 0 to 19, and png tiles.
            SourceType = SourceType.Web;
            // None here, whereas the default config sets MbTiles explicitly for each source.
            CacheType = CacheType.None;
            // Base as opposed to Annotation; the two layer kinds are tracked apart in
            // TileMapConfig through LastSourceId and LastAnnotationId.
            LayerType = LayerType.Base;
            // Same default id as TileMapConfig.LastSourceId, so a fresh source and a fresh config
            // point at each other.
            Id = KnownTileSource.OpenStreetMap.ToString();
            // long.MaxValue means the entry never expires. Adding any time to it would overflow.
            CacheExpireTime = long.MaxValue;
            // Kept as a file-extension string, not an enum.
            TileFormat = "png";
            // Default range 0 to 19. The entries in the default config narrow MaxZoom to 14, 15 or
            // 18.
            MinZoom = 0;
            MaxZoom = 19;

            // Any value other than these two strings is not recognised here.
            YAxis = "OSM"; // Значение: "TMS" - Ось Y идет снизу вверх. "OSM" - по дефолту.

            // New sources are enabled, so they are shown unless turned off.
            Enabled = true;
        }

        /// <summary> ID </summary>
        public string Id { get; set; }

        /// <summary> Описание источника </summary>
        public string Caption { get; set; }

        /// <summary> Ключ API </summary>
        public string ApiKey { get; set; }

        /// <summary> Тип источника </summary>
        public SourceType SourceType { get; set; }

        /// <summary> Uri </summary>
        public string Uri { get; set; }

        /// <summary> Минимальный уровень приближения карты </summary>
        public int MinZoom { get; set; }

        /// <summary> Максимальный уровень приближения карты </summary>
        public int MaxZoom { get; set; }

        /// <summary> Тип слоя (Подпись или карта) </summary>
        public LayerType LayerType { get; set; }

        /// <summary> Тип кэша карт </summary>
        public CacheType CacheType { get; set; }

        /// <summary> Способ представления карты </summary>
        public string TileFormat { get; set; }

        /// <summary> Стиль отображения данных источника </summary>
        public IStyle Style { get; set; }

        /// <summary> Стиль отображения ПОДПИСЕЙ источника </summary>
        public LabelStyle LabelStyle { get; set; }

        /// <summary>
        /// Свойство, хранит поле базы данных, по которому будет производиться стилизация текстовой метки
        /// </summary>
        public string LabelColumn { get; set; }

        /// <summary>
        /// Максимальный уровень приближения, при котором Label будет виден. Значение 0 - всегда видно.
        /// </summary>
        public int MaxLabelZoom { get; set; }

        /// <summary>
        /// Минимальный уровень приближения, при котором Label будет виден. Значение 0 - всегда видно.
        /// </summary>
        public int MinLabelZoom { get; set; }

        /// <summary> Сколько хранить карту в кэше (ЕСЛИ ЭТО ПРЕДУСМОТРЕНО СПОСОБОМ РЕАЛИЗАЦИИ КЭШИРОВАНИЯ) </summary>
        public long CacheExpireTime { get; set; }

        /// <summary> Crs - координатная систем </summary>
        public string Crs { get; set; }

        /// <summary> Ось Y: Значение "TMS" - Ось Y идет снизу вверх. "OSM" - по дефолту. </summary>
        public string YAxis { get; set; }

        /// <summary> Признак показа источника на карте. При значении false источник не используется при отображении карты. </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Любой источник данных
        /// </summary>
        public ITileSource CustomTileSource { get; set; }
    }
}
