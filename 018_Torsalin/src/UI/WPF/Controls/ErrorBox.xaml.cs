/*
 * Shows an error message and a list of interactive errors inside a framed box, and collapses the
 * box when both are empty. Changes to Text, to InteractiveErrors and to the collection's contents
 * each recompute visibility from both sources, and the close button clears both. GoCommand takes a
 * control name, finds that element in the owning window, selects the enclosing IUIPage tab that
 * holds it, then queues focus. InteractiveErrorCollection skips an error whose text and control
 * name both match an existing one, and adds new errors on the dispatcher of the thread that
 * created the collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.Helpers;
using Media = System.Windows.Media;

namespace Torsalin.UI.WPF.Controls
{
    /// <summary>
    ///     Логика взаимодействия для ErrorBox.xaml
    /// </summary>
    public partial class ErrorBox
    {
        /// <summary>
        /// Defaults to null; each new value reruns the visibility check and subscribes the box to
        /// the new collection's changes.
        /// </summary>
        public static readonly DependencyProperty InteractiveErrorsProperty =
            DependencyProperty.Register("InteractiveErrors", typeof(InteractiveErrorCollection), typeof(ErrorBox),
                new FrameworkPropertyMetadata(null, InteractiveErrorsPropertyChangedCallback));

        /// <summary>
        /// Binds two-way by default, so a binding that gives no mode writes the null set by the
        /// close button back to its source.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(ErrorBox),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                TextPropertyChangedCallback));

        public ErrorBox()
        {
            // Creates the named elements (root, txtError, img, frame) that the rest of the
            // constructor and every callback rely on.
            InitializeComponent();
            GoCommand = new RelayCommand<string>(GoToControl);
            ExceptionHelper.SetErrorBox(this);
            // The DataContext is set on the inner root, not on the control, so the XAML inside
            // binds to this box while outside bindings to Text and InteractiveErrors still resolve
            // against the inherited context.
            root.DataContext = this;
        }

        public InteractiveErrorCollection InteractiveErrors
        {
            get => (InteractiveErrorCollection) GetValue(InteractiveErrorsProperty);
            set => SetValue(InteractiveErrorsProperty, value);
        }

        /// <summary>
        /// An error is framed in red, a plain message in blue.
        /// </summary>
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register("IsError", typeof(bool),
            typeof(ErrorBox), new PropertyMetadata(true, (d, e) => ((ErrorBox)d).frame.BorderBrush = (bool)e.NewValue ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.Blue));

        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public RelayCommand<string> GoCommand { get; private set; }

        /// <summary>
        /// Stops quietly when the name is empty or no window or element with that name is found.
        /// The tab is switched first, then focus is requested.
        /// </summary>
        private void GoToControl(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;
            // FindName looks the name up in the window's name scope, so only elements named there
            // can be reached.
            var window = Window.GetWindow(this);
            if (window == null)
                return;
            var uiControl = window.FindName(name) as UIElement;
            if (uiControl == null)
                return;
            var uiPage = GetParentUIPage(uiControl);
            if (uiPage != null)
                uiPage.SelectedTab = uiPage.GetTabOfUIElement(uiControl);
            // Focus is queued at Input priority rather than called directly, so the tab change,
            // layout and loading, which run at higher priorities, happen first.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => uiControl.Focus()));
        }

        /// <summary>
        /// Returns the element itself if it is an IUIPage, otherwise recurses up the visual tree to
        /// the nearest ancestor that is one, or null when the top is reached.
        /// </summary>
        private IUIPage GetParentUIPage(DependencyObject uiElement)
        {
            var parent = uiElement as IUIPage;
            if (parent != null)
                return parent;
            // Only visual parents are followed, so an element with no visual parent ends the
            // search and no tab is selected.
            var parentUIControl = Media.VisualTreeHelper.GetParent(uiElement);
            if (parentUIControl == null)
                return null;
            if (parentUIControl is IUIPage)
                parent = (IUIPage) parentUIControl;
            if (parent != null)
                return parent;
            if (parent == null && parentUIControl != null)
                parent = GetParentUIPage(parentUIControl);
            return parent;
        }

        private static void TextPropertyChangedCallback(object dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var box = (ErrorBox) dependencyObject;
            box.txtError.Text = (string) dependencyPropertyChangedEventArgs.NewValue;
            // The box is visible when there is message text or at least one interactive error. For
            // example, an empty Text with 2 errors is visible, while a null Text with a null
            // collection is collapsed.
            box.Visibility = string.IsNullOrEmpty(box.txtError.Text) &&
                             (box.InteractiveErrors == null || box.InteractiveErrors.Count == 0)
                ? Visibility.Collapsed
                : Visibility.Visible;
            // The icon follows visibility: the Error icon while shown, None while hidden.
            box.img.Source = ExceptionHelper.GetIcon(box.Visibility == Visibility.Visible
                ? ExceptionHelper.ExceptionType.Error
                : ExceptionHelper.ExceptionType.None);
        }

        private static void InteractiveErrorsPropertyChangedCallback(object dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var box = (ErrorBox) dependencyObject;
            // Inside the callback, InteractiveErrors already returns the new value, so the check
            // uses the new collection.
            box.Visibility = string.IsNullOrEmpty(box.txtError.Text) &&
                             (box.InteractiveErrors == null || box.InteractiveErrors.Count == 0)
                ? Visibility.Collapsed
                : Visibility.Visible;
            // The lambda passes the box instead of the collection as the sender, because the
            // handler needs the box's elements.
            if(box.InteractiveErrors!=null)
            box.InteractiveErrors.CollectionChanged += (sender, args) => interactiveErrors_CollectionChanged(box, args);
        }

        /// <summary>
        /// Here the sender is the ErrorBox, and e is not read.
        /// </summary>
        private static void interactiveErrors_CollectionChanged(object sender, object e)
        {
            var box = (ErrorBox) sender;
            var collection = box.InteractiveErrors;
            box.Visibility = string.IsNullOrEmpty(box.txtError.Text) && (collection == null || collection.Count == 0)
                ? Visibility.Collapsed
                : Visibility.Visible;
            box.img.Source = ExceptionHelper.GetIcon(box.Visibility == Visibility.Visible
                ? ExceptionHelper.ExceptionType.Error
                : ExceptionHelper.ExceptionType.None);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Marking the event handled stops clicks inside the box from reaching ancestors'
            // ordinary handlers.
            e.Handled = true;
        }

        /// <summary>
        /// Setting Text to null recomputes visibility while the old errors are still present.
        /// Setting InteractiveErrors to null afterwards then collapses the box.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            ExceptionHelper.ExceptionContext = null;
            Text = null;
            InteractiveErrors = null;
        }
    }

    /// <summary>
    /// Holds an error text and a control name; both are fixed once constructed.
    /// </summary>
    public class InteractiveError : INotifyPropertyChanged
    {
        private string errorText;

        private string controlName;

        public InteractiveError(string errorText, string controlName)
        {
            this.errorText = errorText;
            this.controlName = controlName;
        }

        public string ErrorText
        {
            get => errorText;
        }

        public string ControlName
        {
            get => controlName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class InteractiveErrorCollection : ObservableCollection<InteractiveError>
    {
        /// <summary>
        /// This dispatcher is captured when the collection is created, and every queued Add runs on
        /// it.
        /// </summary>
        private readonly Dispatcher dispatcher;

        public InteractiveErrorCollection()
        {
            dispatcher = Dispatcher.CurrentDispatcher;
        }

        public void AddError(string errorText, string controlName)
        {
            // This fast path applies only on the dispatcher's own thread: a duplicate returns
            // there without queueing anything. Calls from other threads skip the check and rely on
            // the check inside the queued action.
            if (dispatcher.CheckAccess() && this.Any(x => x.ErrorText == errorText && x.ControlName == controlName))
                return;
            dispatcher.BeginInvoke(new Action(() =>
            {
                // The check is repeated because earlier queued calls may have added the same pair.
                // For example, two back-to-back AddError("Required", "txtName") calls on the UI
                // thread both pass the first check, but the second queued action finds the first
                // item and adds nothing.
                if (!this.Any(x => x.ErrorText == errorText && x.ControlName == controlName))
                    Add(new InteractiveError(errorText, controlName));
            }));
        }
    }
}
