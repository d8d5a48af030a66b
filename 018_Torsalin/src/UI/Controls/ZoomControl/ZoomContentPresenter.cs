using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.Controls.ZoomControl
{
    /// <summary>
    /// Provides a ContentPresenter for our Content control to allow us to get the actual size of the Content control's content so that we can pan around it and center it
    /// </summary>
    public class ZoomContentPresenter : ContentPresenter
    {
        private ContentSizeChangedHandler _contentChangedHandler;
        private Size _contentSize;

        /// <summary>
        /// Explicit accessors keep the delegate in a private field, so the overrides can check it
        /// for null before invoking it.
        /// </summary>
        public event ContentSizeChangedHandler ContentSizeChanged
        {
            add { _contentChangedHandler += value; }
            remove { _contentChangedHandler -= value; }
        }

        public Size ContentSize
        {
            get { return _contentSize; }
            private set { _contentSize = value; }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            Size newSize = base.MeasureOverride(constraint);

            // Raised only when a handler is attached and the measured size differs from
            // ContentSize; an equal size is not reported.
            if (_contentChangedHandler != null && newSize != _contentSize)
                _contentChangedHandler(this, newSize);

            return newSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Size newSize = base.ArrangeOverride(arrangeBounds);

            // Arrange can return a different size than measure did, so the same check runs again
            // here with the arranged size.
            if (_contentChangedHandler != null && newSize != _contentSize)
                _contentChangedHandler(this, newSize);

            return newSize;
        }
    }

    public delegate void ContentSizeChangedHandler(object sender, Size newSize);
}
