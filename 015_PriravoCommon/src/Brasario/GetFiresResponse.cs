/*
 * Serializable reply listing Fire objects, with IsError and Message inherited from Response.
 */
using Priravo.Common.Brasario.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario
{
    [DataContract]
    public class GetFiresResponse : Response
    {
        [DataMember]
        public List<Fire> Fires { get; set; }
    }
}
