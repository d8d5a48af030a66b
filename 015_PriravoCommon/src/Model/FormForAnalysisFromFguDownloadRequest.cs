using System.Runtime.Serialization;

namespace Priravo.Common.Model
{
	/// <summary>
	/// Параметры скачивании Формы для мониторинга веществ субъектами РФ из ФГИС УНВОС
	/// </summary>
	[DataContract]
	public class FormForAnalysisFromFguDownloadRequest
	{
		#region DataMember members ...

		/// <summary>
		///		Субъекты
		/// </summary>
		[DataMember] public string SubjectsCodes { get; set; }
		
		#endregion
	}
}
