/*
 * Lists squares and raises a direct ChangeView routed event on this control when the user follows
 * its hyperlink, leaving the switch of views to the host.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Interaction logic for SquareListControl.xaml
    /// </summary>
    public partial class SquareListControl : UserControl
    {
        public SquareListControl()
        {
            InitializeComponent();
        }

        public static readonly RoutedEvent ChangeViewEvent =
            EventManager.RegisterRoutedEvent("ChangeView", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SquareListControl));

        public event RoutedEventHandler ChangeView
        {
            add { AddHandler(ChangeViewEvent, value); }
            remove { RemoveHandler(ChangeViewEvent, value); }
        }

        private void Hyperlink_RequestNavigate_1(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The navigation target in the arguments is ignored; only the event is raised, and the
            // request is not marked handled.
            RaiseEvent(new RoutedEventArgs(ChangeViewEvent));
        }
    }
}
