/*
 * Describes where a value comes from: SourceType chooses the kind of source, and the string
 * members name the type, property, method, field, enum member or other target that the source
 * reads. Optional parameters, a filter group, an expression and a list of includes refine the
 * read. Parameters may themselves hold DataSourceDefinition or DataValueDefinition instances, so
 * definitions can nest. Clone gives a shallow copy whose lists and filter group stay shared with
 * the original.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;
using Torsalin.Common.Querying.Filters;
using System.Runtime.CompilerServices;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Both KnownType entries are needed because Parameters is declared as a list of
    /// IDataDefinition, so the serializer must be told which concrete classes can appear in it.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DataValueDefinition))]
    [KnownType(typeof(DataSourceDefinition))]    
    public class DataSourceDefinition: IDataDefinition
    {
        /// <summary>
        /// EnumMember makes the serializer store each value by its name, so renaming a member
        /// breaks existing serialized data while reordering members does not.
        /// </summary>
        [DataContract]
        public enum SourceTypeEnum
        {
            [EnumMember]
            Type,
            [EnumMember]
            RC,
            [EnumMember]
            ClientContext,
            [EnumMember]
            This,
            // Binding sources read by ClientContext.GetDataByDefinition.
            [EnumMember] Constant,
            [EnumMember] ConstantList,
            [EnumMember] CurrentUser,
            [EnumMember] EntityFramework,
            [EnumMember] LocalProperty,
            [EnumMember] RelatedProperty,
            [EnumMember] LocalField,
            [EnumMember] Method,
            [EnumMember] EnumMember,
            [EnumMember] Custom
        };

        /// <summary>
        /// Defaults to Type, the first member, when it is never set or is missing from serialized
        /// data, because the serializer leaves the field at its default.
        /// </summary>
        SourceTypeEnum sourceType;

        string type;
        string returnType;

        string property;

        string method;

        string field;

        string enumMember;

        string dodName;

        /// <summary>
        /// Has a private setter and no initializer, so it stays null until deserialized; callers
        /// must allow for a missing list.
        /// </summary>
        List<IDataDefinition> parameters;

        DataSourceFilterGroupDefinition dataSourceFilterGroupDefinition;

        string expression;

        /// <summary>
        /// Like parameters, this list is only set by deserialization and is otherwise null.
        /// </summary>
        List<string> includes;

        [DataMember]
        public SourceTypeEnum SourceType
        {
            get { return sourceType; }
            set { sourceType = value; }
        }

        // The property, field, method, enum member or type name a binding reads (ClientContext.GetDataByDefinition).
        [DataMember]
        public string UserDataSource { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        [DataMember]
        public string ReturnType
        {
            get { return returnType; }
            set { returnType = value; }
        }

        [DataMember]
        public string Property
        {
            get { return property; }
            set { property = value; }
        }

        [DataMember]
        public string Method
        {
            get { return method; }
            set { method = value; }
        }

        [DataMember]
        public string Field
        {
            get { return field; }
            set { field = value; }
        }

        // Enum Value to be used for a Source Type of 'Type'.
        [DataMember]
        public string EnumMember
        {
            get { return enumMember; }
            set { enumMember = value; }
        }


        [DataMember]
        public string DodName
        {
            get { return dodName; }
            set { dodName = value; }
        }

        [DataMember]
        public List<IDataDefinition> Parameters
        {
            get
            {
                return parameters;
            }
            private set { parameters = value; }
        }

        [DataMember]
        public DataSourceFilterGroupDefinition Filters
        {
            get { return dataSourceFilterGroupDefinition; }
            set { dataSourceFilterGroupDefinition = value; }
        }


        [DataMember]
        public string Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        [DataMember]
        public List<string> Includes
        {
            get { return includes; }
            private set { includes = value; }
        }




        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSourceDefinition()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDataDefinition Clone()
        {

            // MemberwiseClone copies field references, so the clone shares the Parameters and
            // Includes lists and the Filters object with this instance, and adding to a list
            // through either one changes both.
            return (IDataDefinition)MemberwiseClone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {

            // Returns a fixed label rather than any member value, so every instance prints the
            // same text.
            return "DataSourceDefinition";
        }
    }
}
