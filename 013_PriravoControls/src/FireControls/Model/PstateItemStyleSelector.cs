/*
 * Builds a new ComboBoxItem style for each Pstate item in a list, choosing between two fixed looks
 * by the item's short_name. One exact label gets a light gray, bold italic, disabled look, so it
 * shows in the list but cannot be picked. Every other item gets a white, normal, enabled look. A
 * new Style and new setters are made on every call, so no style object is shared between items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.FireControls.Model
{
    public class PstateItemStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            Style itemStyle = new Style { TargetType = typeof(ComboBoxItem) };

            Setter setterBackground = new Setter();
            setterBackground.Property = Control.BackgroundProperty;

            Setter setterFontWeight = new Setter();
            setterFontWeight.Property = Control.FontWeightProperty;

            Setter setterFontStyle = new Setter();
            setterFontStyle.Property = Control.FontStyleProperty;

            Setter setterFontIsEnable = new Setter();
            setterFontIsEnable.Property = UIElement.IsEnabledProperty;

            Setter setterForeground = new Setter();
            setterForeground.Property = Control.ForegroundProperty;

            // The item must be a Pstate, and the test is an exact, case-sensitive match against
            // the one label.
            if ((item as Pstate).short_name == "Неосмотр. авиацией")
            {
                setterBackground.Value = Brushes.LightGray;
                setterFontWeight.Value = FontWeights.Bold;
                setterFontStyle.Value = FontStyles.Italic;
                setterFontIsEnable.Value = false;
                setterForeground.Value = Brushes.Black;
            }
            else
            {
                setterBackground.Value = Brushes.White;
                setterFontWeight.Value = FontWeights.Normal;
                setterFontStyle.Value = FontStyles.Normal;
                setterFontIsEnable.Value = true;
                setterForeground.Value = Brushes.Black;
            }

            // Both branches fill all five setters, so every item's style sets each property and
            // nothing carries over from another item.
            itemStyle.Setters.Add(setterBackground);
            itemStyle.Setters.Add(setterFontWeight);
            itemStyle.Setters.Add(setterFontStyle);
            itemStyle.Setters.Add(setterFontIsEnable);
            itemStyle.Setters.Add(setterForeground);

            return itemStyle;
        }
    }
}
