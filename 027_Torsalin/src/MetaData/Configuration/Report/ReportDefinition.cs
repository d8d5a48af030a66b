/*
 * Represents a report as a configuration node with string members Name, Caption, DodName and Type,
 * plus an Items list of nested IConfiguration entries, all marked for data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.Report
{
    [DataContract]
    public class ReportDefinition : IConfiguration
    {
        private string name;
        private string caption;
        private string dodName;
        private string type;
        /// <summary>
        /// There is no initializer or constructor here, so Items is null on a new instance until it
        /// is assigned, for example by deserialization. Because elements are typed as
        /// IConfiguration, each concrete item type must be known to the serializer.
        /// </summary>
        private System.Collections.Generic.List<Torsalin.MetaData.Interfaces.IConfiguration> items;
        [DataMember]
        public string Name
        {
            set
            {
            }
            get
            {
                return null;
            }
        }

        [DataMember]
        public string Caption
        {
            set
            {
            }
            
            get
            {
                return null;
            }
        }

        [DataMember]
        public string DodName
        {
            set
            {
            }
            
            get
            {
                return null;
            }
        }
        
        [DataMember]
        public string Type
        {
            set
            {
            }
            
            get
            {
                return null;
            }
        }

        [DataMember]
        public List<IConfiguration> Items
        {
            get
            {
                return this.items;
            }
            private set
            {
                this.items = value;
            }
        }

        /// <summary>
        /// Items are not returned as children here. Callers receive null rather than an empty
        /// sequence and must check for it before iterating.
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            return null;
        }
    }
}
