/*
 * Describes a coordinate visualizer whose only setting is a Type string, serialized as a data
 * member; the values it accepts are not checked here.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class CoordinateVisualizer : BaseVisualizer
    {
        string _type;
        [DataMember]
        public string Type
        {
            get => this._type;
            set
            {
                this._type = value;
            }
        }
        public override IVisualizer Clone()
        {
            return null;
        }
    }
}
