/*
 * Builds a WPF button whose content is created once, at initialization: a horizontal stack panel
 * holding a dark red cross drawn from path geometry, followed by a text block showing the Text
 * property, or "?" when Text is null. The text block copies Text at that moment, so changing Text
 * later leaves the shown label unchanged.
 */
#region Include Directives

using System;
using System.Windows;
using System.Windows.Controls;
using Torsalin.UI.WPF.Extensions;

#endregion

namespace Torsalin.UI.WPF.Card
{
    #region Class ButtonCancel : Button

    public class ButtonCancel : Button
    {
        #region Fields

        private TextBlock textBlock;
        private String text;

        #endregion

        #region Properties

        /// <summary>
        /// Plain CLR property with no change notification. To appear on the button it must be set
        /// before initialization, as XAML attributes are.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }

        #endregion

        #region Methods

        #region Protected

        /// <summary>
        /// The content is built before the base call because the base call raises the Initialized
        /// event, so handlers of that event already see the finished panel.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            // The cancel icon is a cross drawn from geometry.
            var newImage = new Image
            {
                Stretch = System.Windows.Media.Stretch.UniformToFill,
                Source = new System.Windows.Media.DrawingImage(new System.Windows.Media.GeometryDrawing(null, new System.Windows.Media.Pen(System.Windows.Media.Brushes.DarkRed, 2), System.Windows.Media.Geometry.Parse("M0,0 L10,10 M10,0 L0,10"))),
                Margin = new Thickness(0, 4, 6, 4),
                VerticalAlignment = VerticalAlignment.Center
            };

            if (this.textBlock == null)
            {
                this.textBlock = new TextBlock
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    Text = Text ?? "?",
                    FontSize = 14,
                    FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                    Margin = new Thickness(0, 2, 10, 2),
                    VerticalAlignment = VerticalAlignment.Center
                };
            }

            var panel = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            panel.Children.Add(newImage);
            panel.Children.Add(this.textBlock);

            this.Content = panel;
            // The button's own font is set as well as the text block's explicit one, so other
            // content that inherits the font uses the same family.
            this.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");

            base.OnInitialized(e);
        }

        #endregion

        #endregion
    }

    #endregion
}
