/*
 * Totals forest area. If any of values[0] to values[2] is non-null, the result is their sum, with
 * each unparsable entry counting as 0. Only when all three are null is values[3] parsed and
 * returned. For example, "10", null and "x" give 10, and three nulls followed by "7" give 7.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class SqrForestConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double allSquare = 0;
            // values[3] is read only when the first three are null, so in that case the array must
            // have four entries.
            if (values[0] != null || values[1] != null || values[2] != null)
            {
                double temp;
                for (int i = 0; i <= 2; i++)
                {
                    if (values[i] != null)
                    {
                        if (!double.TryParse(values[i].ToString(), out temp))
                        {
                            temp = 0;
                        }
                        allSquare += temp;
                    }
                }
            }
            else if (values[3] != null)
            {
                if (!double.TryParse(values[3].ToString(), out allSquare))
                {
                    allSquare = 0;
                }
            }
            return allSquare;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
