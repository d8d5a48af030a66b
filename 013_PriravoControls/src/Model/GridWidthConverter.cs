namespace Priravo.Controls.Model
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// The grid width converter.
    /// </summary>
    public class GridWidthConverter : IValueConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// The convert.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value leaves flag without a value, and .Value then throws
            // InvalidOperationException.
            var flag = value as bool?;
            var mode = parameter as string;
            // The parameter "areas" inverts the result: true hides that column and false shows it,
            // while any other parameter does the opposite.
            if (flag.Value)
            {
                return mode == "areas" ? Visibility.Collapsed : Visibility.Visible;
            }

            return mode == "areas" ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// Always, the conversion back is not supported.
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
