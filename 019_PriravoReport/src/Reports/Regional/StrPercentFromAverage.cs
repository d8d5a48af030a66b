/*
 * Compares one year's value with a five-year average and stores both values along with the
 * deviation, formatted as a signed whole percent, all in the constructor.
 */
using System;

namespace Priravo.Report.Reports.Regional
{
    class StrPercentFromAverage
    {
        #region Propertyes
        public decimal ValueSetYear { get; set; }
        public decimal Average5Years { get; set; }
        public string PersentFromAverage { get; set; }
        #endregion
        #region Constructors
        public StrPercentFromAverage(decimal yearVar, decimal averageVar)
        {
            ValueSetYear = yearVar;
            Average5Years = averageVar;
            // A zero average would divide by zero, so a placeholder string is stored instead.
            if (averageVar == 0)
            {
                PersentFromAverage = "??";
            }
            else
            {
                decimal Value;
                // Example: year 150 and average 120 give 25, shown as "+25%"; year 90 gives -25,
                // shown as "-25%".
                Value = ((yearVar / averageVar) * 100) - 100;
                if (Value > 0)
                {
                    // Convert.ToInt32 rounds half to even, so a deviation of 0.4 yields "+0%".
                    PersentFromAverage = "+" + Convert.ToInt32(Value).ToString() + "%";
                }
                else
                {
                    PersentFromAverage = Convert.ToInt32(Value).ToString() + "%";
                }
            }
        }
        #endregion
    }
}
