/*
 * Data contract for a produced report, carrying its file name, extension, content bytes and an
 * IsOpenDirectory flag.
 */
using System.Runtime.Serialization;

namespace Torsalin.Common.Reporting
{
    [DataContract]
    public class ReportWrapper // тк не работают с internal, public
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string FileExtension { get; set; }

        [DataMember]
        public byte[] Body { get; set; }

        /// <summary>
        /// Computed from Body on every read and never serialized, because it has no DataMember.
        /// </summary>
        public bool IsBodyEmpty { get { return Body.IsNullOrEmpty(hasLength: true); } }

        [DataMember]
        public bool IsOpenDirectory { get; set; }
    }
}
