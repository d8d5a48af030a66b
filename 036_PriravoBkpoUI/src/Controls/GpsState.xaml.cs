/*
 * Shows the latest GPS position as formatted latitude and longitude, with an icon for the
 * reporting device, and switches to a no-data message when positions stop arriving. On load it
 * subscribes to navigation and adjustment notifications on the entity monitor from RC and starts a
 * one-second timer; Stop disposes the timer and unsubscribes. Each accepted position resets an
 * error counter that the timer increments, so the message appears once the counter reaches
 * MaxCountError. Adjustment notifications change the coordinate format used by later updates, and
 * both UI paths post their changes through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Torsalin.ReferenceCollector;
using Data.Gis.Model.Gps;
using Torsalin.Common.Notification;
using Torsalin.Enums;
using Torsalin.UI.Adjustment;

namespace Priravo.Bkpo.UI.Controls
{
    public partial class GpsState : IEntityMonitorSubscriber<NavigationData>, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        CoordinatesFormatEnum CoordinatesFormat
        {
            [DebuggerStepThrough]
            get;
            [DebuggerStepThrough]
            set;
        }

        /// <summary>
        /// Also acts as a started flag: GpsState_Loaded returns early while it is set, so repeated
        /// Loaded events do not subscribe twice, and Stop clears it so a later load starts again.
        /// </summary>
        Timer tmrNavigationBarLocker;
        /// <summary>
        /// Ticks since the last accepted position: set to 0 by Notify and raised atomically by the
        /// timer callback on a pool thread.
        /// </summary>
        int currentCountError;
        /// <summary>
        /// Device whose icon was last applied, so the icon is only refreshed when the device
        /// changes.
        /// </summary>
        GpsDeviceConfigure currentGpsDevice;
        IList<GpsSourceType> reservedGpsSourceTypes;

        public GpsState(IList<GpsSourceType> reservedGpsSourceTypes)
        {
            InitializeComponent();
            this.reservedGpsSourceTypes = reservedGpsSourceTypes;
            CoordinatesFormat = CoordinatesFormatEnum.D;
        }

        /// <summary>
        /// Seconds without navigation data after which the indicator shows that there is no data.
        /// </summary>
        const int MaxCountError = 5;


        /// <summary>
        /// Остановка работы с GPS
        /// </summary>
        public void Stop()
        {
            // The null-conditional makes Stop harmless before any load or when called twice.
            tmrNavigationBarLocker?.Dispose();
            tmrNavigationBarLocker = null;
            var monitor = RC.GetUnsafe<IEntityMonitor>();
            if (monitor == null) return;
            monitor.Unsubscribe<NavigationData>(this);
            monitor.Unsubscribe<AdjustmentNotification>(this);
        }

        void GpsState_Loaded(object sender, RoutedEventArgs e)
        {
            if (tmrNavigationBarLocker != null) return;
            var monitor = RC.GetUnsafe<IEntityMonitor>();
            if (monitor != null)
            {
                monitor.Subscribe<NavigationData>(this);
                monitor.Subscribe<AdjustmentNotification>(this);
            }
            // First tick after one second, then every second, so with MaxCountError at 5 the
            // message shows about five seconds after the last position.
            tmrNavigationBarLocker = new Timer(NavigBarLockerTimerTick, null, 1000, 1000);
        }


        #region IEntityMonitorSubscriber<NavigationData> Members
        
        /// <summary>
        /// Уведомление об изменении навигационных данных
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Data.Gis.Model.Gps.NavigationData> entities)
        {
            NavigationData last = null;
            // Only the last entity of the batch is displayed.
            foreach (var data in entities) last = data;
            // Updates without a GGA position do not reset the counter, so they still count toward
            // the no-data timeout.
            if (last == null || last.GgaData == null || last.GgaData.Position == null) return;
            currentCountError = 0;
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (last.CurrentGpsDevice != null && !Equals(last.CurrentGpsDevice, currentGpsDevice))
                    SetCurrentGpsIcon(last.CurrentGpsDevice);
                txtLat.Text = FormatCoordinate(last.GgaData.Position.Latitude, "N", "S");
                txtLon.Text = FormatCoordinate(last.GgaData.Position.Longitude, "E", "W");
                txtNA.Visibility = Visibility.Collapsed;
                stackCoord.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// Degrees (D*), degrees and minutes (DM*) or degrees, minutes and seconds (DMS*) by CoordinatesFormat.
        /// </summary>
        string FormatCoordinate(double value, string positive, string negative)
        {
            // Picks the hemisphere letter by sign; zero gets the positive letter.
            string hemisphere = value < 0 ? negative : positive;
            value = Math.Abs(value);
            // For -33.5125 as a latitude: hemisphere S, degrees 33, minutes 30.75, giving
            // S33°30'45.0" for DMS, S33°30.750' for DM and S33.51250° otherwise.
            int degrees = (int)value;
            double minutes = (value - degrees) * 60;
            // DMS is tested before DM because a name starting with DMS also starts with DM; any
            // other name falls through to decimal degrees.
            string format = CoordinatesFormat.ToString();
            if (format.StartsWith("DMS"))
                return string.Format("{0}{1}°{2:00}'{3:00.0}\"", hemisphere, degrees, (int)minutes, (minutes - (int)minutes) * 60);
            if (format.StartsWith("DM"))
                return string.Format("{0}{1}°{2:00.000}'", hemisphere, degrees, minutes);
            return string.Format("{0}{1:0.00000}°", hemisphere, value);
        }

        private void SetCurrentGpsIcon(GpsDeviceConfigure currentGpsDevice)
        {
            this.currentGpsDevice = currentGpsDevice;
            imgDevice.ToolTip = currentGpsDevice.Type.ToString();
            // A source the caller keeps in reserve is shown dimmed.
            imgDevice.Opacity = reservedGpsSourceTypes != null && reservedGpsSourceTypes.Contains(currentGpsDevice.Type) ? 0.5 : 1;
        }
        #endregion

        #region IEntityMonitorSubscriber<AdjustmentNotification> Members
        /// <summary>
        /// Ответ на оповещение о корректировке параметров
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            foreach (var notification in entities)
            {
                object format;
                // The key is the property name; values of any other type are ignored, and when
                // several notifications carry one the last wins. Text already shown keeps its
                // format until the next position.
                if (notification.Adjustments != null && notification.Adjustments.TryGetValue(nameof(CoordinatesFormat), out format) && format is CoordinatesFormatEnum)
                    CoordinatesFormat = (CoordinatesFormatEnum)format;
            }
        }
        #endregion
        #region Timers

        /// <summary>
        /// Locker timer for navigation group events.
        /// </summary>
        /// <param name="o">Object.</param>
        void NavigBarLockerTimerTick(object o)
        {
            // Exact equality posts the message once per outage; later ticks keep counting past the
            // limit without posting again until Notify resets the counter.
            if (Interlocked.Increment(ref currentCountError) != MaxCountError) return;
            Dispatcher.BeginInvoke((Action)(() =>
            {
                txtNA.Text = "Нет данных GPS";
                txtNA.Visibility = Visibility.Visible;
                stackCoord.Visibility = Visibility.Collapsed;
            }));
        }
        #endregion
    }
}
