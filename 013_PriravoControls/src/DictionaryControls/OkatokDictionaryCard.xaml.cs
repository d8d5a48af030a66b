/*
 * Code-behind for an edit card. Initialize unpacks an eight-value tuple into a new
 * OkatokDictionaryCardViewModel and binds it as the DataContext. Save delegates to that view model
 * through IPersistable, and CancelCommand hands null back through the same update callback the
 * view model received. On load, keyboard focus goes to ctrSubj when it is shown, otherwise to
 * ctrOkato. Initialize has to run before Save, because Save uses the view model that Initialize
 * creates.
 */
using System;

using Torsalin.Common.Notification;


using Torsalin.Enums;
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
    public partial class OkatokDictionaryCard
    {
        #region Localisation

        #endregion

        #region Private
        
        /// <summary>
        /// This is the fifth tuple element, the same delegate passed into the view model; it is
        /// kept here so cancel can call it with null.
        /// </summary>
        private Action<Okatok> updateData;

        private ICommand cancelCommand;
        private OkatokDictionaryCardViewModel viewModel;

        #endregion

        #region Public

        public override void Initialize(object data)
        {
            // A Tuple holds at most seven direct items, so the eighth value, an Action<bool>,
            // arrives in Rest as a one-element tuple. Null or any other runtime type makes the
            // as-cast yield null.
            var parameters = data as Tuple<Okatok, string, string, Guid?, Action<Okatok>, CoordinatesFormatEnum, CardEditMode, Tuple<Action<bool>>>;
            if (parameters == null)
            {
                // Without matching data the card gets no view model or DataContext, and updateData
                // keeps its previous value.
                return;
            }
            updateData = parameters.Item5;
            viewModel = new OkatokDictionaryCardViewModel(parameters.Item1, parameters.Item2, parameters.Item3,
                                                          parameters.Item4, parameters.Item5, parameters.Item6,
                                                          parameters.Item7, parameters.Rest.Item1);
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
                // The command is created on first read and then reused, so every binding gets the
                // same instance.
                return cancelCommand ?? (cancelCommand = new RelayCommand(CancelExecuted)); 
            }
        }

        #endregion

        #region .ctor

        public OkatokDictionaryCard()
        {
            InitializeComponent();
            Loaded += OkatokDictionaryCard_Loaded;
        }

        #endregion

        #region Help methods

        private void OkatokDictionaryCard_Loaded(object sender, RoutedEventArgs e)
        {
            //if original ctrSubj was not available
            //set focus on located after ctrSubj ctrOkato
            if (this.ctrSubj.Visibility == Visibility.Visible)
            {
                ctrSubj.Focus();
            }
            else
            {
                ctrOkato.Focus();
            }
        }

        private void CancelExecuted()
        {
            if (updateData != null)
            {
                // The caller receives null instead of an entity, through the delegate the view
                // model was constructed with.
                updateData(null);
            }
        }
        #endregion
    }
}
