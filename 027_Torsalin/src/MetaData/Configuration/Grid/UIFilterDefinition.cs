using System.Runtime.Serialization;

namespace Torsalin.Common.MetaData.Configuration.Grid
{
    /// <summary>
    /// A filter of a grid that is shown to the user, apart from the data source's own filters.
    /// </summary>
    [DataContract]
    public class UIFilterDefinition
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string NativeName { get; set; }
    }
}
