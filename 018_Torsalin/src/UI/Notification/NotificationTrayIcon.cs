/*
 * Shows the application's icon in the Windows tray from inside a WPF element and turns incoming
 * notification models into balloon updates and page navigation. Notify receives batches from the
 * entity monitor on any thread and queues them to the element's dispatcher, where ShowBaloon
 * filters them and passes a lone notification to ShowMessage. ShowMessage records the
 * notification, binds it to the balloon and calls the balloon's RaiseExecute. A click on the tray
 * icon raises IconTouched and then opens the last recorded notification's MetaItem through the
 * page manager. ShowCount draws a numbered badge on a copy of the base icon, and SetIcon swaps it
 * in while freeing the badge it replaces.
 */
namespace Torsalin.UI.Notification
{
    using Common.Notification;
    using Torsalin.UI.Notification.Model;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;

    public class NotificationTrayIcon : FrameworkElement, IDisposable, IEntityMonitorSubscriber<NotificationModel>
    {
        public static readonly RoutedEvent BalloonShowingEvent = EventManager.RegisterRoutedEvent(
                                                                       "BalloonShowing",
                                                                       RoutingStrategy.Bubble,
                                                                       typeof(RoutedEventHandler),
                                                                       typeof(NotificationTrayIcon));
        /// <summary>
        /// Raised on every click of the tray icon, before the click tries to open the last
        /// notification's page.
        /// </summary>
        public event EventHandler IconTouched;
        private System.Windows.Forms.NotifyIcon _notifyIcon;
        /// <summary>
        /// Base icon captured in postInitialize; a count of zero restores it, and SetIcon never
        /// destroys it.
        /// </summary>
        private Icon _defIcon;
        private Interfaces.INotificationManager _manager;

        /// <summary>
        /// The balloon's DataContext is replaced by each notification passed to ShowMessage.
        /// </summary>
        private NotificationBalloon balon;
        /// <summary>
        /// Zero means the 1000 ms default in ShowBaloon; any other value is multiplied by 1000, so
        /// 5 gives 5000 ms.
        /// </summary>
        private int secondstoShow;
        public int SecondsToShowNotification
        {
            get { return secondstoShow; }
            set { secondstoShow = value; }
        }

        /// <summary>
        /// Placed in screen coordinates by locateBaloon; configured in postInitialize.
        /// </summary>
        private PopupTopMost popup;

        /// <summary>
        /// The notification shown last: a click on the icon opens its page (e.g. the chat form
        /// of a message's "reply").
        /// </summary>
        private NotificationModel shownNotification;


        /// <summary>
        /// Register this event when you want to intercept balloon
        /// showing, i.e. at this point the balloon's DataContext is bound 
        /// to the NotifyIcon.
        /// </summary>
        public event RoutedEventHandler BalloonShowing
        {
            add { AddHandler(BalloonShowingEvent, value); }
            remove { RemoveHandler(BalloonShowingEvent, value); }
        }



        /// <summary>
        /// Default c'tor
        /// </summary>
        public NotificationTrayIcon()
        {
            // The tray icon starts as the icon associated with the running executable, and
            // postInitialize must run after this because it copies that icon into _defIcon.
            _notifyIcon = new System.Windows.Forms.NotifyIcon { Icon = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath) };
            balon = new NotificationBalloon();
            postInitialize();
            // The client's notifications (messages, fires, imports) reach the icon through the
            // entity monitor.
            Torsalin.ReferenceCollector.RC.GetUnsafe<IEntityMonitor>()?.Subscribe<NotificationModel>(this);
        }

        /// <summary>
        /// post-init
        /// </summary>
        private void postInitialize()
        {
            _defIcon = _notifyIcon.Icon;

            // The handler reads shownNotification at click time, so it follows whatever
            // ShowMessage recorded last.
            _notifyIcon.Click += (a, b) =>
            {
                if (IconTouched != null)
                {
                    IconTouched(this, EventArgs.Empty);
                }

                // The page opens only when a notification has been shown, it carries a MetaItem
                // and a page manager is registered; otherwise the click only raises IconTouched.
                if (shownNotification != null && shownNotification.MetaItem != null && Torsalin.ReferenceCollector.RC.IsRegistered<Torsalin.GenUI.Interfaces.IUIPageManager>())
                {
                    Torsalin.ReferenceCollector.RC.Get<Torsalin.GenUI.Interfaces.IUIPageManager>().Open(shownNotification.MetaItem);
                }
            };

            popup = new PopupTopMost();
            popup.PopupAnimation = PopupAnimation.None;
            // Absolute placement makes the offsets set in locateBaloon screen coordinates rather
            // than offsets from a target element.
            popup.Placement = PlacementMode.Absolute;
            popup.AllowsTransparency = true;
            popup.IsTopmost = true;

            _notifyIcon.Visible = true;
        }




