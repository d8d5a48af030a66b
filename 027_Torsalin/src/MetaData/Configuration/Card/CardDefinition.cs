using System;
using System.Linq;
using System.ServiceModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.Common;

namespace Torsalin.MetaData.Configuration.Card
{
    /// <summary>
    /// Dod and Items hold these types, and listing them lets the serializer resolve them when this
    /// card travels as an IConfiguration.
    /// </summary>
    [DataContract]
    [RegisterAsKnownType]
    [KnownType(typeof(ObjectDefinition))]
    [KnownType(typeof(ConfigItemDefinition))]
    public class CardDefinition : IConfiguration
    {
        #region Properties

        /// <summary>
        /// Имя контекста.
        /// </summary>
        [DataMember]
        public String ClientContext { get; set; }

        /// <summary>
        /// Объектное определение описывает тип редактируемого объекта.
        /// </summary>
        [DataMember]
        public ObjectDefinition Dod { get; set; }

        /// <summary>
        /// Имя формы карточки
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Заголовок формы карточки
        /// </summary>
        [DataMember]
        public String Caption { get; set; }

        /// <summary>
        /// Коллекция секций формы 
        /// </summary>
        [DataMember]
        public List<ConfigItemDefinition> Items { get; private set; }

        #endregion

        #region Methods
        /// <summary>
        /// Возвращает коллекцию дочерних элементов
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            // The sections in Items are not returned here, so traversals through this method never
            // reach them.
            return Enumerable.Empty<IConfiguration>();
        }
        #endregion
    }
}
