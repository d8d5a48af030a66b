/*
 * Turns a zero-based index into a one-based display number; converting back is not supported and
 * returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.GisControls.RouteControls.Converters
{
    public class NumberItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            int item;
            if (!int.TryParse(value.ToString(), out item))
            {
                item = 0;
            }
            // Null gives 0 and negatives give 0, but unparsable text is first set to 0 and then
            // incremented, so it shows 1; index 4 shows 5.
            if (item < 0)
            {
                item = 0;
            }
            else
            {
                item++;
            }
            return item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}//end of namespace
