using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Serialized through its data contract, so renaming a member changes the contract and breaks
    /// files or clients that still use the old name.
    /// </summary>
    [DataContract]
    public class ItemDependencyDefinition
    {
        /// <summary>
        /// Om field som måste bli initierad av en annan fält, innan detta fält blir tillgängligt
        /// </summary>
        [DataMember]
        public string On { get; set; }

        /// <summary>
        /// Definitionen av vad som triggar fältets initiering
        /// </summary>
        [DataMember]
        public DependencyTrigger Trigger { get; set; }
    }
}
