/*
 * Two TimeSpan helpers: ToStringTalkative builds a readable description from the day, hour and
 * minute parts, and Offset returns the unsigned difference from another span.
 */
using System;
using System.Runtime.CompilerServices;


namespace Torsalin.Common.Extensions
{
    public static class TimeSpanExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToStringTalkative(this TimeSpan ts)
        {
            string description = "";
            // Only positive day, hour and minute parts are added, with ', ' passed as the
            // separator once text exists. Seconds are not used, so a span under one minute, or a
            // negative one, gives an empty string.
            if (ts.Days > 0 )
                description += "{1}{0} day(s)".Fmt(ts.Days, description.Length > 0 ? ", " : "");
            if (ts.Hours > 0)
                description += "{1}{0} hour(s)".Fmt(ts.Hours, description.Length > 0 ? ", " : "");
            if (ts.Minutes > 0)
                description += "{1}{0} minute(s)".Fmt(ts.Minutes, description.Length > 0 ? ", " : "");

            return description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TimeSpan Offset(this TimeSpan ts, TimeSpan offset)
        {
            // Gives the absolute distance between the two spans: 1 h offset by 3 h gives 2 h, not
            // -2 h.
            return ts.Subtract(offset).Duration();
        }
    }
}
