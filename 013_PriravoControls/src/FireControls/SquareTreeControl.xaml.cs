/*
 * Edits one Dinamika record's squares in a tree layout. Hyperlink navigation and key presses are
 * reported to the host as direct routed events, while text changes in the forest square box are
 * written back to the record's nPles. The value written comes from the number box behavior
 * attached to the text box, not from the raw text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Data.Galretia.Model.Old;
using Torsalin.UI.WPF.Behaviors;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Interaction logic for SquareTreeControl.xaml
    /// </summary>
    public partial class SquareTreeControl : UserControl
    {
        public SquareTreeControl()
        {
            InitializeComponent();
        }

        public static readonly RoutedEvent ChangeViewEvent =
            EventManager.RegisterRoutedEvent("ChangeView", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SquareTreeControl));

        public event RoutedEventHandler ChangeView
        {
            add { AddHandler(ChangeViewEvent, value); }
            remove { RemoveHandler(ChangeViewEvent, value); }
        }

        public static readonly RoutedEvent TextBoxKeyUpEvent =
            EventManager.RegisterRoutedEvent("TextBoxKeyUp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SquareTreeControl));

        public event RoutedEventHandler TextBoxKeyUp
        {
            add { AddHandler(TextBoxKeyUpEvent, value); }
            remove { RemoveHandler(TextBoxKeyUpEvent, value); }
        }

        private void Hyperlink_RequestNavigate_1(object sender, RequestNavigateEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(ChangeViewEvent));
        }

        private void SqrZachit_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            // Raised from the preview key-down handler, with the text box as the event source.
            this.RaiseEvent(new RoutedEventArgs(TextBoxKeyUpEvent, sender));
        }

        private void FieldSqrForest_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // Returns without effect when the context is not a Dinamika, for example while it is
            // still null.
            if (!(DataContext is Dinamika dinamika))
                return;

            if (!(sender is TextBox tb))
                return;

            var value = decimal.Parse(NumberBoxBehavior.GetValue(tb).ToString());

            // Assigning only on change skips a redundant set; with nPles at 12.5 and a box value
            // of 12.5, nothing is written.
            if (dinamika.nPles != value)
                dinamika.nPles = value;
        }
    }
}
