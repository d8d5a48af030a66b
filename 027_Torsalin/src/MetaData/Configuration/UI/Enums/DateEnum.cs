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
        DayBeforeYesterday = 3,

        /// <summary>
        /// Начало года
        /// </summary>
        [EnumMember]
        [EnumDisplayName("С начала года")]
        Year = 4,

        /// <summary>
        /// Начало месяца
        /// </summary>
        [EnumMember]
        [EnumDisplayName("С начала месяца")]
        Month = 5,

        /// <summary>
        /// Начало дня
        /// </summary>
        [EnumMember]
        [EnumDisplayName("С начала дня")]
        Day = 6,

        /// <summary>
        /// Текущий момент
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Текущий момент")]
        Hour = 7,

        /// <summary>
        /// Не задано
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Не задано")]
        NotDefined = 8,

        /// <summary>
        /// Последние сутки
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Последние сутки")]
        PastDay = 9,

        /// <summary>
        /// Последняя неделя
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Последняя неделя")]
        PastWeek = 10,

        /// <summary>
        /// Последний месяц
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Последний месяц")]
        PastMonth = 11
    }
}
