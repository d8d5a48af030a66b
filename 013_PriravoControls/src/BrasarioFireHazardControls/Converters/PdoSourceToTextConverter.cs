/*
 * Maps a PdoSource value to a display label: the zero member gives the ИВА label and any other
 * value gives the ЛД label. ConvertBack returns null, so the binding only works one way.
 */
using Priravo.Common.Iva;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.BrasarioFireHazardControls.Converters;

[ValueConversion(typeof(PdoSource), typeof(string))]
public class PdoSourceToTextConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// The value is unboxed straight to PdoSource, so a null or non-enum value throws rather
		// than falling to a default label.
		if ((PdoSource)value != 0)
		{
			return "ЛД (Лесной дозор)";
		}
		return "ИВА";
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return null;
	}
}
