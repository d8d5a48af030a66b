using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    /// <summary>
    /// Представления интервалов времени
    /// </summary>
    [DataContract]
    public enum DateTimeRangeEnum : short
    {
        /// <summary>
        /// Текущий день
        /// </summary>
        [EnumMember]
        Today = 1,
        /// <summary>
        /// Текущая неделя
        /// </summary>
        [EnumMember]
        LastWeek = 7,
        /// <summary>
        /// Текущий месяц
        /// </summary>
        [EnumMember]
        LastMonth = 30,
        /// <summary>
        /// Текущий квартал
        /// </summary>
        [EnumMember]
        LastQuarter = 90,
        /// <summary>
        /// Текущий год
        /// </summary>
        [EnumMember]
        LastYear = 365,

        /// <summary>
        /// Не задавать значения
        /// </summary>
        [EnumMember]
        None = 0        
    }
}
