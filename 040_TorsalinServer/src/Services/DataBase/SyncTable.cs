/*
 * Describes one table to synchronize: its name, the column recording modification time, included
 * names, dependent data definitions, a filter group, property initial values and key property
 * sets. Every property is a DataMember, so the whole description is serialized along with the
 * SyncServer that lists it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Torsalin.Common;

using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;

namespace Torsalin.Server.Services.DataBase
{
    [DataContract]
    public class SyncTable
    {
        private String syncTableName;        
        private String dateModifyColumnName;
        private List<String> includes;
        private IList<IDataDefinition> depends;
        private DataSourceFilterGroupDefinition filters;
        private IList<ObjectDefinitionProperty> propertiesInits;
        /// <summary>
        /// Each inner list holds the properties forming one key, so a table can declare several
        /// keys, and a key can span multiple properties.
        /// </summary>
        private IList<IList<ObjectDefinitionProperty>> keys;

        [DataMember]
        public String Name
        {
            get { return syncTableName; }
            set { syncTableName = value; }
        }

        [DataMember]
        public String DateModifyColumnName
        {
            get { return dateModifyColumnName; }
            set { dateModifyColumnName = value; }
        }

        [DataMember]
        public List<String> Includes
        {
            get { return includes; }
            // Collection setters here are internal, so outside this assembly the lists can only be
            // filled through their getters, and each starts null.
            internal set { includes = value; }
        }

        [DataMember]
        public IList<IDataDefinition> Dependencies
        {
            get { return depends; }
            internal set { depends = value; }
        }

        [DataMember]
        public DataSourceFilterGroupDefinition Filters
        {
            get { return filters; }
            set { filters = value; }
        }

        [DataMember]
        public IList<ObjectDefinitionProperty> PropertiesInits
        {
            get { return propertiesInits; }
            internal set { propertiesInits = value; }
        }

        [DataMember]
        public IList<IList<ObjectDefinitionProperty>> Keys
        {
            get { return keys; }
            internal set { keys = value; }
        }
    }
}
