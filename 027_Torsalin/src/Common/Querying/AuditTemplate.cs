/*
 * Describes one audit record as a flat set of settable properties marked as data members: who
 * acted (UserId), when (Date), which action (ActionId) and on which object, plus a free-text
 * remark and changes.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using NLog;
using System.Xml.Serialization;


namespace Torsalin.Common.Querying
{
	public class AuditTemplate
	{
		public AuditTemplate()
		{

		}

        [DataMember]
        public Guid AuditId { get; set; }

        [DataMember]
        public string ObjectType { get; set; }

        [DataMember]
        public string ObjectId { get; set; }

		/// <summary>
		/// Nullable, so an object may be identified only by the string ObjectId without a Guid.
		/// </summary>
		[DataMember]
		public Guid? ObjectGuid { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int ActionId { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public string Changes { get; set; }

		[DataMember]
        public string EntityName { get; set; }

		[DataMember]
        public string DataSource { get; set; }

        [DataMember]
        public Type AuditType { get; set; }
    }
    
}
