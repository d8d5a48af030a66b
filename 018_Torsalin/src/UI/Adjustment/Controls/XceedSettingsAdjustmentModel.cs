/*
 * Client-side adjustment of nine boolean switches, each mapped to a stored key through
 * AdjustmentAttribute and all false until loaded values replace them. The public constant repeats
 * the adjustment name from the class attribute, so other code can refer to it without reading the
 * attribute. Setters store values directly without raising PropertyChanged.
 */
using Torsalin.Common.Adjustment;
using System;
using System.ComponentModel;

namespace Torsalin.UI.Adjustment.Controls
{
    [Torsalin.Common.Adjustment.AdjustmentAttribute("XceedSettingsAdjustmentModel", AdjustmentType.Client)]
    public class XceedSettingsAdjustmentModel:INotifyPropertyChanged
    {
        /// <summary>
        /// Each flag defaults to false because none is initialized.
        /// </summary>
        private bool isColumnWidths;
        private bool isColumnPosition;
        private bool isColumnVisibilities;
        private bool isFixedColumnCounts;
        private bool isGrouping;
        private bool isSorting;
        private bool isFilterRow;
        private bool isSaveAutoFilters;
        private bool isSaveParameterValuesOnParameterPanels;

        /// <summary>
        /// Same string as the name in the class attribute; changing one without the other makes
        /// them differ.
        /// </summary>
        public const string CONSTXceedSettingsAdjustmentModel = "XceedSettingsAdjustmentModel";
        #region INotifyPropertyChanged

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void RaisePropertyChanged(String propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        [AdjustmentAttribute("IsColumnWidths")]
        public bool IsColumnWidths
        {
            get { return isColumnWidths; }
            set { isColumnWidths = value; }
        }

        /// <summary>
        /// The key and the property name are plural, while the backing field is the singular
        /// isColumnPosition.
        /// </summary>
        [AdjustmentAttribute("IsColumnPositions")]
        public bool IsColumnPositions
        {
            get { return isColumnPosition; }
            set { isColumnPosition = value; }
        }

        [AdjustmentAttribute("IsColumnVisibilities")]
        public bool IsColumnVisibilities
        {
            get { return isColumnVisibilities; }
            set { isColumnVisibilities = value; }
        }

        [AdjustmentAttribute("IsFixedColumnCounts")]
        public bool IsFixedColumnCounts
        {
            get { return isFixedColumnCounts; }
            set { isFixedColumnCounts = value; }
        }


        [AdjustmentAttribute("IsGrouping")]
        public bool IsGrouping
        {
            get { return isGrouping; }
            set { isGrouping = value; }
        }

        [AdjustmentAttribute("IsSorting")]
        public bool IsSorting
        {
            get { return isSorting; }
            set { isSorting = value; }
        }

        [AdjustmentAttribute("IsFilterRow")]
        public bool IsFilterRow
        {
            get { return isFilterRow; }
            set { isFilterRow = value; }
        }

        [AdjustmentAttribute("IsSaveAutoFilters")]
        public bool IsSaveAutoFilters
        {
            get { return isSaveAutoFilters; }
            set { isSaveAutoFilters = value; }
        }

        /// <summary>
        /// Like every property here, a plain field-backed value whose key matches the property
        /// name.
        /// </summary>
        [AdjustmentAttribute("IsSaveParameterValuesOnParameterPanels")]
        public bool IsSaveParameterValuesOnParameterPanels
        {
            get { return isSaveParameterValuesOnParameterPanels; }
            set { isSaveParameterValuesOnParameterPanels = value; }
        }
    }
}
