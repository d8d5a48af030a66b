using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torsalin.UI.WPF.Converters;

/// <summary>
/// Get <see langword="bool"/> value with minimum length.
/// </summary>
[ValueConversion(typeof(string), typeof(bool))]
public class StringLengthBoolConverter : MarkupExtension, IValueConverter
{
	#region Constructor

	/// <summary>
	/// Default constructor.
	/// </summary>
	public StringLengthBoolConverter()
	{
	}

	#endregion

	#region Properties

	/// <summary>
	/// Get or set int value <see cref="MinLength"/> of line.
	/// </summary>
	public int MinLength
	{
		// Defaults to 0, so any non-empty string passes unless a minimum is set in XAML.
		get; set;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Convert string to <see langword="bool"/> by its minimum length.
	/// </summary>
	/// <param name="value">Value in <see langword="string"/> format.</param>
	/// <param name="targetType">Type of conversion.</param>
	/// <param name="parameter"></param>
	/// <param name="culture">Type of culture.</param>
	/// <returns><see langword="true"/> if the string is not shorter than <see cref="MinLength"/>.</returns>
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// A null, empty or non-string value is always false, even when MinLength is 0 or negative.
		// Length equal to MinLength counts as true.
		return string.IsNullOrEmpty(value as string) || MinLength > ((string)value).Length ? false : true;
	}

	/// <summary>
	/// Convert back.
	/// </summary>
	/// <param name="value">Value in <see langword="string"/> format.</param>
	/// <param name="targetType">Type of conversion.</param>
	/// <param name="parameter"></param>
	/// <param name="culture">Type of culture.</param>
	/// <returns>Always <see langword="null"/>.</returns>
	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// The flag cannot be turned back into a string, so this always returns null.
		return null;
	}

	/// <summary>
	/// Provides for a markup extension that returns the value to set on the property of a XAML object.
	/// </summary>
	/// <param name="serviceProvider">XAML schema context for the markup extension.</param>
	/// <returns>The object value to set on the property where the extension is applied.</returns>
	public override object ProvideValue(IServiceProvider serviceProvider) => this;

	#endregion
}
