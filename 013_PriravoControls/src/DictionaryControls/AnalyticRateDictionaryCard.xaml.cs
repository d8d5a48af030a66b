/*
 * Hosts the editing card for an analytic rate. Initialize unpacks a four-part tuple holding the
 * record, an update callback, an edit mode and a bool callback, then binds a new view model built
 * from them. Both the save command and AsyncSave lead to saving: AsyncSave asks the view model
 * directly, while the command calls the inherited Save. Cancel passes null to the same update
 * callback.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Enums;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Interaction logic for AnalyticRateDictionaryCard.xaml
    /// </summary>
    public partial class AnalyticRateDictionaryCard
    {

        #region Поля

        /// <summary>
        /// Команда сохранения.
        /// </summary>
        private ICommand saveCommand;

        /// <summary>
        /// Команда отмены.
        /// </summary>
        private ICommand cancelCommand;

        /// <summary>
        /// Закрытее карточки без сохранения.
        /// </summary>
        private Action<AnalyticRate> updateData;

        /// <summary>
        /// Модель представлений.
        /// </summary>
        private AnalyticRateDictionaryCardViewModel viewModel;
        #endregion //Fields

        #region View methods
        //-------------------------------------------------------
        
        public override void Initialize(object data)
        {
            // A null argument or any other argument type returns early, leaving the view model,
            // the data context and the callback unset.
            var packedParam = data as Tuple<AnalyticRate, Action<AnalyticRate>, CardEditMode, Action<bool>>;
            if (packedParam == null)
            {
                return;
            }

            // The callback is kept here as well as passed to the view model, so CancelExecuted can
            // call it directly.
            this.updateData = packedParam.Item2;
            this.viewModel = new AnalyticRateDictionaryCardViewModel(packedParam.Item1, packedParam.Item2, packedParam.Item3, packedParam.Item4);
            this.DataContext = this.viewModel;
        }

        protected override bool AsyncSave()
        {
            // The view model's own result decides whether the asynchronous save succeeded.
            return this.viewModel.Save();
        }
        #endregion //View methods


        #region Свойства

        /// <summary>
        /// Команда отмены.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // The command is built on first read and cached, so bindings always receive one
                // instance.
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new RelayCommand(this.CancelExecuted);
                }

                return this.cancelCommand;
            }
        }

        /// <summary>
        /// Команда сохранения.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (this.saveCommand == null)
                {
                    // The lambda discards the bool that Save returns, because a RelayCommand
                    // action has no result.
                    this.saveCommand = new RelayCommand(() => { this.Save(); });
                }

                return this.saveCommand;
            }
        }

        #endregion //Свойства


        #region Конструкторы
        //-------------------------------------------------------

        /// <summary>
        /// Конструктор.
        /// </summary>
        public AnalyticRateDictionaryCard()
        {
            this.InitializeComponent();
            this.Loaded += this.AnalyticRateDictionaryCard_Loaded;
            // Registers the markup's wait indicator with the base class once the controls exist.
            this.WaitControl = this.ctrWait;
        }
        #endregion //Конструкторы


        #region Обработчики событий
        //-------------------------------------------------------

        /// <summary>
        /// Обработчик события загрузки.
        /// </summary>
        private void AnalyticRateDictionaryCard_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the subject field only while it is Visible; for Hidden or Collapsed,
            // the date field gets focus instead.
            if (this.ctrSubj.Visibility == Visibility.Visible)
            {
                this.ctrSubj.Focus();
            }
            else
            {
                this.ctrDate.Focus();
            }
        }

        #endregion //Обработчики событий


        #region Обработчики команд
        //-------------------------------------------------------

        /// <summary>
        /// Отмена закрытия вкладки.
        /// </summary>
        private void CancelExecuted()
        {
            // This field is null until Initialize accepts a tuple, and in that case cancel is a
            // no-op.
            if (this.updateData != null)
            {
                this.updateData(null);
            }
        }
        #endregion //Обработчики команд
    }
}
