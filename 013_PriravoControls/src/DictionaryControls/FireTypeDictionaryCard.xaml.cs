/*
 * Read-only card for one fire type record. Initialize stores the given view model and a title,
 * then makes the card its own DataContext. The cancel command hides the control that contains the
 * card.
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
    /// Логика взаимодействия для FireTypeDictionaryCard.xaml
    /// </summary>
    public partial class FireTypeDictionaryCard : UIPageContent
    {
        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // Created on the first read and cached, so every binding receives the same command
                // instance.
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(CancelAll);
                return cancelCommand;
            }
        }

        public string Title { get; private set; }

        public FireTypeViewModel FireType { get; private set; }

        public FireTypeDictionaryCard()
        {
            InitializeComponent();
        }

        public override void Initialize(object data)
        {
            // Data of any other type, including null, leaves FireType, Title and DataContext
            // unchanged.
            if (!(data is FireTypeViewModel fireType))
                return;
            FireType = fireType;
            Title = "Просмотр записи";
            // Set last because bindings refresh when DataContext changes, so they read FireType
            // and Title after both are filled.
            DataContext = this;
        }
        
        private void CancelAll()
        {
            ((Parent as Control).Visibility) = Visibility.Collapsed;
        }
        
    }
}
