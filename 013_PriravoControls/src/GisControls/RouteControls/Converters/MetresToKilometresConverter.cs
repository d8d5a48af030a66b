/*
 * Shows a metre value as kilometres to three decimal places and converts an edited kilometre value
 * back to metres; null and unparsable input become 0 in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.GisControls.RouteControls.Converters
{
    public class MetresToKilometresConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            decimal metres;
            if (!decimal.TryParse(value.ToString(), out metres))
            {
                metres = 0;
            }
            // 1234.5 m becomes 1.2345, rounded half away from zero to 1.235 km.
            return Math.Round(metres / 1000, 3, MidpointRounding.AwayFromZero);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            decimal metres;
            if (!decimal.TryParse(value.ToString(), out metres))
            {
                metres = 0;
            }
            // Here metres holds the entered kilometres, so 1.235 returns 1235.
            return metres * 1000;
        }
    }
}//end of namespace
