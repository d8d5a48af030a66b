namespace Torsalin.Gis.Tile.Model
{
    /// <summary> Тип источника данных карты </summary>
    public enum SourceType
    {
        /// <summary> Тайловый веб-сервис </summary>
        Web,
        /// <summary> Тайлы в папке на диске </summary>
        Directory,
        /// <summary> Файл MbTiles </summary>
        MbTiles,
        /// <summary> Shape-файл </summary>
        Shape
    }

    /// <summary> Тип кэша карт </summary>
    public enum CacheType
    {
        /// <summary> Без кэша </summary>
        None,
        /// <summary> Кэш в файле MbTiles </summary>
        MbTiles
    }

    /// <summary> Тип слоя </summary>
    public enum LayerType
    {
        /// <summary> Карта (подложка) </summary>
        Base,
        /// <summary> Подписи </summary>
        Annotation,
        /// <summary> Пользовательский слой </summary>
        User,
        /// <summary> Постоянный пользовательский слой </summary>
        UserStatic
    }

    /// <summary> Способ отрисовки карты </summary>
    public enum MapRenderer
    {
        Gdi
    }
}
