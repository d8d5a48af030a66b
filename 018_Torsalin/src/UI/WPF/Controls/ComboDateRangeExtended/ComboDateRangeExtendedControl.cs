using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Controls.ComboDateRangeExtended
{
    /// <summary>
    /// Выбор периода: даты «с» и «по» привязаны к BeginDate и EndDate контекста данных (модели списка);
    /// кнопка «Применить» сообщает об окончании выбора событием Finished.
    /// </summary>
    public class ComboDateRangeExtendedControl : UserControl
    {
        public static readonly RoutedEvent FinishedEvent = EventManager.RegisterRoutedEvent("Finished", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComboDateRangeExtendedControl));

        public ComboDateRangeExtendedControl()
        {
            var begin = new DatePicker { Margin = new Thickness(2), MinWidth = 110 };
            begin.SetBinding(DatePicker.SelectedDateProperty, new Binding("BeginDate") { Mode = BindingMode.TwoWay });
            var end = new DatePicker { Margin = new Thickness(2), MinWidth = 110 };
            end.SetBinding(DatePicker.SelectedDateProperty, new Binding("EndDate") { Mode = BindingMode.TwoWay });
            var apply = new Button { Content = "Применить", Margin = new Thickness(2), Padding = new Thickness(6, 0, 6, 0) };
            apply.Click += (s, e) => this.RaiseEvent(new RoutedEventArgs(FinishedEvent, this));
            this.Content = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Children =
                {
                    new TextBlock { Text = "с", Margin = new Thickness(4, 0, 2, 0), VerticalAlignment = VerticalAlignment.Center }, begin,
                    new TextBlock { Text = "по", Margin = new Thickness(4, 0, 2, 0), VerticalAlignment = VerticalAlignment.Center }, end,
                    apply
                }
            };
        }

        public event RoutedEventHandler Finished
        {
            add { this.AddHandler(FinishedEvent, value); }
            remove { this.RemoveHandler(FinishedEvent, value); }
        }
    }
}
