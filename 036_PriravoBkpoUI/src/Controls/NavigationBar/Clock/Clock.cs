using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Priravo.Bkpo.UI.Controls.NavigationBar.Clock
{
    /// <summary>
    /// Часы навигационной панели: текущее время, обновляется раз в секунду, пока контрол загружен
    /// </summary>
    internal class Clock : FrameworkElement
    {
        public static readonly DependencyProperty TextColorProperty = DependencyProperty.Register("TextColor", typeof(Color), typeof(Clock), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set { SetValue(TextColorProperty, value); }
        }

        public Clock()
        {
            timer.Tick += (s, e) => InvalidateVisual();
            Loaded += (s, e) => timer.Start();
            Unloaded += (s, e) => timer.Stop();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var text = new FormattedText(DateTime.Now.ToLongTimeString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Tahoma"), Math.Max(1d, RenderSize.Height * .6d), new SolidColorBrush(TextColor));
            drawingContext.DrawText(text, new Point((RenderSize.Width - text.Width) / 2, (RenderSize.Height - text.Height) / 2));
        }
    }
}
