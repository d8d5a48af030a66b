/*
 * Holds the three coordinate formats offered in settings, each with a Russian display name. An
 * extension method maps each one to the CoordinatesFormatEnum member of the same name.
 */
using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model
{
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

	public static class CoordinateFormatToXamlExtension
	{
		/// <summary>
		/// Формат показа координат, соответствующий выбранному в настройках
		/// </summary>
		public static Torsalin.Enums.CoordinatesFormatEnum ToCoordinateFormat(this CoordinateFormatToXaml format)
		{
			// DMShort and DMSShort map one to one; every other value ends in the default branch.
			switch (format)
			{
				case CoordinateFormatToXaml.DMShort:
					return Torsalin.Enums.CoordinatesFormatEnum.DMShort;
				case CoordinateFormatToXaml.DMSShort:
					return Torsalin.Enums.CoordinatesFormatEnum.DMSShort;
				// Reached for DFullShort and for any value outside the declared members, such as
				// (CoordinateFormatToXaml)7; all of them fall back to decimal degrees.
				default:
					return Torsalin.Enums.CoordinatesFormatEnum.DFullShort;
			}
		}
	}
}
