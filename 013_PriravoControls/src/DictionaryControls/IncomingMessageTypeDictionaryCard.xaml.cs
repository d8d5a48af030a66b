/*
 * Edits one incoming message type record, with a wait indicator during saves. Initialize unpacks a
 * four-part tuple into a new card view model, which becomes the binding source. The base class's
 * save path calls AsyncSave, which delegates to that view model. Cancel reports back through the
 * same callback with null, and the name field takes focus when the card loads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Torsalin.GenUI.Enums;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.Controls;

using Data.Galretia.Model.Old;

using Priravo.Controls.DictionaryControls.Views.Dictionary;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Класс карточки типа входного сообщения
    /// </summary>
    public partial class IncomingMessageTypeDictionaryCard : WaitablePersistablePageContent
    {
        #region Fields

        /// <summary>
        /// Built lazily by CancelCommand and reused afterwards.
        /// </summary>
        private ICommand cancelCommand;
        /// <summary>
        /// Created only in Initialize; AsyncSave relies on it.
        /// </summary>
        private IncomingMessageTypeDictionaryCardViewModel viewModel;
        /// <summary>
        /// The callback from the tuple's second item. Cancel invokes it with null.
        /// </summary>
        private Action<IncomingMessageType> updateData;

        #endregion Fields


        #region Constructors

        public IncomingMessageTypeDictionaryCard()
        {
            InitializeComponent();
            // Focus can only move once the visual tree exists, so it waits for Loaded rather than
            // happening in the constructor.
            Loaded += IncomingMessageTypeDictionaryCardLoaded;
            // Hands the wait element from the markup to the base class, which shows it while work
            // runs.
            WaitControl = ctrWait;
        }

		#endregion Constructors


        #region Base Overrides Functions

        public override void Initialize(object data)
        {
            // The items are, in order: the record, the result callback, the edit mode, and an
            // Action<bool>. All four go unchanged to the view model.
            Tuple<IncomingMessageType, Action<IncomingMessageType>, CardEditMode, Action<bool>> creationData
                = data as Tuple<IncomingMessageType, Action<IncomingMessageType>, CardEditMode, Action<bool>>;
            // A different or null argument returns early, leaving viewModel and updateData unset.
            if (creationData == null)
                return;
            // Kept here as well as in the view model, so CancelExecuted can call it without going
            // through the view model.
            updateData = creationData.Item2;
            viewModel = new IncomingMessageTypeDictionaryCardViewModel(creationData.Item1, creationData.Item2, creationData.Item3, creationData.Item4);
			DataContext = viewModel;
        }

        /// <summary>
        /// The returned bool is the result of the view model's Save.
        /// </summary>
        protected override bool AsyncSave()
        {
            return (viewModel.Save());
        }

        #endregion Base Overrides Functions


        #region Commands

        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(CancelExecuted);

                return cancelCommand;
            }
        }

        #endregion Commands


        #region Methods

        /// <summary>
        /// Puts the cursor in the name field as soon as the card appears.
        /// </summary>
        private void IncomingMessageTypeDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrName.Focus();
        }

        /// <summary>
        /// Calling the callback with null instead of a record tells the caller that editing was
        /// cancelled. When no callback was supplied, cancelling does nothing.
        /// </summary>
        private void CancelExecuted()
        {
            if (updateData != null)
                updateData(null);
        }

        #endregion Methods
    }
}
