/*
 * A button that opens and closes a popup list of child DropDownButtons added at runtime. Each
 * click toggles the popup, raising Opening before it opens and Opened after. The owner's Clicked
 * fires for its own clicks and also for item clicks, since every item's Clicked is replaced by
 * button_Click, which re-raises the owner's Clicked with the item as sender. Items are inserted at
 * index 0, so the newest appears at the top, and enabling or disabling the owner recolours its
 * text and enables or disables the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Threading;

namespace Torsalin.UI.WPF.Grid
{
    public class DropDownButton : Button
    {
        private TextBlock textBlock;
        private StackPanel stackPanel;
        private Image image;
        private Popup popup;
        private StackPanel buttonPanel;
        private Visibility polygonVisibility;
        private string text;

        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(DropDownButton), new PropertyMetadata(null, (d, e) => ((DropDownButton)d).image.Source = (ImageSource)e.NewValue));

        public string Text
        {
            get { return text; }
            // Setting text hides the image, so any code that shows an image must set Text first
            // and make the image visible afterwards, as AddItem(text, imageSource) does.
            set { image.Visibility = Visibility.Hidden; text = value; textBlock.Text = value; }
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)image.Source; }
            // The image source is also written directly here, even though the property callback
            // already sets it whenever the value changes.
            set { SetValue(ImageSourceProperty, value); image.Source = value; }
        }

        public DropDownButton ParentDropDownButton { get; private set; }

        /// <summary>
        /// Событие вызывается до открытия окна
        /// </summary>
        public event RoutedEventHandler Opening = delegate { };

        /// <summary>
        /// Событие вызывается после открытия окна
        /// </summary>
        public event RoutedEventHandler Opened = delegate { };

        /// <summary>
        /// Событие вызывается после клика по кнопке
        /// </summary>
        public event RoutedEventHandler Clicked = delegate { };

        public DropDownButton()
        {
            textBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            image = new Image { Stretch = Stretch.Uniform, Visibility = Visibility.Hidden };

            stackPanel = new StackPanel { Orientation = Orientation.Horizontal };
            // These brushes are stored in the panel's resources so that Button_IsEnabledChanged
            // can look them up by key.
            stackPanel.Resources["HighlightedForeground"] = Brushes.Black;
            stackPanel.Resources["DisabledForeground"] = Brushes.Gray;
            stackPanel.Children.Add(image);
            stackPanel.Children.Add(textBlock);

            buttonPanel = new StackPanel { Orientation = Orientation.Vertical };

            popup = new Popup
            {
                Child = buttonPanel,
                PlacementTarget = this,
                Placement = PlacementMode.Bottom,
                PopupAnimation = PopupAnimation.Slide,
                StaysOpen = false
            };
            // The popup sits inside the content panel, which gives the list a parent inside this
            // button.
            stackPanel.Children.Add(popup);

            Content = stackPanel;

            Click += ButtonShowOnMap_Click;
            IsEnabledChanged += Button_IsEnabledChanged;
        }

        private void Button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var fore = IsEnabled ? stackPanel.Resources["HighlightedForeground"] : stackPanel.Resources["DisabledForeground"];
            textBlock.Foreground = (System.Windows.Media.Brush)fore;
            // Disabling the list panel also disables every item in it.
            buttonPanel.IsEnabled = IsEnabled;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        private void ButtonShowOnMap_Click(object sender, RoutedEventArgs e)
        {
            if (!popup.IsOpen)
            {
                // Opening runs before the popup is shown, so handlers can still fill or change the
                // list first.
                Opening(sender, e);
                popup.IsOpen = true;
                Opened(sender, e);
            }
            else
            {
                popup.IsOpen = false;
            }

            // Raised for the button's own click; an item's click that bubbles up from the list
            // reaches the owner's Clicked through the item instead.
            if (e.Source == sender)
                Clicked(sender, e);
        }

        private DropDownButton Add(string text)
        {
            // Assigning Clicked here replaces the item's empty default delegate with the owner's
            // forwarder, rather than adding to it.
            var item = new DropDownButton()
            {
                Text = text,
                ParentDropDownButton = this,
                Clicked = button_Click,
                Height = ActualHeight
            };

            buttonPanel.Children.Insert(0, item);

            return item;
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Clicked(sender, e);
        }

        public Button AddItem(string text)
        {
            // The style is read from this button's own Resources dictionary, so it is null unless
            // the key is defined there. Nested items point to the root owner through
            // ParentDropDownButton. Height example: ActualHeight 30 gives 30, 20 gives 28, 50
            // gives 25 and then 28, and 60 gives 30. Before layout ActualHeight is 0, so the
            // height is 28.
            var item = new DropDownButton { Text = text, Style = Resources["NavigationButtonStyle"] as Style, ParentDropDownButton = ParentDropDownButton ?? this, Clicked = button_Click, Height = ActualHeight < 34 ? Math.Max(ActualHeight, 28) : Math.Max(ActualHeight / 2, 28) };

            buttonPanel.Children.Insert(0, item);

            return item;
        }

        public Button AddItem(string text, string imageSource)
        {
            var item = new DropDownButton { Text = text, Style = Resources["NavigationButtonStyle"] as Style, ParentDropDownButton = ParentDropDownButton ?? this, Clicked = button_Click, Height = ActualHeight < 34 ? Math.Max(ActualHeight, 28) : Math.Max(ActualHeight / 2, 28) };
            // BitmapImage needs BeginInit and EndInit around setting UriSource. The Uri
            // constructor throws for a relative or null string.
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new Uri(imageSource);
            src.EndInit();
            item.image.Source = src;
            // The image is shown only after the object initializer has run, because setting Text
            // there had hidden it.
            item.image.Visibility = Visibility.Visible;

            buttonPanel.Children.Insert(0, item);

            return item;
        }        

        public void Clear()
        {
            // The children are copied to a list first, because removing items while enumerating
            // the panel's collection would break the enumeration.
            List<Button> l = buttonPanel.Children.OfType<Button>().ToList<Button>();

            foreach (var b in l)
                buttonPanel.Children.Remove(b);
        }

        public List<Button> GetAllButtons()
        {
            return buttonPanel.Children.OfType<Button>().ToList<Button>();
        }

        public Button GetButtonByText(string text)
        {
            foreach (object child in buttonPanel.Children)
                if (child.GetType() == typeof(DropDownButton))
                {
                    DropDownButton button = (DropDownButton)child;
                    if (button.Text == text)
                        return button;
                }
            return null;
        }

        public void RemoveButtonByText(string text)
        {
            foreach (Button child in buttonPanel.Children)
            {
                if (child.GetType() == typeof(DropDownButton))
                {
                    DropDownButton button = (DropDownButton)child;
                    if (button.Text == text)
                    {
                        buttonPanel.Children.Remove(button);
                        // Only the first match is removed, and stopping here keeps the loop from
                        // continuing over a collection that has just changed.
                        break;
                    }
                }
            }
        }

        public void RemoveButton(Button button)
        {
            // Buttons of any other exact type are silently left in place.
            if (button.GetType() == typeof(DropDownButton))
                buttonPanel.Children.Remove((DropDownButton)button);
        }
    }
}
