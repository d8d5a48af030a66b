/*
 * Code-behind for an RNK edit card. Initialize expects a seven-value tuple with a non-nullable
 * Guid, builds a RnkDictionaryCardViewModel from it and binds it as the DataContext. Two commands
 * are exposed: CancelCommand passes null through the update callback, and SaveCommand calls the
 * view model's Save directly. The Save override goes through IPersistable instead. No load-time
 * focus handling is attached.
 */
using System;


using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.ViewModels;
using Data.Galretia.Model.Old;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    public partial class RNKDictionaryCard
    {
        #region Localisation

        #endregion

        #region Private

        /// <summary>
        /// This is the fifth tuple element, also given to the view model.
        /// </summary>
        private Action<RNK> updateData;

        private ICommand cancelCommand;
        private ICommand saveCommand;
        private RnkDictionaryCardViewModel viewModel;

        #endregion

        #region Public

        public override void Initialize(object data)
        {
            // Seven items fit in a plain Tuple, so no Rest nesting is needed; any other shape
            // yields null.
            var parameters = data as Tuple<RNK, string, string, Guid, Action<RNK>, CardEditMode, Action<bool>>;

            if (parameters == null)
            {
                // Returning here leaves viewModel null, which SaveExecuted checks for.
                return;
            }
            updateData = parameters.Item5;
            viewModel = new RnkDictionaryCardViewModel(parameters.Item1, parameters.Item2, parameters.Item3,
                                                          parameters.Item4, parameters.Item5, parameters.Item6,
                                                          parameters.Item7);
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
                return cancelCommand ?? (cancelCommand = new RelayCommand(CancelExecuted));
            }
        }
        public ICommand SaveCommand
        {
            get
            {
                // The command is lazily created once, like CancelCommand.
                return saveCommand ?? (saveCommand = new RelayCommand(SaveExecuted));
            }
        }

        #endregion

        #region .ctor

        public RNKDictionaryCard()
        {
            InitializeComponent();
        }

        #endregion

        #region Help methods

        private void CancelExecuted()
        {
            if (updateData != null)
            {
                // The caller receives null in place of an RNK.
                updateData(null);
            }
        }

        private void SaveExecuted()
        {
            // Saving is skipped when Initialize never created a view model.
            if (viewModel != null)
            {
                viewModel.Save();
            }
        }

        #endregion
    }
}
