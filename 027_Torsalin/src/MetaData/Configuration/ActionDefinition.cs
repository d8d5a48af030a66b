using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Definition av en metod som skall köra på klienten
    /// </summary>
    [DataContract]
    public class ActionDefinition : IConfiguration
    {
        #region IActionDefinition Members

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
        /// Carries no data contract order, so it serializes alphabetically among the other members.
        /// </summary>
        [DataMember]
        public string Tooltip { get; set; }

        /// <summary>
        /// Hur många items har vi valt
        /// </summary>
        /// <remarks>
        /// Blir alltid 0 på Actions på DataObjects
        /// </remarks>
        [DataMember]
        public ItemsCountEnum ItemsCount { get; set; }

        /// <summary>
        /// Image for this action
        /// </summary>
        [DataMember]
        public string Image { get; set; }

        /// <summary>
        /// All management related informaton for this action
        /// </summary>
        /// <remarks>
        /// Kan vara en ElementManagement config eller Metadata config
        /// </remarks>
        [DataMember]
        public ExecutorSource ExecutorSource { get; set; }
        #endregion

        /// <summary>
        /// Type, Method, Action and Data are free strings whose meaning is set by the executor that
        /// reads them.
        /// </summary>
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Method { get; set; }

        [DataMember]
        public string Action { get; set; }
        [DataMember]
        public string Data { get; set; }

        /// <summary>
        /// Vilken extra data vill vi skicka med 
        /// </summary>
        [DataMember]
        public String ExtraData { get; set; }

        /// <summary>
        /// Should we close the UI after executing this action
        /// </summary>
        [DataMember]
        public bool CloseAfterExecute { get; set; }

        /// <summary>
        /// Parameterdefinitioner
        /// </summary>
        [DataMember]
        public List<ActionParameterDefinition> Parameters { get; private set; }

        #region IConfiguration Members

        /// <summary>
        /// Always returns null, never an empty sequence, so callers that walk child elements must
        /// test for null before enumerating.
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Definitionen av en parameter som skall skickas med till en metod
    /// </summary>
    [DataContract]
    public class ActionParameterDefinition
    {
        /// <summary>
        /// Namnet på parametern
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
