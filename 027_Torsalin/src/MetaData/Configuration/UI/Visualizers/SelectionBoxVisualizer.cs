/*
 * Visualizer for a selection box that presents its choices through a grid configuration.
 */
using System.Runtime.Serialization;
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class SelectionBoxVisualizer : BaseVisualizer
    {
        public override Interfaces.IVisualizer Clone()
        {
            return new SelectionBoxVisualizer
            {
                Name = this.Name,
                Grid = this.Grid,
                DefaultRule = this.DefaultRule,
                DisplayMember = this.DisplayMember
            };
        }

        private Torsalin.MetaData.Interfaces.IGridConfiguration _grid;
        /// <summary>
        /// Unlike the other members, this property has no DataMember attribute, so the class's data
        /// contract does not serialize it. Clone copies the reference directly.
        /// </summary>
        public Torsalin.MetaData.Interfaces.IGridConfiguration Grid
        {
            get
            {
                return _grid;
            }
            set
            {
                _grid = value;
            }
        }
    }
}
