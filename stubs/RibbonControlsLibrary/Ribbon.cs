// Stands in for the old Microsoft.Windows.Controls.Ribbon library (RibbonControlsLibrary): its controls
// hand on to WPF's own ribbon in System.Windows.Controls.Ribbon.
using System.Collections.ObjectModel;

namespace Microsoft.Windows.Controls.Ribbon
{
    public class Ribbon : System.Windows.Controls.Ribbon.Ribbon
    {
        /// <summary>The ribbon shows its Tabs.</summary>
        public Ribbon() { this.ItemsSource = this.Tabs; }

        public ObservableCollection<object> Tabs { get; } = new ObservableCollection<object>();

        public RibbonTab SelectedTab
        {
            get => this.SelectedItem as RibbonTab;
            set => this.SelectedItem = value;
        }
    }

    public class RibbonTab : System.Windows.Controls.Ribbon.RibbonTab
    {
        /// <summary>The tab's groups are its items.</summary>
        public System.Windows.Controls.ItemCollection Groups => this.Items;
    }
    public class RibbonGroup : System.Windows.Controls.Ribbon.RibbonGroup { }
    public class RibbonButton : System.Windows.Controls.Ribbon.RibbonButton { public object Header { get; set; } }
    public class RibbonApplicationMenu : System.Windows.Controls.Ribbon.RibbonApplicationMenu { }
    public class RibbonSplitButton : System.Windows.Controls.Ribbon.RibbonSplitButton { }
    public class RibbonRadioButton : System.Windows.Controls.Ribbon.RibbonRadioButton { }
    public class RibbonButtonGroup : System.Windows.Controls.Ribbon.RibbonControlGroup { }
}
