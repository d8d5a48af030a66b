/*
 * Shows one not-landing reason record as a read-only card: Initialize takes that record's view
 * model and binds it with a fixed title, and CancelCommand collapses the host control.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Client.ViewModel;
using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для NotLandingReasonDictionaryCard.xaml
    /// </summary>
    public partial class NotLandingReasonDictionaryCard : UIPageContent
    {
        /// <summary>
        /// Only a NotLandingReasonViewModel is accepted; null or any other type returns early and
        /// leaves the card unbound.
        /// </summary>
        public override void Initialize(object data)
        {
            if (!(data is NotLandingReasonViewModel notlandingreason))
            {
                return;
            }
            NotLandingReason = notlandingreason;
            Title = "Просмотр записи";
            // Assigned after the properties, so the XAML bindings read values that are already
            // set.
            DataContext = this;

        }

        #region Реализация карточки Причины неприземления

        /// <summary>
        /// Created on first read and cached, so each binding receives the same command instance.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(CancelAll)); }
        }
        private ICommand cancelCommand;

        public string Title { get; private set; }
        public NotLandingReasonViewModel NotLandingReason { get; private set; }

        public NotLandingReasonDictionaryCard()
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
