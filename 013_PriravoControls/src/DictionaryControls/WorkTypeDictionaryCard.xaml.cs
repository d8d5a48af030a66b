/*
 * Read-only card for one work type record. Initialize accepts a WorkTypeViewModel, sets the view
 * title and makes the card its own binding source. The cancel command collapses the parent
 * control.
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
    /// Логика взаимодействия для WorkTypeDictionaryCard.xaml
    /// </summary>
    public partial class WorkTypeDictionaryCard : UIPageContent
    {
        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // Lazily created on first access and then reused, so every binding to
                // CancelCommand shares one RelayCommand.
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(CancelAll);
                return cancelCommand;
            }
        }

        public Visibility SubjectFieldVisibility { get; private set; }
        public string Title { get; private set; }

        public WorkTypeViewModel WorkType { get; private set; }

        public WorkTypeDictionaryCard()
        {
            InitializeComponent();
        }

        public override void Initialize(object data)
        {
            // Null or data of another type returns at once and leaves WorkType, Title and
            // DataContext as they were.
            if (!(data is WorkTypeViewModel workType))
                return;
            WorkType = workType;
            Title = "Просмотр записи";
            // Set after WorkType and Title because bindings refresh when DataContext changes and
            // would otherwise read empty values.
            DataContext = this;
        }
        
        /// <summary>
        /// Collapses the parent control rather than this card, so the parent's layout space is
        /// freed as well.
        /// </summary>
        private void CancelAll()
        {
            ((Parent as Control).Visibility) = Visibility.Collapsed;
        }
        
    }
}
