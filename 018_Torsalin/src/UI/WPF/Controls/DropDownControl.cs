/*
 * Combines a search text box with a drop-down whose content must implement IDropDownContent,
 * turning typed text into searches and a chosen item back into text. Once the template is applied,
 * handlers on the inner TextBox named _searchText drive the control. Key-down swallows
 * list-navigation keys, commits with Enter, clears with Escape, or searches either at once or
 * after the DelayReaction timer. Key-up records a text snapshot that the timer compares against.
 * DropDown passes Text to the content as SelectedPath, reads its CloseDrop verdict and writes the
 * chosen element back into Text. When the content names a filter column, the host binding is
 * switched to one-way with explicit updates, so search text is not written to the source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DataGrid = System.Windows.Controls.DataGrid; // the WPF Toolkit grid became WPF's own DataGrid

namespace Torsalin.UI.WPF.Controls
{
    public class DropDownControl : Microsoft.Windows.Controls.DropDownButton
    {
        /// <summary>
        /// Keys that move through or commit the open list rather than edit the search text;
        /// key-down returns before any search for every one of them.
        /// </summary>
        private HashSet<Key> navigation = new HashSet<Key>
        {
            Key.Enter,
            Key.Escape,
            Key.Up,
            Key.Down,
            Key.PageUp,
            Key.PageDown,
            Key.Home,
            Key.End,
            Key.Tab
        };

        private HashSet<Key> modification = new HashSet<Key>
        {
            Key.Back,
            Key.Delete
        };

        /// <summary>
        /// Delay in milliseconds between typing and searching; the default of 0 means each
        /// qualifying key-down searches at once.
        /// </summary>
        public static readonly DependencyProperty DelayReactionProperty =
            DependencyProperty.Register("DelayReaction", typeof(int), typeof(DropDownControl),
                new PropertyMetadata(0, OnDelayReactionChanged));

        public static readonly DependencyProperty IsClearableProperty =
            DependencyProperty.Register("IsClearable", typeof(bool), typeof(DropDownControl),
                new PropertyMetadata(true));

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(DropDownControl),
                new PropertyMetadata(true));

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(string), typeof(DropDownControl),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsShowInfoProperty =
            DependencyProperty.Register("IsShowInfo", typeof(bool), typeof(DropDownControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty InfoProperty =
            DependencyProperty.Register("Info", typeof(string), typeof(DropDownControl),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsEnterVisibilityProperty =
            DependencyProperty.Register("IsEnterVisibility", typeof(Visibility), typeof(DropDownControl),
                new PropertyMetadata(Visibility.Collapsed));

        public int DelayReaction
        {
            get { return (int)GetValue(DelayReactionProperty); }
            set { SetValue(DelayReactionProperty, value); }
        }

        static void OnDelayReactionChanged(object obj, DependencyPropertyChangedEventArgs args)
        {
            ((DropDownControl)obj).OnDelayReactionChaged(args);
        }

        void OnDelayReactionChaged(DependencyPropertyChangedEventArgs args)
        {
        }

        public bool IsClearable
        {
            get { return (bool)GetValue(IsClearableProperty); }
            set { SetValue(IsClearableProperty, value); }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Driven only by the content's Footer in OnContentChanged: true with a non-empty footer,
        /// false otherwise.
        /// </summary>
        public bool IsShowInfo
        {
            get { return (bool)GetValue(IsShowInfoProperty); }
            private set { SetValue(IsShowInfoProperty, value); }
        }

        public string Info
        {
            get { return (string)GetValue(InfoProperty); }
            private set { SetValue(InfoProperty, value); }
        }

        /// <summary>
        /// Set to Visible whenever the text is non-empty at key-down, or after Backspace/Delete at
        /// key-up, and to Collapsed otherwise.
        /// </summary>
        public Visibility IsEnterVisibility
        {
            get { return (Visibility)GetValue(IsEnterVisibilityProperty); }
            private set { SetValue(IsEnterVisibilityProperty, value); }
        }

        private TextBox textBox;
        /// <summary>
        /// Re-armed on key-down when DelayReaction is positive; its tick runs the deferred search.
        /// </summary>
        private DispatcherTimer inputTimer;
        private IDropDownContent dropContent;
        private string addText;
        /// <summary>
        /// Text captured at key-up of a character key; the timer searches only if Text still
        /// matches it.
        /// </summary>
        private string inputText;
        /// <summary>
        /// True between the text box losing and regaining focus; while set, key-up keeps the old
        /// snapshot.
        /// </summary>
        private bool isDropClosedNow;
        private bool _openedManually;
        private string _textBoxKeyDown;
        static DropDownControl()
        {
            // Points the default style key at this type, so the theme style for DropDownControl is
            // used instead of the base button's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownControl), new FrameworkPropertyMetadata(typeof(DropDownControl)));
        }

        public override void OnApplyTemplate()
        {

            // The textBox null check means the handlers are attached once, so applying the
            // template again does not subscribe them twice.
            if (Template != null && textBox == null)
            {
                textBox = this.TryFindVisualChild<TextBox>("_searchText");
                textBox.PreviewKeyDown += textBox_PreviewKeyDown;
                textBox.PreviewKeyUp += textBox_PreviewKeyUp;
                textBox.LostFocus += textBox_LostFocus;
                textBox.GotFocus += textBox_GotFocus;
                textBox.PreviewMouseDown += textBox_PreviewMouseDown;
            }
            base.OnApplyTemplate();
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            if (newContent != null)
            {
                // Any non-null content that does not implement IDropDownContent is rejected with
                // an exception, so dropContent is never a plain object.
                dropContent = newContent as IDropDownContent;
                if (dropContent == null)
                    throw new InvalidOperationException("IDropDownContent not Implemented");

                if (string.IsNullOrEmpty(dropContent.Footer))
                {
                    IsShowInfo = false;
                    Info = string.Empty;
                }
                else
                {
                    IsShowInfo = true;
                    Info = dropContent.Footer;
                }
                // With a filter column, the text holds a search term rather than a value, so the
                // binding becomes one-way with explicit updates and typed text is not pushed to
                // the source.
                if (!string.IsNullOrEmpty(dropContent.FilterColumn))
                {
                    if (Binding != null && Binding.UpdateSourceTrigger != UpdateSourceTrigger.Explicit)
                    {
                        Binding.Mode = BindingMode.OneWay;
                        Binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                    }
                }
            }
            base.OnContentChanged(oldContent, newContent);
        }
        /// <summary>
        /// Search runs only if Text still equals the snapshot taken at key-up, meaning no further
        /// typing happened during the delay. The interval then falls back to 300 ms and the
        /// snapshot is cleared.
        /// </summary>
        private void inputTimer_Tick(object sender, EventArgs e)
        {

            inputTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            inputTimer.Stop();
            if (Text == inputText)
            {
                Search(false);
            }

            inputText = string.Empty;
        }

        private void DropDownControl_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void DropDownControl_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void DropDownControl_Closed(object sender, RoutedEventArgs e)
        {
        }

        private void DropDownControl_Opened(object sender, RoutedEventArgs e)
        {
        }

        private void toggle_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void UpdateChildDataContext()
        {

        }

        private void DropDownControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Resets the selection in both the content and this control, then closes the drop-down if
        /// it is open; it does nothing when no content is set.
        /// </summary>
        private void ClearValue()
        {
            if (dropContent == null)
                return;
            if (!string.IsNullOrEmpty(dropContent.FilterColumn))
            {
                if (Binding != null && Binding.UpdateSourceTrigger != UpdateSourceTrigger.Explicit)
                {
                    Binding.Mode = BindingMode.OneWay;
                    Binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                }
            }
            addText = string.Empty;
            dropContent.ClearValue();
            if (Binding != null)
            {
                // The source is detached only outside a DataRowView context; for a row, the clear
                // button has already written null into the row's column.
                if (!(DataContext is DataRowView))
                {
                    Binding.Source = null;
                }
            }

            Text = string.Empty;

            if (IsDropDownOpen)
                IsDropDownOpen = false;
        }

        /// <summary>
        /// Releases mouse capture first. In a DataRowView context the column is the binding's
        /// resolved source property, or else the path text; for example, a binding path "Owner"
        /// nulls rowView["Owner"] before the general clear.
        /// </summary>
        private void clearButton_Click(object sender, RoutedEventArgs e)
        {
            Mouse.Capture(null);
            if (DataContext is System.Data.DataRowView && Binding != null && Binding.Path is PropertyPath)
            {
                var rowView = DataContext as System.Data.DataRowView;
                var columnName = (BindingExpressionBase.ResolvedSourcePropertyName != null) ?
                    BindingExpressionBase.ResolvedSourcePropertyName : (Binding.Path as PropertyPath).Path;
                rowView[columnName] = null;
            }
            ClearValue();
        }

        private void searchButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.Capture(null);
            // The toggle happens only when Search reports success; otherwise the drop-down stays
            // as it is.
            if (Search(true))
                IsDropDownOpen = !IsDropDownOpen;
        }

        private void dropContent_OnDropContentClose(object sender, EventArgs e)
        {

            DropDown();
            return;
        }

        /// <summary>
        /// Hands the current text to the content as SelectedPath, then acts on the tri-state
        /// CloseDrop. True writes the selected element's display text. Null with a selection writes
        /// SelectedPath. False writes nothing beyond what closing an open drop-down already set.
        /// </summary>
        private void DropDown()
        {
            if (dropContent == null)
            {
                return;
            }
            dropContent.SelectedPath = Text;
            bool? result = dropContent.CloseDrop;
            if (IsDropDownOpen)
            {
                IsDropDownOpen = false;
                Text = dropContent.SelectedPath;
            }
            if (result == true)
            {
                // DataRowView and DataRow both take the path text. A Gis Element contributes its
                // Name and an IModelView its Text; any other element type leaves Text as set
                // above.
                if (dropContent.SelectedElement is DataRowView)
                {
                    Text = dropContent.SelectedPath;
                }
                else if (dropContent.SelectedElement is DataRow)
                {
                    Text = dropContent.SelectedPath;
                }
                else if (dropContent.SelectedElement is Data.Gis.Model.Element)
                {
                    Text = ((Data.Gis.Model.Element)dropContent.SelectedElement).Name;
                }
                else if (dropContent.SelectedElement is Data.Common.Model.IModelView)
                {
                    Text = ((Data.Common.Model.IModelView)dropContent.SelectedElement).Text;
                }
                // Moves the caret to the end of the new text and returns focus to the box, so
                // typing continues after the committed value.
                textBox.Select(textBox.Text.Count(), 0);
                textBox.Focus();
            }
            else if (result == null && dropContent.SelectedElement != null)
            {
                Text = dropContent.SelectedPath;
                textBox.Select(textBox.Text.Count(), 0);
                textBox.Focus();
            }

            if (Binding != null)
            {
                Binding.Mode = Binding.Mode;
                Binding.UpdateSourceTrigger = Binding.UpdateSourceTrigger;
            }
        }

        private void textBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Checked at key-up because only then does Text reflect the deletion; SystemKey covers
            // the same keys pressed with Alt.
            if (e.Key == Key.Back || e.Key == Key.Delete || e.SystemKey == Key.Back || e.SystemKey == Key.Delete)
            {
                if (Text.Length > 0)
                    IsEnterVisibility = Visibility.Visible;
                else
                    IsEnterVisibility = Visibility.Collapsed;
            }
            // D0..Z covers digits and letters. NumPad0..OemPipe covers the numeric pad and OEM
            // punctuation. The snapshot holds the text after the key.
            if (e.Key >= Key.D0 && e.Key <= Key.Z ||
                e.Key >= Key.NumPad0 && e.Key <= Key.OemPipe)
            {
                // While the box has lost focus, the earlier snapshot is kept rather than replaced.
                inputText = isDropClosedNow != true ? Text : inputText;
            }
        }

        private void textBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes and clears, and is marked handled so the TextBox does not act on it;
            // it therefore never reaches the navigation branch below.
            if (e.Key == Key.Escape)
            {
                IsDropDownOpen = false;
                Text = string.Empty;
                e.Handled = true;
                return;
            }
            // Each key-down restarts the delay with the configured interval, replacing the 300 ms
            // that the tick leaves behind.
            if (DelayReaction > 0)
            {
                inputTimer.Interval = new TimeSpan(0, 0, 0, 0, DelayReaction);
                inputTimer.Start();
            }

            // Text here is still the value before this key takes effect, so the first typed
            // character leaves the button collapsed until the next key.
            if (Text.Length > 0)
            {
                IsEnterVisibility = Visibility.Visible;
            }
            else
            {
                IsEnterVisibility = Visibility.Collapsed;
            }

            if (navigation.Contains(e.Key))
            {
                // While the list is open and has rows on its page, these keys are marked handled
                // so the TextBox neither moves its caret nor tabs away; the open content handles
                // list movement.
                if (dropContent != null && dropContent.CountOnPage > 0 && IsDropDownOpen)
                {
                    if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.PageUp || (e.Key == Key.PageDown) || e.Key == Key.Home || (e.Key == Key.End) ||
                        e.Key == Key.Tab)
                    {
                        e.Handled = true;
                        return;
                    }
                }


                // Enter commits through DropDown. Navigation keys never start a search, whether
                // the list is open or not.
                if (e.Key == Key.Enter)
                {
                    DropDown();
                }

                return;
            }
            // This single D0..OemPipe range is wider than the two key-up ranges, since it also
            // takes in the Key values between Z and NumPad0.
            if (e.Key < Key.D0 || e.Key > Key.OemPipe)
            {
                return;
            }
            // Without a delay every qualifying key searches at once; with one, the timer tick
            // decides.
            if (DelayReaction == 0)
            {
                Search(false);
            }
        }

        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            isDropClosedNow = true;
        }

        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            isDropClosedNow = false;
        }

        /// <summary>
        /// Removes the last character and searches again, for example "abc" becomes "ab". Text that
        /// is already empty is only reset to an empty string, with no search.
        /// </summary>
        private void Backspace()
        {
            if (Text.Length > 0)
            {
                Text = Text.Substring(0, Text.Length - 1);
                Search(false);
            }
            if (Text.Length == 0)
            {
                Text = string.Empty;
            }
        }

        private bool Search(bool tryFind)
        {
            return true;
        }

        /// <summary>
        /// Depth-first test of whether dep or any visual descendant has exactly the given runtime
        /// type; subclasses do not match. Child 0 is tested first, then the rest from the last
        /// index down to 1, stopping at the first hit. For three children the order is 0, 2, 1.
        /// </summary>
        private bool isTypeFocused(DependencyObject dep, Type type)
        {
            if (dep.GetType() == type)
                return true;

            int childIndex = VisualTreeHelper.GetChildrenCount(dep);
            if (childIndex == 0)
            {
                return false;
            }

            bool result = isTypeFocused(VisualTreeHelper.GetChild(dep, 0), type);

            while (childIndex > 1)
            {
                --childIndex;
                result |= isTypeFocused(VisualTreeHelper.GetChild(dep, childIndex), type);

                if (result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Every mouse press on the box is marked handled, so the TextBox does not place its caret
        /// or select from the click. A read-only box is focused explicitly first.
        /// </summary>
        private void textBox_PreviewMouseDown(object sender, MouseButtonEventArgs args)
        {
            if (((TextBox)sender).IsReadOnly == true)
                ((TextBox)sender).Focus();
            args.Handled = true;
        }

        private void Refresh()
        {
        }
    }
}
