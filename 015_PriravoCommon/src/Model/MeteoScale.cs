using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model
{
	/// <summary>
	/// Виды местных шкал
	/// </summary>
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum MeteoScale
	{
		/// <summary>
		/// По местным шкалам (методика Нестерова)
		/// </summary>
		[EnumDisplayName("По местным шкалам (методика Нестерова)")]
		KpoNesterov, 
		/// <summary>
		/// На основе шкалы ПВ-1 (воздух- верхний напочвенный покров) PV1
		/// </summary>
		[EnumDisplayName("ПВ-1 (на основе влажности напочвенного покрова)")]
		KpoPv1, 
		/// <summary>
		/// На основе шкалы ПВ-2 (воздух- лесная подстилка) PV2
		/// </summary>
		[EnumDisplayName("ПВ-2 (на основе влажности лесной подстилки)")]
		KpoPv2
	}
}
