/*
 * Lists leaseholder squares and tells its host, through a ChangeView routed event, when the user
 * follows the hyperlink in its XAML; the link's address is not used.
 */
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Interaction logic for SquareLeaseholderListControl.xaml
    /// </summary>
    public partial class SquareLeaseholderListControl : UserControl
    {
        public SquareLeaseholderListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Direct routing means only handlers attached to this control itself receive the event; it
        /// does not bubble to ancestors.
        /// </summary>
        public static readonly RoutedEvent ChangeViewEvent =
            EventManager.RegisterRoutedEvent("ChangeView", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SquareLeaseholderListControl));

        public event RoutedEventHandler ChangeView
        {
            add { AddHandler(ChangeViewEvent, value); }
            remove { RemoveHandler(ChangeViewEvent, value); }
        }

        private void Hyperlink_RequestNavigate_1(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ChangeViewEvent));
        }
    }
}
