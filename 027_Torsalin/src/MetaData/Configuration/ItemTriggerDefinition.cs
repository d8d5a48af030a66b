using System;
using System.Runtime.Serialization;
using Torsalin.Common.Querying.Filters;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// The values are grouped by tens: 0 to 2 general, 11 to 13 single, 21 and 22 list. Keep the
    /// gaps when adding members, and never renumber, since stored configurations hold these
    /// numbers.
    /// </summary>
    public enum ConverterEnum
    {
        None = 0,
        SingleValue = 1,
        FilterResult = 2,

        // Single 
        AllExisting = 11,
        IntRange = 12,
        StringEnum = 13,

        // List
        IdsList = 21,
        ObjectsList = 22
    }

    /// <summary>
    /// There is no member with value 0, so an unset Action deserializes to 0, which matches none of
    /// these names.
    /// </summary>
    public enum ActionEnum
    {
        SetValue = 1,
        SetMoneyValue = 2,
        SetAddress = 3,
        SetFilter = 4,
    }

    [DataContract]
    public class ItemTriggerDefinition
    {
        /// <summary>
        /// Vilken property triggas denna metod av
        /// </summary>
        [DataMember]
        public String On { get; set; }

        /// <summary>
        /// Vilket värde skall vi leta efter för att detta skall triggas
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Vilken konverterare know how looks at the method and returns tha same data 
        /// Format of parameters
        /// </summary>
        [DataMember]
        public ConverterEnum Converter { get; set; }

        /// <summary>
        /// Typed by the filter library, so that type must also be serializable for this contract to
        /// load.
        /// </summary>
        [DataMember]
        public FilterCondition Condition { get; set; }

        [DataMember]
        public ActionEnum Action { get; set; }
    }
}
