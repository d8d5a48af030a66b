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
    public class WaitControl : ContentControl
    {
        private readonly TextBlock text = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap };

        public WaitControl()
        {
            this.Content = this.text;
            this.Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF));
            this.Visibility = Visibility.Collapsed;
        }

        public string WaitText
        {
            get => this.text.Text;
            set => this.Dispatcher.Invoke(() => this.text.Text = value);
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
