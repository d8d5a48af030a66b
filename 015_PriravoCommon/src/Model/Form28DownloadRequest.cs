using System;
using System.Runtime.Serialization;

namespace Priravo.Common.Model
{
	/// <summary>
	/// Параметры скачивания формы 28 для УОВОС
	/// </summary>
	[DataContract]
	public class Form28DownloadRequest
	{
		#region DataMember members ...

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
		
		#endregion
	}
}
