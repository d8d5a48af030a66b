/*
 * Code-behind for a card that edits a Zona record. Initialize unpacks a tuple of the record, an
 * update callback and an edit mode, builds a view model from them and binds it as the DataContext.
 * Save hands the work entirely to that view model. Cancelling passes null to the update callback.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Data.Galretia.Model.Old;

using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;

using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    public partial class ZonaDictionaryCard : PersistablePageContent
	{
        private ICommand cancelCommand;

        private Action<Zona> updateData;
        private ZonaDictionaryCardViewModel viewModel;
        /// <summary>
        /// Конструктор данных
        /// </summary>
        /// <param name="data"></param>
        public override void Initialize(object data)
        {
            // A null argument or one of another type returns early, so viewModel stays null.
            var dataTuple = data as Tuple<Zona, Action<Zona>, CardEditMode>;
            if (dataTuple == null)
                return;

            updateData = dataTuple.Item2;

            viewModel = new ZonaDictionaryCardViewModel(dataTuple.Item1, dataTuple.Item2, dataTuple.Item3);
            DataContext = viewModel;
        }

        public override bool Save()
        {
            // Unlike the list pages, this does not call base.Save, so the result comes from the
            // view model alone.
            return ((IPersistable)viewModel).Save();
        }

        /// <summary>
        /// Команда отмены
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Built on first read and reused by later bindings.
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(CancelExecuted);
                return cancelCommand;
            }
        }

        public ZonaDictionaryCard()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(ZonaDictionaryCardLoaded);
        }

        void ZonaDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrnKrupSquare.Focus();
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
