/*
 * Serializable request carrying a region, an optional nullable date range and three boolean
 * switches for the service that reads it.
 */
using System;
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario
{
    [DataContract]
    public class GetPdosRequest : Request
    {
        [DataMember]
        public bool IsGetMedia { get; set; }

        /// <summary>
        /// GetPdosResponse declares a data member with this same name.
        /// </summary>
        [DataMember]
        public bool IsSinglePdoRequestResponse { get; set; }

        [DataMember]
        public string Region { get; set; }
        
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool IsAllowUnconfirmedPoo { get; set; }
    }
}
