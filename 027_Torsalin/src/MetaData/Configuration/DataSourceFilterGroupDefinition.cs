using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration
{
    #region DataSourceFilterGroupDefinition
    /// <summary>
    /// Фильтр запроса данных ( вложенная группа фильтров)
    /// </summary>
    [DataContract]
    [KnownType(typeof(DataValueDefinition))]
    [KnownType(typeof(DataSourceDefinition))]
    public class DataSourceFilterGroupDefinition : DataSourceFilterDefinition
    {
        /// <summary>
        /// Фильтр запроса данных ( вложенная группа фильтров
        /// </summary>
        public DataSourceFilterGroupDefinition()
        {
        }

        /// <summary>
        /// Вид сравнения (равенство, больше, меньше и т.д.)
        /// </summary>
        [DataMember]
        public ExpressionType Operation { get; set; }

        /// <summary>
        /// The private setters leave these lists null after construction. DataContract
        /// deserialization can still assign them.
        /// </summary>
        [DataMember]
        public List<DataSourceFilterDefinition> Filters { get; private set; }

        [DataMember]
        public List<DataSourceFilterGroupDefinition> FilterGroups { get; private set; }
    }
    #endregion
}
