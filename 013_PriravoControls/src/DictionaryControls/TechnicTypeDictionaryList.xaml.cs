/*
 * Code-behind for a list page whose grid view model is declared in XAML as the resource
 * "viewModel". The constructor gives the view model a callback, so its edits set the page's
 * IsDirty flag and raise a DataChanged notification that carries this page. Saving runs the view
 * model's save before the page base's.
 */
using System.Windows;

using System.Windows.Input;

using Torsalin.Common.Notification;
using Torsalin.GenUI.Interfaces;

using Torsalin.GenUI.Controls;
using Priravo.Controls.DictionaryControls.ViewModels;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Interaction logic for TechnicTypeDictionaryList.xaml
    /// </summary>
    public partial class TechnicTypeDictionaryList : PersistablePageContent
    {
        /// <summary>
        /// Taken from the XAML resources in the constructor and used by Save.
        /// </summary>
        private TechnicTypeDictionaryListViewModel viewModel;

		/// <summary>
		/// Конструктор
		/// </summary>
		public TechnicTypeDictionaryList()
		{
			InitializeComponent();
			// The resource exists only after InitializeComponent has loaded the XAML, so this
			// lookup has to follow it.
			viewModel = FindResource("viewModel") as TechnicTypeDictionaryListViewModel;
            viewModel.ChangeIsDirty = this.ChangeIsDirty;
        }

        public override bool Save()
        {
			// Because of &&, base.Save runs only when the view model's save returns true.
			return ((IPersistable)viewModel).Save() && base.Save();
        }

        private void ChangeIsDirty(bool value)
        {
            // Any exception while notifying keeps the requested dirty state instead of propagating
            // into the view model.
            try
            {
                IsDirty = value;
                // When no monitor is returned, only the flag changes.
                var entityMonitor = Torsalin.ReferenceCollector.RC.Get<IEntityMonitor>();
                if (entityMonitor != null)
                    entityMonitor.Notify<IPersistable>(EntityMonitorEvent.DataChanged, this);
            }
            catch
            {
                IsDirty = value;
            }
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var command = ((TechnicTypeDictionaryListViewModel)FindResource("viewModel")).DataGridDoubleClickCommand;
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
	}
}
