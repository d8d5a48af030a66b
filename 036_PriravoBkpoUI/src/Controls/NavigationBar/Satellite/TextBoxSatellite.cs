/*
 * Draws a custom WPF element: a ring of alternating number labels and short chords around a
 * circle, then a filled rectangle over the upper half. The static constructor registers four
 * dependency properties, each flagged AffectsRender, so setting the count or any of the three
 * colours makes WPF call OnRender again. The element has no children, and all of its appearance
 * comes from OnRender.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Torsalin.UI.WPF;

namespace Priravo.Bkpo.UI.Controls.NavigationBar.Satellite
{
    class TextBoxSatellite : FrameworkElement
    {
        #region Fields
        private static readonly DependencyProperty SatelliteCountProperty;
        public static readonly DependencyProperty TextColorProperty;
        public static readonly DependencyProperty SensorColorProperty;
        public static readonly DependencyProperty SensorStrokeProperty;
        #endregion

        #region Properties
        public int SatelliteCount
        {
            get { return (int)GetValue(SatelliteCountProperty); }
            set { SetValue(SatelliteCountProperty, value); }
        }
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }
        public Color SensorColor
        {
            get { return (Color)GetValue(SensorColorProperty); }
            set { SetValue(SensorColorProperty, value); }
        }
        public Color SensorStroke
        {
            get { return (Color) GetValue(SensorStrokeProperty); }
            set { SetValue(SensorStrokeProperty, value); }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Points lie on a circle of radius Width/2 centred at (Width/2, Height/2). Each step is
        /// rAngle = 360/n degrees, starting at 18°. For n = 10 the points are at
        /// 18°, 54°, 90° and so on.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            var pen = new Pen(new SolidColorBrush(SensorStroke), .1d);
            // rX and rWidth both hold the rendered width and rY the vertical centre; with
            // SatelliteCount 0 the angle step is infinity, but the loop never runs, so only the
            // rectangle is drawn.
            double satelliteCount = SatelliteCount
                                      , rWidth = RenderSize.Width
                                     , rAngle = 360d / satelliteCount
                                      , rX = RenderSize.Width, rY = RenderSize.Height / 2;

            for (int i = 0; i < satelliteCount; i++)
            {
                // point0 is the circle point for step i and point1 the one for step i + 1, so a
                // chord joins two neighbouring steps.
                var point0 = new Point(rX / 2 + ((rWidth / 2) * Math.Cos((((rAngle * i) + 18d) * Math.PI) / 180.0)), rY + ((rWidth / 2) * Math.Sin((((rAngle * i) + 18d) * Math.PI) / 180.0)));
                var point1 = new Point(rX / 2 + ((rWidth / 2) * Math.Cos((((rAngle * (i + 1)) + 18d) * Math.PI) / 180.0)), rY + ((rWidth / 2) * Math.Sin((((rAngle * (i + 1)) + 18d) * Math.PI) / 180.0)));

                // Odd i draws a chord and even i draws the label n - i at point0, so labels fall
                // on every second step: for n = 5 the labels 5, 3 and 1 sit at 18°, 162° and 306°,
                // with chords from 90° to 162° and from 234° to 306°.
                if ((i + 1) % 2 == 0)
                    drawingContext.DrawLine(pen, point0, point1);
                else drawingContext.DrawText(new FormattedText((satelliteCount - i).ToString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        new Typeface(new FontFamily("Tahoma"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal), 7d, new SolidColorBrush(TextColor)), point0);
                
            }

            // Drawn last, the rectangle from (0, 0) with full width and half the height paints
            // over any labels or chords in the top half of the element.
            drawingContext.DrawRectangle(new SolidColorBrush(SensorColor),
                new Pen(new SolidColorBrush(SensorStroke), .1d),
                new Rect(new Size(rX, rY))
                );
        }
        #endregion
        #region Constructors
        public TextBoxSatellite()
        {
        }
        static TextBoxSatellite()
        {
            SensorStrokeProperty = DependencyProperty.Register("SensorStroke", typeof(Color), typeof(TextBoxSatellite), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

            // Defaults to 0, so only the rectangle is drawn until a count is set.
            SatelliteCountProperty = DependencyProperty.Register("SatelliteCount", typeof(int), typeof(TextBoxSatellite), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
            SensorColorProperty = DependencyProperty.Register("SensorColor", typeof(Color), typeof(TextBoxSatellite), new FrameworkPropertyMetadata(Colors.LightGray, FrameworkPropertyMetadataOptions.AffectsRender));
            TextColorProperty = DependencyProperty.Register("TextColor", typeof(Color), typeof(TextBoxSatellite), new FrameworkPropertyMetadata(Colors.Gray, FrameworkPropertyMetadataOptions.AffectsRender));
        }
        #endregion
    }
}