        /// <summary>
        /// Serializes locateBaloon so two callers don't interleave writes to the popup's offsets.
        /// </summary>
        private readonly object locateLock = new object();

        private void ShowBaloon(IEnumerable<NotificationModel> notifki)

        {
            // A waiting notification whose Show flag is set suppresses the whole batch, even if
            // other notifications come with it.
            if (notifki.FirstOrDefault(k => k is WaitingNotifikationModel && ((WaitingNotifikationModel)k).Show) != null)
            {
                return;
            }
            if (!notifki.Any())
                return;
            int defdelay = 1000;
            if (SecondsToShowNotification != 0)
            {
                defdelay = SecondsToShowNotification * 1000;
            }


            // Only a batch of exactly one notification reaches ShowMessage; a batch of two or more
            // shows nothing.
            if (notifki.Count() == 1)
            {
                ShowMessage(notifki.First());
                return;
            }
        }

        /// <summary>
        /// Locates balloon next to the taskbar
        /// </summary>
        private void locateBaloon()
        {
            if (popup == null)
                return;
            lock (locateLock)
            {
                if (true)
                {
                    // Without a child there is no size to subtract, so the popup is left where it
                    // is.
                    if (popup.Child == null)
                        return;
                    var rect = Torsalin.UI.Notification.Util.TaskbarUtilityClass.GetTaskbarPosition();
                    var t = Torsalin.UI.Notification.Util.TaskbarUtilityClass.GetPosition();
                    // An unknown taskbar position leaves the current offsets unchanged.
                    if (t == Torsalin.UI.Notification.Model.TaskbarPosition.Unknown)
                        return;
                    if (t == Torsalin.UI.Notification.Model.TaskbarPosition.Top)
                    {
                        popup.HorizontalOffset = rect.Left;
                        popup.VerticalOffset = rect.Bottom;
                    }
                    else if (t == Torsalin.UI.Notification.Model.TaskbarPosition.Left)
                    {
                        popup.HorizontalOffset = rect.Right;
                        popup.VerticalOffset = rect.Bottom - ((FrameworkElement)popup.Child).ActualHeight - 5;
                    }
                    else if (t == Torsalin.UI.Notification.Model.TaskbarPosition.Right)
                    {
                        popup.HorizontalOffset = rect.Left;
                        popup.VerticalOffset = rect.Bottom - ((FrameworkElement)popup.Child).ActualHeight - 5;
                    }
                    else if (t == Torsalin.UI.Notification.Model.TaskbarPosition.Bottom)
                    {
                        // Bottom taskbar: the balloon sits 5 px in from the right edge and 5 px
                        // above the bar; with rect.Right 1920, rect.Top 1040 and a 300x100 child
                        // the offsets are 1615 and 935.
                        popup.HorizontalOffset = rect.Right - ((FrameworkElement)popup.Child).ActualWidth - 5;
                        popup.VerticalOffset = rect.Top - ((FrameworkElement)popup.Child).ActualHeight - 5;
                    }

                }
            }
        }

        /// <summary>
        /// Shows the message with the last message and title
        /// </summary>
        /// <param name="notif"></param>
        private void ShowMessage(NotificationModel notif)

        {

            if (notif == null)

                return;

            // Recording the notification here is what lets a later icon click open its page.
            shownNotification = notif;
            balon.DataContext = notif;
            RaiseBalloonShowingEvent(balon, this);
        }


        /// <summary>
        /// Raise the <see cref="BalloonShowingEvent"/> so the user can
        /// use a converter, etc. before the balloon is actually displayed.
        /// </summary>
        private void RaiseBalloonShowingEvent(DependencyObject target, object source)
        {
            balon.RaiseExecute(this);
        }


        /// <summary>
        /// Maps a level to a badge color: 2 gives orange, 4 forest green, and 1 or any other value
        /// red.
        /// </summary>
        private void ShowCount(int count, int topLevel)

        {
            var color = Color.Red;
            if (topLevel == 1)
                color = Color.Red;
            if (topLevel == 2)
                color = Color.Orange;
            if (topLevel == 4)
                color = Color.ForestGreen;
            ShowCount(count, color);

        }

