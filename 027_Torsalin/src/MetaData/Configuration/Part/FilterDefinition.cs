/*
 * Holds one filter's settings as a data contract: name, caption, condition, target property, data
 * sources, optional width and the visualizer that renders it. That visualizer is the filter's only
 * child configuration.
 */
using Torsalin.Common.Querying.Filters;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.Part
{
    [DataContract]
    public class FilterDefinition : IConfiguration
    {
        public FilterDefinition()
        {
        }
		
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Caption
        {
            get;
            set;
        }

        /// <summary>
        /// Null on a new instance, because the constructor creates no list and the setter is
        /// private.
        /// </summary>
        [DataMember]
        public List<Interfaces.IDataDefinition> DataSources
        {
            get;
            private set;
        }

        [DataMember]
        public FilterCondition Condition
        {
            get;
            set;
        }

        [DataMember]
        public string Property
        {
            get;
            set;
        }

        [DataMember]
        public Interfaces.IVisualizer Visualizer 
        { 
            get; 
            set; 
        }

        [DataMember]
        public int? Width
        {
            get;
            set;
        }

        /// <summary>
        /// Returns null, not an empty sequence, when Visualizer is unset. Otherwise it yields one
        /// element, or none if the visualizer is not also an IConfiguration.
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            return this.Visualizer != null ? Enumerable.Repeat(Visualizer, 1).OfType<IConfiguration>() : null;
        }
    }
}
