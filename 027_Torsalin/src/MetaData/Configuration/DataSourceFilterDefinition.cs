/*
 * Holds one filter condition in data contract form: a property name, a FilterCondition, a
 * DataSourceDefinition for the left side, and a list of data sources that may be
 * DataSourceDefinition or DataValueDefinition instances, as the KnownType entries allow.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;
using Torsalin.Common.Querying.Filters;
using System.Runtime.CompilerServices;

namespace Torsalin.MetaData.Configuration
{
    [DataContract]
    [KnownType(typeof(DataSourceDefinition))]    
    [KnownType(typeof(DataValueDefinition))]
    public class DataSourceFilterDefinition
    {
        private string property;
        private FilterCondition condition;
        /// <summary>
        /// Only deserialization or code in this class can assign the list, and the constructor
        /// leaves it null.
        /// </summary>
        private List<IDataDefinition> dataSources;

        [DataMember]
        public string Property
        {
            get { return property; }
            set { property = value; }
        }

        [DataMember]
        public FilterCondition Condition
        {
            get { return condition; }
            set { condition = value; }
        }

        /// <summary>
        /// Stays null until deserialized or assigned internally; callers must allow for a missing
        /// list.
        /// </summary>
        // The left side of the condition, resolved by ClientContext.GetFilterFromConfiguration.
        [DataMember]
        public DataSourceDefinition LeftValueDataSource { get; set; }

        [DataMember]
        public List<IDataDefinition> DataSources
        {
            get { return dataSources; }
            private set { dataSources = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSourceFilterDefinition()
        {
        }
    }
}
