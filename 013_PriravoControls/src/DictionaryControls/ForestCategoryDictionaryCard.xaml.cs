/*
 * Shows one forest category record as a read-only card: Initialize takes the record's view model
 * and publishes it with a fixed title for the XAML bindings, and CancelCommand hides the host
 * control.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Client.ViewModel;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для ForestCategoryDictionaryCard.xaml
    /// </summary>
    public partial class ForestCategoryDictionaryCard : UIPageContent
    {
        /// <summary>
        /// Returns without changes unless data is a ForestCategoryViewModel, so null or any other
        /// type leaves the card unbound.
        /// </summary>
        public override void Initialize(object data)
        {
            if (!(data is ForestCategoryViewModel forestcategory))
            {
                return;
            }
            ForestCategory = forestcategory;
            Title = "Просмотр записи";
            // Set after the properties, so bindings first read values that are already filled in.
            DataContext = this;
        }

        #region Реализация карточки Категории защитности

        /// <summary>
        /// Built lazily on first read and cached in cancelCommand, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(CancelAll)); }
        }
        private ICommand cancelCommand;

        public string Title { get; private set; }
        public ForestCategoryViewModel ForestCategory { get; private set; }

        public ForestCategoryDictionaryCard()
        {
            InitializeComponent();
        }

        private void CancelAll()
        {
            (Parent as System.Windows.Controls.Control).Visibility = Visibility.Collapsed;
        }


        #endregion
    }
}
