namespace Torsalin.Common.Reporting.Enum
{
    using global::Torsalin.Common.Collections;

    /// <summary>
    /// Options for one chart series. Each member's display name is set with EnumDisplayName.
    /// </summary>
    public enum SerieParamEnum
    {
        [EnumDisplayName("Цвет Serie")]
        Color,

        [EnumDisplayName("Тип пунктирной линии")]
        PresetLineDashValues,
        
        /// <summary>
        /// Despite the "IsNot" prefix, this member controls whether a line is drawn across empty
        /// values.
        /// </summary>
        [EnumDisplayName("Заполнение пустых значений линией")]
        IsNotNeedLineForEmptyValue,

        [EnumDisplayName("Использование маркера")]
        IsNeedCircleMarker,

        [EnumDisplayName("Отключение сглаживания линии")]
        TurnOffLineSmooth,

        /// <summary>
        /// Hides the series in the legend.
        /// </summary>
        [EnumDisplayName("Скрыть легенду")]
        HideLegend
    }
}
