/*
 * Produces a refresh button that shows a 16x16 icon beside a caption in a horizontal panel, and
 * uses the caption as the tooltip as well. Everything is assembled in OnInitialized, which runs
 * after XAML-set properties are applied, so a Text given in markup shows up in both places.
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
    public class ButtonRefresh : Button
    {
        /// <summary>
        /// Fallback caption when no Text is supplied.
        /// </summary>
        private string text="Обновить";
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
        	
            this.ToolTip = text;
            
            StackPanel stackPanel = new StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal
            };
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            // Requires Resources/Images/refresh.png to be present in the Torsalin.UI.WPF assembly.
            bmp.UriSource = new System.Uri("pack://application:,,,/Torsalin.UI.WPF;component/Resources/Images/refresh.png");
            bmp.EndInit();
            Image img = new Image
            {
                Width = 16,
                Height = 16,
                Stretch = Stretch.Fill,
                Source = bmp,
                
            };
            
            stackPanel.Children.Add(img);
            
            TextBlock tbl = new TextBlock
            {
                FontSize = 12,
                Margin = new Thickness(5,0,0,0),
                VerticalAlignment = VerticalAlignment.Center
            };
            // The label is bound to this control's own Text property. Because Text raises no
            // change notification, the label shows the value present when the binding is attached.
            Binding binding = new Binding("Text")
            {
                Source = this,
                Mode = BindingMode.TwoWay
            };
            tbl.SetBinding(TextBlock.TextProperty, binding);
            stackPanel.Children.Add(tbl);
            this.Content = stackPanel;
            // Base handling runs after the content is built, so Initialized handlers see the
            // finished panel.
            base.OnInitialized(e);
        }
    }
}
