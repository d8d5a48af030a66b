using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Contains special style flags that can be turned on/off
    /// </summary>
    [DataContract]
    public class StyleDefinition
    {
        /// <summary>
        /// Used by UI to know if we should create a group for all of this definition 
        /// or of its children
        /// </summary>
        [DataMember]
        public bool SizeGroupScope { get; set; }
    }
}
