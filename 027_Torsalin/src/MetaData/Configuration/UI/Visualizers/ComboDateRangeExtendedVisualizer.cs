/*
 * Describes a date range combo that stores the chosen interval as a SelectedIntervalEnum value and
 * a free-form date range type string, both serialized as data members.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class ComboDateRangeExtendedVisualizer : BaseVisualizer
    {
        /// <summary>
        /// Like any enum field, this holds the member with value zero until it is set or
        /// deserialized.
        /// </summary>
        SelectedIntervalEnum _range;
        string _dateRangeType;
        [DataMember]
        public SelectedIntervalEnum Range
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
        [DataMember]
        public string DateRangeType
        {
            get => this._dateRangeType;
            set
            {
                this._dateRangeType = value;
            }
        }
    }
}
