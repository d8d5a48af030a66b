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
        /// <summary>
        /// Dependency properties are assigned in the static constructor rather than inline, so all
        /// four registrations stay together with their defaults and the AffectsRender flag.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty;
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public static readonly DependencyProperty AngleProperty;
        /// <summary>
        /// Angle and KTAngle are plain ints with no coercion or range check, so any integer,
        /// including negatives or values past 360, is stored as given.
        /// </summary>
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
        /// <summary>
        /// The default brush comes from the shared, frozen Brushes set, so every Dial without its
        /// own value uses the same instance.
        /// </summary>
        public SolidColorBrush KTPointColor
        {
            get { return (SolidColorBrush)GetValue(KTPointColorProperty); }
            set { SetValue(KTPointColorProperty, value); }
        }


        /// <summary>
        /// Every property is registered with AffectsRender, so any change invalidates the visual
        /// and WPF calls OnRender again on the next layout pass.
        /// </summary>
        static Dial()
        {
            TextColorProperty = DependencyProperty.Register("TextColor", typeof(Color), typeof(Dial), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
            AngleProperty = DependencyProperty.Register("Angle", typeof(int), typeof(Dial), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
            KTAngleProperty = DependencyProperty.Register("KTAngle", typeof(int), typeof(Dial), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
            KTPointColorProperty = DependencyProperty.Register("KTPointColor", typeof(SolidColorBrush), typeof(Dial), new FrameworkPropertyMetadata(Brushes.BlueViolet, FrameworkPropertyMetadataOptions.AffectsRender));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
        }
    }
}
