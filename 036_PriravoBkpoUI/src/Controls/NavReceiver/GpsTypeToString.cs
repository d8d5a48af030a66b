using System;
using System.Windows.Data;
using System.Windows;
using Torsalin.Gis.NavReceiver;

namespace Priravo.Bkpo.UI.Controls.NavReceiver
{
    class GpsTypeToString : IValueConverter
    {
        /// <summary>
        /// The cell binds to the whole row item. Returning null leaves the "Тип" column text empty.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// ConvertBack also returns null, so no value flows back into the source through this
        /// converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
