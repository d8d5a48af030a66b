/*
 * Shows a popup list of progress tasks kept by a shared monitor and keeps a colour pulse running
 * on the progress element. The constructor starts the colour animation and opens the popup. On the
 * first Loaded the control gets the monitor, binds the list to the monitor's Tasks and subscribes
 * to its add, remove, blink, message and show-all events. Those events may be raised off the UI
 * thread, so each handler either acts directly or marshals the same work through
 * Dispatcher.Invoke. Closing the host window stops the pause timer and disposes the control, which
 * unregisters it from the monitor and detaches the handlers.
 */
namespace Torsalin.UI.WPF.Controls.Progress
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Torsalin.Common.Querying.Progress;
    using System.Windows.Threading;
    using System.ComponentModel;

    /// <summary>
    /// Interaction logic for ProgressWrappingControl.xaml
    /// </summary>
    public partial class ProgressWrappingControl : UserControl, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Shared monitor, assigned only in the Loaded handler; it stays null until then, which is
        /// why Dispose checks it for null.
        /// </summary>
        IProgressWrappingMonitor progressWrappingMonitor;
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// One-shot timer with a five-second interval: RemovedTask starts it when the list empties,
        /// openPopup stops it, and its Tick handler stops it after the first tick.
        /// </summary>
        private readonly DispatcherTimer timerUserPopupPause;
        private int lastShowTaskCount;
        private bool _HasTask;

        #endregion Private Fields

        #region Properties

        public bool IsCollapsable { get; set; }

        /// <summary>
        /// Hides UserControl.ToolTip so a tooltip set on this control lands on the inner progress
        /// element; access through a base-typed reference still reaches the UserControl's own
        /// property.
        /// </summary>
        public new object ToolTip
        {
            get { return this.progress.ToolTip; }
            set { this.progress.ToolTip = value; }
        }

        #endregion Properties

        #region DependencyProperty

        /// <summary>
        /// All four colours default to Transparent, so the pulse started in BeginAnimation shows
        /// nothing until a caller sets them; FromColor and ToColor feed the first animation,
        /// FromColor2 and ToColor2 the second.
        /// </summary>
        public static readonly DependencyProperty FromColorProperty =
            DependencyProperty.Register(nameof(FromColor), typeof(Color), typeof(ProgressWrappingControl), new PropertyMetadata(Colors.Transparent));
        public static readonly DependencyProperty ToColorProperty =
            DependencyProperty.Register(nameof(ToColor), typeof(Color), typeof(ProgressWrappingControl), new PropertyMetadata(Colors.Transparent));
        public static readonly DependencyProperty FromColor2Property =
            DependencyProperty.Register(nameof(FromColor2), typeof(Color), typeof(ProgressWrappingControl), new PropertyMetadata(Colors.Transparent));
        public static readonly DependencyProperty ToColor2Property =
            DependencyProperty.Register(nameof(ToColor2), typeof(Color), typeof(ProgressWrappingControl), new PropertyMetadata(Colors.Transparent));

        public Color FromColor
        {
            get { return (Color)GetValue(FromColorProperty); }
            set { SetValue(FromColorProperty, value); }
        }

        public Color ToColor
        {
            get { return (Color)GetValue(ToColorProperty); }
            set { SetValue(ToColorProperty, value); }
        }

        public Color FromColor2
        {
            get { return (Color)GetValue(FromColor2Property); }
            set { SetValue(FromColor2Property, value); }
        }

        public Color ToColor2
        {
            get { return (Color)GetValue(ToColor2Property); }
            set { SetValue(ToColor2Property, value); }
        }

        public PointCollection PolygonPointsUp { get; }

        public PointCollection PolygonPointsDown { get; }

        #endregion DependencyProperty

        #region Events

        private event System.EventHandler EndAnimation;

        #endregion Events

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressWrappingControl" /> class.
        /// </summary>
        public ProgressWrappingControl()
        {
            // The timer is built before InitializeComponent and openPopup because openPopup calls
            // Stop on it and would fail on a null field.
            this.timerUserPopupPause = new DispatcherTimer();
            this.timerUserPopupPause.Interval = TimeSpan.FromSeconds(5);
            this.timerUserPopupPause.Tick += this.timerUserPopupPause_Tick;

            this.InitializeComponent();
            LoadControl();

            // Monitor wiring waits for Loaded, since Window.GetWindow only finds the host window
            // once the control sits inside one.
            this.Loaded += this.ProgressWrappingControl_Loaded;

            this.openPopup();
        }

        void LoadControl()
        {
            BeginAnimation();
        }

        /// <summary>
        /// Handles the Loaded event of the ProgressWrappingControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ProgressWrappingControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing at once keeps a later Loaded from creating another worker and
            // subscribing the monitor events a second time.
            this.Loaded -= this.ProgressWrappingControl_Loaded;

            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);

            progressWrappingMonitor = ProgressWrappingMonitor.CreateWrappingMonitor();

            if (!progressWrappingMonitor.IsMonitorRegistered)
                progressWrappingMonitor.RegisterMonitor(this);

            // The list binds to the monitor's own collection, which RemovedTask and ShowMessage
            // later cast back to IList<IProgressWrapping> and search by name.
            ctrTaskList.ItemsSource = progressWrappingMonitor.Tasks;

            progressWrappingMonitor.AddedTask += this.AddedTask;
            progressWrappingMonitor.RemovedTask += this.RemovedTask;
            progressWrappingMonitor.BlinkedTask += this.BlinkedTask;
            progressWrappingMonitor.ShowMessage += this.ShowMessage;
            progressWrappingMonitor.ShowAllTasks += this.ShowAllTasks;

            Window window = Window.GetWindow(this);
            // Without a host window the location and close hooks are skipped, so Dispose is not
            // called automatically.
            if (window == null)
                return;
            // The popup is hidden whenever a move finds the window minimised or maximised, and
            // shown again when the window is back in the Normal state.
            window.LocationChanged += (s, x) =>
            {
                this.popLink.Visibility = Visibility.Visible;
                if (window.WindowState != WindowState.Normal)
                    this.popLink.Visibility = Visibility.Hidden;
            };

            // Dispose also unhooks and stops the timer; removing a handler that is no longer
            // attached, or stopping a stopped timer, has no further effect.
            window.Closed += (s, x) =>
            {
                timerUserPopupPause.Tick -= timerUserPopupPause_Tick;
                timerUserPopupPause.Stop();
                this.Dispose();
            };
        }

        /// <summary>
        /// openPopup does its own marshalling, so it is called before the thread check; the rest
        /// selects the new task at the index the monitor reports and asks the monitor to blink it.
        /// </summary>
        private void AddedTask(object sender, TasksChangeEventArgs e)
        {
            this.openPopup();

            if (Dispatcher.CheckAccess())
            {
                ctrTaskList.SelectedIndex = e.Position;
                progressWrappingMonitor.BlinkTask(e.Wrapper);

                return;
            }

            Dispatcher.Invoke(() =>
            {
                ctrTaskList.SelectedIndex = e.Position;

                progressWrappingMonitor.BlinkTask(e.Wrapper);
            });
        }

        /// <summary>
        /// Removal must run on the UI thread because it edits the bound collection; a Position of
        /// -1 is ignored on either thread.
        /// </summary>
        private void RemovedTask(object sender, TasksChangeEventArgs e)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (e.Position.Equals(-1))
                    return;

                IList<IProgressWrapping> tasks = ctrTaskList.ItemsSource as IList<IProgressWrapping>;
                // Tasks are matched by Name, so when two tasks share a name only the first one in
                // the list is removed.
                var task = tasks.FirstOrDefault(x => x.Name.Equals(e.TaskName));
                if (task != null) tasks.Remove(task);

                // Once the list is empty the popup closes, the animation stops and the pause timer
                // starts; the marshalled branch below reruns this handler on the UI thread.
                if (tasks.Count.Equals(0))
                {
                    this.timerUserPopupPause.Start();

                    this.popLink.IsOpen = false;
                    StopAnimation();
                }

                return;
            }

            if (e.Position.Equals(-1))
                return;

            // Invoke is synchronous, so the thread that raised the event waits until the removal
            // and any popup closing have finished.
            this.Dispatcher.Invoke(() => RemovedTask(sender, e));
        }

        /// <summary>
        /// Reopens the popup and moves the selection to the index carried by the event.
        /// </summary>
        private void BlinkedTask(object sender, TasksChangeEventArgs e)
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.openPopup();
                ctrTaskList.SelectedIndex = e.Position;

                return;
            }

            this.Dispatcher.Invoke(() =>
            {
                this.openPopup();
                ctrTaskList.SelectedIndex = e.Position;
            });
        }

        /// <summary>
        /// Unlike AddedTask, the index comes from a name lookup in the bound list; if no task has
        /// that name the popup still opens, but the selection is left as it was and nothing blinks.
        /// </summary>
        private void ShowMessage(object sender, TasksChangeEventArgs e)
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.openPopup();

                IList<IProgressWrapping> tasks = ctrTaskList.ItemsSource as IList<IProgressWrapping>;
                var task = tasks.FirstOrDefault(x => x.Name.Equals(e.TaskName));
                if (task != null)
                {
                    ctrTaskList.SelectedIndex = tasks.IndexOf(task);
                    progressWrappingMonitor.BlinkTask(task);
                }
            }
            else
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.openPopup();
                    IList<IProgressWrapping> tasks = ctrTaskList.ItemsSource as IList<IProgressWrapping>;
                    var task = tasks.FirstOrDefault(x => x.Name.Equals(e.TaskName));
                    if (task != null)
                    {
                        ctrTaskList.SelectedIndex = tasks.IndexOf(task);
                        progressWrappingMonitor.BlinkTask(task);
                    }
                });
            }
        }

        /// <summary>
        /// The monitor's ShowAllTasks event carries no arguments, so this handler only opens the
        /// popup.
        /// </summary>
        private void ShowAllTasks()
        {
            this.openPopup();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

        }

        [System.Diagnostics.DebuggerStepThrough]
        private void timerUserPopupPause_Tick(object sender, EventArgs e)
        {
            if (!isUserVisible() && !this.IsMouseOver)
            {
                if (popLink.IsOpen && popLink.IsMouseOver)
                    return;

                if ((this.popLink.Child is System.Windows.Controls.Panel) == false)
                    return;

                var panel = this.popLink.Child as System.Windows.Controls.Panel;
                this.popLink.Child = null;
                this.popLink.Child = panel;
            }

            // Stopping here makes each Start produce a single tick, about five seconds after the
            // list last emptied.
            timerUserPopupPause.Stop();
        }

        private void OnChangeProgress(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// RepeatBehavior(10) is an iteration count, so with the 0.8 s duration set in
        /// BeginAnimation this animation runs 10 × 0.8 = 8 seconds.
        /// </summary>
        private void FirstAnimationParameters(ColorAnimation colorAnimation)
        {
            colorAnimation.From = FromColor;
            colorAnimation.To = ToColor;
            colorAnimation.RepeatBehavior = new RepeatBehavior(10);
        }

        /// <summary>
        /// With the 1.4 s duration set in BeginAnimation, ten iterations last 14 seconds before
        /// Completed fires.
        /// </summary>
        private void SecondAnimationParameters(ColorAnimation colorAnimation)
        {
            colorAnimation.From = FromColor2;
            colorAnimation.To = ToColor2;
            colorAnimation.RepeatBehavior = new RepeatBehavior(10);
        }

        /// <summary>
        /// Called from the second animation's Completed event, so each 14-second run starts the
        /// next one and the pulse never ends on its own.
        /// </summary>
        private void OnEndAnimation(object sender, EventArgs e)
        {
            this.BeginAnimation();
        }


        /// <summary>
        /// Both animations target the Color of the progress element's Background, which therefore
        /// has to be an unfrozen SolidColorBrush; passing null for Opacity first removes any
        /// opacity animation on that brush.
        /// </summary>
        private void BeginAnimation()
        {
            ColorAnimation colorAnimation = new ColorAnimation();
            FirstAnimationParameters(colorAnimation);

            colorAnimation.Duration = TimeSpan.FromSeconds(0.8);
            this.progress.Background.BeginAnimation(Brush.OpacityProperty, null);
            this.progress.Background.BeginAnimation(SolidColorBrush.ColorProperty, colorAnimation);

            colorAnimation = new ColorAnimation();
            SecondAnimationParameters(colorAnimation);

            colorAnimation.Duration = TimeSpan.FromSeconds(1.4);
            colorAnimation.Completed += OnEndAnimation;
            this.progress.Background.BeginAnimation(Brush.OpacityProperty, null);
            this.progress.Background.BeginAnimation(SolidColorBrush.ColorProperty, colorAnimation);
        }

        /// <summary>
        /// Stopping the pause timer keeps a pending tick from acting on a popup that has just been
        /// reopened; the dispatcher branch repeats the same steps for callers on other threads.
        /// </summary>
        private void openPopup()
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.popLink.IsOpen = true;

                this.Visibility = Visibility.Visible;
                this.isUserVisible();
                timerUserPopupPause.Stop();

                return;
            }

            this.Dispatcher.Invoke(() =>
            {
                this.popLink.IsOpen = true;

                this.Visibility = Visibility.Visible;
                this.isUserVisible();
                timerUserPopupPause.Stop();
            });
        }

        private bool isUserVisible()
        {
            return true;
        }

        /// <summary>
        /// Both buttons toggle rather than close, so a second click on either one reopens the
        /// popup.
        /// </summary>
        private void ctrCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.popLink.IsOpen = !this.popLink.IsOpen;
        }

        private void ctrMainBtn_Click(object sender, RoutedEventArgs e)
        {
            this.popLink.IsOpen = !this.popLink.IsOpen;
        }

        #region IDisposable Support

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// SuppressFinalize is called because all cleanup has already run in Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeat calls do nothing after the first one, for example the window's
            // Closed handler followed by an explicit Dispose.
            if (!_disposed)
            {
                if (disposing)
                {
                    // The monitor is unregistered before the five handlers are detached; this
                    // block is skipped when Loaded never ran and the monitor is still null.
                    if (progressWrappingMonitor != null && progressWrappingMonitor.IsMonitorRegistered)
                    {
                        progressWrappingMonitor.UnregisterMonitor();
                        progressWrappingMonitor.AddedTask -= this.AddedTask;
                        progressWrappingMonitor.RemovedTask -= this.RemovedTask;
                        progressWrappingMonitor.BlinkedTask -= this.BlinkedTask;
                        progressWrappingMonitor.ShowMessage -= this.ShowMessage;
                        progressWrappingMonitor.ShowAllTasks -= this.ShowAllTasks;
                    }
                }

                _disposed = true;
                // The timer is unhooked and stopped even when disposing is false, so no Tick can
                // reach the control after it is disposed.
                timerUserPopupPause.Tick -= timerUserPopupPause_Tick;
                timerUserPopupPause.Stop();
            }

        }

        #endregion

        #region Controls Positions

        private void progress_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        #endregion
    }
}
