using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model
{
	/// <summary>
	/// The display names show the pattern of each format. The numeric values follow declaration
	/// order, starting at 0.
	/// </summary>
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum CoordinateFormatToXaml
	{
		[EnumDisplayName("Доли градусов (00.0000°)")]
		DFullShort,
		[EnumDisplayName("Градусы, минуты (00°00')")]
		DMShort,
		[EnumDisplayName("Градусы, минуты, ceкунды (00°00'00\")")]
		DMSShort
	}
}
