/*
 * Picks the item template for a date combo box: it returns DateRangeTemplate whenever
 * IsShowDateTemplateAlways is set, and otherwise defers to the base DataTemplateSelector.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Controls.ComboDateRange
{
    public class ComboBoxWithDateTemplateSelector : DataTemplateSelector
    {
        private DataTemplate intrDateRangeTemplateTmp;
        private DataTemplate intrDateFixedTemplateTmp;
        private bool intrIsShowDateTemplateAlways;
        public DataTemplate DateRangeTemplate
        {
            get
            {
                return this.intrDateRangeTemplateTmp;
            }
            set
            {
                this.intrDateRangeTemplateTmp = value;
            }
        }

        public DataTemplate FixedDateTemplate
        {
            get
            {
                return this.intrDateFixedTemplateTmp;
            }
            set
            {
                this.intrDateFixedTemplateTmp = value;
            }
        }

        /// <summary>
        /// Whether the date-range template is always chosen.
        /// </summary>
        public bool IsShowDateTemplateAlways
        {
            get
            {
                return this.intrIsShowDateTemplateAlways;
            }
            set
            {
                this.intrIsShowDateTemplateAlways = value;
            }
        }
        /// <summary>
        /// When the flag is false, the base DataTemplateSelector returns null, and WPF then falls
        /// back to its normal template lookup for the item.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (this.IsShowDateTemplateAlways)
            {
                // Returns null if DateRangeTemplate was never assigned, which has the same effect
                // as the base call.
                return this.DateRangeTemplate;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
