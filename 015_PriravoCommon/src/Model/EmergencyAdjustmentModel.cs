/*
 * Holds four Boolean emergency settings, each tagged with its own Adjustment key, under a
 * class-level key marked LocalWithServerNotification. It also implements INotifyPropertyChanged
 * through a private raise helper.
 */
using System.ComponentModel;
using Torsalin.Common.Adjustment;
using JetBrains.Annotations;

namespace Priravo.Common.Model
{
    /// <summary>
    /// Настройки ЧС угроз и ПОО
    /// </summary>
    [Adjustment("ЧС, угрозы и ПОО", AdjustmentType.LocalWithServerNotification)]
    public class EmergencyAdjustmentModel : INotifyPropertyChanged
    {
        public const string CONSTEmergencyAdjustmentNotification = "CONSTEmergencyAdjustmentNotification";

        /// <summary>
        /// Every flag in this class starts as true through its initializer, so a freshly
        /// constructed instance has all four set until other values are assigned.
        /// </summary>
        [Adjustment("MunicipalEmergencyControl")]
        public bool MunicipalEmergencyControl { get; set; } = true;

        [Adjustment("RegionalEmergencyControl")]
        public bool RegionalEmergencyControl { get; set; } = true;

        [Adjustment("ThreathenPopulatedLocalityControl")]
        public bool ThreathenPopulatedLocalityControl { get; set; } = true;
        
        [Adjustment("AutomaticSendFireHazardToItkOs")]
        public bool AutomaticSendFireHazardToItkOs { get; set; } = true;

        #region INotifyPropertyChanged impl
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName)
        {
            // Copying the event to a local first means that a handler removed on another thread
            // between the null check and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propName));
        }
        #endregion
    }
}
