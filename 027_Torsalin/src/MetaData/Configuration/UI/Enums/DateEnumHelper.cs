/*
 * Turns an integer DateEnum code into a start date or a date range for filtering.
 * GetDateRangeBySelectedIntervalEnum picks a start point and pairs it with the current time as the
 * end. For calendar codes it asks GetDateByDateEnum for the start of the current year, month or
 * day, and for the Past codes it subtracts a fixed span from now. In both methods the isUtc flag
 * chooses between UtcNow and Now.
 */
using System;
using System.Runtime.CompilerServices;

namespace Torsalin.MetaData.Configuration.UI.Enums
{
    /// <summary>
    /// Вспомогательный класс для работы с перечислением DateEnum
    /// </summary>
    public class DateEnumHelper
    {
		/// <summary>
		/// Вернуть дату\время по её типу, означающём период (DateEnum)
		/// </summary>
		/// <param name="selectedIntervalEnumValue">Выбранный диалпазон времени</param>
		/// <param name="isUtc">Использовать всемирное время (актуально для серверной части)?</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<DateTime, DateTime> GetDateRangeBySelectedIntervalEnum(int selectedIntervalEnumValue, bool isUtc = false)
        {
            // The cast does not validate; an int that matches no named member falls to the default
            // branch and gives the start of today.
            var dateRange = (DateEnum)selectedIntervalEnumValue;
            DateTime baseDateTime;
            switch (dateRange)
            {
                case DateEnum.Year:
                    {
						baseDateTime = GetDateByDateEnum((int)DateEnum.Year, isUtc);
                        break;
                    }
                case DateEnum.Month:
                    {
                        baseDateTime = GetDateByDateEnum((int)DateEnum.Month, isUtc);
                        break;
                    }
                case DateEnum.Day:
                    {
                        baseDateTime = GetDateByDateEnum((int)DateEnum.Day, isUtc);
                        break;
                    }
                // GetDateByDateEnum has no Hour case, so its default branch returns the current
                // moment, and both ends of the range are the current time read a moment apart.
                case DateEnum.Hour:
					baseDateTime = GetDateByDateEnum((int)DateEnum.Hour, isUtc);
                    break;
                // NotDefined shares the PastDay rule, a rolling 24 hours that ends now.
                case DateEnum.NotDefined:
                case DateEnum.PastDay:
                    baseDateTime = isUtc ? DateTime.UtcNow.AddDays(-1) : DateTime.Now.AddDays(-1);
                    break;
                case DateEnum.PastWeek:
                    baseDateTime = isUtc ? DateTime.UtcNow.AddDays(-7) : DateTime.Now.AddDays(-7);
                    break;
                case DateEnum.PastMonth:
                    // AddMonths clamps the day, so on 31 March the start is the last day of
                    // February.
                    baseDateTime = isUtc ? DateTime.UtcNow.AddMonths(-1) : DateTime.Now.AddMonths(-1);
                    break;
                default:
                    {
                        baseDateTime = GetDateByDateEnum((int)DateEnum.Day, isUtc);
                        break;
                    }
            }

            // The end is read from the clock again. Example: Month with isUtc false at 15 May
            // 10:30 gives (1 May 00:00, 15 May 10:30).
            return new Tuple<DateTime, DateTime>(baseDateTime, isUtc ? DateTime.UtcNow : DateTime.Now);
        }

		/// <summary>
		/// Вернуть дату\время по её типу, означающём период (DateEnum)
		/// </summary>
		/// <param name="dateEnumValue">Значение перечисления DateEnum</param>
		/// <param name="isUtc">Использовать всемирное время (актуально для серверной части)?</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime GetDateByDateEnum(int dateEnumValue, bool isUtc = false)
        {
            var dateEnum = (DateEnum)dateEnumValue;
            DateTime resultDateTime;
            switch (dateEnum)
            {
                case DateEnum.Year:
                    {
						// The new DateTime has Kind Unspecified even when isUtc is true, unlike
						// the UtcNow values that other branches return.
						resultDateTime = isUtc ? new DateTime(DateTime.UtcNow.Year, 1, 1) : new DateTime(DateTime.Now.Year, 1, 1);
                        break;
                    }
                case DateEnum.Month:
                    {
						// First day of the current month at midnight.
						resultDateTime = isUtc ? new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1) : new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        break;
                    }
                case DateEnum.Day:
                    {
						// Date keeps the Kind of its source, so the UTC branch yields midnight
						// with Kind Utc.
						resultDateTime = (isUtc ? DateTime.UtcNow : DateTime.Now).Date;
                        break;
                    }
                default:
                    {
						// Hour and every other code return the current moment without truncation.
						resultDateTime = isUtc ? DateTime.UtcNow : DateTime.Now;
                        break;
                    }
            }

            return resultDateTime;
        }
    }
}
