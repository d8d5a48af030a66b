/*
 * Code-behind for a PeopleType edit card. Initialize unpacks a four-value tuple (entity, update
 * callback, edit mode, Action<bool>) into a new PeopleTypeDictionaryCardViewModel and binds it as
 * the DataContext. Save goes through the view model's IPersistable implementation, and cancel
 * reports null through the update callback. When loaded, the card focuses ctrSubj if it is
 * visible, otherwise ctrName.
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
    public partial class PeopleTypeDictionaryCard
    {
        #region Localisation

        #endregion

        #region Private
        
        private ICommand cancelCommand;
        private PeopleTypeDictionaryCardViewModel viewModel;

        /// <summary>
        /// The second tuple element is shared with the view model; cancel invokes it with null.
        /// </summary>
        private Action<PeopleType> updateData;

        #endregion

        #region Public

        public override void Initialize(object data)
        {
            // Data of any other runtime type, or null, turns into null here and stops
            // initialization.
            var parameters = data as Tuple<PeopleType, Action<PeopleType>, CardEditMode, Action<bool>>;
            if (parameters == null)
            {
                // The card then has no view model or DataContext, so Save would have nothing to
                // delegate to.
                return;
            }
            this.updateData = parameters.Item2;
            viewModel = new PeopleTypeDictionaryCardViewModel(parameters.Item1, parameters.Item2, parameters.Item3, parameters.Item4);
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
                // The command is built lazily once and returned on every later read.
                return cancelCommand ?? (cancelCommand = new RelayCommand(CancelExecuted)); 
            }
        }

        #endregion

        #region .ctor

        public PeopleTypeDictionaryCard()
        {
            InitializeComponent();
            Loaded += PeopleTypeDictionaryCardLoaded;
        }

        #endregion

        #region Help methods

        void PeopleTypeDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            //if original ctrSubj was not available
            //set focus on located after ctrSubj ctrName
            if (ctrSubj.Visibility == Visibility.Visible)
            {
                ctrSubj.Focus();
            }
            else
                ctrName.Focus();
        }

        private void CancelExecuted()
        {
            if (updateData != null)
            {
                // The caller gets null rather than a PeopleType.
                updateData(null);
            }
        }

        private void OnSourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
        }
        #endregion
    }
}
