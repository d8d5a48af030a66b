using System.Collections.Generic;

namespace Torsalin.UI.WPF.Controls.ComboDateRange.Model
{
    public class ComboDateRangeItem
    {
        /// <summary>
        /// Each entry holds one interval choice that the picker can offer.
        /// </summary>
        public Torsalin.MetaData.Configuration.UI.Enums.SelectedIntervalEnum Value { get; set; }
    }

    /// <summary>
    /// A non-generic subclass lets the list be created as an element in XAML, which cannot name a
    /// generic List type directly.
    /// </summary>
    public class PossibleDateRangesCollection : List<ComboDateRangeItem>
    {

    }
}
