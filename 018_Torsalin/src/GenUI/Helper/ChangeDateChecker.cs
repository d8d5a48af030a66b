/*
 * Tells whether two values, converted to DateTime, fall in different calendar years.
 */
using System;

namespace Torsalin.GenUI.Helper
{
    public static class ChangeDateChecker
    {
        public static bool YearChangesCompare(Object oldValue, Object newValue)
        {
            // Only the year is compared; month, day and time are ignored.
            if (Convert.ToDateTime(oldValue).Date.Year != Convert.ToDateTime(newValue).Date.Year)
                return true;
            else return false;
        }
    }
}
