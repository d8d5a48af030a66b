/*
 * Builds a button whose content is a 16x16 printer icon followed by a caption, and the caption is
 * also used as the tooltip. The visual tree is created once in OnInitialized, which runs after
 * property values set in XAML have been applied. Text must therefore be set before initialization
 * to reach both the tooltip and the label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Torsalin.UI.WPF.Card
{
    public class ButtonPrint : Button
    {
    	/// <summary>
    	/// Default caption, used when Text is not assigned before initialization.
    	/// </summary>
    	private string text="Печать";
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
        	
            // The tooltip gets a copy of the current string, not a binding, so it keeps this value
            // even if Text changes later.
            this.ToolTip = text;
            
            StackPanel stackPanel = new StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal
            };
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            // The pack URI loads the icon from the Torsalin.UI.WPF assembly's resources, so that
            // assembly must contain Resources/Images/printer.png.
            bmp.UriSource = new System.Uri("pack://application:,,,/Torsalin.UI.WPF;component/Resources/Images/printer.png");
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
            Binding binding = new Binding("Text")
            {
                Source = this,
                Mode = BindingMode.TwoWay
            };
            tbl.SetBinding(TextBlock.TextProperty, binding);
            stackPanel.Children.Add(tbl);
            // Any Content assigned from XAML is replaced by this panel.
            this.Content = stackPanel;
            base.OnInitialized(e);
        }

    }
}
