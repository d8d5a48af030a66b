/*
 * Visualizer for a label, adding horizontal and vertical alignment to the shared base members.
 */
using System.Runtime.Serialization;
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class LabelVisualizer : BaseVisualizer
    {
        /// <summary>
        /// Copies the two alignments and three base members. Rules is not copied, so the new label
        /// starts with the empty list its constructor creates.
        /// </summary>
        public override Interfaces.IVisualizer Clone()
        {
            return new LabelVisualizer()
            {
                Name = this.Name,
                HorizontalAlignment = this.HorizontalAlignment,
                VerticalAlignment = this.VerticalAlignment,
                DefaultRule = this.DefaultRule,
                DisplayMember = this.DisplayMember
            };
        }

        [DataMember]
        public HorizontalAlignment HorizontalAlignment
        {
            get;
            set;
        }

        [DataMember]
        public VerticalAlignment VerticalAlignment
        {
            get;
            set;
        }
    }
}
