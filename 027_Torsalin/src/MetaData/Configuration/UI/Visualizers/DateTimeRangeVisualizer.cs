/*
 * Wraps a DateTimeRangeEnum choice as a serializable visualizer and adds nothing else to
 * BaseVisualizer.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

/// <summary>
/// Этот класс является оберткой над enum DateTimeRangeEnum.
/// </summary>
/// 
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class DateTimeRangeVisualizer : BaseVisualizer
    {
        /// <summary>
        /// Holds the enum's zero value until it is assigned or deserialized.
        /// </summary>
        DateTimeRangeEnum _range;
        [DataMember]
        public DateTimeRangeEnum Range
        {
            get => this._range;
            set
            {
                this._range = value;
            }
        }
        public override IVisualizer Clone()
        {
            return null;
        }
    }
}
