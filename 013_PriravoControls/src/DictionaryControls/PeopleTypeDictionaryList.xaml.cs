/*
 * Code-behind for the PeopleType list. The view model comes from the markup resource keyed
 * viewModel and receives ChangeIsDirty as its dirty-state callback. Each change updates IsDirty
 * and notifies the entity monitor, and grid cell double-clicks execute the view model's
 * DataGridDoubleClickCommand.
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
	public partial class PeopleTypeDictionaryList
	{
		// Fields
		private PeopleTypeDictionaryListViewModel viewModel;

		// Methods
		public PeopleTypeDictionaryList()
		{
            this.InitializeComponent();
            viewModel = base.FindResource("viewModel") as PeopleTypeDictionaryListViewModel;
            // After this assignment, the view model drives this control's IsDirty flag through
            // ChangeIsDirty.
            viewModel.ChangeIsDirty = ChangeIsDirty;
		}
        public override bool Save()
        {
            // The view model saves first; base.Save runs only when that returns true.
            return ((IPersistable)viewModel).Save() && base.Save();
        }

        private void ChangeIsDirty(bool value)
        {
            // If setting the flag or notifying throws, the exception is swallowed and IsDirty ends
            // up false.
            try
            {
                IsDirty = value;
                // Нотификация
                IEntityMonitor monitor = RC.Get<IEntityMonitor>();
                // A missing IEntityMonitor in RC means no notification, but IsDirty is still set.
                if (monitor != null)
                {
                    monitor.Notify<IPersistable>(EntityMonitorEvent.ContentUpdated, this);
                }
            }
            catch (Exception) { IsDirty = false; }
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = ((PeopleTypeDictionaryListViewModel)FindResource("viewModel")).DataGridDoubleClickCommand;
            // CanExecute(null) gates the command, so a double-click does nothing when the view
            // model disallows it.
            if (viewModel.CanExecute(null)) viewModel.Execute(null);
        }
	}
}
