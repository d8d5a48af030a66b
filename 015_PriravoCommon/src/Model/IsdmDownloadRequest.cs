using System;
using System.Runtime.Serialization;

namespace Priravo.Common.Model
{
	/// <summary>
	/// Параметры скачивали xml-файла
	/// </summary>
	[DataContract]
	public class IsdmDownloadRequest
	{
		#region DataMember members ...

		/// <summary>
		///		Идентификатор запроса
		/// </summary>
		[DataMember] public Guid RequestId { get; set; }

		/// <summary>
		/// дата от
		/// </summary>
		[DataMember] public DateTime DateFrom { get; set; }
		
		/// <summary>
		/// дата до
		/// </summary>
		[DataMember] public DateTime DateTo { get; set; }

		/// <summary>
		/// Субъекты
		/// </summary>
		[DataMember] public string SubjectsCodes { get; set; }

		/// <summary>
		/// Тип системы
		/// </summary>
		[DataMember] public PriravoBranchType SystemType { get; set; }

		/// <summary>
		///		Данные анализа результатов фиксированных наблюдений
		/// </summary>
		[DataMember] public bool IsMeteoData { get; set; }

		/// <summary>
		///		Данные ожидаемых сроков неблагоприятных метеоусловий
		/// </summary>
		[DataMember] public bool IsMeteoForecastData { get; set; }

		/// <summary>
		///		Данные об определении эмиссий
		/// </summary>
		[DataMember] public bool IsFireData { get; set; }

		/// <summary>
		///		Данные об определении эмиссий - подробная таблица
		/// </summary>
		[DataMember] public bool IsFireDetailData { get; set; }

		/// <summary>
		///		Данные формы 27-ТП
		/// </summary>
		[DataMember] public bool IsForm27Data { get; set; }

		/// <summary>
		///		Данные формы отчета в области обращения с отходами I-IV классов опасности
		/// </summary>
		[DataMember] public bool IsForm28Data { get; set; }

		/// <summary>
		///		Данные по метеопостам
		/// </summary>
		[DataMember] public bool IsMeteostationsData { get; set; }

		/// <summary>
		///		Данные для 1-2-ТП отходы
		/// </summary>
		[DataMember] public bool IsDownloadLo1R1 { get; set; } = true;

		#endregion
	}
}
