/*
 * Turns a FireHazardViewModel into the caption for its card action. Imported records get the view
 * label, and everything else gets the edit label, including null or values of another type.
 * ConvertBack returns null, so the binding only works one way.
 */
using Priravo.Controls.BrasarioFireHazardControls.ViewModel;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.BrasarioFireHazardControls.Converters;

[ValueConversion(typeof(FireHazardViewModel), typeof(string))]
public class IsImportedToTextConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (!(value is FireHazardViewModel fireHazardViewModel) || !fireHazardViewModel.IsImported)
		{
			return "Редактировать";
		}
		return "Просмотр";
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return null;
	}
}
