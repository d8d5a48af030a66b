using System;
using System.Windows;

namespace Torsalin.UI.Notification
{
    /// <summary>
    /// Всплывающее окно оповещений трея: RaiseExecute поднимает у иконки трея событие
    /// BalloonShowing перед показом окна.
    /// </summary>
    public class NotificationBalloon : System.Windows.Controls.UserControl, IDisposable
    {
        public void RaiseExecute(object source)
        {
            var element = source as UIElement;
            if (element != null)
                element.RaiseEvent(new RoutedEventArgs(NotificationTrayIcon.BalloonShowingEvent, this));
        }

        public void Dispose()
        {
        }
    }
}
