/*
 * Hosts the editing card for an ALO record. Initialize unpacks a five-part tuple holding the
 * record, an update callback, a coordinate format, an edit mode and a bool callback. It builds a
 * view model from these and binds it as the data context. Saving goes through AsyncSave into the
 * inherited Save, and the cancel command passes null to the same update callback. Initialize must
 * accept a tuple before cancel can reach that callback.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Data.Galretia.Model.Old;
using Torsalin.Enums;
using Torsalin.GenUI.Enums;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Interaction logic for ALODictionaryCard.xaml
    /// </summary>
    public partial class ALODictionaryCard
    {

        #region Поля
        //-------------------------------------------------------
            
        /// <summary>
        /// Модель представлений.
        /// </summary>
        private ALODictionaryCardViewModel viewModel;

        /// <summary>
        /// Команда отмены.
        /// </summary>
        private ICommand cancelCommand;

        /// <summary>
        /// Закрытее карточки без сохранения.
        /// </summary>
        private Action<ALO> updateData;

        #endregion //Поля


        #region View methods
        //-------------------------------------------------------
        
        public override void Initialize(object data)
        {
            // A null argument or any argument that is not exactly this tuple type returns early.
            // The card is then left with no view model, no data context and no callback.
            var packedParam = data as Tuple<ALO, Action<ALO>, CoordinatesFormatEnum, CardEditMode, Action<bool>>;
            if (packedParam == null)
            {
                return;
            }

            // The callback is kept here as well as handed to the view model, so CancelExecuted can
            // call it directly without going through the view model.
            this.updateData = packedParam.Item2;
            this.viewModel = new ALODictionaryCardViewModel(packedParam.Item1, packedParam.Item2, packedParam.Item3, packedParam.Item4, packedParam.Item5);
            this.DataContext = viewModel;
        }

        protected override bool AsyncSave()
        {
            return this.Save();
        }
        #endregion //View methods


        #region Свойства
        //-------------------------------------------------------

        /// <summary>
        /// Команда отмены.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // The command is created on first read and cached, so every binding gets the same
                // instance.
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new RelayCommand(this.CancelExecuted);
                }

                return this.cancelCommand;
            }
        }

        #endregion //Свойства


        #region Конструкторы
        //-------------------------------------------------------

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ALODictionaryCard()
        {
            this.InitializeComponent();
            this.Loaded += this.ALODictionaryCardLoaded;
            // Registers the wait indicator from the markup with the base class; it must come after
            // InitializeComponent has created the control.
            this.WaitControl = this.ctrWait;
        }

        #endregion //Конструкторы


        #region Обработчики событий
        //-------------------------------------------------------

        /// <summary>
        /// Обработчик события загрузки.
        /// </summary>
        private void ALODictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            // Устанавливается фокус на элементы при загрузке карточки.
            this.ctrLat.Focus();
        }
        #endregion //Обработчики событий


        #region Обработчики команд
        //-------------------------------------------------------

        /// <summary>
        /// Отмена закрытия вкладки.
        /// </summary>
        private void CancelExecuted()
        {
            // Until Initialize accepts a tuple, this field is null and cancel does nothing.
            if (this.updateData != null)
            {
                this.updateData(null);
            }
        }


        #endregion //Обработчики команд

    }
}
