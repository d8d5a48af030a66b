/*
 * Extension methods that split a count of minutes into whole hours and leftover minutes. Hours
 * never wrap at 24.
 */
namespace Priravo.Regional.Server.Report
{
    internal static class IntExtension
    {
        /// <summary>
        /// For example, 135 gives hh 2 and mm 15, so the result is "02:15". 1500 gives "25:00".
        /// </summary>
        public static string ToStringTime(this int value)
        {
            int hh = value / 60;
            int mm = value - (hh * 60);
            return $"{hh:D2}:{mm:D2}";
        }

        /// <summary>
        /// Uses the same split without zero padding, so 65 gives 1 hour and 5 minutes.
        /// </summary>
        public static string ToStringTimeAndLetters(this int value)
        {
            int hh = value / 60;
            int mm = value - (hh * 60);
            return $"{hh}ч {mm}м";
        }
    }
}
