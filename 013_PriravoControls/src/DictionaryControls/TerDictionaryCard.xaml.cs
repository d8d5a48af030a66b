/*
 * Code-behind for a card that shows one Ter record. Initialize takes the record, exposes it
 * through the Ter property and binds the control to itself, so the XAML bindings read Ter and
 * CancelCommand directly. On load the first field gets focus, and cancelling collapses the parent
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Data.Galretia.Model.Old;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    public partial class TerDictionaryCard : UIPageContent
	{
        private ICommand cancelCommand;

        /// <summary>
        /// Конструктор данных
        /// </summary>
        /// <param name="data"></param>
        public override void Initialize(object data)
        {
            // Any other argument, null included, returns early and leaves Ter and DataContext
            // untouched.
            var ter = data as Ter;
            if (ter == null)
                return;

            Ter = ter;

            DataContext = this;
        }

        /// <summary>
        /// Команда отмены
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Created on first read and reused, so every binding gets the same command
                // instance.
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(Cancel);
                return cancelCommand;
            }
        }

        /// <summary>
        /// Территория
        /// </summary>
        public Ter Ter { get; private set; }

        public TerDictionaryCard()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(TerDictionaryCardLoaded);
        }

        void TerDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrTer1.Focus();
        }

        /// <summary>
        /// Метод для коммандв
        /// </summary>
        private void Cancel()
        {
            (Parent as Control).Visibility = Visibility.Collapsed;
        }
	}
}
