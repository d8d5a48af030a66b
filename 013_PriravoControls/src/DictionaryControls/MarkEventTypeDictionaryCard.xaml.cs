/*
 * Hosts an edit card for a MarkEventType. Initialize expects a tuple of the entity and a callback,
 * builds a view model from both and makes it the DataContext; any other data leaves the card
 * unbound. The card focuses its name field once loaded, and CancelCommand hides the card by
 * collapsing its parent control.
 */
using System;
using System.Windows.Input;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using Priravo.Controls.DictionaryControls.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Controls.DictionaryControls
{
    public partial class MarkEventTypeDictionaryCard : UIPageContent
    {
        private ICommand cancelCommand;

        public override void Initialize(object data)
        {
            var param = data as Tuple<MarkEventType, Action<MarkEventType>>;
            if (param == null)
                return;
            var viewModel = new MarkEventTypeDictionaryCardViewModel(param.Item1, param.Item2);
            DataContext = viewModel;
        }

        public ICommand CancelCommand
        {
            // Created on first read and then reused, so bindings always get the same command
            // instance.
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(Cancel)); }
        }

        public MarkEventTypeDictionaryCard()
        {
            InitializeComponent();
            this.Loaded += MarkEventTypeDictionaryCardLoaded;
        }

        void MarkEventTypeDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrName.Focus();
        }

        private void Cancel()
        {
            var par = Parent as Control;
            if (par !=null) par.Visibility = Visibility.Collapsed;
        }
    }
}
