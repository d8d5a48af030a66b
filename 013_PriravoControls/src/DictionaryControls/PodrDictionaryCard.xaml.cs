/*
 * Code-behind for a Podr edit card. Initialize expects a four-value tuple (entity, update
 * callback, edit mode, Action<bool>), builds a PodrDictionaryCardViewModel from it and binds it as
 * the DataContext. Save passes through to the view model's IPersistable.Save, and cancel invokes
 * the update callback with null. ctrName always receives focus once the card loads.
 */
using System;

using Torsalin.Common.Notification;


using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.DictionaryControls
{
    public partial class PodrDictionaryCard
    {
        #region Localisation

        #endregion

        #region Private
        
        /// <summary>
        /// The same delegate is handed to the view model; it is stored so cancel can report null.
        /// </summary>
        private Action<Podr> updateData;

        private ICommand cancelCommand;
        private PodrDictionaryCardViewModel viewModel;

        #endregion

        #region Public

        public override void Initialize(object data)
        {
            // A mismatched type or null data yields null, and the method returns before anything
            // is assigned.
            var parameters = data as Tuple<Podr, Action<Podr>, CardEditMode, Action<bool>>;
            if (parameters == null)
            {
                return;
            }
            updateData = parameters.Item2;
            viewModel = new PodrDictionaryCardViewModel(parameters.Item1, parameters.Item2, parameters.Item3, parameters.Item4);
            // Bindings in the markup resolve against this view model only after Initialize has
            // run.
            DataContext = viewModel;
        }
        public override bool Save()
        {
            return ((IPersistable)viewModel).Save();
        }

        public ICommand CancelCommand
        {
            get 
            { 
                // The command is created on first access and cached in cancelCommand.
                return cancelCommand ?? (cancelCommand = new RelayCommand(CancelExecuted)); 
            }
        }

        #endregion

        #region .ctor

        public PodrDictionaryCard()
        {
            InitializeComponent();
            Loaded += PodrDictionaryCardLoaded;
        }

        #endregion

        #region Help methods

        void PodrDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrName.Focus();
        }

        private void CancelExecuted()
        {
            if (updateData != null)
            {
                // Invoked with null instead of a Podr entity.
                updateData(null);
            }
        }
        #endregion
    }
}
