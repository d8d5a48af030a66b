using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Definition av en metod som skall köra på klienten
    /// </summary>
    [DataContract]
    public class ClientMethod : IClientMethod, IConfiguration
    {
        #region IClientMethod Members

        /// <summary>
        /// Name/Unique key of this method
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Caption of this method
        /// </summary>
        [DataMember]
        public string Caption { get; set; }

        /// <summary>
        /// Icon for method
        /// </summary>
        [DataMember]
        public string Icon { get; set; }
        /// <summary>
        /// Type of this method e.g. a webservice call
        /// </summary>
        [DataMember]
        public String Type { get; set; }

        /// <summary>
        /// Name of the service this should call
        /// </summary>
        [DataMember]
        public String Service { get; set; }

        /// <summary>
        /// Name of the method to be calles in the service
        /// </summary>
        [DataMember]
        public String Method { get; set; }

        /// <summary>
        /// Vilken extra data vill vi skicka med 
        /// </summary>
        [DataMember]
        public String ExtraData { get; set; }

        /// <summary>
        /// Hur många items har vi valt
        /// </summary>
        /// <remarks>
        /// Blir alltid 0 på Actions på DataObjects
        /// </remarks>
        [DataMember]
        public ItemsCountEnum ItemsCount { get; set; }
        #endregion

        /// <summary>
        /// A client method has no nested configuration, so a traversal of the view ends at it.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IConfiguration> GetChildElements()
        {
            return new IConfiguration[0];
        }
    }
}
