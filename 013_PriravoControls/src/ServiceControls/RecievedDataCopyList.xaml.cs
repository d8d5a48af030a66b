/*
 * Lists records through RecievedDataCopyListViewModel. Initialize runs the base setup, binds a new
 * view model, loads its items and then hands it ctrE's SelectedItems. Double-clicking a row runs
 * the view model's EditCommand.
 */
using Priravo.Controls.ServiceControls.ViewModel;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.ServiceControls
{
    /// <summary>
    /// Interaction logic for RecievedDataCopyList.xaml
    /// </summary>
    public partial class RecievedDataCopyList : Part
    {

        #region Вьюмодель
        private RecievedDataCopyListViewModel _viewModel;
        #endregion

        public RecievedDataCopyList(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            base.Initialize(data, editMode, args);
            this._viewModel = new RecievedDataCopyListViewModel();
            DataContext = this._viewModel;
            _viewModel.LoadItems();
            // This runs after LoadItems, so the view model receives the selection collection only
            // once its items are loaded.
            _viewModel.SelectedItems = this.ctrE.SelectedItems;
        }

        private void dgRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The event is marked handled for every sender. Only a DataRow sender runs
            // EditCommand, and it is run with a null parameter.
            e.Handled = true;
            if (sender is DataRow)
            this._viewModel.EditCommand.Execute(null);
        }
    }
}
