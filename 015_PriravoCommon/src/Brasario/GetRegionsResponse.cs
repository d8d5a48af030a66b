/*
 * Serializable reply that lists Region objects, plus the IsError and Message fields from Response.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Priravo.Common.Brasario.Model;

namespace Priravo.Common.Brasario
{
    [DataContract]
    public class GetRegionsResponse: Response
    {
        [DataMember]
        public List<Region> Regions { get; set; }
    }    
}
