/*
 * Describes a grid-shaped editor as serializable data contracts: the editor holds a name, a column
 * layout and a list of items. Each column entry carries a size group and a width as strings, and
 * each item names a cell by integer row and column along with its visualizer, text, binding path,
 * and display and value members. The editor reports no child configuration elements.
 */
namespace Torsalin.MetaData.Configuration.Editor
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Torsalin.Common;
    using Torsalin.MetaData.Configuration.DOD;
    using Torsalin.MetaData.Configuration.UI.Visualizers;
    using Torsalin.MetaData.Interfaces;

    [DataContract]
    public class GridEditorDefinition : IConfiguration
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public GridEditorColumnDefinition ColumnDefinition { get; set; }

        /// <summary>
        /// DataContractSerializer still writes through the private setter when the list is read
        /// back.
        /// </summary>
        [DataMember]
        public List<GridEditorItemDefinition> Items { get; private set; }

        public IEnumerable<IConfiguration> GetChildElements()
        {
            return Enumerable.Empty<IConfiguration>();
        }
    }

    [DataContract]
    public class GridEditorColumnDefinition
    {
        [DataMember]
        public List<GridEditorColDefinition> Columns { get; private set; }
    }

    [DataContract]
    public class GridEditorColDefinition
    {
        [DataMember]
        public string SizeGroup { get; set; }

        [DataMember]
        public string Width { get; set; }
    }

    [DataContract]
    public class GridEditorItemDefinition
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IVisualizer Visualizer { get; set; }

        /// <summary>
        /// Row and Column are stored as given, with no range check against the Columns list.
        /// </summary>
        [DataMember]
        public int Row { get; set; }

        [DataMember]
        public int Column { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public bool ReadOnly { get; set; }

        [DataMember]
        public string DisplayMember { get; set; }

        [DataMember]
        public string ValueMember { get; set; }

        [DataMember]
        public bool CanBeNull { get; set; }
    }
}
