/*
 * Creates a save button whose content pairs a 16x16 icon with a caption, and the caption is copied
 * into the tooltip. OnInitialized builds the panel once, after markup properties are set, and
 * keeps the caption's TextBlock in a field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Torsalin.UI.WPF.Card
{
    public class ButtonSave : Button
    {
        /// <summary>
        /// Holds the caption label; it stays null until OnInitialized has run.
        /// </summary>
        TextBlock textBlock = null;

        /// <summary>
        /// Default caption for the button when Text is not set.
        /// </summary>
        private string text = "Сохранить";
        public string
            Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }


        protected override void OnInitialized(EventArgs e)
        {
            ToolTip = text;

            StackPanel stackPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal
            };
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            // The icon must exist as Resources/Images/save.png inside the Torsalin.UI.WPF
            // assembly.
            bmp.UriSource = new System.Uri("pack://application:,,,/Torsalin.UI.WPF;component/Resources/Images/save.png");
            bmp.EndInit();
            Image img = new Image
            {
                Width = 16,
                Height = 16,
                Stretch = Stretch.Fill,
                Source = bmp,

            };

            stackPanel.Children.Add(img);

            // The label is stored in the field rather than a local, with a 5-pixel left margin
            // separating it from the icon.
            textBlock = new TextBlock
            {
                FontSize = 12,
                Margin = new Thickness(5, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            Binding binding = new Binding("Text")
            {
                Source = this,
                Mode = BindingMode.TwoWay
            };
            textBlock.SetBinding(TextBlock.TextProperty, binding);
            stackPanel.Children.Add(textBlock);
            // Replaces whatever Content the button had with the icon-and-label panel.
            this.Content = stackPanel;
            base.OnInitialized(e);
        }
    }
}
