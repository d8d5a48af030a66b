/*
 * Describes a method as a serializable configuration node made of a Name, a Type string and a
 * Hashtable of Parameters, and exposes it through IConfiguration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;
using System;
using Torsalin.Common;

namespace Torsalin.MetaData.Configuration.DOD
{
    [DataContract]       
    [RegisterAsKnownType]
    public class MethodDefinition : IConfiguration
    {
        private string name;
        private string type;
        /// <summary>
        /// Hashtable is untyped, so keys and values come back as object and callers must cast them.
        /// Each value's runtime type must be one DataContractSerializer knows, or serialization
        /// fails.
        /// </summary>
        private System.Collections.Hashtable parameters;

        public MethodDefinition()
        {
        }

        public MethodDefinition(string name, string type)
        {
        }

        public MethodDefinition(string name, string type, System.Collections.Hashtable parameters)
        {
        }

        [DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        [DataMember]
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        [DataMember]
        public Hashtable Parameters
        {
            get
            {
                return this.parameters;
            }
            // A private setter stops callers from swapping the table. The table the getter returns
            // is still mutable, so entries can be added or removed through it.
            private set
            {
                this.parameters = value;
            }
        }
        
        /// <summary>
        /// Reports no children: callers get null rather than an empty sequence, so they must check
        /// for null before iterating.
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            return null;
        }
    }
}
