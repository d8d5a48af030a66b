/*
 * Describes one configuration item as a data contract: a name, caption and description, read-only,
 * primary-key and visibility flags, lists of dependencies and triggers, a visualizer and an extra
 * data string. Its CLR type is serialized only as an assembly-qualified name in typeName and is
 * turned back into a Type the first time the Type property is read. As an IConfiguration it
 * returns null when asked for child elements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;
using System.Linq.Expressions;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Configuration.UI.Visualizers;
using Torsalin.Common.Querying.Filters;
using Torsalin.Common.Querying;
using System.Runtime.CompilerServices;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// The KnownType entries let the data contract serializer accept each listed visualizer class
    /// as the runtime object behind the IVisualizer-typed Visualizer member.
    /// </summary>
    [DataContract]
    [KnownType(typeof(BaseVisualizer))]
    [KnownType(typeof(CoordinateVisualizer))]
    [KnownType(typeof(LabelVisualizer))]
    [KnownType(typeof(InvisibleVisualizer))]
    [KnownType(typeof(TextBoxVisualizer))]
    [KnownType(typeof(NumericBoxVisualizer))]
    [KnownType(typeof(ComboBoxItemsVisualizer))]
    [KnownType(typeof(ComboBoxDataSourceVisualizer))]
    [KnownType(typeof(ComboBoxVisualizer))]
    [KnownType(typeof(DateTimeVisualizer))]
    [KnownType(typeof(SelectionBoxVisualizer))]
    [KnownType(typeof(CheckBoxVisualizer))]
    [KnownType(typeof(ImageVisualizer))]
    public class ConfigItemDefinition : IConfiguration
    {
        private string name;
        private string caption;
        private string description;

        private bool readOnly;
        private bool primaryKey;
        private bool visible;

        /// <summary>
        /// Both lists have private setters and no initializer, so they stay null until the
        /// serializer fills them, and code reading Dependencies or Triggers must allow for null.
        /// </summary>
        private List<ItemDependencyDefinition> dependencies;
        private List<ItemTriggerDefinition> triggers;

        /// <summary>
        /// Cache of the resolved type; it is not a data member, so after deserialization it starts
        /// as null and is rebuilt from typeName on demand.
        /// </summary>
        private Type type;

        /// <summary>
        /// Serialized form of Type, kept in step by the Type setter.
        /// </summary>
        [DataMember]
        private string typeName;

        private IVisualizer visualizer;

        private string extraData;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigItemDefinition()
        {
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        [DataMember]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [DataMember]
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        [DataMember]
        public bool PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }

        [DataMember]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        [DataMember]
        public List<ItemDependencyDefinition> Dependencies
        {
            get { return dependencies; }
            private set { dependencies = value; }
        }

        [DataMember]
        public List<ItemTriggerDefinition> Triggers
        {
            get { return triggers; }
            private set { triggers = value; }
        }        

        public Type Type
        {
            get
            {
                // Lazy lookup: if Type.GetType cannot resolve the name it returns null, type stays
                // null, and the next read tries the lookup again.
                if ( type == null && !string.IsNullOrEmpty( typeName ) )
                    type = Type.GetType( typeName );
                return type;
            }
            set
            {
                // Assigning the same Type again does nothing; assigning null also clears typeName,
                // so the item then serializes with no type at all.
                if ( value != type )
                {
                    type = value;
                    typeName = type != null ? type.AssemblyQualifiedName : null;
                }
            }
        }

        [DataMember]
        public IVisualizer Visualizer
        {
            get { return visualizer; }
            set { visualizer = value; }
        }


        [DataMember]
        public string ExtraData
        {
            get { return extraData; }
            set { extraData = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Returns null when no name was set.
            return name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<IConfiguration> GetChildElements()
        {
            // Null rather than an empty sequence, so callers that walk child elements must check
            // for null before enumerating.
            return null;
        }
    }
}
