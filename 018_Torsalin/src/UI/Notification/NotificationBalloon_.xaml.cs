using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows;
using Torsalin.UI.Interfaces;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Timer = System.Timers.Timer;

namespace Torsalin.UI.Notification
{
    /// <summary>
    /// Interaction logic for NotificationBalloon.xaml
    /// </summary>
    public partial class NotificationBalloon : UserControl, IDisposable
    {
        #region Fields

        private readonly Timer _refreshTimer;
        #endregion

        internal Action CloseAction;


        internal Action<NotificationModel> ImportantNotificationAction;
        internal Action RelocateAction;
        internal Action FireTouchedIconAction;
        private bool _isMouseEntered;

        private List<NotificationTickItem> _allPushedNotifications;

        private INotificationManager _manager;

        private bool _disposed;

        #region Dependency Properties

        /// <summary>
        /// Специальное свойство, содержащее в себе те сообщения-уведомления, которые нужно отобразить на экране
        /// </summary>
        public static readonly DependencyProperty NotificationsToShowListProperty =
            DependencyProperty.Register("NotificationsToShowList",
                typeof(ObservableCollection<NotificationTickItem>),
                typeof(NotificationBalloon),
                new PropertyMetadata(new ObservableCollection<NotificationTickItem>()));

        private ObservableCollection<NotificationTickItem> NotificationsToShowList
        {
            get { return (ObservableCollection<NotificationTickItem>)GetValue(NotificationsToShowListProperty); }
        }
        #endregion
        internal int SecondsToShow = 1;

        public NotificationBalloon()
        {
            InitializeComponent();
            _refreshTimer = new Timer();
            _refreshTimer.Elapsed += OnTimedEvent;
            _refreshTimer.Interval = 1000;
            _refreshTimer.Start();
        }

        internal void SetNotification(NotificationModel notmodel)
        {
            Dispatcher.Invoke((() =>
            {
                if (_allPushedNotifications == null)
                {
                    _allPushedNotifications = new List<NotificationTickItem>(50);
                }
                _allPushedNotifications.RemoveAll(w => w.Item.Id == notmodel.Id);
                _allPushedNotifications.Add(new NotificationTickItem { Item = notmodel });
                var remlist = _allPushedNotifications.Where(d => _allPushedNotifications.Skip(_allPushedNotifications.IndexOf(d) + 1).Any(g => g.Item.Id == d.Item.Id)).ToList();
                _allPushedNotifications.RemoveAll(f => remlist.Contains(f));
                remlist.ForEach(t => NotificationsToShowList.Remove(t));
                if (App.getMainWindowViewModel() != null)
                    ((ITorsalinBarManager)App.getMainWindowViewModel()).NotificationCount = _allPushedNotifications.Count;
                if (_allPushedNotifications.Count == 0)
                    return;
                setBallonColor(notmodel.NotificationType);
            }));


        }

        internal void AddNotifications(IEnumerable<NotificationModel> notmodel)
        {
            Dispatcher.Invoke((() =>
            {
                if (notmodel == null)
                    return;
                var list = notmodel.ToList();

                if (_allPushedNotifications == null)
                {
                    _allPushedNotifications = list.Select(w => new NotificationTickItem { Item = w }).ToList();
                }
                else
                {
                    foreach (var w in list)
                    {
                        var nt = _allPushedNotifications.FirstOrDefault(f => f.Item.Id == w.Id);
                        if (nt != null)
                        {
                            _allPushedNotifications.Remove(nt);
                            nt.Iteration = -1;
                        }
                        else
                            nt = new NotificationTickItem { Item = w };
                        _allPushedNotifications.Add(nt);
                    }
                }
                var remlist = _allPushedNotifications.Where(d => _allPushedNotifications.Skip(_allPushedNotifications.IndexOf(d) + 1).Any(g => g.Item.Id == d.Item.Id)).ToList();
                _allPushedNotifications.RemoveAll(f => remlist.Contains(f));
                remlist.ForEach(t => NotificationsToShowList.Remove(t));
                if (App.getMainWindowViewModel() != null)
                    ((ITorsalinBarManager)App.getMainWindowViewModel()).NotificationCount = _allPushedNotifications.Count;
                if (_allPushedNotifications.Count == 0)
                    return;
                setBallonColor(_allPushedNotifications.Last().Item.NotificationType);

                refreshExistingNotifications();
            }));




        }

