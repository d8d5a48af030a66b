/*
 * Holds a single miscellaneous Boolean setting, tagged with an Adjustment key under a class key
 * marked LocalWithServerNotification, and implements INotifyPropertyChanged.
 */
using System.ComponentModel;
using Torsalin.Common.Adjustment;

namespace Priravo.Common.Model
{
    /// <summary>
    /// Настройки разное
    /// </summary>
    [Adjustment("Разное", AdjustmentType.LocalWithServerNotification)]
    public class OtherAdjustmentModel : INotifyPropertyChanged
    {
        public const string CONSTOtherAdjustmentNotification = "CONSTOtherAdjustmentNotification";

        [Adjustment("IsTakeFiresNotOnForestFondOnNonCover")]
        public bool IsTakeFiresNotOnForestFondOnNonCover { get; set; } = true;

        #region INotifyPropertyChanged impl
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Unlike the sibling models, this helper has no NotifyPropertyChangedInvocator attribute.
        /// It raises PropertyChanged with the given name through a local copy of the handler.
        /// </summary>
        private void RaisePropertyChanged(string propName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propName));
        }
        #endregion
    }
}
