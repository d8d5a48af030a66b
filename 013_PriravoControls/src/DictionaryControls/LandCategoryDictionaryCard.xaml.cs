/*
 * Shows one land category record as a read-only card: Initialize takes the record's view model and
 * exposes it with a fixed title to the XAML bindings, and CancelCommand hides the host control.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Client.ViewModel;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для LandCategoryDictionaryCard.xaml
    /// </summary>
    public partial class LandCategoryDictionaryCard : UIPageContent
    {
        public override void Initialize(object data)
        {
            // Data that is not a LandCategoryViewModel, null included, makes this return early
            // with nothing bound.
            if (!(data is LandCategoryViewModel landcategory))
            {
                return;
            }
            LandCategory = landcategory;
            Title = "Просмотр записи";
            // Set last, so bindings first evaluate with LandCategory and Title already assigned.
            DataContext = this;
        }

        #region Реализация карточки Категории земель

        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(CancelAll)); }
        }
        private ICommand cancelCommand;

        public string Title { get; private set; }
        public LandCategoryViewModel LandCategory { get; private set; }

        public LandCategoryDictionaryCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides the card by collapsing its parent control rather than removing it.
        /// </summary>
        private void CancelAll()
        {
            (Parent as System.Windows.Controls.Control).Visibility = Visibility.Collapsed;
        }


        #endregion
    }
}
