/*
 * Shows one post type record as a read-only card: Initialize takes the record's view model and
 * publishes it with a fixed title for the XAML bindings, and CancelCommand hides the host control.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Client.ViewModel;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для PostTypeDictionaryCard.xaml
    /// </summary>
    public partial class PostTypeDictionaryCard : UIPageContent
    {
        /// <summary>
        /// Returns without changes unless data is a PostTypeViewModel, so null leaves PostType,
        /// Title and DataContext unset.
        /// </summary>
        public override void Initialize(object data)
        {
            if (!(data is PostTypeViewModel posttype))
            {
                return;
            }
            PostType = posttype;
            Title = "Просмотр записи";
            // Set last, so bindings first evaluate with PostType and Title already in place.
            DataContext = this;
        }

        #region Реализация карточки Типа должности

        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(CancelAll)); }
        }
        private ICommand cancelCommand;

        public string Title { get; private set; }
        public PostTypeViewModel PostType { get; private set; }

        public PostTypeDictionaryCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Collapses the parent control, hiding the card along with its host.
        /// </summary>
        private void CancelAll()
        {
            (Parent as System.Windows.Controls.Control).Visibility = Visibility.Collapsed;
        }


        #endregion
    }
}
