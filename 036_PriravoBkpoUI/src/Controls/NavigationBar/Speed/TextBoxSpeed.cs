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
        public static Typeface typeFace;

        public int Speed
        {
            get => 0;

            set { }
        }

        public Color TextColor
        {
            get => new Color();
            set { }
        }

        public Color SensorColor
        {
            get => new Color();
            set { }
        }

        public Color SensorStroke
        {
            get => new Color();
            set { }
        }

        protected override void OnRender(DrawingContext drawingContext) { }

        /// <summary>
        /// Registers every property with AffectsRender, so a changed value triggers a new render.
        /// The defaults are black text, a white sensor and a black stroke.
        /// </summary>
        static TextBoxSpeed()
        {
            SpeedProperty = DependencyProperty.Register("Speed", typeof(int), typeof(TextBoxSpeed), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
            TextColorProperty = DependencyProperty.Register("TextColor", typeof(Color), typeof(TextBoxSpeed), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
            SensorColorProperty = DependencyProperty.Register("SensorColor", typeof(Color), typeof(TextBoxSpeed), new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.AffectsRender));
            SensorStrokeProperty = DependencyProperty.Register("SensorStroke", typeof(Color), typeof(TextBoxSpeed), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
            // One static typeface is created when the type is first used and is shared by all
            // instances.
            typeFace = new Typeface(new FontFamily("MS Reference Sans"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        }
    }
}
