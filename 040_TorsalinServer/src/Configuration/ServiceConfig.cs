using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Serializable, but the fields marked NonSerialized (configFile, and in ExtraServiceConfig
    /// data and parser) come back null after deserialization. Only the string and collection fields
    /// survive.
    /// </summary>
    [Serializable]
    public partial class ServiceConfig
    {
        /// <summary>
        /// Extra service configurators
        /// </summary>
        [Serializable]
        public partial class ExtraServiceConfig
        {
            /// <summary>
            /// The XML element is not serialized. dataString keeps the same content as text so a
            /// copy can rebuild the element.
            /// </summary>
            private string name;
            [NonSerialized]
            private XmlElement data;
            private string dataString;
            [NonSerialized]
            private IExtraServiceConfigurator parser;
            private string parserClassName;
            private string parserAssemblyName;

            /// <summary>
            /// Creates new instance of class ExtraServiceConfig
            /// </summary>
            /// <param name="name">Name of configurator</param>
            /// <param name="parserAssemblyName">Assembly name of parser library</param>
            /// <param name="parserClassName">Class name of parser</param>
            /// <param name="data">Configuration data (may be null)</param>
            public ExtraServiceConfig(string name, string parserAssemblyName, string parserClassName,
                XmlElement data)
            {
                this.name = name;
                this.parserAssemblyName = parserAssemblyName;
                this.parserClassName = parserClassName;
                this.data = data;
                if (data != null)
                {
                    // OuterXml keeps the element's own tag as well as its content. With null data,
                    // dataString stays null.
                    this.dataString = data.OuterXml;
                }
            }
            /// <summary>
            /// Creates new instance of class ExtraServiceConfig as a copy of arg
            /// </summary>
            /// <param name="arg">Source of values</param>
            public ExtraServiceConfig(ExtraServiceConfig arg)
            {
                // The copy gets a fresh element owned by a new XmlDocument, so it shares no XML
                // nodes with the source. Without stored text it is named after the configurator.
                XmlDocument doc = new XmlDocument();
                // The element is rebuilt from the stored text rather than cloned from
                // arg.data. This is the only content that survives serialization.
                if (arg.dataString != null)
                {
                    doc.LoadXml(arg.dataString);
                    this.data = doc.DocumentElement;
                }
                else
                {
                    this.data = doc.CreateElement(arg.name);
                }
                this.dataString = arg.dataString;
                this.name = arg.name;
                this.parserAssemblyName = arg.parserAssemblyName;
                this.parserClassName = arg.parserClassName;
                // The parser instance is shared with the source, not recreated.
                this.parser = arg.parser;
            }
            
            /// <summary>
            /// Gets configurator name
            /// </summary>
            public string Name
            {
                get { return name; }
                set { name = value; }
            }
            /// <summary>
            /// Gets name of configurator class
            /// </summary>
            public string ParserClassName
            {
                get { return parserClassName; }
                set { parserClassName = value; }
            }
            /// <summary>
            /// Gets assembly name of configurator class
            /// </summary>
            public string ParserAssemblyName
            {
                get { return parserAssemblyName; }
                set { parserAssemblyName = value; }
            }
            /// <summary>
            /// Gets XmlElement content
            /// </summary>
            public XmlElement Data
            {
                get { return data; }
                set { data = value; }
            }
            /// <summary>
            /// Gets string data content
            /// </summary>
            public string DataString
            {
                get { return dataString; }
                set { dataString = value; }
            }
            /// <summary>
            /// Gets extra service configurator
            /// </summary>
            public IExtraServiceConfigurator Parser
            {
                get { return parser; }
                set { parser = value; }
            }
        }

        /// <summary>
        /// Holds the name given at construction, so the service can still be matched after Name is
        /// changed through its setter.
        /// </summary>
        internal string oldName;

        [NonSerialized]
        private IConfigFile configFile;

        private string name;
        private string assemblyName;
        private string className;
        private IDictionary parameters;
        private IList<string> dependOn;
        private IDictionary extraParameters;

        /// <summary>
        /// Creates new instance of class ServiceConfig
        /// </summary>
        /// <param name="name">Name of service</param>
        /// <param name="assemblyName">Name of assembly</param>
        /// <param name="className">Name of class</param>
        /// <param name="parameters">List of parameters.</param>
        /// <param name="dependOn">List of names of services</param>
        /// <param name="extraParameters">Dictionary of ExtraServiceConfig objects</param>
        /// <param name="configFile">Configuration file data.</param>
        public ServiceConfig(string name, string assemblyName, string className, IDictionary parameters,
            IList<string> dependOn, IDictionary extraParameters, IConfigFile configFile)
        {
            this.name = name;
            this.assemblyName = assemblyName;
            this.className = className;
            this.parameters = parameters;
            this.dependOn = dependOn;
            this.extraParameters = extraParameters;
            this.configFile = configFile;

            // With a null name, oldName keeps its default of null.
            if (name != null)
            {
                this.oldName = name;
            }
        }
        /// <summary>
        /// Creates new instance of class ServiceConfig as a copy of arg
        /// </summary>
        /// <param name="arg">Source of values</param>
        public ServiceConfig(ServiceConfig arg)
        {
            // Scalar values and the config file reference are shared with arg. The three
            // collections are rebuilt below so that edits to the copy do not reach the source.
            name = arg.name;
            assemblyName = arg.assemblyName;
            className = arg.className;
            configFile = arg.configFile;
            schedules = arg.schedules;
            // The copy always uses Hashtable and List, whatever collection types arg used.
            parameters = new Hashtable();
            dependOn = new List<string>();
            extraParameters = new Hashtable();
            // Every key must be a string, or the foreach cast throws InvalidCastException. The
            // parameters, dependOn and extraParameters of arg must not be null.
            foreach (string key in arg.parameters.Keys)
            {
                parameters[key] = arg.parameters[key];
            }
            foreach (string key in arg.dependOn)
            {
                dependOn.Add(key);
            }
            foreach (string key in arg.extraParameters.Keys)
            {
                // Each extra configurator is copied through its own copy constructor, so the
                // values must be ExtraServiceConfig instances.
                extraParameters[key] = new ExtraServiceConfig((ExtraServiceConfig)arg.extraParameters[key]);
            }
            // The copy keeps the source's original name, even if arg.Name has since changed.
            this.oldName = arg.oldName;
        }

        /// <summary>
        /// Gets or sets service name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Gets service old name
        /// </summary>
        internal string OldName
        {
            get { return oldName; }
        }
        /// <summary>
        /// Gets or sets service assembly name
        /// </summary>
        public string AssemblyName
        {
            get { return assemblyName; }
            set { assemblyName = value; }
        }
        /// <summary>
        /// Gets or sets service class name
        /// </summary>
        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }
        /// <summary>
        /// Gets service parameters
        /// </summary>
        public IDictionary Parameters
        {
            get { return parameters; }
            internal set { parameters = value; }
        }
        /// <summary>
        /// Gets service dependencies
        /// </summary>
        public IList<string> DependOn
        {
            get { return dependOn; }
            internal set { dependOn = value; }
        }
        /// <summary>
        /// Gets extra service parameters
        /// </summary>
        public IDictionary ExtraParameters
        {
            get { return extraParameters; }
            internal set { extraParameters = value; }
        }
        /// <summary>
        /// Gets configuration file data.
        /// </summary>
        public IConfigFile ConfigFile
        {
            get { return configFile; }
        }
    }
}
