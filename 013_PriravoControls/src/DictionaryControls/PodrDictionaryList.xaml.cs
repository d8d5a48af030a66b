/*
 * Code-behind for the Podr list. It reuses the view model declared under the resource key
 * viewModel and hands it ChangeIsDirty. Dirty changes set IsDirty and send a ContentUpdated notice
 * through the IEntityMonitor from RC. Cell double-clicks run DataGridDoubleClickCommand when it
 * can execute.
 */
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.Common;
using Torsalin.Common.Notification;


using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

using System;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.DictionaryControls
{
	public partial class PodrDictionaryList
	{
		// Fields
		private PodrDictionaryListViewModel _viewModelListViewModel;

		// Methods
		public PodrDictionaryList()
		{
            this.InitializeComponent();
            _viewModelListViewModel = base.FindResource("viewModel") as PodrDictionaryListViewModel;
            // The view model reports its dirty state through this method.
            _viewModelListViewModel.ChangeIsDirty = this.ChangeIsDirty;
		}
        public override bool Save()
        {
            // Short-circuit: a false result from the view model skips base.Save and returns false.
            return ((IPersistable)_viewModelListViewModel).Save() && base.Save();
        }

        private void ChangeIsDirty(bool value)
        {
            // Any exception in this block is caught and leaves IsDirty false.
            try
            {
                IsDirty = value;
                // Нотификация
                IEntityMonitor monitor = RC.Get<IEntityMonitor>();
                if (monitor != null)
                {
                    // The control itself is passed as the IPersistable whose content changed.
                    monitor.Notify<IPersistable>(EntityMonitorEvent.ContentUpdated, this);
                }
            }
            catch (Exception) { IsDirty = false; }
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = ((PodrDictionaryListViewModel)FindResource("viewModel")).DataGridDoubleClickCommand;
            // The view model is fetched from resources each time rather than taken from the cached
            // field.
            if (viewModel.CanExecute(null)) viewModel.Execute(null);
        }
	}
}
