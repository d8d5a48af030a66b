/*
 * Holds the user-level setting SecondsToShowBaloon, registered under an adjustment key. Every
 * assignment, even of an unchanged value, raises PropertyChanged, so bound views and subscribed
 * listeners see the new value.
 */
using Torsalin.Common.Adjustment;
using System;
using System.ComponentModel;

namespace Torsalin.UI.Notification.Adjustment
{
    [AdjustmentAttribute("Notification.Settings", AdjustmentType.User)]
    public class NotificationSettings : INotifyPropertyChanged
    {
        [AdjustmentAttribute("SecondsToShowBaloon")]
        public int SecondsToShowBaloon { get => secondsToShowBaloon; set { secondsToShowBaloon = value; NotifyPropertyChanged(nameof(SecondsToShowBaloon)); } }
        private int secondsToShowBaloon;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
