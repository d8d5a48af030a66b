using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model
{
	/// <summary>
	/// Вид расчета КПО и ПВ согласно методиках
	/// </summary>
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum MeteoCalc
	{ 
		/// <summary>
		/// Avto is the first member (0), so an unset value means automatic calculation. The three
		/// members choose how the danger class and moisture indices are obtained.
		/// </summary>
		[EnumDisplayName("Автоматический (импорт из ИСДМ-Рослесхоз)")]
		Avto,
		/// <summary>
		/// Данные по КПО вводятся вручную
		/// </summary>
		[EnumDisplayName("Ручной ввод значений КПО")]
		ManualKpo,
		/// <summary>
		/// Данные по метеоинформации вводятся вручную
		/// </summary>
		[EnumDisplayName("Ручной ввод метеоинформации")]
		ManualMeteo
	}
}
