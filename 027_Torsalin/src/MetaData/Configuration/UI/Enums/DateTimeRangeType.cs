/*
 * Enumerates preset date and time ranges, each with a Russian caption in its Description
 * attribute. Data contracts carry the member name, while stored or cast integers depend on the
 * explicit values. SelectedIntervalEnum has the same names with other numbers, so convert between
 * the two by name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.UI.Enums
{
    /// <summary>
    /// EnumMember without a Value serializes the member name, so renaming a member changes what is
    /// exchanged even if its number stays the same.
    /// </summary>
    [DataContract]
    public enum DateTimeRangeType
    {
        [Description("Интервал дат")]
        [EnumMember]
        DateRange = 0,
        /// <summary>
        /// OneDay is the only negative value and stands outside the 1-33 run; SelectedIntervalEnum
        /// gives OneDay the number 16.
        /// </summary>
        [Description("День")]
        [EnumMember]
        OneDay = -1,
        /// <summary>
        /// Casting Today (1) to SelectedIntervalEnum yields QuarterHour, which is 1 there, so map
        /// by name instead.
        /// </summary>
        [Description("Сегодня")]
        [EnumMember]
        Today = 1,
        [Description("Вчера")]
        [EnumMember]
        Yesterday = 2,
        [Description("Текущий месяц")]
        [EnumMember]
        CurrentMonth = 3,
        [Description("Текущий квартал")]
        [EnumMember]
        CurrentQuarterYear = 4,
        [Description("Текущий год")]
        [EnumMember]
        CurrentYear = 5,
        [Description("Предыдущий год")]
        [EnumMember]
        PreviousYear = 6,
        /// <summary>
        /// Quarter1 to Quarter4 run 7 to 10, so QuarterN is 6 plus N; Quarter3 is 9.
        /// </summary>
        [Description("1 квартал (текущий квартал - 1)")]
        [EnumMember]
        Quarter1 = 7,
        [Description("2 квартал (текущий квартал - 2)")]
        [EnumMember]
        Quarter2 = 8,
        [Description("3 квартал (текущий квартал - 3)")]
        [EnumMember]
        Quarter3 = 9,
        [Description("4 квартал (текущий квартал - 4)")]
        [EnumMember]
        Quarter4 = 10,
        /// <summary>
        /// Month1 to Month12 run 11 to 22, so MonthN is 10 plus N; Month5 is 15.
        /// </summary>
        [Description("1 месяц (текущий месяц - 1)")]
        [EnumMember]
        Month1 = 11,
        [Description("2 месяц (текущий месяц - 2)")]
        [EnumMember]
        Month2 = 12,
        [Description("3 месяц (текущий месяц - 3)")]
        [EnumMember]
        Month3 = 13,
        [Description("4 месяц (текущий месяц - 4)")]
        [EnumMember]
        Month4 = 14,
        [Description("5 месяц (текущий месяц - 5)")]
        [EnumMember]
        Month5 = 15,
        [Description("6 месяц (текущий месяц - 6)")]
        [EnumMember]
        Month6 = 16,
        [Description("7 месяц (текущий месяц - 7)")]
        [EnumMember]
        Month7 = 17,
        [Description("8 месяц (текущий месяц - 8)")]
        [EnumMember]
        Month8 = 18,
        [Description("9 месяц (текущий месяц - 9)")]
        [EnumMember]
        Month9 = 19,
        [Description("10 месяц (текущий месяц - 10)")]
        [EnumMember]
        Month10 = 20,
        [Description("11 месяц (текущий месяц - 11)")]
        [EnumMember]
        Month11 = 21,
        [Description("12 месяц (текущий месяц - 12)")]
        [EnumMember]
        Month12 = 22,
        /// <summary>
        /// MonthThis has the same Description text as CurrentMonth (3), and QuarterThis as
        /// CurrentQuarterYear (4), so only the number tells each pair apart.
        /// </summary>
        [Description("Текущий месяц")]
        [EnumMember]
        MonthThis = 23,
        [Description("Текущий квартал")]
        [EnumMember]
        QuarterThis = 24,
        [Description("15 минут")]
        [EnumMember]
        QuarterHour = 25,
        [Description("Полчаса")]
        [EnumMember]
        HalfNHour = 26,
        [Description("Час")]
        [EnumMember]
        Hour = 27,
        [Description("Четыре часа")]
        [EnumMember]
        FourHours = 28,
        [Description("Сутки")]
        [EnumMember]
        TwentyFourHours = 29,
        [Description("Текущая неделя")]
        [EnumMember]
        CurrentWeek = 30,
        [Description("Неделя")]
        [EnumMember]
        Week = 31,
        [Description("Месяц")]
        [EnumMember]
        Month = 32,
        [Description("Год")]
        [EnumMember]
        Year = 33
    }
}
