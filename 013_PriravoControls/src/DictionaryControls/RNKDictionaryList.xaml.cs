/*
 * Code-behind for the RNK list. It reads the view model from the resource key viewModel, gives it
 * ChangeIsDirty so edits update IsDirty and notify the entity monitor, and routes cell
 * double-clicks to DataGridDoubleClickCommand. Saving is left to the inherited Save.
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
	public partial class RNKDictionaryList
	{
		// Fields
		private RNKDictionaryListViewModel viewModel;

		// Methods
		public RNKDictionaryList()
		{
            this.InitializeComponent();
            viewModel = base.FindResource("viewModel") as RNKDictionaryListViewModel;
            // This wires the view model's dirty-state changes into this control.
            viewModel.ChangeIsDirty = ChangeIsDirty;
		}
        private void ChangeIsDirty(bool value)
        {
            // Exceptions from setting the flag or from monitor notification are swallowed, with
            // IsDirty reset to false.
            try
            {
                IsDirty = value;
                // Нотификация
                IEntityMonitor monitor = RC.Get<IEntityMonitor>();
                // Without an IEntityMonitor from RC, only the flag changes.
                if (monitor != null)
                {
                    monitor.Notify<IPersistable>(EntityMonitorEvent.ContentUpdated, this);
                }
            }
            catch (Exception) { IsDirty = false; }
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = ((RNKDictionaryListViewModel)FindResource("viewModel")).DataGridDoubleClickCommand;
            // The command executes only if CanExecute(null) returns true.
            if (viewModel.CanExecute(null)) viewModel.Execute(null);
        }
	}
}
