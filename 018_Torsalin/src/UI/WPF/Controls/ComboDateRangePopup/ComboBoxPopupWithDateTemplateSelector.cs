/*
 * A WPF DataTemplateSelector holding two templates and a flag that starts as true; SelectTemplate
 * returns null for every item, so it never picks either template property.
 */
using Torsalin.MetaData.Configuration.UI.Enums;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Controls.ComboDateRangePopup
{
    public class ComboBoxPopupWithDateTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container) => null;

        public DataTemplate DateRangeTemplate { get; set; }
        public DataTemplate FixedDateTemplate { get; set; }
        public bool IsShowDateTemplateAlways
        {
            get;
            set;
        } = true;
    }
}
