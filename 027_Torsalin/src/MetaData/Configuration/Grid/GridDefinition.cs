using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Configuration.DOD;

namespace Torsalin.MetaData.Configuration.Grid
{
    /// <summary>
    /// Actions is declared as a list of the IClientMethod interface. ClientMethod is listed as a
    /// known type so the serializer can accept that concrete type in the list.
    /// </summary>
    [DataContract, KnownType(typeof(ClientMethod))]
    public class GridDefinition : IGridConfiguration, IConfigurationWithInheritance, IConfiguration
    {
        private string name;
        private string nativeName;
        private string inherits;
        private string clientContext;
        private Torsalin.MetaData.Configuration.Grid.GridDefinition parent;
        private Torsalin.MetaData.Configuration.DOD.ObjectDefinition dod;
        private Torsalin.MetaData.Configuration.Grid.DataSourceDefinition dataSource;
        private bool readOnly;
        private string editCard;
        private List<Torsalin.MetaData.Configuration.Grid.ConfigItemDefinition> columns;
        private System.Collections.Generic.List<Torsalin.MetaData.Interfaces.IClientMethod> actions;
        private List<Torsalin.Common.MetaData.Configuration.Grid.UIFilterDefinition> uiFilters;
        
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
        public string NativeName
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
        public string Inherits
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
        public string ClientContext
        {
            set
            {
            }
            
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Only this assembly can set Parent, yet the property is still a data member, so it
        /// travels in the serialized graph with the rest of the grid.
        /// </summary>
        [DataMember]
        public GridDefinition Parent
        {
            internal set
            {
            }
            
            get
            {
                return null;
            }
        }

        [DataMember]
        public ObjectDefinition Dod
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
        public DataSourceDefinition DataSource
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
        public bool ReadOnly
        {
            set
            {
            }
            
            get
            {
                return true;
            }
        }

        [DataMember]
        public string EditCard
        {
            set
            {
            }
            
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The private setter still lets the serializer assign the collection, while other code can
        /// change only its contents.
        /// </summary>
        [DataMember]
        public List<ConfigItemDefinition> Columns
        {
            get
            {
                return null;
            }
            private set
            {
            }
        }

        [DataMember]
        public List<IClientMethod> Actions
        {
            get
            {
                return null;
            }
            private set
            {
            }
        }
        
        /// <summary>
        /// These filters are shown to the user, which keeps them separate from the data source
        /// definition.
        /// </summary>
        [DataMember]
        public List<UIFilterDefinition> UIFilters
        {
            get
            {
                return null;
            }
            private set
            {
            }
        }
                
        public IEnumerable<IConfiguration> GetChildElements()
        {
            return null;
        }
    }
}
