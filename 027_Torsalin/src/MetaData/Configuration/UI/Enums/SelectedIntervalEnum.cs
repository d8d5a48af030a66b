/*
 * Enumerates the interval choices for data selection. Each member carries the same Russian text
 * twice, in Description and in EnumDisplayName, and has EnumMember so data contracts carry its
 * name. Values run from 0 to 18 without gaps, unlike DateTimeRangeType, where members with the
 * same names have other numbers.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.Interfaces.Data;
using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Torsalin.MetaData.Configuration.UI.Enums
{
    /// <summary>
    /// Интервал данных
    /// </summary>
    [DataContract]
    [Serializable]
    public enum SelectedIntervalEnum
    {
        /// <summary>
        /// Every member here has identical Description and EnumDisplayName texts, so edit both
        /// together to keep them equal.
        /// </summary>
        [EnumMember]
        [EnumDisplayName("Интервал дат")]
        [Description("Интервал дат")]
        DateRange = 0,
        /// <summary>
        /// Attribute order varies between members and has no effect on the value or on the texts.
        /// </summary>
        [Description("15 минут")]
        [EnumDisplayName("15 минут")]
        [EnumMember]
        QuarterHour = 1,
        [Description("Полчаса")]
        [EnumMember]
        [EnumDisplayName("Полчаса")]
        HalfNHour = 2,
        [Description("Час")]
        [EnumMember]
        [EnumDisplayName("Час")]
        Hour = 3,
        [Description("Четыре часа")]
        [EnumDisplayName("Четыре часа")]
        [EnumMember]
        FourHours = 4,
        /// <summary>
        /// Today is 5 here but 1 in DateTimeRangeType, so an integer saved from one enum reads as a
        /// different member of the other.
        /// </summary>
        [Description("Сегодня")]
        [EnumMember]
        [EnumDisplayName("Сегодня")]
        Today = 5,
        [Description("Сутки")]
        [EnumMember]
        [EnumDisplayName("Сутки")]
        TwentyFourHours = 6,
        [Description("Текущая неделя")]
        [EnumDisplayName("Текущая неделя")]
        [EnumMember]
        CurrentWeek = 7,
        [Description("Неделя")]
        [EnumDisplayName("Неделя")]
        [EnumMember]
        Week = 8,
        [Description("Текущий месяц")]
        [EnumMember]
        [EnumDisplayName("Текущий месяц")]
        CurrentMonth = 9,
        [Description("Месяц")]
        [EnumMember]
        [EnumDisplayName("Месяц")]
        Month = 10,
        [Description("Текущий квартал")]
        [EnumDisplayName("Текущий квартал")]
        [EnumMember]
        CurrentQuarterYear = 11,
        [Description("Текущий год")]
        [EnumMember]
        [EnumDisplayName("Текущий год")]
        CurrentYear = 12,
        [EnumMember]
        [EnumDisplayName("Год")]
        [Description("Год")]
        Year = 13,
        [Description("Предыдущий год")]
        [EnumMember]
        [EnumDisplayName("Предыдущий год")]
        PreviousYear = 14,
        [EnumMember]
        [EnumDisplayName("Вчера")]
        [Description("Вчера")]
        Yesterday = 15,
        /// <summary>
        /// OneDay is 16 here and -1 in DateTimeRangeType; it is the highest value before the two
        /// members added after it.
        /// </summary>
        [Description("День")]
        [EnumDisplayName("День")]
        [EnumMember]
        OneDay = 16,
        /// <summary>
        /// New members go after the highest value so stored numbers keep their meaning.
        /// </summary>
        [EnumDisplayName("Два предыдущих года")]
        [Description("Два предыдущих года")]
        [EnumMember]
        TwoPreviousYears = 17,
        /// <summary>
        /// The interval the user typed by hand: the dates entered are kept as they are.
        /// </summary>
        [EnumDisplayName("Произвольный интервал")]
        [Description("Произвольный интервал")]
        [EnumMember]
        ManualInterval = 18
    }
}
