namespace Priravo.Controls.FireControls {
    
    
    /// <summary>
    /// FireCard
    /// </summary>
    public partial class FireCard : Torsalin.GenUI.Controls.PersistablePageContent, Torsalin.Common.Notification.IEntityMonitorSubscriber<Torsalin.UI.Adjustment.AdjustmentNotification>, Torsalin.Common.Notification.IEntityMonitorSubscriber<Priravo.Common.ViewModel.FireViewModel>, Torsalin.Common.Notification.IEntityMonitorSubscriber<Data.Galretia.Model.Old.CulpritFire>, System.Windows.Markup.IComponentConnector {
    }
}
