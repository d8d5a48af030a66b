/*
 * Describes a date or time field by a display format chosen from the nested DateTimeFormat enum,
 * serialized by data contract.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class DateTimeVisualizer : BaseVisualizer
    {
        [DataContract]
        public enum DateTimeFormat : short
        {
            [EnumMember]
            Date,
            [EnumMember]
            DateTime,
            [EnumMember]
            DateLongTime,
            [EnumMember]
            Time,
            [EnumMember]
            LongTime
        }
        DateTimeFormat _format;
        [DataMember]
        public DateTimeFormat Format
        {
            get => this._format;
            set
            {
                this._format = value;
            }
        }
        public override IVisualizer Clone()
        {
            return null;
        }
    }
}
