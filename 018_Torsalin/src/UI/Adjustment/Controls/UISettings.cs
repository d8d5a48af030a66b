/*
 * Client-side adjustment holding the tooltip show time, raising PropertyChanged on every set so
 * listeners such as the settings part react at once.
 */
using Torsalin.Common.Adjustment;
using System;
using System.ComponentModel;

namespace Torsalin.UI.Adjustment.Controls
{
    [AdjustmentAttribute("UISettings", AdjustmentType.Client)]
    public class UISettings:INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to 0 when no stored adjustment supplies a value.
        /// </summary>
        private int toolTipShowTime = 0;
        [AdjustmentAttribute("ToolTipShowTime")]
        public int ToolTipShowTime
        {
            get { return toolTipShowTime; }
            set
            {
                toolTipShowTime = value;
                // Raised even when the value is unchanged, so every assignment reaches
                // subscribers.
                NotifyPropertyChanged("ToolTipShowTime");
            }
        }
        #region INotifyPropertyChanged

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
