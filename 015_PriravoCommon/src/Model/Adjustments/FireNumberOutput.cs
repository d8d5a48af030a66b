using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model.Adjustments
{
    /// <summary>
    /// Виды режимов выдачи номера пожара
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum FireNumberOutput
    {
        /// <summary>
        /// По лесничеству
        /// </summary>
        [EnumDisplayName("По лесничеству")]
        Lesvo,
        /// <summary>
        /// По Авиа-Отделению
        /// </summary>
        [EnumDisplayName("По авиаотделению")]
        Aviabase,
        /// <summary>
        /// По лесничеству (Авиа-Отделению)
        /// </summary>
        [EnumDisplayName("По лесничеству (авиаотделению)")]
        LesvoAndAviaBase,
        /// <summary>
        /// По Авиа-Отделению (лесничеству)
        /// </summary>
		[EnumDisplayName("По авиаотделению (лесничеству)")]
        AviaBaseAndLesvo
    }
}
