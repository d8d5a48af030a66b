/*
 * Describes a named view as a serializable list of properties and a list of client methods. The
 * name is fixed at construction or by the serializer. GetPropertyByName looks up a property by
 * exact name, and GetChildElements hands both lists on as IConfiguration children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torsalin.Common;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI
{
    /// <summary>
    /// Lets the serializer accept ClientMethod instances in the ClientMethods list, whose element
    /// type is only the IClientMethod interface.
    /// </summary>
    [KnownType(typeof(ClientMethod))]
    [RegisterAsKnownType]
    [DataContract]
    public class ViewDefinition : IConfiguration
    {
        #region Local

        string _Name;
        string _ClientContext;
        List<ViewDefinitionProperty> _Properties;
        List<IClientMethod> _ClientMethods;

        #endregion Local

        #region Properties

        [DataMember]
        public string Name
        {
            get { return _Name; }
            private set { _Name = value; }
        }

        [DataMember]
        public string ClientContext
        {
            get { return _ClientContext; }
            set { _ClientContext = value; }
        }

        [DataMember]
        public List<ViewDefinitionProperty> Properties
        {
            get { return _Properties; }
            private set { _Properties = value; }
        }

        [DataMember]
        public List<IClientMethod> ClientMethods
        {
            get { return _ClientMethods; }
            private set { _ClientMethods = value; }
        }
        #endregion Properties
        #region Constructors
        
        public ViewDefinition()
        {
            this.Properties = new List<ViewDefinitionProperty>();
            this.ClientMethods = new List<IClientMethod>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the lists exist before the name is
        /// set.
        /// </summary>
        public ViewDefinition(string name)
            : this()
        {
            this.Name = name;
        }
        #endregion #Constructors

        #region Public

        /// <summary>
        /// Uses case-sensitive exact comparison and returns the first match when names repeat. A
        /// missing name throws unless throwOnNotFound is false, in which case null is returned. For
        /// example, GetPropertyByName("Age", false) on a view without an Age property returns null,
        /// while a null or empty name always throws ArgumentNullException.
        /// </summary>
        public ViewDefinitionProperty GetPropertyByName(string name, bool throwOnNotFound = true)
        {
            if(string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            var d = this.Properties.FirstOrDefault(x => x.Name == name);

            if(d == null && throwOnNotFound)
                throw new InvalidOperationException(string.Format("ViewDefinition property with name {0} not found.", name));

            return d;
        }
        
        #endregion

        #region IConfigurationModel Members

        public IEnumerable<IConfiguration> GetChildElements()
        {
            List<IConfiguration> d = new List<IConfiguration>();
            d.AddRange(this.Properties.Cast<IConfiguration>());
            d.AddRange(this.ClientMethods.Cast<IConfiguration>());
            return d;
        }

        #endregion
    }
}
