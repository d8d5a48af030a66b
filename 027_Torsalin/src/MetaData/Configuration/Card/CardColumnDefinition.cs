/*
 * Describes one card column as a serializable data contract: an identifier, a caption and a
 * visualizer that decides how the column is shown. The visualizer is held through an interface, so
 * the concrete visualizer types are declared to the serializer, and the column reports no child
 * configuration elements.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Configuration.UI.Visualizers;
using Torsalin.MetaData.Interfaces;
using Torsalin.Common;

namespace Torsalin.MetaData.Configuration.Card
{
    /// <summary>
    /// Visualizer is typed as IVisualizer, so DataContractSerializer can only read or write the
    /// concrete classes listed here, and a visualizer of any other type fails serialization.
    /// </summary>
    [KnownType(typeof(CoordinateVisualizer))]
    [KnownType(typeof(CheckBoxVisualizer))]
    [KnownType(typeof(ComboBoxItemsVisualizer))]
    [KnownType(typeof(ComboBoxDataSourceVisualizer))]
    [KnownType(typeof(ComboBoxVisualizer))]
    [KnownType(typeof(InvisibleVisualizer))]
    [KnownType(typeof(SelectionBoxVisualizer))]
    [KnownType(typeof(DateTimeVisualizer))]
    [KnownType(typeof(BaseVisualizer))]
    [KnownType(typeof(LabelVisualizer))]
    [KnownType(typeof(NumericBoxVisualizer))]
    [KnownType(typeof(ImageVisualizer))]
    [KnownType(typeof(TextBoxVisualizer))]
    [DataContract]
    [RegisterAsKnownType]
    public class CardColumnDefinition : IConfiguration
    {
        #region Properties

        /// <summary>
        /// Идентификатор колонки
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Заголовок колонки
        /// </summary>
        [DataMember]
        public String Caption { get; set; }

        /// <summary>
        /// Визуализатор колонки
        /// </summary>
        [DataMember]
        public IVisualizer Visualizer { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Возвращает коллекцию дочерних элементов
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            // A column is a leaf, so its visualizer is not yielded as a child configuration.
            return Enumerable.Empty<IConfiguration>();
        }

        #endregion
    }
}
