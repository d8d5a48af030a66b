/*
 * Holds meteorological settings: two integer values and one Boolean flag, each tagged with an
 * Adjustment key under a class key marked LocalWithServerNotification, plus INotifyPropertyChanged
 * support.
 */
using System.ComponentModel;
using Torsalin.Common.Adjustment;
using JetBrains.Annotations;


namespace Priravo.Common.Model
{
    /// <summary>
    /// Настройки метеоинформации
    /// </summary>
    [Adjustment("Метеоинформация", AdjustmentType.LocalWithServerNotification)]
    public class MeteoAdjustmentModel : INotifyPropertyChanged
    {
        public const string CONSTMeteoAdjustmentNotification = "CONSTMeteoAdjustmentNotification";

        /// <summary>
        /// Both integer settings start at 0 and the Boolean at true. This class enforces no range
        /// on the integers.
        /// </summary>
        [Adjustment("MeteoAuto")]
        public int MeteoAuto { get; set; } = 0;

        [Adjustment("MeteoMethod")]
        public int MeteoMethod { get; set; } = 0;

        [Adjustment("MeteoUseMeteoscales")]
        public bool MeteoUseMeteoscales { get; set; } = true;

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
