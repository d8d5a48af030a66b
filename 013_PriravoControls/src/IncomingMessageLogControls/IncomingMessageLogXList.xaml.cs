/*
 * Shows the incoming message log as a read-only grid. The constructor binds a list view model and
 * swallows the keys that begin editing. Initialize loads the data, and the load and unload pair
 * manages the model's subscriptions. Double-clicking a row runs the model's edit command, and
 * finishing the date combo runs its refresh command.
 */
using System;
using System.Collections.Generic;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.ReferenceCollector;
using Xceed.Wpf.DataGrid.Views;
using Priravo.Controls.IncomingMessageLogControls.ViewModel;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;
using System.Windows;

namespace Priravo.Controls.IncomingMessageLogControls
{
    /// <summary>
    /// Логика взаимодействия для IncomingMessageLogXList.xaml
    /// </summary>
    public partial class IncomingMessageLogXList : Part
    {
        private readonly IncomingMessageLogListViewModel model;

        public IncomingMessageLogXList(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();

            model = new IncomingMessageLogListViewModel();
            DataContext = model;

            // Теперь редактирование запрещено!
            ViewModelHelper.SwallowBeginEditKeys(ctrDataGrid);
        }

        public override void PartLoaded()
        {
            base.PartLoaded();
            model.Subscribe();
        }

        public override void PartUnloaded()
        {
            model.Unsubscribe();
            base.PartUnloaded();
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string,object> args)
        {
            model.LoadData();
        }

        private void dgRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The event is marked handled before the check, so the double click does not reach
            // further handlers even when the sender is not a row.
            e.Handled = true;
            DataRow targetDataRow = sender as DataRow;
            if (targetDataRow != null)
            {
                // The clicked row is not passed to the command; the handler checks only that the
                // sender is a DataRow.
                model.EditCommand.Execute(null);
            }
        }

        private void IncomingMessageLogXList_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void CtrComboDt_OnFinished(object sender, RoutedEventArgs e)
        {
            // This guards against the event arriving during InitializeComponent, which runs before
            // the constructor assigns model.
            if (model != null)
            {
                model.RefreshCommand.Execute(null);
            }
        }
    }
}
