/*
 * Visualizer that adds nothing to the base members; its Clone copies name, default rule and
 * display member and leaves Rules empty.
 */
using System.Runtime.Serialization;
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class InvisibleVisualizer : BaseVisualizer
    {
        public override Interfaces.IVisualizer Clone()
        {
            return new InvisibleVisualizer
            {
                Name = this.Name,
                DefaultRule = this.DefaultRule,
                DisplayMember = this.DisplayMember
            };
        }

    }
}
