/*
 * Edit card for one LS record. Initialize unpacks a tuple of the record, a callback and an edit
 * mode into a view model and makes it the DataContext. Save hands off to that view model through
 * IPersistable, and Cancel reports back by passing null to the same callback.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.UI.MVVM;
using System.Windows.Controls;
using Torsalin.GenUI.Interfaces;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для LSDictionaryCard.xaml
    /// </summary>
    public partial class LSDictionaryCard
    {
        private ICommand _cancelCommand;
        private Action<LS> _updateData;
        private LSDictionaryCardViewModel viewModel;
        public override void Initialize(object data)
        {
            // If the data is anything other than this exact tuple type, the card is left without a
            // view model, and Save depends on one being set.
            var mydata = data as Tuple<LS, Action<LS>, CardEditMode>;
            if (mydata == null) return;

            _updateData = mydata.Item2;
            viewModel = new LSDictionaryCardViewModel(mydata.Item1, mydata.Item2, mydata.Item3);
            DataContext = viewModel;
        }

        public override bool Save()
        {
            return ((IPersistable)viewModel).Save();
        }

        public ICommand CancelCommand
        {
            // The command is created on first access and reused on every later access.
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(CancelExecuted)); }
        }

        public LSDictionaryCard()
        {
            InitializeComponent();
            Loaded += LsDictionaryCardLoaded;
        }

        void LsDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            // Focus is set in Loaded because the control must be in the visual tree before it can
            // take focus.
            ctrNomer.Focus();
        }

        void CancelExecuted()
        {
            // The caller receives null through its callback when the card is cancelled.
            if(_updateData != null) _updateData(null);
        }

    }
}
