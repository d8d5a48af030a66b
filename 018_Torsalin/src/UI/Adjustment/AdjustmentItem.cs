/*
 * Extends a WPF button with dependency properties for an image, a header, fill and stroke brushes,
 * a stroke thickness, two opacities, an identifier, an attached IAdjustmentControl and saved and
 * selected flags, so templates, styles and bindings can read and set them. Each CLR property only
 * wraps GetValue and SetValue on its registered field, so the registration metadata alone decides
 * each default. IsSavedError is the one exception: it is an ordinary auto-property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Torsalin.UI.Adjustment
{
    internal class AdjustmentItem : Button
    {
        /// <summary>
        /// The registered name string must match the wrapper property's name, because XAML and
        /// bindings find the dependency property by that name; a null default means no image until
        /// one is set.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(
            "ImageSource", typeof (ImageSource), typeof (AdjustmentItem), new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof (string), typeof (AdjustmentItem), new PropertyMetadata(null));

        /// <summary>
        /// The brush in this metadata is one object shared by every item that leaves FillColor
        /// unset, so assign a new brush rather than changing this one's Color.
        /// </summary>
        public static readonly DependencyProperty FillColorProperty = DependencyProperty.Register(
            "FillColor", typeof (SolidColorBrush), typeof (AdjustmentItem), new PropertyMetadata(new SolidColorBrush()));

        /// <summary>
        /// The same shared-default rule applies to this stroke brush.
        /// </summary>
        public static readonly DependencyProperty StrokeColorProperty = DependencyProperty.Register(
            "StrokeColor", typeof (SolidColorBrush), typeof (AdjustmentItem), new PropertyMetadata(new SolidColorBrush()));

        /// <summary>
        /// Stroke thickness starts at 0.9 unless a style, binding or local value overrides it.
        /// </summary>
        public static readonly DependencyProperty StrokeColorThicknessProperty = DependencyProperty.Register(
            "StrokeColorThickness", typeof (double), typeof (AdjustmentItem), new PropertyMetadata(0.9));

        public static readonly DependencyProperty ControlProperty = DependencyProperty.Register(
            "Control", typeof(IAdjustmentControl), typeof(AdjustmentItem), new PropertyMetadata(null));

        public static readonly DependencyProperty IdProperty = DependencyProperty.Register(
            "Id", typeof (string), typeof (AdjustmentItem), new PropertyMetadata(null));

        /// <summary>
        /// Both opacities start at 0.0 (default(double)), so an Opacity bound to them renders fully
        /// transparent until they are set.
        /// </summary>
        public static readonly DependencyProperty BackgroundOpacityProperty = DependencyProperty.Register(
            "BackgroundOpacity", typeof (double), typeof (AdjustmentItem), new PropertyMetadata(default(double)));

        public static readonly DependencyProperty EnterOpacityProperty = DependencyProperty.Register(
            "EnterOpacity", typeof (double), typeof (AdjustmentItem), new PropertyMetadata(default(double)));

        public static readonly DependencyProperty SavedProperty =
            DependencyProperty.Register("Saved", typeof (bool), typeof (AdjustmentItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof (bool), typeof (AdjustmentItem), new PropertyMetadata(false));

        /// <summary>
        /// No dependency property backs this one, so it cannot be a binding or style setter target
        /// and raises no change notification when it changes.
        /// </summary>
        public bool IsSavedError { get; set; }

        /// <summary>
        /// Bindings, styles and XAML set values through SetValue directly and skip these setters,
        /// so logic added to any wrapper would not run for them.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return (ImageSource) GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public string Header
        {
            get { return (string) GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public SolidColorBrush FillColor
        {
            get { return (SolidColorBrush) GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        public SolidColorBrush StrokeColor
        {
            get { return (SolidColorBrush) GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }


        public double StrokeColorThickness
        {
            get { return (double) GetValue(StrokeColorThicknessProperty); }
            set { SetValue(StrokeColorThicknessProperty, value); }
        }


        public IAdjustmentControl Control
        {
            get { return (IAdjustmentControl) GetValue(ControlProperty); }
            set { SetValue(ControlProperty, value); }
        }

        public string Id
        {
            get { return (string) GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public double BackgroundOpacity
        {
            get { return (double) GetValue(BackgroundOpacityProperty); }
            set { SetValue(BackgroundOpacityProperty, value); }
        }

        public double EnterOpacity
        {
            get { return (double) GetValue(EnterOpacityProperty); }
            set { SetValue(EnterOpacityProperty, value); }
        }

        public bool Saved
        {
            get { return (bool) GetValue(SavedProperty); }
            set { SetValue(SavedProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool) GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }
}
