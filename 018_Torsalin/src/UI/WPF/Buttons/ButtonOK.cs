namespace Torsalin.UI.WPF.Buttons {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public class ButtonOK : Button {
        private string text;

        public string Text {
            get {
                return this.text;
            }
            set {
                if (this.text != value) {
                    this.text = value;
                    // Only a Grid built by OnInitialized is updated; its label sits at index 2,
                    // because the empty element and the path are added before the text block.
                    Grid child = this.Content as Grid;
                    if ((child != null) && (child.Children.Count > 2)) {
                        TextBlock block = child.Children[2] as TextBlock;
                        if (block != null) {
                            block.Text = this.text;
                        }
                    }
                }
            }
        }

        protected override void OnInitialized(EventArgs e) {
            // The string Content set in XAML is kept as the caption before Content is swapped for
            // the built grid; non-string content gives a null caption.
            if (this.Content != this) {
                this.Text = this.Content as string;
            }
            // The built grid takes its label from Text, falling back to the default caption
            // when Text is null.
            if (!base.IsInitialized) {
                Grid grid = new Grid();
                Cursor cursor = Cursors.Hand;
                // The empty element at index 0 puts the path at index 1 and the block at
                // index 2, where the Text setter looks it up.
                UIElement element = new UIElement {
                    IsHitTestVisible = false
                };
                grid.Children.Add(element);
                Path path = new Path {
                    IsHitTestVisible = false,
                    Data = Geometry.Parse("F1M547.92,302 0.416748,634 158.979,301.5 0.083252,0 250.417,237 250.417,237z"),
                    Stretch = Stretch.Fill,
                    Fill = new SolidColorBrush(Color.FromRgb(0x5c, 0xcc, 0xf3))
                };
                grid.Children.Add(path);
                TextBlock block = new TextBlock {
                    Text = this.text ?? "æ DEFAULT BUTTON",
                    Foreground = new SolidColorBrush(Colors.White)
                };
                grid.Children.Add(block);
                Thickness thickness = new Thickness(3.0, 0.0, 0.0, 0.0);
                block.Margin = thickness;
                block.VerticalAlignment = VerticalAlignment.Center;
                this.ToolTip = "Adds a line";
                this.Content = grid;
                this.Cursor = cursor;
            }
            base.OnInitialized(e);
        }
    }
}
