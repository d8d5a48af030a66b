/*
 * Declares a checkbox visualizer that adds no settings of its own to BaseVisualizer and is tagged
 * with RegisterAsKnownTypeAttribute as well as DataContract.
 */
using System.Runtime.Serialization;
using Torsalin.Common;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [RegisterAsKnownTypeAttribute]
    [DataContract]
    public class CheckBoxVisualizer : BaseVisualizer
    {
        public override IVisualizer Clone()
        {
            return null;
        }
    }
}
