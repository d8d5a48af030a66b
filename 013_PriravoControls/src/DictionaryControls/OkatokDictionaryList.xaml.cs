/*
 * Code-behind for a dictionary list. It takes the view model declared in the markup resources,
 * lets that view model report dirty-state changes through ChangeIsDirty, and sends grid cell
 * double-clicks to the view model's DataGridDoubleClickCommand. Save persists through the view
 * model first and only then through the base control.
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
	public partial class OkatokDictionaryList
	{
		// Fields
		private OkatokDictionaryListViewModel viewModel;

		// Methods
		public OkatokDictionaryList()
		{
            this.InitializeComponent();
            viewModel = base.FindResource("viewModel") as OkatokDictionaryListViewModel;
            // Gives the view model a callback, so its edits update this control's IsDirty and
            // raise a ContentUpdated notification.
            viewModel.ChangeIsDirty = ChangeIsDirty;
		}
        public override bool Save()
        {
            // The && short-circuits: if the view model's save returns false, base.Save is not
            // called and false is returned.
            return ((IPersistable)viewModel).Save() && base.Save();
        }

        private void ChangeIsDirty(bool value)
        {
            // Any exception from setting the flag or from notifying is swallowed, and IsDirty is
            // reset to false.
            try
            {
                IsDirty = value;
                // Нотификация
                IEntityMonitor monitor = RC.Get<IEntityMonitor>();
                // Notification is skipped when RC returns no IEntityMonitor.
                if (monitor != null)
                {
                    monitor.Notify<IPersistable>(EntityMonitorEvent.ContentUpdated, this);
                }
            }
            catch (Exception) { IsDirty = false; }
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = ((OkatokDictionaryListViewModel)FindResource("viewModel")).DataGridDoubleClickCommand;
            // The resource is looked up again on each double-click, and the command runs only if
            // CanExecute(null) allows it.
            if (viewModel.CanExecute(null)) viewModel.Execute(null);
        }
	}
}
