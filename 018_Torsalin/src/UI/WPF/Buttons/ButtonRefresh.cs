/*
 * A button that builds its own content in code: a 24 by 24 image slot followed by a centred
 * caption, laid out left to right. Text can be assigned at any time. Before initialization the
 * value is only remembered and used as the starting caption. After initialization it also updates
 * the visible text block. IsRefresh is a plain flag that does not affect layout here.
 */
namespace Torsalin.UI.WPF.Buttons {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    
    public class ButtonRefresh : System.Windows.Controls.Button {
        
        private string text;

        /// <summary>Режим обновления: кнопка открывает действие браузера вместо повтора запуска</summary>
        public bool IsRefresh { get; set; }
        
        private System.Windows.Controls.TextBlock textBlock;
        
        public string Text {
            get {
                return this.text;
            }
            set {
                this.text = value;
                // This is null until OnInitialized creates the block, so a value set from markup
                // waits in the field until then.
                if (textBlock != null) {
                    textBlock.Text = value;
                }
            }
        }
        
        protected override void OnInitialized(System.EventArgs e) {
            base.OnInitialized(e);
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Height = 24;
            image.Width = 24;
            image.Stretch = System.Windows.Media.Stretch.Fill;
            System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
            // Unless Text was already given, the caption defaults to the refresh label.
            textBlock.Text = this.text ?? @"Обновить";
            this.textBlock = textBlock;
            this.textBlock.HorizontalAlignment = HorizontalAlignment.Center;
            this.textBlock.VerticalAlignment = VerticalAlignment.Center;
            this.textBlock.FontSize = 13D;
            // A 2-unit margin on every side keeps the image and caption off the button edge, and
            // the row is centred horizontally.
            System.Windows.Controls.StackPanel stackPanel = new System.Windows.Controls.StackPanel();
            stackPanel.Margin = new System.Windows.Thickness(2, 2, 2, 2);
            stackPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            stackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            stackPanel.Children.Add(image);
            stackPanel.Children.Add(textBlock);
            // Assigning Content here discards anything set as content in markup, since markup
            // values are already applied by this point.
            this.Content = stackPanel;
        }
    }
}
