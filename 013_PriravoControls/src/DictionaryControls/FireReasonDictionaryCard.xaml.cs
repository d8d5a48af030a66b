/*
 * Shows one fire reason record for viewing. Initialize keeps the supplied view model in
 * FireReason, sets a fixed title and makes the card its own DataContext. CancelCommand hides the
 * hosting control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Torsalin.GenUI.Controls;
using Torsalin.UI.MVVM;

using Priravo.Client.ViewModel;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Класс карточки типа причины пожара
    /// </summary>
    public partial class FireReasonDictionaryCard : UIPageContent
    {
        #region Fields

        /// <summary>
        /// Filled on the first access to CancelCommand; later reads return this instance.
        /// </summary>
        private ICommand cancelCommand;		

        #endregion Fields


        #region Constructors

        public FireReasonDictionaryCard()
        {
            InitializeComponent();
        }

        #endregion Constructors


        #region Base Overrides Functions

        public override void Initialize(object data)
        {
            FireReasonViewModel viewModel = data as FireReasonViewModel;
            // For any other argument, including null, the card keeps its old DataContext and null
            // properties.
            if (viewModel == null)
                return;
            FireReason = viewModel;
            Title = "Просмотр записи";
            // Comes after the property assignments, so re-evaluated bindings already see
            // FireReason and Title.
            DataContext = this;
        }

        #endregion Base Overrides Functions


        #region Commands

        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(CancelAll);

                return cancelCommand;
            }
        }

        #endregion Commands


        #region Properties

        public string Title { get; private set; }

        public FireReasonViewModel FireReason { get; private set; }

        #endregion Properties


        #region Methods

        /// <summary>
        /// Hides the parent container instead of the card; the host stays in the tree and can be
        /// shown again.
        /// </summary>
        private void CancelAll()
        {
            (Parent as Control).Visibility = Visibility.Hidden;
        }

        #endregion Methods
    }
}
