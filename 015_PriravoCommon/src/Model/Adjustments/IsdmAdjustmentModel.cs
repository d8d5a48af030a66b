/*
 * Holds two integer settings, CompareMaxRadius and CompareHourDiff, in a model tagged
 * AdjustmentType.APPLICATION. Each setter stores its value and then raises PropertyChanged through
 * OnPropertyChanged.
 */
using System.ComponentModel;
using Torsalin.Common.Adjustment;
using JetBrains.Annotations;

namespace Priravo.Common.Model.Adjustments
{
    [Torsalin.Common.Adjustment.Adjustment(nameof(IsdmAdjustmentModel), AdjustmentType.APPLICATION)]
    public class IsdmAdjustmentModel : INotifyPropertyChanged
    {
        public const string CONSTIsdmAdjustmentNotification = "CONSTIsdmAdjustmentNotification";

        /// <summary>
        /// The setters accept any int, including zero and negative values, without a range check.
        /// </summary>
        private int compareMaxRadius;
        private int compareHourDiff;

        [Torsalin.Common.Adjustment.Adjustment(nameof(CompareMaxRadius))]
        public int CompareMaxRadius
        {
            get => compareMaxRadius;
            set { compareMaxRadius = value; OnPropertyChanged(nameof(CompareMaxRadius)); }
        }
        [Torsalin.Common.Adjustment.Adjustment(nameof(CompareHourDiff))]
        public int CompareHourDiff
        {
            get => compareHourDiff;
            set { compareHourDiff = value; OnPropertyChanged(nameof(CompareHourDiff)); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Because this method is virtual, a subclass can override it to react to any setting
        /// change. The local copy of the handler keeps an unsubscribe between the check and Invoke
        /// from causing a null call.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
