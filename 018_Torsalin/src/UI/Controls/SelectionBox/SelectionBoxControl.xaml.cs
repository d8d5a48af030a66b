using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torsalin.UI.Controls.SelectionBox
{
    /// <summary>
    /// Interaction logic for SelectionBoxControl.xaml
    /// </summary>
    public partial class SelectionBoxControl : UserControl
    {
        public static readonly DependencyProperty ChildControlProperty = 
            DependencyProperty.Register("ChildControl", typeof(Type), typeof(SelectionBoxControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ChildControlTextProperty = 
            DependencyProperty.Register("ChildControlText", typeof(string), typeof(SelectionBoxControl), new PropertyMetadata(null));

        /// <summary>
        /// Получает контрол выбора данных
        /// </summary>
        public Type ChildControl
        {
            get { return (Type)GetValue(ChildControlProperty); }
            set { SetValue(ChildControlProperty, value); }
        }

        public string ChildControlText
        {
            get { return (string)GetValue(ChildControlTextProperty); }
            set { SetValue(ChildControlTextProperty, value); }
        }

        private HashSet<Key> navigation;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <remarks>
        /// Проинициализирует визуальные компоненты
        /// </remarks>
        public SelectionBoxControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку контрола "выбора значений"
        /// </summary>
        /// <param name="sender">Элемент отправивший сообщение</param>
        /// <param name="e">Принятый аргумент события</param>
        /// <remarks>
        /// При нажатии на кнопку контрол "выбора" выводится на экран, при повторном нажатии скрывается
        /// </remarks>
        private void ctrButton_Click(object sender, RoutedEventArgs e)
        {
            // StaysOpen false lets a click outside close the panel without the button.
            popLink.StaysOpen = false;
            // Places the popup 20 units in from the control's right edge, measured from the main
            // panel, so its left side lines up near the button.
            popLink.HorizontalOffset = this.ActualWidth - 20;
            popLink.VerticalOffset = 0;
            if (!popLink.IsOpen)
            {
                popLink.IsOpen = !popLink.IsOpen;
                // The popup's child must implement ISelectionBoxControl; with no child or another type
                // this cast throws or leaves c2 null.
                ISelectionBoxControl c2 = (ISelectionBoxControl) popLink.Child;
                // A handler is added on every opening and never removed, so after n openings one
                // Apply runs control_ApplyPressing n times.
                c2.ApplyPressing += control_ApplyPressing;
                if ((c2 as System.Windows.Controls.Control) != null)
                    (c2 as System.Windows.Controls.Control).Focus();
            }
            else
            {
                // Closes on a second press while the field is shown; with the panel hidden the
                // else branch toggles instead.
                if (this.ctrMainPanel.IsVisible)
                {
                    popLink.IsOpen = false;
                }
                else
                {
                    popLink.IsOpen = !popLink.IsOpen;
                }
            }
        }

        private void control_ApplyPressing(object sender, SelectionBoxEventArgs e)
        {
            popLink.IsOpen = false;
            // A null pick only closes the panel and keeps the current data.
            if (e.Data != null)
            {
                // Clearing first makes the reassignment a real change even when the picked string
                // equals the current DataContext, so bindings always re-read it.
                DataContext = null;
                DataContext = e.Data;
            }
        }

        #region Keyboard default settings
        /// <summary>
        /// Обработчик события нажатие клавиши
        /// </summary>
        /// <param name="sender">Элемент отправивший сообщение</param>
        /// <param name="e">Принятый аргумент события</param>
        /// <remarks>
        /// По нажатию F4 открывается контрол выбора значений.
        /// </remarks>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F4)
            {
                popLink.StaysOpen = false;
                popLink.HorizontalOffset = this.ActualWidth - 20;
                popLink.VerticalOffset = 0;
                if (!popLink.IsOpen)
                {
                    // Marks F4 handled only when it opens the panel, so an F4 pressed while it is
                    // open still reaches other handlers.
                    e.Handled = true;
                    popLink.IsOpen = true;
                    ((ISelectionBoxControl)popLink.Child).ApplyPressing += control_ApplyPressing;
                }
            }
        }
        #endregion

    }
}
