/*
 * One page of the PDO listing. Data holds the items, and Total is the overall count that ends
 * paging in GetPdos.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priravo.Iva.Integration.Model
{
    [DataContract]
    public class GetPdoResponse
    {
        [DataMember]
        public List<Pdo> Data { get; set; }
        
        [DataMember]
        public int Total { get; set; }

        [DataMember]
        public int Page { get; set; }
    }
}
