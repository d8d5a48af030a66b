namespace Data.Gis.Model.MapController
{
    /// <summary>
    /// Тип слоя карты
    /// </summary>
    public enum LayerType
    {
        /// <summary>
        /// Слой пользователя (объекты, нанесённые программой)
        /// </summary>
        User,
        /// <summary>
        /// Пользовательский слой карты
        /// </summary>
        UserLayer,
        /// <summary>
        /// Постоянный слой карты
        /// </summary>
        Static,
        /// <summary>
        /// Постоянный слой, созданный программой
        /// </summary>
        StaticLayer,
        /// <summary>
        /// Слой из постоянной таблицы
        /// </summary>
        StaticTable,
        /// <summary>
        /// Слой регионов
        /// </summary>
        Region
    }
}
