/*
 * Draws a speed readout: a filled, outlined rectangle that covers the element, with the integer
 * speed centred inside it. The static constructor registers the speed and three colour properties
 * with AffectsRender. A change to any of them invalidates the element, so OnRender runs again. All
 * instances share one static typeface.
 */
using System.Windows;
using System.Windows.Media;

namespace Priravo.Bkpo.UI.Controls.NavigationBar.Speed
{
    /// <summary>
    /// Отображает заданную скорость
    /// </summary>
    internal class TextBoxSpeed : FrameworkElement
    {
        private static readonly DependencyProperty SpeedProperty;
        public static readonly DependencyProperty TextColorProperty;
        public static readonly DependencyProperty SensorColorProperty;
        public static readonly DependencyProperty SensorStrokeProperty;
        /// <summary>
        /// This field is public and static but not readonly. Assigning it changes the font for
        /// every instance from its next render.
        /// </summary>
        public static Typeface typeFace;

        public int Speed
        {
            get => (int)GetValue(SpeedProperty);

            set { SetValue(SpeedProperty, value); }
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set { SetValue(TextColorProperty, value); }
        }

        public Color SensorColor
        {
            get => (Color)GetValue(SensorColorProperty);
            set { SetValue(SensorColorProperty, value); }
        }

        public Color SensorStroke
        {
            get => (Color)GetValue(SensorStrokeProperty);
            set { SetValue(SensorStrokeProperty, value); }
        }

        /// <summary>
        /// Табло скорости: прямоугольник датчика и значение скорости по его центру
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The rectangle uses RenderSize, so it follows the size that layout gives the element.
            // The outline pen is 0.1 units thick.
            drawingContext.DrawRectangle(new SolidColorBrush(SensorColor), new Pen(new SolidColorBrush(SensorStroke), .1d), new Rect(RenderSize));
            // The font size is 60% of the rendered height, with a minimum of 1. A height of 29.25
            // gives about 17.55, and a height of zero gives 1.
            var text = new FormattedText(Speed.ToString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                typeFace, System.Math.Max(1d, RenderSize.Height * .6d), new SolidColorBrush(TextColor));
            // For example, text 40 wide in an element 160 wide starts at x = 60. Text wider than
            // the element gets a negative offset.
            drawingContext.DrawText(text, new Point((RenderSize.Width - text.Width) / 2, (RenderSize.Height - text.Height) / 2));
        }

        static TextBoxSpeed()
        {
            SpeedProperty = DependencyProperty.Register("Speed", typeof(int), typeof(TextBoxSpeed), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
            TextColorProperty = DependencyProperty.Register("TextColor", typeof(Color), typeof(TextBoxSpeed), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
            SensorColorProperty = DependencyProperty.Register("SensorColor", typeof(Color), typeof(TextBoxSpeed), new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.AffectsRender));
            SensorStrokeProperty = DependencyProperty.Register("SensorStroke", typeof(Color), typeof(TextBoxSpeed), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
            typeFace = new Typeface(new FontFamily("MS Reference Sans"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        }
    }
}
