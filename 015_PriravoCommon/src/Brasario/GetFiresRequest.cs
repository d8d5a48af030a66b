/*
 * Serializable request naming a region and an optional date range.
 */
using System;
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario
{
    [DataContract]
    public class GetFiresRequest: Request
    {
        [DataMember]
        public string Region { get; set; }

        /// <summary>
        /// Nullable, so either bound can be left out of the serialized request.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }
    }
}
