using System.Runtime.Serialization;
using Torsalin.Common.Querying.Filters;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// The query a client context sends to GetObjects: filters, a LINQ query and includes.
    /// </summary>
    [DataContract]
    public class QueryArgs
    {
        [DataMember]
        public FilterGroup Filters { get; set; }

        [DataMember]
        public object Query { get; set; }

        [DataMember]
        public string[] Includes { get; set; }
    }
}
