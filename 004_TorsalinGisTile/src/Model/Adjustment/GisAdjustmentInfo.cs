using Torsalin.Common.Adjustment;

namespace Torsalin.Gis.Tile.Model.Adjustment
{
    /// <summary>
    /// Stored per user under the key "GisAdjustmentInfo"; renaming the key loses settings already
    /// saved.
    /// </summary>
    [AdjustmentAttribute("GisAdjustmentInfo", AdjustmentType.CurrentUserOnly)]
    public class GisAdjustmentInfo
    {
        /// <summary>
        /// Режим одиночного (левый) / множественного (правый) клика по кнопкам переключения зума
        /// </summary>
        [AdjustmentAttribute("ZoomButtonIsRepeat")]
        public bool ZoomButtonIsRepeat { get; set; }

        /// <summary>
        /// Пользовательские SHP слои. Путь к слоям. Форматируемая строка
        /// </summary>
        [AdjustmentAttribute("UserLayerFiles")]
        public string UserLayerFiles { get; set; }
    }
}
