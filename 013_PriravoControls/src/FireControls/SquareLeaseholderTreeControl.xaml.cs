/*
 * Shows leaseholder squares as a tree and reports two user actions to its host as direct routed
 * events: ChangeView when the hyperlink is followed, and TextBoxKeyUp when a key is released in a
 * text box. Handlers must attach to this control itself, since direct events do not route to
 * ancestors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Interaction logic for SquareLeaseholderTreeControl.xaml
    /// </summary>
    public partial class SquareLeaseholderTreeControl : UserControl
    {
        public SquareLeaseholderTreeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Other controls register the same event names; this is allowed because each registration
        /// uses its own owner type.
        /// </summary>
        public static readonly RoutedEvent ChangeViewEvent =
            EventManager.RegisterRoutedEvent("ChangeView", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SquareLeaseholderTreeControl));

        public event RoutedEventHandler ChangeView
        {
            add { AddHandler(ChangeViewEvent, value); }
            remove { RemoveHandler(ChangeViewEvent, value); }
        }

        public static readonly RoutedEvent TextBoxKeyUpEvent =
            EventManager.RegisterRoutedEvent("TextBoxKeyUp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SquareLeaseholderTreeControl));

        public event RoutedEventHandler TextBoxKeyUp
        {
            add { AddHandler(TextBoxKeyUpEvent, value); }
            remove { RemoveHandler(TextBoxKeyUpEvent, value); }
        }

        private void Hyperlink_RequestNavigate_1(object sender, RequestNavigateEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ChangeViewEvent));
        }

        private void FieldSqrForest_ar_PreviewKeyUp_1(object sender, KeyEventArgs e)
        {
            // The text box is passed as the source, so handlers can read it from the event's
            // Source.
            RaiseEvent(new RoutedEventArgs(TextBoxKeyUpEvent, sender));
        }
    }
}
