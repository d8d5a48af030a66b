/*
 * Scales a bound number by a factor, taken from the converter parameter when one is given and from
 * DefaultMultiplier otherwise, and divides by the same factor on the way back.
 */
using System;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class MultiplicationConverter : IValueConverter
    {
        /// <summary>
        /// The default of 1 leaves values unchanged when no parameter is passed.
        /// </summary>
        private double defaultMultiplier = 1;
        public double DefaultMultiplier
        {
            get { return this.defaultMultiplier; } 
            set { this.defaultMultiplier = value; }
        }

        public object Convert(object value,
                              Type TargetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            double multiplier = DefaultMultiplier;
            if (parameter != null)
            {
                // The parameter is parsed with the invariant culture, so the decimal
                // separator is always a dot.
                multiplier = System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
            }

            // The bound value is converted with the current thread culture, not the culture
            // argument. With parameter "0.5", a value of 10 gives 5.
            return System.Convert.ToDouble(value) * multiplier;
        }

        public object ConvertBack(object value,
                                  Type TargetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            double multiplier = DefaultMultiplier;
            if (parameter != null)
            {
                multiplier = System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
            }

            // This reverses the scaling, so 5 with "0.5" returns 10; a zero multiplier yields
            // infinity or NaN here.
            return System.Convert.ToDouble(value) / multiplier;
        }

    }
}
