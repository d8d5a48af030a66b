/*
 * Draws a compass dial: an ellipse of the Size dimensions centred in the element, a needle for
 * Angle, a dot on the rim for KTAngle and the normalised course in degrees below the centre. The
 * dependency properties re-render through AffectsRender. Size is a plain field, so its setter
 * calls InvalidateVisual itself, and the ellipse does not follow RenderSize.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Interop;

namespace Priravo.Bkpo.UI.Controls.NavigationBar.KompasDial
{
    class Dial : FrameworkElement
    {
        public static readonly DependencyProperty TextColorProperty;
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public static readonly DependencyProperty AngleProperty;
        public int Angle
        {
            get { return (int)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public static readonly DependencyProperty KTAngleProperty;
        public int KTAngle
        {
            get { return (int)GetValue(KTAngleProperty); }
            set { SetValue(KTAngleProperty, value); }
        }

        public static readonly DependencyProperty KTPointColorProperty;
        public SolidColorBrush KTPointColor
        {
            get { return (SolidColorBrush)GetValue(KTPointColorProperty); }
            set { SetValue(KTPointColorProperty, value); }
        }


        static Dial()
        {
            TextColorProperty = DependencyProperty.Register("TextColor", typeof(Color), typeof(Dial), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
            AngleProperty = DependencyProperty.Register("Angle", typeof(int), typeof(Dial), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
            KTAngleProperty = DependencyProperty.Register("KTAngle", typeof(int), typeof(Dial), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
            KTPointColorProperty = DependencyProperty.Register("KTPointColor", typeof(SolidColorBrush), typeof(Dial), new FrameworkPropertyMetadata(Brushes.BlueViolet, FrameworkPropertyMetadataOptions.AffectsRender));
        }

        /// <summary>
        /// The default 105 by 55 gives half-axes of 52.5 and 27.5 in OnRender.
        /// </summary>
        private System.Drawing.Size size = new System.Drawing.Size(105, 55);
        /// <summary>
        /// Размер шкалы компаса (ширина и высота эллипса), меняется вместе с размером панели
        /// </summary>
        public System.Drawing.Size Size
        {
            get { return size; }
            set { size = value; InvalidateVisual(); }
        }

        /// <summary>
        /// Шкала компаса: эллипс размера Size по центру, стрелка курса (Angle), точка
        /// направления на КТ (KTAngle) и значение курса в градусах; 0° вверху, по часовой стрелке
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            var center = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
            double rx = size.Width / 2d, ry = size.Height / 2d;
            var pen = new Pen(new SolidColorBrush(TextColor), 1d);
            drawingContext.DrawEllipse(null, pen, center, rx, ry);

            // Maps a bearing in degrees, clockwise from the top, to a point at fraction k of the
            // half-axes. The y term is subtracted because screen y grows downward. With the
            // default size, angle 90 at k 0.9 gives (center.X + 47.25, center.Y).
            System.Func<int, double, Point> onDial = (angle, k) => new Point(
                center.X + rx * k * System.Math.Sin(angle * System.Math.PI / 180d),
                center.Y - ry * k * System.Math.Cos(angle * System.Math.PI / 180d));
            drawingContext.DrawLine(new Pen(new SolidColorBrush(TextColor), 2d), center, onDial(Angle, .9d));
            // The KT dot lies on the ellipse itself (k = 1), while the needle stops at 0.9.
            drawingContext.DrawEllipse(KTPointColor, null, onDial(KTAngle, 1d), 3d, 3d);

            // The double modulo maps any integer into 0–359: -90 becomes 270 and 450 becomes 90.
            // The em size is half the vertical half-axis (13.75 by default) but never below 7.
            var text = new FormattedText(((Angle % 360 + 360) % 360) + "°", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Tahoma"), System.Math.Max(7d, ry / 2d), new SolidColorBrush(TextColor));
            // The label's top sits a third of the vertical half-axis below the centre, about 9.2
            // units by default.
            drawingContext.DrawText(text, new Point(center.X - text.Width / 2, center.Y + ry / 3));
        }
    }
}
