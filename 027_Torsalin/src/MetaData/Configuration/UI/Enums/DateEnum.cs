using System;
using System.Runtime.Serialization;

using Torsalin.Common.Collections;

namespace Torsalin.MetaData.Configuration.UI.Enums
{
    /// <summary>
    /// Даты выборки
    /// </summary>
    [DataContract]
    [Serializable]
    public enum DateEnum
    {
        /// <summary>
        /// Последние данные
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Последние данные")]
        LastData = 0,

        /// <summary>
        /// Текущий день
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Текущий день")]
        Today = 1,

        /// <summary>
        /// Вчера
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Вчера")]
        Yesterday = 2,

        /// <summary>
        /// позавчера
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Позавчера")]
        DayBeforeYesterday = 3
    }
}