        public void ShowCount(int count, Color col)
        {
            var m = _defIcon.ToBitmap();

            var g = Graphics.FromImage(m);

            // Zero restores the base icon; the bitmap and Graphics made above are only drawn on
            // for a nonzero count.
            if (count == 0)
            {
                SetIcon(_defIcon);
            }
            else
            {
                using (var brush = new SolidBrush(col))
                {
                    // A 21x21 disc anchored at x 9 at the top of the icon, behind the digits drawn
                    // next.
                    g.FillEllipse(brush, new Rectangle(9, 0, 21, 21));
                }


                // Font and position follow the length of the printed number, including a minus
                // sign: 7 uses the caption font at (18,2), 42 or -5 uses 6 pt at (17,5), 123 uses
                // 4 pt at (16,6), and four or more characters use 6 pt at (16,6).
                switch (count.ToString().Length)
                {
                    case 1:
                        g.DrawString(count.ToString(),
                          System.Drawing.SystemFonts.CaptionFont, Brushes.White, 18, 2);

                        break;

                    case 2:



                        g.DrawString(count.ToString(),
                         new Font("Segoe UI", 6), Brushes.White, 17, 5);
                        break;

                    case 3:
                        g.DrawString(count.ToString(),
                            new Font("Segoe UI", 4), Brushes.White, 16, 6);
                        break;

                    default:
                        g.DrawString(count.ToString(),
                            new Font("Segoe UI", 6), Brushes.White, 16, 6);
                        break;
                }
                // GetHicon makes an icon handle separate from the bitmap, so the bitmap can be
                // disposed afterwards; SetIcon later destroys that handle when the badge is
                // replaced.
                SetIcon(Icon.FromHandle(m.GetHicon()));
                m.Dispose();
                g.Dispose();
            }
        }

        /// <summary>
        /// Same drawing as the Color overload, but fills with the caller's brush, which is not
        /// disposed here and stays the caller's.
        /// </summary>
        public void ShowCount(int count, Brush col)
        {
            var m = _defIcon.ToBitmap();
            var g = Graphics.FromImage(m);

            if (count == 0)
            {
                SetIcon(_defIcon);
            }
            else
            {
                g.FillEllipse(col, new Rectangle(9, 0, 21, 21));

                switch (count.ToString().Length)
                {
                    case 1:
                        g.DrawString(count.ToString(),
                          System.Drawing.SystemFonts.CaptionFont, Brushes.White, 18, 2);

                        break;

                    case 2:



                        g.DrawString(count.ToString(),
                         new Font("Segoe UI", 6), Brushes.White, 17, 5);
                        break;

                    case 3:
                        g.DrawString(count.ToString(),
                            new Font("Segoe UI", 4), Brushes.White, 16, 6);
                        break;

                    default:
                        g.DrawString(count.ToString(),
                            new Font("Segoe UI", 6), Brushes.White, 16, 6);
                        break;
                }
                SetIcon(Icon.FromHandle(m.GetHicon()));
                m.Dispose();
                g.Dispose();
            }
        }

        /// <summary>
        /// Puts the icon in the tray and frees the badge icon it replaces: a badge made by
        /// GetHicon owns a native handle that Icon.FromHandle never destroys. The base icon is kept.
        /// </summary>
        private void SetIcon(Icon icon)
        {
            var old = _notifyIcon.Icon;
            _notifyIcon.Icon = icon;
            // The old != icon check keeps a repeated SetIcon with the same badge from destroying
            // the handle that is now on display.
            if (old != null && old != _defIcon && old != icon)
            {
                DestroyIcon(old.Handle);
                old.Dispose();
            }
        }

        /// <summary>
        /// Native call SetIcon uses to free badge handles created by GetHicon.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The tray icon follows the element's Visibility (hidden or collapsed hides it).
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // _notifyIcon is assigned in the constructor body, so a property change that arrives
            // before then finds it null and is skipped.
            if (e.Property == VisibilityProperty && _notifyIcon != null)
                _notifyIcon.Visible = Visibility == Visibility.Visible;
        }

        public void Dispose()
        {
            // Call the protected Dispose method.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With true, unsubscribing first means the monitor stops calling Notify before the balloon
        /// and tray icon are disposed; with false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposed)
        {
            if (disposed)
            {
                Torsalin.ReferenceCollector.RC.GetUnsafe<IEntityMonitor>()?.Unsubscribe<NotificationModel>(this);
                balon.Dispose();
                _notifyIcon.Dispose();

            }
        }


        /// <summary>
        /// Notifications arrive from any thread; the balloon is shown on the icon's own.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<NotificationModel> entities)
        {
            if (entities == null || entities.Count == 0)
                return;
            // The list copies the batch, so the queued work doesn't depend on the caller's
            // collection after Notify returns.
            var shown = entities.ToList();
            // BeginInvoke returns at once; ShowBaloon later runs on the element's dispatcher
            // thread, which owns the balloon.
            Dispatcher.BeginInvoke((Action)(() => ShowBaloon(shown)));
        }
    }
}
