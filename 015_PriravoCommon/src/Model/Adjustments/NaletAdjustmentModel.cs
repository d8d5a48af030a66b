/*
 * Holds the Nalet settings in a model tagged AdjustmentType.APPLICATION: two boolean switches, two
 * decimal rates and FrequencyAviaMonitoring, a dictionary that maps decimal keys to decimal
 * values. Each of these carries the Adjustment attribute. The scalar setters store their value and
 * then raise PropertyChanged through OnPropertyChanged. IsMobile has no attribute and is worked
 * out by MobileDetector.DetectMobile on every read. UchetNaletFreq is a separate plain class that
 * pairs a KpoLevel with a Freq.
 */
using System.ComponentModel;
using Torsalin.Common;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Collections;
using JetBrains.Annotations;

namespace Priravo.Common.Model.Adjustments
{
    [Torsalin.Common.Adjustment.Adjustment(nameof(NaletAdjustmentModel), AdjustmentType.APPLICATION)]
    public class NaletAdjustmentModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The method is virtual so that subclasses can hook every setting change. The handler is
        /// copied to a local before the null check.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public const string CONSTNaletAdjustmentModelNotification =
            "CONSTNaletAdjustmentModelNotification";

        private bool isNaletManagement;
        private bool autoLadningDateCalculate;
        private decimal rateCheker;
        /// <summary>
        /// Both rates accept any decimal, with no range or sign check in the setters.
        /// </summary>
        private decimal ratePilotInspector;

        [Torsalin.Common.Adjustment.Adjustment(nameof(IsNaletManagement))]
        public bool IsNaletManagement
        {
            get => isNaletManagement;
            set
            {
                isNaletManagement = value;
                OnPropertyChanged(nameof(IsNaletManagement));
            }
        }
        [Torsalin.Common.Adjustment.Adjustment(nameof(AutoLadningDateCalculate))]
        public bool AutoLadningDateCalculate
        {
            get => autoLadningDateCalculate;
            set
            {
                autoLadningDateCalculate = value;
                OnPropertyChanged(nameof(AutoLadningDateCalculate));
            }
        }
        /// <summary>
        /// The Adjustment key comes from nameof, so it is the property name RateChecker and not the
        /// backing field's spelling.
        /// </summary>
        [Torsalin.Common.Adjustment.Adjustment(nameof(RateChecker))]
        public decimal RateChecker
        {
            get => rateCheker;
            set { rateCheker = value; OnPropertyChanged(nameof(RateChecker)); }
        }
        [Torsalin.Common.Adjustment.Adjustment(nameof(RatePilotInspector))]
        public decimal RatePilotInspector
        {
            get => ratePilotInspector;
            set
            { ratePilotInspector = value; OnPropertyChanged(nameof(RatePilotInspector)); }
        }

        /// <summary>
        /// The setter keeps the given reference, null included. Unlike the scalar settings, it does
        /// not call OnPropertyChanged.
        /// </summary>
        [Torsalin.Common.Adjustment.Adjustment(nameof(FrequencyAviaMonitoring))]
        public SerializableDictionary<decimal, decimal> FrequencyAviaMonitoring
        {
            get => uchetNaletFreq;
            set
            {
                uchetNaletFreq = value;
            }
        }


        /// <summary>
        /// Nothing is cached, so each read asks MobileDetector again and may return a different
        /// result over time.
        /// </summary>
        public bool IsMobile => MobileDetector.DetectMobile();

        private SerializableDictionary<decimal, decimal> uchetNaletFreq;

    }
    /// <summary>
    /// A plain holder for two decimal values with auto-properties; it has no change notification
    /// and no Adjustment attribute.
    /// </summary>
    public class UchetNaletFreq
    {
        public decimal KpoLevel { get; set; }

        public decimal Freq { get; set; }
    }
}
