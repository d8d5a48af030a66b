using System;
using System.Windows.Data;
using System.Windows;
using Data.Gis.Model.Gps;

namespace Priravo.Bkpo.UI.Controls.NavReceiver
{
    class GpsTypeToString : IValueConverter
    {
        /// <summary>
        /// The cell binds to the whole row item, a receiver's settings: the text is the key of its
        /// source type (ComPort, Bluetooth, ...); anything else leaves the "Тип" column empty.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var device = value as GpsDeviceConfigure;
            if (device == null)
                return null;
            var field = typeof(GpsSourceType).GetField(device.Type.ToString());
            var description = field == null ? null : (LocDescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(LocDescriptionAttribute));
            return description != null ? description.Key : device.Type.ToString();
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
