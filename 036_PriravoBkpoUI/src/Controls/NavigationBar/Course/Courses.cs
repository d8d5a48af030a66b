/*
 * Displays two course readings stacked in one element. The change callbacks turn the integers
 * Course and KTCourse into StringCourse and StringKTCourse, and OnRender draws those strings
 * centred in the top and bottom halves. Every property is registered with AffectsRender, so any
 * change, including a callback's string update, causes a new render. OnRender reads only the
 * strings, colours and IsMagnecticVariation, never the integers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace Priravo.Bkpo.UI.Controls.NavigationBar.Course
{
    class Courses : FrameworkElement
    {
        public static readonly DependencyProperty CourseProperty;
        public int Course
        {
            get { return (int)GetValue(CourseProperty); }
            set { SetValue(CourseProperty, value); }
        }

        private static void OnCourseChanged(object obj, DependencyPropertyChangedEventArgs args)
        {

            (obj as Courses).OnCourseChanged(args);
        }

        /// <summary>
        /// The course is shown padded to at least two digits with a degree sign; unlike the KT
        /// course, zero (north) is a real course and is shown.
        /// </summary>
        private void OnCourseChanged(DependencyPropertyChangedEventArgs args)
        {
            // Examples: 5 gives "05°", 270 gives "270°" and -5 gives "-05°", because "00" sets
            // only a minimum digit count.
            StringCourse = Course.ToString("00") + "°";
        }

        public static readonly DependencyProperty StringCourseProperty;
        public string StringCourse
        {
            get { return (string)GetValue(StringCourseProperty); }
            set { SetValue(StringCourseProperty, value); }
        }

        public static readonly DependencyProperty KTCourseProperty;
        public int KTCourse
        {
            get { return (int)GetValue(KTCourseProperty); }
            set { SetValue(KTCourseProperty, value); ; }
        }

        /// <summary>
        /// The type check makes a call with any other object do nothing instead of failing in the
        /// instance overload.
        /// </summary>
        private static void OnKTCourseChanged(object obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is Courses)
            {
                (obj as Courses).OnKTCourseChanged(args);
            }
        }

        private void OnKTCourseChanged(DependencyPropertyChangedEventArgs args)
        {
            if (KTCourse == 0) StringKTCourse = "";
            else
            {
                // Values below 1000, negatives included, get two-digit padding: 7 gives "07°", 123
                // gives "123°" and -3 gives "-03°". From 1000 up, "000" adds no padding, so 1500
                // gives "1500°".
                if (KTCourse < 1000) StringKTCourse = KTCourse.ToString("00") + "°";
                else StringKTCourse = KTCourse.ToString("000") + "°";
            }
        }

        public static readonly DependencyProperty StringKTCourseProperty;
        public string StringKTCourse
        {
            get { return (string)GetValue(StringKTCourseProperty); }
            set { SetValue(StringKTCourseProperty, value); }
        }

        public static readonly DependencyProperty ColorKTCourseProperty;
        public SolidColorBrush ColorKTCourse
        {
            get { return (SolidColorBrush)GetValue(ColorKTCourseProperty); }
            set { SetValue(ColorKTCourseProperty, value); }
        }

        public static readonly DependencyProperty ColorCourseProperty;
        public SolidColorBrush ColorCourse
        {
            get { return (SolidColorBrush)GetValue(ColorCourseProperty); }
            set { SetValue(ColorCourseProperty, value); }
        }

        public static readonly DependencyProperty IsMagnecticVariationProperty;
        public bool IsMagnecticVariation
        {
            get { return (bool)GetValue(IsMagnecticVariationProperty); }
            set
            {
                // This guard covers only code that goes through the wrapper. Bindings and styles
                // set the value through the property system directly.
                if (IsMagnecticVariation == value) return;

                SetValue(IsMagnecticVariationProperty, value);
            }
        }

        /// <summary>
        /// Both string properties start as "-". StringKTCourse keeps that default until KTCourse
        /// changes, because the callback only runs on a change; StringCourse likewise until Course
        /// changes.
        /// </summary>
        static Courses()
        {
            // Only the two integer properties have change callbacks. The colours and
            // IsMagnecticVariation take effect purely by re-rendering. The course text is red and
            // the KT text yellow unless the colours are set.
            CourseProperty = DependencyProperty.Register("Course", typeof(int), typeof(Courses), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnCourseChanged)));
            StringCourseProperty = DependencyProperty.Register("StringCourse", typeof(string), typeof(Courses), new FrameworkPropertyMetadata("-", FrameworkPropertyMetadataOptions.AffectsRender));
            KTCourseProperty = DependencyProperty.Register("KTCourse", typeof(int), typeof(Courses), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnKTCourseChanged)));
            StringKTCourseProperty = DependencyProperty.Register("StringKTCourse", typeof(string), typeof(Courses), new FrameworkPropertyMetadata("-", FrameworkPropertyMetadataOptions.AffectsRender));
            ColorKTCourseProperty = DependencyProperty.Register("ColorKTCourse", typeof(SolidColorBrush), typeof(Courses), new FrameworkPropertyMetadata(Brushes.Yellow, FrameworkPropertyMetadataOptions.AffectsRender));
            ColorCourseProperty = DependencyProperty.Register("ColorCourse", typeof(SolidColorBrush), typeof(Courses), new FrameworkPropertyMetadata(Brushes.Red, FrameworkPropertyMetadataOptions.AffectsRender));
            IsMagnecticVariationProperty = DependencyProperty.Register("IsMagnecticVariation", typeof(bool), typeof(Courses), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
        }

        /// <summary>
        /// Курс (ColorCourse) в верхней половине, курс на КТ (ColorKTCourse) в нижней; при учёте
        /// магнитного склонения к курсу приписывается «М»
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            var typeface = new Typeface("Tahoma");
            // The em size is two fifths of the height, so each line fits its half: a height of 40
            // gives 16. Max keeps it at least 1 while the height is still zero before layout.
            double size = System.Math.Max(1d, RenderSize.Height / 2.5d);
            // A null StringCourse still works here, because concatenation treats null as empty.
            // The KT text needs the explicit ?? fallback, since it is passed on its own.
            var course = new FormattedText(StringCourse + (IsMagnecticVariation ? " М" : ""), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, size, ColorCourse);
            var ktCourse = new FormattedText(StringKTCourse ?? "", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, size, ColorKTCourse);
            // Each line is centred by subtracting its measured width. On an 80-wide element, a
            // 30-wide text starts at x = 25. Wider text gets a negative x and overhangs both sides
            // equally.
            drawingContext.DrawText(course, new Point((RenderSize.Width - course.Width) / 2, 0));
            drawingContext.DrawText(ktCourse, new Point((RenderSize.Width - ktCourse.Width) / 2, RenderSize.Height / 2));
        }
    }
}
