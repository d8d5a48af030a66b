/*
 * Serializable request carrying a region name and a flag for querying camera state.
 */
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario
{
    [DataContract]
    public class GetCamsRequest : Request
    {
        [DataMember]
        public string Region { get; set; }

        [DataMember]
        public bool QueryCamState { get; set; }
    }
}
