/*
 * Shows one fire-fighting formation record for viewing. Initialize takes the record's view model,
 * fills the properties and binds the card to itself. CancelCommand hides the card's parent
 * control.
 */
using Priravo.Client.ViewModel;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Priravo.Controls.DictionaryControls
{
    public partial class FireFightingFormationDictionaryCard : UIPageContent
    {
        ICommand cancelCommand;

        public override void Initialize(object data)
        {
            FireFightingFormationViewModel ff = data as FireFightingFormationViewModel;
            // Null, or data of any other type, returns before the properties or DataContext are
            // set.
            if (ff == null)
                return;

            FireFightingFormation = ff;
            Title = "Просмотр записи";
            // DataContext is assigned last because Title and FireFightingFormation raise no change
            // notifications, so bindings must first read them after both are filled.
            DataContext = this;
        }

        public ICommand CancelCommand
        {
            get
            {
                // The command is created on first read and reused after that.
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(CancelAll);

                return cancelCommand;
            }
        }

        public string Title { get; private set; }
        public FireFightingFormationViewModel FireFightingFormation { get; private set; }

        public FireFightingFormationDictionaryCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Parent is cast to Control, so this only works when the card sits directly inside a
        /// Control. That whole parent is collapsed, not just the card.
        /// </summary>
        void CancelAll()
        {
            ((Parent as Control)).Visibility = Visibility.Collapsed;
        }
    }
}
