/*
 * Describes a popup date range picker through a DateTimeRangeType value, a maximum span in days
 * and a list of group names, all marked as data contract members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

/// <summary>
/// Этот класс является оберткой над enum DateTimeRangeType
/// </summary>
/// 
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class ComboDateRangePopupVisualizer : BaseVisualizer
    {
        DateTimeRangeType _range;
        /// <summary>
        /// MaximumDaysRange is an int with no bounds check here, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        int _maximumDaysRange;
        List<string> _groups;
        [DataMember]
        public DateTimeRangeType Range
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
        public string GetGroup(int index)
        {
            return null;
        }
        [DataMember]
        public int MaximumDaysRange
        {
            get => this._maximumDaysRange;
            set
            {
                this._maximumDaysRange = value;
            }
        }
        [DataMember]
        public List<string> Groups
        {
            get => default(List<string>);
            private set
            {
            }
        }
    }
}
