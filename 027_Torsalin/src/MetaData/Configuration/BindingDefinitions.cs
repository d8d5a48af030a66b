using System.Collections;
using System.Runtime.Serialization;
using Torsalin.Common.Querying.Filters;

namespace Torsalin.MetaData.Configuration
{
    // Binding definitions resolved by ClientContext.GetDataByDefinition; each sets its source type.

    [DataContract]
    public class ConstantBindingDefinition : DataSourceDefinition
    {
        public ConstantBindingDefinition() { SourceType = SourceTypeEnum.Constant; }

        [DataMember]
        public object Value { get; set; }
    }

    [DataContract]
    public class ConstantListDefinition : DataSourceDefinition
    {
        public ConstantListDefinition() { SourceType = SourceTypeEnum.ConstantList; }

        [DataMember]
        public IList Value { get; set; }
    }

    [DataContract]
    public class CurrentUserBindingDefinition : DataSourceDefinition
    {
        public CurrentUserBindingDefinition() { SourceType = SourceTypeEnum.CurrentUser; }
    }

    /// <summary>
    /// A list of all objects of one type: ValueTypeAssembly + "." + ValueType names it.
    /// </summary>
    [DataContract]
    public class GroupBindingDefinition : DataSourceDefinition
    {
        public GroupBindingDefinition() { SourceType = SourceTypeEnum.EntityFramework; }

        [DataMember]
        public string ValueTypeAssembly { get; set; }

        [DataMember]
        public string ValueType { get; set; }
    }

    [DataContract]
    public class LocalPropertyBindingDefinition : DataSourceDefinition
    {
        public LocalPropertyBindingDefinition() { SourceType = SourceTypeEnum.LocalProperty; }
    }

    [DataContract]
    public class LocalFieldBindingDefinition : DataSourceDefinition
    {
        public LocalFieldBindingDefinition() { SourceType = SourceTypeEnum.LocalField; }
    }

    /// <summary>
    /// A method of the data object; its arguments are the inherited Parameters, resolved in order.
    /// </summary>
    [DataContract]
    public class MethodBindingDefinition : DataSourceDefinition
    {
        public MethodBindingDefinition() { SourceType = SourceTypeEnum.Method; }
    }

    [DataContract]
    public class CustomBindingDefinition : DataSourceDefinition
    {
        public CustomBindingDefinition() { SourceType = SourceTypeEnum.Custom; }
    }

    /// <summary>
    /// A condition of a configured filter: the predicate and the source of its right-hand value.
    /// </summary>
    [DataContract]
    public class ConditionalDataSourceDefinition : DataSourceDefinition
    {
        [DataMember]
        public FilterCondition PredicateType { get; set; }

        [DataMember]
        public DataSourceDefinition DataSource { get; set; }
    }
}
