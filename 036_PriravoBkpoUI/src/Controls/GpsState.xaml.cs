using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Priravo.Bkpo.UI.Controls.Common;
using Data.Gis.Model.Gps;
using Torsalin.Common.Notification;
using Torsalin.Enums;
using Torsalin.UI.Adjustment;

namespace Priravo.Bkpo.UI.Controls
{
    public partial class GpsState : IEntityMonitorSubscriber<NavigationData>, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        /// <summary>
        /// Display format for coordinates, kept per instance and switched by the settings
        /// notification.
        /// </summary>
        CoordinatesFormatEnum CoordinatesFormat
        {
            [DebuggerStepThrough]
            get;
            [DebuggerStepThrough]
            set;
        }

        /// <summary>
        /// System.Threading.Timer ticks on a pool thread, so any work it starts on controls must go
        /// through the dispatcher.
        /// </summary>
        Timer tmrNavigationBarLocker;
        int currentCountError;
        GpsDeviceConfigure currentGpsDevice;
        /// <summary>
        /// Source types passed in by the caller when the indicator is built.
        /// </summary>
        IList<GpsSourceType> reservedGpsSourceTypes;

        /// <summary>
        /// The reserved source types are fixed for the life of the control.
        /// </summary>
        public GpsState(IList<GpsSourceType> reservedGpsSourceTypes)
        {
        }


        /// <summary>
        /// Остановка работы с GPS
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// Runs each time the control enters the visual tree, which can happen more than once.
        /// </summary>
        void GpsState_Loaded(object sender, RoutedEventArgs e)
        {
        }


        #region IEntityMonitorSubscriber<NavigationData> Members
        
        /// <summary>
        /// Уведомление об изменении навигационных данных
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Data.Gis.Model.Gps.NavigationData> entities)
        {
        }

        /// <summary>
        /// The parameter hides the field of the same name.
        /// </summary>
        private void SetCurrentGpsIcon(GpsDeviceConfigure currentGpsDevice)
        {
        }
        #endregion

        #region IEntityMonitorSubscriber<AdjustmentNotification> Members
        /// <summary>
        /// Ответ на оповещение о корректировке параметров
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
        }
        #endregion
        #region Timers

        /// <summary>
        /// Locker timer for navigation group events.
        /// </summary>
        /// <param name="o">Object.</param>
        void NavigBarLockerTimerTick(object o)
        {
        }
        #endregion
    }
}
