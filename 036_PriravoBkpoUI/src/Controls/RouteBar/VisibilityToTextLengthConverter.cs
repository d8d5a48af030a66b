/*
 * A multi-value converter whose Convert and ConvertBack both return null, whatever values are
 * passed in.
 */
#pragma warning disable 1591

namespace Priravo.Bkpo.UI.Controls.RouteBar
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	
	public class VisibilityToTextLengthConverter : IMultiValueConverter
	{
		public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
		{
			return null;
		}

		public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
