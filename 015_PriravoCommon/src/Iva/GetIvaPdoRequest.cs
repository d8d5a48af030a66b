/*
 * A request for records for one client over an optional date range. It is marked for both binary
 * serialization and data contract serialization.
 */
using System;

namespace Priravo.Common.Iva
{
    using Torsalin.Common;
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [RegisterAsKnownType]
    [DataContract]
    public class GetIvaPdoRequest
    {
        string clientId;
        /// <summary>
        /// Both bounds are nullable, so a request may leave either end of the range unset.
        /// </summary>
        DateTime? dateFrom;
        DateTime? dateTo;
        [DataMember]
        public string ClientId { get { return clientId; } set { clientId = value; } }
        [DataMember]
        public DateTime? DateFrom { get { return dateFrom; } set { dateFrom = value; } }
        [DataMember]
        public DateTime? DateTo { get { return dateTo; } set { dateTo = value; } }
    }
}
