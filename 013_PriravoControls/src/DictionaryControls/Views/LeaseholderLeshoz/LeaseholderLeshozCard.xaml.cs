/*
 * Edits one leaseholder-to-Leshoz link in a card whose view model is built from the data passed to
 * Initialize. SaveCommand calls the inherited Save, and AsyncSave delegates to the view model's
 * Save. CancelCommand reports null through the callback taken from the same data. Choosing a
 * Leshoz asks the view model to refresh its dependent list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torsalin.UI.MVVM;
using System.Windows.Input;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Enums;

using Torsalin.UI.WPF.Helpers;
using Priravo.Controls.DictionaryControls.ViewModels;

namespace Priravo.Controls.DictionaryControls.Views.LeaseholderLeshoz
{
    /// <summary>
    /// Логика взаимодействия для LeaseholderLeshozCard.xaml
    /// </summary>
    public partial class LeaseholderLeshozCard
    {
        #region Fields

        private ICommand saveCommand = null;
        private ICommand cancelCommand = null;
        private Action<Data.Galretia.Model.Old.LeaseholderLeshoz> updateData;
        private LeaseholderLeshozCardViewModel viewModel = null;

        #endregion

        #region Override

        public override void Initialize(object data)
        {
            // Any data other than this exact six-item tuple is ignored, which leaves the card
            // without a view model or callback.
            var t = data as Tuple<Data.Galretia.Model.Old.LeaseholderLeshoz, Action<Data.Galretia.Model.Old.LeaseholderLeshoz>, CardEditMode, Action<bool>, Guid, int>;
            if (t == null)
                return;
            
            // Kept so that CancelExecuted can report through the same callback the view model
            // received.
            updateData = t.Item2;

            viewModel = new LeaseholderLeshozCardViewModel(t.Item1, t.Item2, t.Item3, t.Item4, t.Item5, t.Item6);
            DataContext = viewModel;
        }

        protected override bool AsyncSave()
        {
            return viewModel.Save();
        }

        #endregion

        #region Command

        public ICommand CancelCommand
        {
            // Commands are created on first access and cached, so bindings always get the same
            // instance.
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(CancelExecuted)); }
        }

        public ICommand SaveCommand
        {
            get { return saveCommand ?? (saveCommand = new RelayCommand(() => Save())); }
        }
        #endregion

        #region Constructor

        public LeaseholderLeshozCard()
        {
            InitializeComponent();
            Loaded += LeaseholderLeshozCard_Loaded;

            WaitControl = ctrWait;
        }

        void LeaseholderLeshozCard_Loaded(object sender, RoutedEventArgs e)
        {
            ctrLeshoz.Focus();
        }

        #endregion

        #region Methods

        void CancelExecuted()
        {
            if (updateData != null)
            {
                // Passing null reports a cancel with no entity.
                updateData(null);
            }
        }

        #endregion

        private void ctrLeshoz_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo == null)
            {
                return;
            }

            Leshoz leshoz = combo.SelectedItem as Leshoz;
            // A cleared or non-Leshoz selection leaves the list unchanged.
            if (leshoz == null)
            {
                return;
            }

            viewModel.RefrashLesvoList(leshoz);
        }
    }
}
