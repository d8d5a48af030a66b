/*
 * Chooses what location data is derived: nothing, azimuth and distance from coordinates, or
 * coordinates from azimuth and distance, each with a Russian display name.
 */
using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model.Adjustments
{
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum LocationСalculation
	{
		[EnumDisplayName("Не вычислять")]
		None,
		[EnumDisplayName("Азимут и расстояние - по координатам")]
		AzimuthDistanceByCoordinate,
		[EnumDisplayName("Координаты - по азимуту и расстоянию")]
		CoordinateByAzimuthDistance
	}
}
