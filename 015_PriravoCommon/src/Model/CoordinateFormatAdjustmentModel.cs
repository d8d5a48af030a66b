/*
 * Holds coordinate display settings: the class and its CoordinateFormatToXaml and
 * SystemCurrentYear properties carry Adjustment keys, and the class is marked ServerSide.
 * CoordinateFormat is not stored; it is converted from CoordinateFormatToXaml on each read.
 * GetYearFromSettings supplies a year taken from the local clock.
 */
using System;
using System.ComponentModel;
using Torsalin.Common.Adjustment;
using Torsalin.Interfaces.Environment;
using JetBrains.Annotations;

namespace Priravo.Common.Model
{
    /// <summary>
    /// Формат визуализации кординат
    /// </summary>
    [Adjustment("CoordinateFormatInfo", AdjustmentType.ServerSide)]
    public sealed class CoordinateFormatAdjustmentModel: INotifyPropertyChanged
    {
        public const string CONSTAdjustmentNotification = "CoordinateFormatAdjustment";

        // value from user's adjustment
        [Adjustment("CoordinateFormat")]
        public CoordinateFormatToXaml CoordinateFormatToXaml { get; set; }

        [Adjustment("SystemCurrentYear")]
        public int SystemCurrentYear { get; set; }

        public Torsalin.Enums.CoordinatesFormatEnum CoordinateFormat
        {
            get
            {
                // Recomputed on every get, so it always reflects the current
                // CoordinateFormatToXaml value.
                return CoordinateFormatToXaml.ToCoordinateFormat();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public CoordinateFormatAdjustmentModel() { }
        
        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propName));
        }

        public static int GetYearFromSettings(IUser user)
        {
            // Taken from the machine's local clock at call time, so the result can differ between
            // two calls made on either side of a year boundary.
            return DateTime.Now.Year;
        }
    }
}
