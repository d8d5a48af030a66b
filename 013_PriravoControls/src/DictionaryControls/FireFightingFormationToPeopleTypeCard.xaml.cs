namespace Priravo.Controls.DictionaryControls
{
    using Data.Galretia.Model.Old;
    using Torsalin.GenUI.Enums;

    using Torsalin.UI.MVVM;
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Логика взаимодействия с карточкой "Добавить/Редактировать связь ЛПФ с типом команд".
    /// </summary>
    public partial class FireFightingFormationToPeopleTypeCard
    {
        /// <summary>
        /// Обновить данные.
        /// </summary>
        private Action<FireFightingFormationToPeopleType> updateData;

        /// <summary>
        /// Команда отмены.
        /// </summary>
        private RelayCommand cancelCommand;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="FireFightingFormationToPeopleTypeCard"/>.
        /// </summary>
        public FireFightingFormationToPeopleTypeCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Команда отмены.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    cancelCommand = new RelayCommand(CancelExecuted);
                }

                return cancelCommand;
            }
        }

        /// <summary>
        /// Инициализация данных.
        /// </summary>
        /// <param name="data">Данные.</param>
        public override void Initialize(object data)
        {
            // Only this exact tuple shape is accepted: item, update callback, mode, dirty
            // callback. Any other data leaves the card with no DataContext and no error shown.
            var editData = data as Tuple<FireFightingFormationToPeopleType, Action<FireFightingFormationToPeopleType>, CardEditMode, Action<bool>>;

            if (editData == null)
            {
                return;
            }

            // The callback is kept here as well so Cancel can report a close without a save by
            // passing null.
            updateData = editData.Item2;

            DataContext = new FireFightingFormationToPeopleTypeCardViewModel(
                editData.Item1,
                editData.Item2,
                editData.Item3,
                editData.Item4); 
        }

        /// <summary>
        /// Выполнить команду Отмена.
        /// </summary>
        private void CancelExecuted()
        {
            if (updateData != null)
            {
                updateData(null);
            }
        }
    }
}
