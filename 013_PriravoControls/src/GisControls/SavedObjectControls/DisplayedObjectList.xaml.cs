
/*
 * Page content that links the displayed-object list's view model to page persistence: after
 * loading, the view model's dirty-state changes set IsDirty, and Save runs the view model's save
 * command.
 */
using Priravo.Controls.GisControls.SavedObjectControls.ViewModel;
using Torsalin.GenUI.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Controls.GisControls.SavedObjectControls
{
    /// <summary>
    /// Список отображаемых объектов
    /// </summary>
    public partial class DisplayedObjectList : PersistablePageContent
    {
        public DisplayedObjectList () => this.InitializeComponent ();

        public override void PageContentLoaded ()
        {
            // The link is made after the base load, reading the view model from rootGrid's
            // DataContext.
            base.PageContentLoaded ();
            (rootGrid.DataContext as DispalayedObjectListViewModel).SetDirtyAction = SetDirty;
        }

        private void SetDirty ( bool val ) => IsDirty = val;

        public override bool Save ()
        {
            (rootGrid.DataContext as DispalayedObjectListViewModel).SaveCommand.Execute ( null );
            // Reports success whatever the command does.
            return true;
        }
    }
}
