/*
 * Read-only card for one lease type record. Initialize takes a LeaseTypeViewModel and sets the
 * view title, then binds the card to itself. Cancelling collapses the parent control instead of
 * the card.
 */
using Priravo.Common.Model;
using Priravo.Client.ViewModel;
using Torsalin.GenUI.Controls;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using Torsalin.UI.MVVM;
using Priravo.Client;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для LeaseTypeDictionaryCard.xaml
    /// </summary>
    public partial class LeaseTypeDictionaryCard : UIPageContent
    {
        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // Built lazily once, so repeated reads of CancelCommand return the same
                // RelayCommand.
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(CancelAll);
                return cancelCommand;
            }
        }

        public Visibility SubjectFieldVisibility { get; private set; }
        public string Title { get; private set; }

        public LeaseTypeViewModel LeaseType { get; private set; }

        public LeaseTypeDictionaryCard()
        {
            InitializeComponent();
        }

        public override void Initialize(object data)
        {
            // Any other data, null included, returns early, and the card keeps its earlier
            // LeaseType, Title and DataContext.
            if (!(data is LeaseTypeViewModel leaseType))
                return;
            LeaseType = leaseType;
            Title = "Просмотр записи";
            // DataContext is assigned after the properties so that bindings, which refresh on this
            // change, see the new LeaseType and Title.
            DataContext = this;
        }
        
        /// <summary>
        /// Sets Visibility to Collapsed on the parent, so the parent's whole layout slot
        /// disappears.
        /// </summary>
        private void CancelAll()
        {
            ((Parent as Control).Visibility) = Visibility.Collapsed;
        }
    }
}
