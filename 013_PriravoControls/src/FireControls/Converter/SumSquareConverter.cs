/*
 * Multi-binding converter that adds two or three numeric bound values and returns the sum as text,
 * with the formula chosen by the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    /// <summary>
    /// Считает сумму и площадь для вкладки "Информация"
    /// </summary>
    public class SumSquareConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result = "0,00";

            double less = 0;
            if (values[0] != null && !values[0].Equals(DependencyProperty.UnsetValue))
            {
                less = System.Convert.ToDouble(values[0]);
            }

            double withoutProtected = 0;
            if (values[1] != null && !values[1].Equals(DependencyProperty.UnsetValue))
            {
                withoutProtected = System.Convert.ToDouble(values[1]);
            }

            string type = (string)parameter;

            switch (type)
            {
                case "FormatAll":
                    double our = 0;
                    if (values[2] != null && !values[2].Equals(DependencyProperty.UnsetValue))
                    {
                        our = System.Convert.ToDouble(values[2]);
                    }

                    result = CalculateAllSquare(less, withoutProtected, our);
                    break;
                case "FormatLes":
                    result = CalculateLessSquare(less, withoutProtected);
                    break;
                default:
                    result = "0,00";
                    break;
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }


        /// <summary>
        /// ToString uses the current thread culture, not the culture argument, and no fixed
        /// decimals. For example 1.5 + 2.25 + 0 gives "3.75" or "3,75", and a zero sum gives "0",
        /// not "0,00".
        /// </summary>
        private string CalculateAllSquare(double less, double withoutProtected, double our)
        {
            return (less + withoutProtected + our).ToString();
        }

        private string CalculateLessSquare(double less, double withoutProtected)
        {
            return (less + withoutProtected).ToString();
        }
    }
}
