/*
 * Code-behind for a WPF page that edits a meteoscale record. The caller passes a tuple to
 * Initialize, which builds the view model and makes it the DataContext. Save and the cancel
 * command both route through that state: Save delegates to the view model, and cancel reports a
 * null result through the callback. Hovering a grid row shows the tooltip text prepared for that
 * station.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.MVVM;
using Xceed.Wpf.DataGrid;
using Data.Galretia.Model.Old;
using Priravo.Controls.DictionaryControls.ViewModels;
using Priravo.Client.ViewModel;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Interaction logic for MeteoscaleDictionaryCard.xaml
    /// </summary>
    public partial class MeteoscaleDictionaryCard : PersistablePageContent
    {
        private Action<Meteoscale> updateData;

        private ICommand cancelCommand;

        private MeteoscaleDictionaryCardViewModel viewModel;

        public override void Initialize(object data)
        {
            // The tuple order is fixed: meteoscale, result callback, edit mode, dirty-flag
            // callback. Any other payload makes the method return silently, leaving no view model
            // and no DataContext.
            var param = data as Tuple<Meteoscale, Action<Meteoscale>, CardEditMode, Action<bool>>;
            if (param == null)
                return;
            updateData = param.Item2;

            viewModel = new MeteoscaleDictionaryCardViewModel(param.Item1, param.Item2, param.Item3, param.Item4);
            DataContext = viewModel;
        }

        public override bool Save()
        {
            // This only works after Initialize has created the view model; otherwise viewModel is
            // still null here.
            return ((IPersistable)viewModel).Save();
        }


        public ICommand CancelCommand
        {
            get {
                if (cancelCommand == null)
                {
                    cancelCommand = new RelayCommand(CancelExecuted);
                }
                return cancelCommand;
            }
        }

        public MeteoscaleDictionaryCard()
        {
            InitializeComponent();
        }

        void CancelExecuted()
        {
            // A null argument tells the caller that editing ended without a saved meteoscale. Save
            // passes the saved object through the same callback.
            if (updateData != null)
                updateData(null);
        }

        void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void DataRowMouseEnterHandler(object sender, MouseEventArgs e)
        {
            DataRow row = sender as DataRow;
            if (row != null)
            {
                var item = row.DataContext as MeteostationWithSelectVM;
                if (item != null)
                    row.ToolTip = item.ToolTipList;
            }
            // The event is marked handled even when the row's item is not a station view model.
            e.Handled = true;
        }
    }
}
