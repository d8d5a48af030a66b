using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Torsalin.UI.WPF.Controls
{
    /// <summary>
    /// Overlay shown over a screen while it waits: StartWait shows it with WaitText, StopWait hides it.
    /// StartWait(work) runs the work on a worker thread and hides the overlay when it ends.
    /// </summary>
    /// <summary>
    /// Work shown by a wait control: its header and text, the work and what runs after it.
    /// </summary>
    public class WaitProcessItems
    {
        public string Header { get; set; }

        public string Text { get; set; }

        public Func<object> OnWorkAction { get; set; }

        public Action OnComplete { get; set; }
    }

    /// <summary>
    /// Window shown over the application while a wait control runs.
    /// </summary>
    public class ModelWindow : Window
    {
        public ModelWindow()
        {
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.Owner = Application.Current?.MainWindow;
        }
    }

    public class WaitControl : ContentControl
    {
        private readonly TextBlock text = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap };

        public WaitControl()
        {
            this.Content = this.text;
            this.Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF));
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs the items' work on a worker thread while showing their text, then their completion
        /// on the UI thread; closeOnComplete closes the window that hosts the control.
        /// </summary>
        public WaitControl(WaitProcessItems items, bool startNow, bool closeOnComplete)
            : this()
        {
            this.WaitText = items.Text;
            if (!startNow)
                return;
            this.Loaded += (s, e) => this.StartWait(() => items.OnWorkAction?.Invoke()).ContinueWith(t => this.Dispatcher.Invoke(() =>
            {
                items.OnComplete?.Invoke();
                if (closeOnComplete)
                    Window.GetWindow(this)?.Close();
            }));
        }

        /// <summary>
        /// The wait cannot be cancelled by the user.
        /// </summary>
        public bool BanCancel { get; set; }

        public string WaitText
        {
            get => this.text.Text;
            set => this.Dispatcher.Invoke(() => this.text.Text = value);
        }

        /// <summary>
        /// Shows (true) or hides (false) the overlay, as StartWait and StopWait do.
        /// </summary>
        public bool IsWaitEnabled
        {
            get => this.Visibility == Visibility.Visible;
            set { if (value) this.StartWait(); else this.StopWait(); }
        }

        public void StartWait() => this.Dispatcher.Invoke(() => this.Visibility = Visibility.Visible);

        public void StopWait() => this.Dispatcher.Invoke(() => this.Visibility = Visibility.Collapsed);

        public Task StartWait(Action work)
        {
            this.StartWait();
            return Task.Run(work).ContinueWith(t => this.StopWait());
        }
    }
}
