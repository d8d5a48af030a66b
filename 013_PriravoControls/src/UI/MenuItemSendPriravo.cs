/*
 * Send menu items whose enabled state depends on the current association. The base item enables
 * itself only when IPriravoAssociation reports IsCenter; otherwise it is disabled and grayed. The
 * fires variant, on its first Loaded event, binds both Foreground and IsEnabled to its own
 * ItemsSource. A null or empty list then disables the item and changes its color, replacing what
 * the base constructor set.
 */
namespace Priravo.Controls.UI {

    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    using Torsalin.ReferenceCollector;
    using Torsalin.UI.WPF.Converters;
    using Torsalin.UI.WPF.ContextMenuItem;
    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;
    using Data.Galretia.Model.Old;
    using Torsalin.Interfaces.Environment;



    public class MenuItemSendPriravo : MenuItemSend {
        public MenuItemSendPriravo() {
            // In the designer, the service lookups are skipped and the item keeps its defaults.
            if (DesignerProperties.GetIsInDesignMode(this)) {
                return;
            }

            LinkAdjustmentModel adjModel = new LinkAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(adjModel);

            if (!RC.Get<IPriravoAssociation>().IsCenter) {
                IsEnabled = false;
                Foreground = Brushes.Gray;
            } else {
                IsEnabled = true;
            } 
        }
    }

    public class MenuItemSendFiresPriravo : MenuItemSendPriravo {
        public MenuItemSendFiresPriravo() {
            Loaded += MenuItemSendPriravo_Loaded;
        }
        
        private void MenuItemSendPriravo_Loaded(object sender, RoutedEventArgs e) {
            // WPF can raise Loaded more than once, so the handler unsubscribes first and the
            // bindings are created only one time.
            Loaded -= MenuItemSendPriravo_Loaded;
            // ItemsSource null or empty gives true, and that true is turned into the item's text
            // color.
            var bindingFntColor = new Binding() { Mode = BindingMode.OneWay,
                NotifyOnSourceUpdated = true,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("ItemsSource"),
                Source = this, Converter = new ValueConverterGroup { new IsListNullOrEmptyConverter(), new Bool2EnabledColorConverter() } };
            this.SetBinding(ForegroundProperty, bindingFntColor);


            // The inverted result enables the item only when ItemsSource holds elements; this
            // binding overrides the IsCenter-based value from the base constructor.
            var bindingIsEnbl = new Binding() { Mode = BindingMode.OneWay,
                NotifyOnSourceUpdated = true, Path = new PropertyPath("ItemsSource"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = this, Converter = new ValueConverterGroup { new IsListNullOrEmptyConverter(), new BoolInvertConverter() } };
            this.SetBinding(IsEnabledProperty, bindingIsEnbl);
        }
    }
}
