/*
 * Rounds a value to five decimal places as a decimal, and returns values whose text is empty
 * unchanged.
 */
using System;

namespace Priravo.Controls.FireControls.Model
{
    public class RoundData
    {
        public static object RoundToFive(object value)
        {
            if (!string.IsNullOrEmpty(value.ToString()))
                return Math.Round(Convert.ToDecimal(value), 5);
            return value;
        }
    }
}
