/*
 * A toolbar button that builds its own content the first time it loads: an optional image and an
 * optional caption TextBlock inside a StackPanel. The Text and Image dependency properties push
 * later changes into those built controls through static callbacks. Before the content exists, the
 * callbacks do nothing, and the build reads the current property values instead. The build also
 * applies a packaged image as an opacity mask and starts dimming the button whenever it is
 * disabled.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace Torsalin.UI.WPF.Grid
{
    public class ButtonToolBar : System.Windows.Controls.Button
    {
        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string),
            typeof(ButtonToolBar),
            new PropertyMetadata("", textPropertyChanged));
        
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image",
            typeof(ImageSource),
            typeof(ButtonToolBar),
            new PropertyMetadata(null, imagePropertyChanged));

        #region textBlock

        /// <summary>
        /// These stay null until fillContentOfButton runs, and the change callbacks treat null as
        /// "content not built yet".
        /// </summary>
        private TextBlock ctrTextBlock;
        /// <summary>
        /// A non-null panel marks the content as built. InitializeComponent checks it so that a
        /// later Loaded event does not build the content again.
        /// </summary>
        private StackPanel ctrStackPanel;
        private Image ctrImage;

        static ButtonToolBar()
        {
        }

        /// <summary>
        /// The content is built once the button is loaded, so a caption set in a derived
        /// constructor is already there.
        /// </summary>
        public ButtonToolBar()
        {
            // Loaded can fire more than once, for example when the button re-enters the visual
            // tree, so the guard in InitializeComponent matters.
            this.Loaded += (s, e) => this.InitializeComponent();
        }

        /// <summary>
        /// Builds the image and caption of a loaded button, once.
        /// </summary>
        protected void InitializeComponent()
        {
            if (this.IsLoaded && this.ctrStackPanel == null)
                this.fillContentOfButton();
        }

        /// <summary>
        /// Copies a new caption into the built TextBlock and its tooltip. A null value clears both.
        /// </summary>
        private static void textPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            if (!(sender is ButtonToolBar))
            {
                return;
            }

            // The earlier type check guarantees this cast is not null.
            var button = sender as ButtonToolBar;
            if (button.ctrTextBlock == null)
            {
                return;
            }
            button.ctrTextBlock.Text = e.NewValue as string;
            button.ctrTextBlock.ToolTip = e.NewValue as string;
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Sets the built image's source and hides it with Collapsed when the new value is null, so
        /// it takes no layout space.
        /// </summary>
        private static void imagePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            if (!(sender is ButtonToolBar))
            {
                return;
            }

            var button = sender as ButtonToolBar;
            if (button.ctrImage == null)
            {
                return;
            }
            button.ctrImage.Source = e.NewValue as BitmapSource;
            button.ctrImage.Visibility = e.NewValue != null ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The caption, the same as Text.
        /// </summary>
        public string Label
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public ImageSource Image
        {
            get
            {
                return (ImageSource)GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }


        /// <summary>
        /// Runs once per button. It reads Text and Image as they are at load time, so values set
        /// earlier appear here rather than through the callbacks.
        /// </summary>
        private void fillContentOfButton()
        {
            ctrImage = new Image();
            // The packaged PNG becomes the button's opacity mask, so its alpha channel decides
            // which parts of the button are visible.
            StreamResourceInfo info = Application.GetResourceStream(new Uri(@"/Torsalin.UI.WPF;component/Resources/Страница вид справа.png", UriKind.Relative));
            BitmapFrame temp = BitmapFrame.Create(info.Stream);
            var brush = new ImageBrush(temp);
            this.OpacityMask = brush;
            ctrStackPanel = new StackPanel();
            this.Content = ctrStackPanel;
            // If "StyleToolBarButton" is missing from the application resources, the indexer
            // returns null and the TextBlock keeps its default style.
            ctrTextBlock = new TextBlock { Style = Application.Current.Resources["StyleToolBarButton"] as Style };
            // Horizontal only when exactly one of the image or caption is present. With an image
            // and "Save", both sides of the XOR are false, so the panel stays vertical. With an
            // image and no caption, it becomes horizontal.
            if (Image != null ^ String.IsNullOrEmpty(Text))
            {
                ctrStackPanel.Orientation = Orientation.Horizontal;
            }

            if (Image != null)
            {
                ctrImage.Source = Image;
                ctrImage.Width = 14;
                ctrImage.Stretch = Stretch.Fill;
                ctrImage.VerticalAlignment = VerticalAlignment.Center;
                ctrImage.HorizontalAlignment = HorizontalAlignment.Center;
                // The negative right margin is larger than the 14-unit width, which shrinks the
                // space the panel reserves for the image.
                ctrImage.Margin = new Thickness(0, 3, -16, 3);
                ctrStackPanel.Children.Add(ctrImage);
            }
            if (!String.IsNullOrEmpty(Text))
            {
                ctrTextBlock.Text = Text;
                ctrTextBlock.ToolTip = Text;
                ctrTextBlock.Margin = new Thickness(0, 6, 0, 0);
                ctrTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
                ctrStackPanel.Children.Add(ctrTextBlock);
            }


            // Attached inside the one-time build, so a button that never loads is not dimmed when
            // it is disabled.
            this.IsEnabledChanged += ButtonToolBar_IsEnabledChanged;

        }

        private void ButtonToolBar_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A disabled button is drawn at half opacity, and an enabled one at full opacity.
            this.Opacity = ((System.Windows.Controls.Control)sender).IsEnabled ? 1 : 0.5;
        }
        #endregion textBlock
    }
}
