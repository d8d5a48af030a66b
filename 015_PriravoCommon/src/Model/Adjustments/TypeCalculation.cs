/*
 * Sets the direction of a calculation: To runs from the settlement to the fire, From runs to the
 * settlement from the fire.
 */
using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model.Adjustments
{
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum TypeCalculation 
	{
		[EnumDisplayName("От населенного пункта до пожара")]
		To,
		[EnumDisplayName("До населенного пункта от пожара")]
		From

	}
}
