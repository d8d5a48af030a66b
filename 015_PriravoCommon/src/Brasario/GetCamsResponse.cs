/*
 * Serializable reply carrying a list of Camera objects plus the error fields inherited from
 * Response.
 */
using Priravo.Common.Brasario.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario
{
    [DataContract]
    public class GetCamsResponse : Response
    {
        [DataMember]
        public List<Camera> Cams { get; set; }
    }
}
