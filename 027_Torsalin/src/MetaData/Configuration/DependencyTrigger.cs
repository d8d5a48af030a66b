using System;
using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Both members are free strings; any check of their values happens in the code that reads this
    /// definition.
    /// </summary>
    [DataContract]
    public class DependencyTrigger
    {
        /// <summary>
        /// Vad är det som triggar detta dependency
        /// </summary>
        [DataMember]
        public String Type { get; set; }

        /// <summary>
        /// Vilken typ utav metod är det som triggar alltså
        /// </summary>
        [DataMember]
        public String Method { get; set; }
    }
}
