/*
 * Base reply contract with an error flag and a message.
 */
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario
{
    [DataContract]
    [KnownType(typeof(GetPdosResponse))]
    [KnownType(typeof(GetCamsResponse))]
    [KnownType(typeof(GetRegionsResponse))]
    [KnownType(typeof(GetFiresResponse))]
    public class Response
    {
        [DataMember]
        public bool IsError { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
