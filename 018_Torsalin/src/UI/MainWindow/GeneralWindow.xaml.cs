/*
 * Main application window that sizes itself to 80% of the primary screen, builds its ribbon from
 * the configured arrangement once loaded, and asks for confirmation before closing when the
 * settings call for it. The telemetry URL read into ws at construction decides whether Audit posts
 * anything; audit events are built on the caller's thread and sent from the thread pool. Most UI
 * changes made from outside the window are queued through App.Current's dispatcher, so they run
 * after the calling code has returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Torsalin.MetaData;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.Arrangement;
using Microsoft.Windows.Controls.Ribbon;
using Torsalin.GenUI.Builders;
using Torsalin.GenUI.Interfaces;
using Torsalin.GenUI.Services;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;

namespace Torsalin.UI.MainWindow
{
    /// <summary>
    /// Interaction logic for GeneralWindow.xaml
    /// </summary>
    public partial class GeneralWindow : Window, IMainWindow
    {
        /// <summary>
        /// Holds the UTC time of construction; each timer tick replaces it while a telemetry URL is
        /// set.
        /// </summary>
        private DateTime timeStamp;

        /// <summary>
        /// The interval is 1000 * 60 * 59 = 3,540,000 ms, i.e. 59 minutes; the timer is stopped
        /// once closing goes ahead.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Telemetry base URL, read once; a null or empty value disables both Audit and the tick
        /// update.
        /// </summary>
        private string ws;

        private readonly Brush ribbonDefaultBrush;

        public GeneralWindow()
        {
            InitializeComponent();

            RibbonWindow.Width = SystemParameters.PrimaryScreenWidth * 0.8;
            RibbonWindow.Height = SystemParameters.PrimaryScreenHeight * 0.8;

            ws = Settings.LocalConfig.TelemUrl;

            timeStamp = DateTime.UtcNow;
            // Timer_Tick is raised on the dispatcher of the thread that constructs the window.
            timer = new DispatcherTimer(TimeSpan.FromMilliseconds(1000 * 60 * 59), DispatcherPriority.Normal, Timer_Tick,
                Dispatcher.CurrentDispatcher);

            // Without an application object the title is left unchanged; otherwise it is set by a
            // queued dispatcher operation.
            if (App.Current != null)
                App.Current.Dispatcher.BeginInvoke((Action) (() => Title = GetProductName()));

            ribbonDefaultBrush = new SolidColorBrush(Color.FromRgb(240, 240, 240));
        }

        /// <summary>
        /// Sends nothing when ws is null or empty.
        /// </summary>
        private void Audit(string status)
        {
            if (string.IsNullOrEmpty(ws)) return;
            // The entity is filled in on the calling thread, so its timestamp and product name are
            // taken when Audit is called, not when the post runs.
            var entity = new AuditEvents
            {
                Timestamp = DateTime.UtcNow,
                UserName = System.Environment.UserName.ToLower(),
                ApplicationUID = Settings.LocalConfig.Name,
                ProductName = GetProductName(),
                Status = status
            };

            void Act()
            {
                try
                {
                    // A non-200 code is turned into an exception so that it takes the same path as
                    // a failed post: its message is written to the console and nothing is rethrown
                    // to the caller.
                    var status1 = entity.PostToWebService(ws, "api/auditevents");
                    if (status1.Code != 200)
                        throw new Exception("Unable to post audit event to telemetry framework.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            ThreadPool.QueueUserWorkItem(_ => Act());
        }

        private string GetProductName()
        {
            // The null-conditional operators handle both a missing entry assembly and a missing
            // product attribute; either case, or an empty product, falls back to the fixed name
            // below.
            var v = Assembly.GetEntryAssembly()?
                .GetCustomAttributes(typeof(AssemblyProductAttribute), false)
                .OfType<AssemblyProductAttribute>()
                .FirstOrDefault()?.Product;

            return string.IsNullOrEmpty(v) ? "Torsalin Server Management" : v;
        }

        /// <summary>
        /// Pages open as tabs of the document pane; the ribbon is built from the first item of the
        /// server's menu layout named by ArrangementName.
        /// </summary>
        private void GeneralWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.Current == null) return;
            // Tabs are registered as the page manager in RC before the ribbon is looked up and
            // built.
            RC.Register<IUIPageManager>(new TabsUIPageManager(ListDocumentPane));
            var ribbon = Torsalin.UI.StartClient.ApplicationState.GetRibbonDefinition(RC.GetUnsafe<IGenUIConfigurationManager>(), ArrangementName);
            // When no ribbon definition is found, the window keeps its existing layout.
            if (ribbon != null)
                BuildRibbon(ribbon);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (ws == "" || string.IsNullOrEmpty(ws)) return;
                timeStamp = DateTime.UtcNow;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closing is allowed only on an explicit Yes, or when no dialog was shown because
        /// ExitWhenCloseFrameWindow is off or Settings.Legacy (the old interface, which closes
        /// without confirmation) is on.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // default is MessageBoxResult.None, and it stays None when no dialog is shown.
            MessageBoxResult messageBoxResult = default;

            if (!Settings.Legacy && Settings.Config.Get<Settings.Behaviors>().
                Value.Contains(BehaviorType.ExitWhenCloseFrameWindow))
                messageBoxResult = MessageBox.Show(Inc.Message_Calculation_Termination,
                    Inc.Confirmation,
                    button: MessageBoxButton.YesNo,
                    icon: MessageBoxImage.Question);

            // && binds tighter than ||, so this reads as Yes || ((legacy or behavior off) && result != No).
            if (messageBoxResult == MessageBoxResult.Yes ||
                (Settings.Legacy || !Settings.Config.Get<Settings.Behaviors>().Value.Contains(BehaviorType
                    .ExitWhenCloseFrameWindow)) &&
                messageBoxResult != MessageBoxResult.No)
            {
                e.Cancel = false;
                // The audit post is only queued here and runs on the thread pool.
                Audit("Closed");
                timer.Stop();
            }
            else
            {
                e.Cancel = true;
            }
        }

        public string ArrangementName { get; set; }

        public void CloseAllWindows(bool force = false)
        {
            if (App.Current == null) return;
            if (App.TopWindow != null && App.TopWindow != App.Current.MainWindow)
            {
                // ToList takes a snapshot first, so closing a window does not change the
                // collection that is being iterated.
                var owns = App.TopWindow.OwnedWindows.OfType<Window>().ToList();
                owns.ForEach(x => x.Close());
            }
        }

        public void RemoveRibbon()
        {
            // The removal runs later on the dispatcher, so the ribbon is still present when this
            // method returns.
            App.Current.Dispatcher.BeginInvoke((Action) (() =>
            {
                var ribbons = LayoutRoot.Children.OfType<Ribbon>().ToList();
                ribbons.ForEach(x => LayoutRoot.Children.Remove(x));
            }));
        }

        public void BuildRibbon() {
            // Each call adds another subscription to SizeChanged.
            RibbonWindow.SizeChanged += Window_SizeChanged;
            RibbonWindow.Width = SystemParameters.PrimaryScreenWidth * 0.8;
            RibbonWindow.Height = SystemParameters.PrimaryScreenHeight * 0.8;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }


        /// <summary>
        /// Width and height are queued as two separate dispatcher operations that resize to 80% of
        /// the primary screen. The ribbon built by RibbonBuilder from ribConf replaces the
        /// window's ribbon in the top row.
        /// </summary>
        public void BuildRibbon(ArrangementItem ribConf)
        {
            // These three operations are queued at the same priority, so the resize runs before
            // the ribbon is replaced.
            App.Current.Dispatcher.BeginInvoke((Action) (() => RibbonWindow.Width = SystemParameters.PrimaryScreenWidth * 0.8));
            App.Current.Dispatcher.BeginInvoke((Action) (() => RibbonWindow.Height = SystemParameters.PrimaryScreenHeight * 0.8));
            App.Current.Dispatcher.BeginInvoke((Action) (() =>
            {
                var ribbon = new RibbonBuilder().Build(ribConf) as Ribbon;
                // If the builder returns null or something that is not a Ribbon, the current
                // ribbon stays in place.
                if (ribbon == null) return;
                LayoutRoot.Children.OfType<Ribbon>().ToList().ForEach(x => LayoutRoot.Children.Remove(x));
                Grid.SetRow(ribbon, 0);
                LayoutRoot.Children.Add(ribbon);
                // This queues one more operation, so the saved collapsed and toolbar state is
                // applied after the ribbon has been added.
                RestoreRibbonSize(ribbon);
            }));
        }

        void IMainWindow.Close()
        {
            // Calls Close directly on the window's own thread and queues it from any other thread.
            if (Dispatcher.CheckAccess()) Close();
            else Dispatcher.BeginInvoke((Action) (() => Close()));
        }

        public void SetRibbonColor(Brush brush)
        {
            // Every Ribbon in LayoutRoot gets the brush, not only the first.
            void Act()
            {
                foreach (var ribbon in LayoutRoot.Children.OfType<Ribbon>())
                    ribbon.Background = brush;
            }

            if (App.Current.Dispatcher.CheckAccess()) Act();
            else App.Current.Dispatcher.BeginInvoke((Action) Act);
        }


        public WindowState State
        {
            get => WindowState;
            // The setter is asynchronous, so reading State right after setting it can still return
            // the old value.
            set => App.Current.Dispatcher.BeginInvoke((Action) (() => WindowState = value));
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
            // Only the first ribbon in LayoutRoot is saved.
            var ribbon = LayoutRoot.Children.OfType<Ribbon>().FirstOrDefault();
            if (ribbon != null)
                SaveRibbonSize(ribbon);
        }

        private void RestoreRibbonSize(Ribbon ribon)
        {
            App.Current.Dispatcher.BeginInvoke((Action) (() =>
            {
                ribon.IsCollapsed = Settings.Local.RibbonCollapsed;
                // Hidden keeps the toolbar's layout space, while Collapsed would not.
                ribon.QuickAccessToolBar.Visibility = Settings.Local.RibbonBarVisible
                    ? Visibility.Visible
                    : Visibility.Hidden;
            }));
        }

        private void SaveRibbonSize(Ribbon ribon)
        {
        }
    }
}
