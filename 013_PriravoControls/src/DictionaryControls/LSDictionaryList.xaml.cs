/*
 * List page for LS dictionary entries, backed by the view model declared as the XAML resource
 * "viewModel". The constructor wires that view model's dirty-state callback so that its changes
 * mark this page dirty and notify the entity monitor. Save succeeds only if both the view model
 * and the base page save. On load, the abbreviation column is removed from the detail grid when
 * the view model reports none.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torsalin;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Priravo.Controls.DictionaryControls.ViewModels;
using Torsalin.GenUI.Interfaces;
using Xceed.Wpf.DataGrid;
using Torsalin.Common.Notification;
using ReferenceCollector = Torsalin.ReferenceCollector;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для LSDictionaryList.xaml
    /// </summary>
    public partial class LSDictionaryList
    {         
		private LsDictionaryListViewModel _viewModelListViewModel;
		
        public LSDictionaryList()
        {
            InitializeComponent();
            _viewModelListViewModel = FindResource("viewModel") as LsDictionaryListViewModel;
            // From here on, the view model can flip this page's IsDirty and trigger monitor
            // notifications.
            _viewModelListViewModel.ChangeIsDirty = ChangeIsDirty;
        }

        public override bool Save()
        {
            var res = ((IPersistable)_viewModelListViewModel).Save();
            // Because && short-circuits, base.Save is skipped and false is returned when the view
            // model save fails.
            return res && base.Save();
        }

        private void ChangeIsDirty(bool value)
        {
            try
            {
                IsDirty = value;
                var monitor = ReferenceCollector.RC.Get<IEntityMonitor>();
                // With no monitor registered, only the flag changes and nobody is notified.
                if (monitor != null) monitor.Notify<IPersistable>(EntityMonitorEvent.Updated, this);
            }
            catch { IsDirty = value; }
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var vm = (LsDictionaryListViewModel)FindResource("viewModel");
            // The command runs only when CanExecute allows it; the casts assume the command is a
            // RelayCommand.
            if (((Torsalin.UI.MVVM.RelayCommand)vm.DataGridDoubleClickCommand).CanExecute(null))
            ((Torsalin.UI.MVVM.RelayCommand)vm.DataGridDoubleClickCommand).Execute(null);
        }

        private void PersistablePageContent_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_viewModelListViewModel.HasAb)
            {
                // Only the first detail configuration is touched, and the column is looked up by
                // the key "ALO.alo_sokr".
                var column = ctrDataGrid.DetailConfigurations[0].Columns[@"ALO.alo_sokr"];
                ctrDataGrid.DetailConfigurations[0].Columns.Remove(column);    
            }
        }
    }
}
