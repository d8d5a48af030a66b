/*
 * Visualizer for an image bound to a data source, with integer width and height.
 */
using System.Runtime.Serialization;
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class ImageVisualizer : BaseVisualizer
    {
        /// <summary>
        /// The copy shares the DataSource and DefaultRule objects with this one. It starts with an
        /// empty Rules list, since only the listed members are assigned.
        /// </summary>
        public override Interfaces.IVisualizer Clone()
        {
            return new ImageVisualizer 
            { 
                Name = this.Name,
                DataSource = this.DataSource,
                DefaultRule = this.DefaultRule,
                DisplayMember = this.DisplayMember,
                Height = this.Height,
                Width = this.Width
            };
        }

        [DataMember]
        public Interfaces.IDataDefinition DataSource
        {
            get;
            set;
        }

        [DataMember]
        public int Width
        {
            get;
            set;
        }

        [DataMember]
        public int Height
        {
            get;
            set;
        }
    }
}
