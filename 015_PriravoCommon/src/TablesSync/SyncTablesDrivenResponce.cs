/*
 * Reports the result of a table synchronization as a data contract: a success flag, a date, error
 * text and an optional independent server id.
 */
using System;
using System.Runtime.Serialization;

namespace Priravo.Common.TablesSync
{
	[DataContract]
	public class SyncTablesDrivenResponce
	{
		/// <summary>
		/// id независимого сервера
		/// </summary>
		[DataMember]
		public Guid? AbonentId { get; set; }

		[DataMember]
		public bool Result { get; set; }

		[DataMember]
		public DateTime Date { get; set; }
		[DataMember]
		public string Error { get; set; }
	}
}
