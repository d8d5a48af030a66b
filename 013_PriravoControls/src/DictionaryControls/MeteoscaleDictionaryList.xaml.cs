/*
 * A persistable list page for meteoscale entries that takes its view model from the "viewModel"
 * resource at construction. The view model reports dirty changes through the ChangeIsDirty
 * callback, which updates the page flag and notifies the entity monitor. Save runs the view
 * model's save before the base page save. Cell double-clicks go to the view model's command.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.DictionaryControls
{
    public partial class MeteoscaleDictionaryList : PersistablePageContent
    {
        private MeteoscaleDictionaryListViewModel viewModel;

        public MeteoscaleDictionaryList()
        {
            InitializeComponent();
            viewModel = this.FindResource("viewModel") as MeteoscaleDictionaryListViewModel;
            if (viewModel != null)
            {
                viewModel.ChangeIsDirty = ChangeIsDirty;
            }
        }

        public override bool Save()
        {
            // The && short-circuits, so if the view model save returns false, base.Save is not
            // called and false is returned.
            return ((IPersistable)viewModel).Save() && base.Save();
        }

        /// <summary>
        /// Sets the dirty flag and notifies the entity monitor of a save event; if either step
        /// throws, the page keeps the requested dirty state.
        /// </summary>
        private void ChangeIsDirty(bool value)
        {
            try
            {
                IsDirty = value;
                var entityMonitor = RC.Get<IEntityMonitor>();
                // A missing monitor is skipped, and the dirty flag is already set by then.
                if (entityMonitor != null)
                    entityMonitor.Notify<IPersistable>(EntityMonitorEvent.Save, this);
            }
            catch
            {
                IsDirty = value;
            }

        }

        void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (this.FindResource("viewModel") as MeteoscaleDictionaryListViewModel);

            if (viewModel.DataGridDoubleClickCommand.CanExecute(null))
                viewModel.DataGridDoubleClickCommand.Execute(null);
        }
    }
}
