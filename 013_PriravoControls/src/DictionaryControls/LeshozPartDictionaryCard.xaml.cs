using System;
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.DictionaryControls.Views.Dictionary;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Enums;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
	/// Логика взаимодействия для LeshozPartDictionaryCard.xaml.
	/// </summary>
	public partial class LeshozPartDictionaryCard : WaitablePersistablePageContent
	{
        #region Fields.

        private ICommand cancelCommand;

		private LeshozPartDictionaryCardViewModel viewModel;

        private Action<LeshozPart> updateData;

		#endregion
		
		#region Operation.

		/// <summary>
		/// Данная метод выполняется, сразу после создания формы элемента словаря и
		///		позволяет передать необходимые параметры.
		/// </summary>
		/// <param name="data">Класс содержащий в себя необходимые данные для
		///		инициализации.</param>
		public override void Initialize(object data)
		{
            // Initialize expects exactly this tuple: the item, the result callback, the edit mode
            // and a bool callback; any other argument leaves the card without a view model.
            Tuple<LeshozPart, Action<LeshozPart>, CardEditMode, Action<bool>> infoData = data as
                Tuple<LeshozPart, Action<LeshozPart>, CardEditMode, Action<bool>>;
			if (infoData == null) return;

            // The result callback is kept so that cancelling can report null to the caller.
            this.updateData = infoData.Item2;

            this.viewModel =
                new LeshozPartDictionaryCardViewModel(infoData.Item1, infoData.Item2, infoData.Item3, infoData.Item4);
			this.DataContext = this.viewModel;
		}

		/// <summary>
		/// Позволяет выполнить сохранение данных об элементе словаря.
		/// </summary>
		protected override bool AsyncSave()
		{
			// Save relies on Initialize having received a valid tuple; otherwise viewModel is null
			// here.
			return this.viewModel.Save();
		}

		#endregion
		
		#region Properties.
		
		/// <summary>
		/// Команда для выполнения отмены внесения изменений в текущий элемента словаря.
		/// </summary>
		public ICommand CancelCommand
		{
			get
			{
				// The command is created once and reused, so bindings always see the same
				// instance.
				if (this.cancelCommand == null)
					this.cancelCommand = new RelayCommand(this.CancelExecuted);
				return this.cancelCommand;
			}
		}

		#endregion
		
		#region Constructors.

		/// <summary>
		/// Создает и инициализирует форму визуального отображения карточки элемента
		///		словаря.
		/// </summary>
		public LeshozPartDictionaryCard()
		{
			this.InitializeComponent();

			this.Loaded += this.LeshozPartDictionaryCardLoaded;
			// The base class shows ctrWait while a save is in progress.
			this.WaitControl = this.ctrWait;
		}

		#endregion
		
		#region Handlers events.

		/// <summary>
		/// Перемещает фокус панели ввода наименования элемента словаря, после того как форма
		///		была успешно инициализирована.
		/// </summary>
		private void LeshozPartDictionaryCardLoaded(object sender, RoutedEventArgs e)
		{
			// Focus is set on Loaded because the text box cannot take focus before it is in the
			// visual tree.
			this.ctrName.Focus();
		}
		
		/// <summary>
		/// Выполняет обработку события отмены внесения изменений в текущий словарь.
		/// </summary>
		private void CancelExecuted()
		{
            // Passing null to the callback signals that no item was saved.
            this.updateData?.Invoke(null);
		}

		#endregion
	}
}