        internal void RemoveNotification(NotificationModel notification)
        {
            var item = _allPushedNotifications?.FirstOrDefault(g => g.Item.Id == notification.Id);

            if (item != null)
            {
                _allPushedNotifications.Remove(item);
            }
            if (App.getMainWindowViewModel() != null)
                ((ITorsalinBarManager)App.getMainWindowViewModel()).NotificationCount = (_allPushedNotifications ??new List<NotificationTickItem>() ).Count;
        }

        private void refreshExistingNotifications()
        {
            Dispatcher.Invoke((() =>
            {
                var loc = (_allPushedNotifications ?? new List<NotificationTickItem>()).Where(g => !NotificationsToShowList.Any(d => d.Item.Id == g.Item.Id)).OrderBy(f => f.Item.PushTime).ThenBy(m => m.Item.Priority).ToList().OrderBy(q => q.Item.Priority);


                NotificationsToShowList.AddRange(loc);
                ctrNotificationsList.ItemsSource = NotificationsToShowList;

            }));
        }

        private void refreshNotificationsTimeouts()
        {
            Dispatcher.Invoke((() =>
            {

                NotificationsToShowList.Where(w => w.Iteration > 0).ToList().ForEach(q => q.Iteration--);
                var list = NotificationsToShowList.Where(w => w.Iteration == 0).ToList();

                _allPushedNotifications?.RemoveAll(list.Contains);
                list.ForEach(q => NotificationsToShowList.Remove(q));
            }));
        }



        public void Dispose()
        {

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                _refreshTimer.Elapsed -= OnTimedEvent;
                _refreshTimer.Dispose();
                if (_allPushedNotifications != null)
                    _allPushedNotifications.Clear();

            }
            _disposed = true;
        }

        private void me_MouseDown(object sender, MouseButtonEventArgs e)
        {
            IWarningServiceController warningController = null;
            if (WMProvider.IsWMRegistered(typeof(IWarningServiceController)))
                warningController = WMProvider.GetCallbackInterface<IWarningServiceController>("WarningServiceController");
            if (warningController != null)
            {
                if (warningController.IsCurrentWarningShown())
                {
                    warningController.BlinkCurrentWarning();

                }
                else
                {
                    RelocateAction?.Invoke();
                    ShowWarning(NotificationsToShowList);
                }
            }
            _isMouseEntered = false;
            e.Handled = true;

        }

        private void ctrCloseSignal_MouseEnter(object sender, MouseEventArgs e)
        {
            Dispatcher.Invoke((() =>
            {
                _isMouseEntered = true;
            }));
        }

        private void ctrCloseSignal_MouseLeave(object sender, MouseEventArgs e)
        {
            Dispatcher.Invoke((() =>
            {
                _isMouseEntered = false;
                e.Handled = true;
                FireTouchedIconAction?.Invoke();
            }));



        }
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (!_isMouseEntered)
                refreshNotificationsTimeouts();
        }

        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            CloseAction?.Invoke();

        }

        private void NotificationBalloon_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            grid.RenderTransform = new TranslateTransform(0, (0) * -e.NewSize.Height);
        }

        private void CtrNotificationElement_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {

            var z = sender as ctrNotificationElement;
            z.InvalidateVisual();
            if (z == null || e.ChangedButton != MouseButton.Left ||!z.IsHitTestVisible)
                return;

            if (z.Item.isImportant)
                ImportantNotificationAction?.Invoke(z.Item);
            else
                MessageBox.Show(z.Item.ServerText.Replace(";", System.Environment.NewLine)
#if DEBUG                
                    + System.Environment.NewLine + z.Item.Text
#endif
                    , "", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private class NotificationTickItem
        {
            public int Iteration { get; set; }

            public NotificationModel Item { get; set; }
        }
    }
}
