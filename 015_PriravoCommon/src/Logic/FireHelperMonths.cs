using System.Globalization;
using Data.Galretia.Model.Old;

namespace Priravo.Common.Logic
{
    /// <summary>
    /// The members of FireHelper this model version calls (FireHelper.cs, of another model version,
    /// stays out of the build).
    /// </summary>
    public static class FireHelper
    {
        /// <summary>
        /// The month's name (nominative) by its number; any number other than 1 to 11 gives December.
        /// </summary>
        public static string GetMonthInWordByNymber(int number)
        {
            var names = CultureInfo.GetCultureInfo("ru-RU").DateTimeFormat.MonthNames;
            return names[number >= 1 && number <= 11 ? number - 1 : 11];
        }

        /// <summary>
        /// The fire's number as shown on the map (this model has no version suffix); a null fire or
        /// number gives "".
        /// </summary>
        public static string GetFireNumber(Fires fire)
        {
            return fire?.nNumber?.ToString() ?? "";
        }
    }
}
