/*
 * Holds link settings, an IP address string and Boolean flags, each tagged with an Adjustment key
 * under a class key marked LocalWithServerNotification. HaveMobileAbonents differs from the rest
 * because it is read-only and untagged.
 */
using System.ComponentModel;
using Torsalin.Common.Adjustment;
using JetBrains.Annotations;

namespace Priravo.Common.Model
{
    /// <summary>
    /// Настройки м/с и ао/ук
    /// </summary>
    [Adjustment("LinkAdjustmentInfo", AdjustmentType.LocalWithServerNotification)]
    public class LinkAdjustmentModel : INotifyPropertyChanged
    {
        public const string CONSTLinkAdjustmentNotification = "CONSTLinkAdjustmentNotification";
        
        /// <summary>
        /// Has no initializer, so it is null until assigned, unlike the Boolean settings below,
        /// which all start as true.
        /// </summary>
        [Adjustment("IpAddressText")]
        public string IpAddressText { get; set; }

        [Adjustment("GroupMobileAbonents")]
        public bool GroupMobileAbonents { get; set; } = true;
        [Adjustment("GroupAoAbonents")]
        public bool GroupAoAbonents { get; set; } = true;
        [Adjustment("GroupLesnAbonents")]
        public bool GroupLesnAbonents { get; set; } = true;

        [Adjustment("PlaySoundWhenRecievedMessage")]
        public bool PlaySoundWhenRecievedMessage { get; set; } = true;

        [Adjustment("UseTempFires")]
        public bool UseTempFires { get; set; } = true;

        /// <summary>
        /// With no setter and no Adjustment key, this stays true for the lifetime of every
        /// instance.
        /// </summary>
        public bool HaveMobileAbonents { get; } = true;

        #region INotifyPropertyChanged impl
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propName));
        }
        #endregion
    }
}
