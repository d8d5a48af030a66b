/*
 * Selects a tree-like or a simple view, each carrying a Russian display name.
 */
using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model.Adjustments
{
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum SquareView
	{
		[EnumDisplayName("Древовидный")]
		Tree,
		[EnumDisplayName("Простой")]
		Simple
	}
}
