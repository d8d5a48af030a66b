/*
 * Print context menu item that builds its report list in the constructor and, once its template is
 * applied and the access check passes, adds a single report submenu built from that list.
 */
namespace Torsalin.UI.WPF.ContextMenuItem {
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;


    public partial class MenuItemPrint : MenuItem {
        public MenuItemPrint() {
            this.objectController = ControllerFactory.GetObjectController();
            this.SetResourceReference(StyleProperty, "TorsalinMenuItemPrintStyleKey");
            this.CreateReportList();
        }

        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // The OfType check stops a second submenu from being added when the template is
            // applied again.
            if (this.CheckAccessRecordAction("GetObjectReportListAll") && !this.Items.OfType<MenuItemReports>().Any()) {
                MenuItemReports menu = new MenuItemReports(this.reportList);
                this.Items.Add(menu);
            }
        }
    }
}
