/*
 * Code-behind for a TechnicType edit card. Initialize turns a four-value tuple (entity, update
 * callback, edit mode, Action<bool>) into a TechnicTypeDictionaryCardViewModel bound as the
 * DataContext. Save defers to the view model's IPersistable.Save, and CancelCommand calls the
 * update callback with null. On load, focus goes to ctrSubj if visible, otherwise to ctrName.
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
    public partial class TechnicTypeDictionaryCard
    {
        #region Localisation

        #endregion

        #region Private
        
        private ICommand cancelCommand;
        /// <summary>
        /// The second tuple element, shared with the view model; cancel invokes it with null.
        /// </summary>
        private Action<TechnicType> updateData;
        private TechnicTypeDictionaryCardViewModel viewModel;

        #endregion

        #region Public

        public override void Initialize(object data)
        {
            // A tuple of any other type, or null, becomes null and ends initialization.
            var parameters = data as Tuple<TechnicType, Action<TechnicType>, CardEditMode, Action<bool>>;
            if (parameters == null)
            {
                // The card is left without a DataContext or view model.
                return;
            }
            updateData = parameters.Item2;
            viewModel = new TechnicTypeDictionaryCardViewModel(parameters.Item1, parameters.Item2,
                                                          parameters.Item3, parameters.Item4);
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
                // The command is created on first read and reused afterwards.
                return cancelCommand ?? (cancelCommand = new RelayCommand(CancelExecuted)); 
            }
        }

        #endregion

        #region .ctor

        public TechnicTypeDictionaryCard()
        {
            InitializeComponent();
            Loaded += TechnicTypeDictionaryCardLoaded;
        }

        #endregion

        #region Help methods

        void TechnicTypeDictionaryCardLoaded(object sender, RoutedEventArgs e)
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
                // The caller receives null instead of a TechnicType.
                updateData(null);
            }
        }
        #endregion
    }
}
