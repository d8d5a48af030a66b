/*
 * Code-behind for a card that edits the territory characteristics of a Ter record. Initialize
 * unpacks a tuple of the record, an update callback, an edit mode and a bool callback, builds a
 * view model from all four and makes it the DataContext. AsyncSave hands saving to that view
 * model. Cancelling calls the update callback with null.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Data.Galretia.Model.Old;

using Torsalin.GenUI.Enums;

using Torsalin.UI.MVVM;
using Priravo.Controls.DictionaryControls.Views.Dictionary;

namespace Priravo.Controls.DictionaryControls
{
    public partial class TerritoryCharacteristicDictionaryCard : WaitablePersistablePageContent
	{
        private ICommand cancelCommand;

        private TerritoryCharacteristicDictionaryCardViewModel viewModel;
        private Action<Ter> updateData;
        /// <summary>
        /// Конструктор данных
        /// </summary>
        /// <param name="data"></param>
        public override void Initialize(object data)
        {
            // The argument's type must match this tuple type exactly. Anything else returns early,
            // so viewModel stays null and DataContext does not change.
            var dataTuple = data as Tuple<Ter, Action<Ter>, CardEditMode, Action<bool>>;
            if (dataTuple == null)
                return;

            // Kept outside the view model so that cancelling can call it directly.
            updateData = dataTuple.Item2;
            viewModel = new TerritoryCharacteristicDictionaryCardViewModel(dataTuple.Item1,
                dataTuple.Item2, dataTuple.Item3, dataTuple.Item4);
            DataContext = viewModel;
        }

        protected override bool AsyncSave()
        {
            return viewModel.Save();
        }

        /// <summary>
        /// Команда отмены
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(CancelExecuted);
                return cancelCommand;
            }
        }

        public TerritoryCharacteristicDictionaryCard()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(TerritoryCharacteristicDictionaryCard_Loaded);

            // Для ожидания
            WaitControl = ctrWait;
        }

        void TerritoryCharacteristicDictionaryCard_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to ctrSubj when it is visible and otherwise to ctrForestFondSquare.
            if (ctrSubj.Visibility == Visibility.Visible)
                ctrSubj.Focus();
            else
                ctrForestFondSquare.Focus();
        }

        /// <summary>
        /// Метод для коммандв
        /// </summary>
        private void CancelExecuted()
        {
            // Does nothing when Initialize never received a valid tuple.
            if (updateData != null)
                updateData(null);
        }
	}
}
