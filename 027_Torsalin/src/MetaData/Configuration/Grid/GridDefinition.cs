/*
 * Describes a grid as a serializable configuration node. It holds identity strings, an optional
 * parent grid, an ObjectDefinition, a DataSourceDefinition, a read-only flag, an edit card, and
 * lists of columns, client actions and UI filters. The constructor starts the three lists empty,
 * so a grid built in code can be filled through the getters even though their setters are private.
 * GetChildElements reports only the columns as child elements; actions and filters are not
 * included.
 */
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.MetaData.Configuration.Grid;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Configuration.DOD;

namespace Torsalin.MetaData.Configuration.Grid
{
    /// <summary>
    /// Actions is declared with the interface type IClientMethod, so the serializer cannot infer
    /// concrete types on its own. Registering ClientMethod lets such entries round-trip, and any
    /// other concrete action type needs its own known-type registration.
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
        private Torsalin.MetaData.Configuration.DataSourceDefinition dataSource;
        private bool readOnly;
        private string editCard;
        private List<Torsalin.MetaData.Configuration.ConfigItemDefinition> columns;
        private System.Collections.Generic.List<Torsalin.MetaData.Interfaces.IClientMethod> actions;
        private List<Torsalin.Common.MetaData.Configuration.Grid.UIFilterDefinition> uiFilters;

        /// <summary>
        /// DataContractSerializer does not run constructors. On deserialization these lists come
        /// only from the data, and a list missing from the data stays null.
        /// </summary>
        public GridDefinition()
        {
            this.columns = new List<ConfigItemDefinition>();
            this.actions = new List<IClientMethod>();
            this.uiFilters = new List<UIFilterDefinition>();
        }
        
        [DataMember]
        public string Name
        {
            set
            {
                this.name = value;
            }
            
            get
            {
                return this.name;
            }
        }

        [DataMember]
        public string NativeName
        {
            set
            {
                this.nativeName = value;
            }
            
            get
            {
                return this.nativeName;
            }
        }

        [DataMember]
        public string Inherits
        {
            set
            {
                this.inherits = value;
            }
            
            get
            {
                return this.inherits;
            }
        }

        [DataMember]
        public string ClientContext
        {
            set
            {
                this.clientContext = value;
            }
            
            get
            {
                return this.clientContext;
            }
        }

        [DataMember]
        public GridDefinition Parent
        {
            // Only code in this assembly can assign the parent. Because Parent is a data member,
            // serializing a grid also writes the whole parent grid, and that grid's own parent, up
            // the chain.
            internal set
            {
                this.parent = value;
            }
            
            get
            {
                return this.parent;
            }
        }

        [DataMember]
        public ObjectDefinition Dod
        {
            set
            {
                this.dod = value;
            }
            
            get
            {
                return this.dod;
            }
        }

        [DataMember]
        public DataSourceDefinition DataSource
        {
            set
            {
                this.dataSource = value;
            }
            
            get
            {
                return this.dataSource;
            }
        }

        [DataMember]
        public bool ReadOnly
        {
            set
            {
                this.readOnly = value;
            }
            
            get
            {
                return this.readOnly;
            }
        }

        [DataMember]
        public string EditCard
        {
            set
            {
                this.editCard = value;
            }
            
            get
            {
                return this.editCard;
            }
        }

        [DataMember]
        public List<ConfigItemDefinition> Columns
        {
            get
            {
                return this.columns;
            }
            // The private setter keeps callers from replacing the list but leaves its contents
            // mutable through the getter. The same holds for Actions and UIFilters.
            private set
            {
                this.columns = value;
            }
        }

        [DataMember]
        public List<IClientMethod> Actions
        {
            get
            {
                return this.actions;
            }
            private set
            {
                this.actions = value;
            }
        }
        
        [DataMember]
        public List<UIFilterDefinition> UIFilters
        {
            get
            {
                return this.uiFilters;
            }
            private set
            {
                this.uiFilters = value;
            }
        }
                
        /// <summary>
        /// The columns are the grid's children.
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            // The null check covers a grid deserialized without columns. Cast is deferred, so each
            // column is converted only when the caller enumerates, and changes made to the list
            // before then show up in the result.
            return this.columns != null ? this.columns.Cast<IConfiguration>() : Enumerable.Empty<IConfiguration>();
        }
    }
}
