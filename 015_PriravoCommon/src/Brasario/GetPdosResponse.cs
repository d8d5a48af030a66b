/*
 * Serializable reply holding a list of Pdo items and a flag named like the one in GetPdosRequest.
 */
using System.Runtime.Serialization;
using Priravo.Common.Brasario.Model;
using System.Collections.Generic;


namespace Priravo.Common.Brasario
{
    [DataContract]
    public class GetPdosResponse : Response
    {
        [DataMember]
        public bool IsSinglePdoRequestResponse { get; set; }
        [DataMember]
        public List<Pdo> Pdos { get; set; }
    }
}
