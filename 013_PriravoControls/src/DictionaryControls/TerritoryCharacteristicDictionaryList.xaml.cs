/*
 * Code-behind for the territory-characteristic list page, paired with the view model held in the
 * XAML resource "viewModel". The view model reports edits through a callback set in the
 * constructor. That callback marks the page dirty and notifies any registered entity monitor. Save
 * saves the view model before the page base.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Interfaces;

using Torsalin.GenUI.Controls;
namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Interaction logic for TerritoryCharacteristicDictionaryList.xaml
    /// </summary>
    public partial class TerritoryCharacteristicDictionaryList : PersistablePageContent
    {
        private TerritoryCharacteristicDictionaryListViewModel viewModel;

		/// <summary>
		/// Конструктор
		/// </summary>
		public TerritoryCharacteristicDictionaryList()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because the resource is defined by the loaded XAML.
			viewModel = FindResource("viewModel") as TerritoryCharacteristicDictionaryListViewModel;
            viewModel.ChangeIsDirty = this.ChangeIsDirty;
        }

        public override bool Save()
        {
			// Because of &&, a false result from the view model skips base.Save, and the page
			// reports failure.
			return ((IPersistable)viewModel).Save() && base.Save();
        }

        private void ChangeIsDirty(bool value)
        {
            // Any exception while notifying keeps the requested dirty state instead of propagating
            // into the view model.
            try
            {
                IsDirty = value;
                var entityMonitor = Torsalin.ReferenceCollector.RC.Get<IEntityMonitor>();
                // Without a registered monitor the flag is still set, but no notification is sent.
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
            // The command's own CanExecute(null) alone decides whether the double click does
            // anything.
            var command = ((TerritoryCharacteristicDictionaryListViewModel)FindResource("viewModel")).DataGridDoubleClickCommand;
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
	}
}
