using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Torsalin.UI.WPF.Controls.Progress
{
    /// <summary>
    /// Round busy indicator: an open ring drawn with the control's Background that turns while the
    /// control is shown.
    /// </summary>
    public class CircularProgressBar : Control
    {
        public CircularProgressBar()
        {
            var ring = new FrameworkElementFactory(typeof(Ellipse));
            ring.SetValue(Shape.StrokeThicknessProperty, 3.0);
            ring.SetValue(Shape.StrokeDashArrayProperty, new DoubleCollection { 6, 3 });
            ring.SetValue(Shape.StrokeProperty, new TemplateBindingExtension(BackgroundProperty));
            ring.SetValue(UIElement.RenderTransformOriginProperty, new Point(0.5, 0.5));
            ring.SetValue(UIElement.RenderTransformProperty, new RotateTransform());
            this.Template = new ControlTemplate(typeof(CircularProgressBar)) { VisualTree = ring };
            this.MinWidth = this.MinHeight = 16;

            this.Loaded += (s, e) =>
            {
                var shape = VisualTreeHelper.GetChildrenCount(this) > 0 ? VisualTreeHelper.GetChild(this, 0) as Ellipse : null;
                (shape?.RenderTransform as RotateTransform)?.BeginAnimation(RotateTransform.AngleProperty,
                    new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1.5)) { RepeatBehavior = RepeatBehavior.Forever });
            };
        }
    }
}
