/*
 * A persistable edit card for a single Meteostation. Initialize unpacks a five-item tuple into a
 * new view model, keeps the callback, binds the view model as DataContext and hooks ChangeIsDirty.
 * The DataContextChanged handler moves the PropertyChanged subscription from the old view model to
 * the new one, so property changes and grid edits mark a loaded card dirty. IsSameData matches an
 * open card by meteostation ID, and Save chains the view model save with the base save.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Client.ViewModel;
using Priravo.Controls.DictionaryControls.ViewModels;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Enums;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.DictionaryControls
{
    public partial class MeteostationDictionaryCard : PersistablePageContent
    {
        private Action<Meteostation> updateData;
        
        private MeteostationDictionaryCardViewModel viewModel;

        public MeteostationDictionaryCard()
        {
            InitializeComponent();
            ctrCodeMeteo.Focus();
        }

        /// <summary>
        /// Depends on Initialize having run, because viewModel is null before that.
        /// </summary>
        public override string GetPageTitle()
        {
            return viewModel.Title;
        }

        public override void Initialize(object data)
        {
            var param = data as Tuple<Meteostation, Action<Meteostation>, CoordinatesFormatEnum, CardEditMode, int>;
            // Any other payload leaves the card without a view model.
            if (param == null)
                return;
            updateData = param.Item2;
            viewModel = new MeteostationDictionaryCardViewModel(param.Item1, param.Item2, param.Item3, param.Item4, param.Item5);
            this.DataContext = viewModel;
            viewModel.ChangeIsDirty = ChangeIsDirty;
        }

        public override bool IsSameData(string key, object data)
        {
            // Returns true only when data is a MeteostationViewModel and the bound card's
            // meteostation has the same MeteostationId. For example, IDs 7 and 7 match, while a
            // null model or no bound meteostation gives false.
            if (data == null)
                return false;
            var model = data as MeteostationViewModel;
            if (model == null)
                return false;
            var vm = this.DataContext as MeteostationDictionaryCardViewModel;
            if (vm == null || vm.Meteostation == null)
                return false;
            if (vm.Meteostation.MeteostationId == model.MeteostationId)
                return true;
            return false;
        }

        public override bool Save()
        {
            // The base save runs only after the view model save returns true.
            return ((IPersistable)viewModel).Save() && base.Save();
        }

        private void ChangeIsDirty(bool value)
        {
            try
            {
                IsDirty = value;
                var entityMonitor = RC.Get<IEntityMonitor>();
                if (entityMonitor != null)
                    entityMonitor.Notify<IPersistable>(EntityMonitorEvent.Save, this);
            }
            catch (Exception ex)
            {
                // The flag is set again in the catch, so a failing notification is logged but does
                // not stop the state change.
                IsDirty = value;
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }

        }

        private void MeteostationDictionary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The IsLoaded check keeps changes raised before the card is loaded from marking a
            // fresh card dirty.
            if (IsLoaded)
                IsDirty = true;
        }

        private void Cvs_OnEditBegun(object sender, Xceed.Wpf.DataGrid.DataGridItemEventArgs e)
        {
            if (IsLoaded)
                IsDirty = true;
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void PersistablePageContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModelOld = e.OldValue as MeteostationDictionaryCardViewModel;
            if (viewModelOld != null)
                viewModelOld.PropertyChanged -= MeteostationDictionary_PropertyChanged;
            var viewModelNew = e.NewValue as MeteostationDictionaryCardViewModel;
            if (viewModelNew != null)
                viewModelNew.PropertyChanged += MeteostationDictionary_PropertyChanged;
        }
    }
}
