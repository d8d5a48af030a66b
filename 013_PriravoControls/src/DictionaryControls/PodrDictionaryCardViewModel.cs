namespace Priravo.Controls.DictionaryControls
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;

    using Data.Galretia.Model.Old;

    using Torsalin.Common.Querying;
    using Torsalin.Exceptions;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.MVVM;

    using Priravo.Controls.DictionaryControls.ViewModels.NaletDictionaries;

    using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

    /// <summary>
    /// Карточка таблицы "Подразделения"
    /// </summary>
    public class PodrDictionaryCardViewModel : ViewModelBase, IPersistable
    {
        /// <summary>Действие обновления строки таблице в гриде, для которой вызвана карточка</summary>
        private Action<Podr> updateData;

        /// <summary>Комманда сохранения данных.</summary>
        private ICommand saveCommand;

        /// <summary>Подразделение</summary>
        /// <value>Подразделение</value>
        public Podr Podr { get; private set; }

        /// <summary>Статус сохранения</summary>
        /// <value>Всегда <c>false</c>.</value>
        public bool IsDirty => false;

        /// <summary>Заголовок карточки.</summary>
        /// <value>Заголовок окна.</value>
        public string Title { get; private set; }

        /// <summary>Выводимое пользователю сообщение об ошибке</summary>
        private string userText;

        /// <summary>
        /// Выводимое пользователю сообщение об ошибке
        /// </summary>
        public string UserText
        {
			get { return userText; }
			set
			{
				if (userText != value)
				{
					userText = value;
				}
				// The change notification is raised even when the value is unchanged, so setting
				// the same error text again still notifies the view.
				RaisePropertyChanged(nameof(UserText));
			}
		}

        /// <summary>Видимость кнопок редактирования.</summary>
        private Visibility editorButtonsVisibility;

        /// <summary>
        /// Видимость кнопок редактирования.
        /// </summary>
        public Visibility EditorButtonsVisibility
        {
			get { return editorButtonsVisibility; }
			private set
			{
				if (editorButtonsVisibility != value)
				{
					editorButtonsVisibility = value;
					RaisePropertyChanged(nameof(EditorButtonsVisibility));
				}
			}
		}

        /// <summary>Только для чтения.</summary>
        private bool isReadOnly;

        /// <summary>
        /// <c>true</c> Только для чтения; <c>false</c> Доступно редактирование.
        /// </summary>
        /// <value>Только для чтения.</value>
        public bool IsReadOnly
        {
			get { return isReadOnly; }
			private set
            {
				if (isReadOnly != value)
				{
					isReadOnly = value;
					RaisePropertyChanged(nameof(IsReadOnly));
				}
			}
		}

        /// <summary>Признак активности редактирования</summary>
        /// <value><c>true</c> Доступно редактирование; <c>false</c> Запрет редактирванирования</value>
        private bool isEdited = true;

        /// <summary>
        /// Признак активности редактирования
        /// </summary>
        /// <value><c>true</c> Доступно редактирование; <c>false</c> Запрет редактирванирования</value>
        public bool IsEdited
        {
			get { return isEdited; }
			private set
            {
				if (isEdited != value)
				{
					isEdited = value;
					RaisePropertyChanged(nameof(IsEdited));
				}
			}
		}

        /// <summary>Сохранение данных.</summary>
        /// <returns><c>true</c> Успешно; <c>false</c> В случае возникновения ошибок</returns>
        public bool Save()
        {
            try
            {
                if (!this.ValidateSave()) return false;
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null) throw new UIException("Невозможно сохранить объект");
                // The change time is stamped on every successful validation, just before writing,
                // so it reflects the save and not the opening of the card.
                this.Podr.DateModify = DateTime.Now;
                context.SaveObject(this.Podr);
                // The grid row is refreshed only after SaveObject returns. If SaveObject throws,
                // the row is left as it was.
                this.updateData?.Invoke(this.Podr);
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                return false;
            }
            return true;
        }

        /// <summary>Отмена сохранения.</summary>
        public void Cancel()
        {
        }

        /// <summary>
        /// Комманда сохранения данных.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // Created once and cached, so the view binds to the same command instance every
                // time.
                return this.saveCommand ?? (this.saveCommand = new RelayCommand(this.SaveExecuted));
            }
        }

        /// <summary>Инициализация нового экземпляра класса <see cref="PodrDictionaryCardViewModel" />.</summary>
        /// <param name="podr">Подразделение.</param>
        /// <param name="updateData">Действие обновления строки в таблице грида.</param>
        /// <param name="mode">Режим работы с карточкой.</param>
        /// <param name="changeIsDirty">Действие, которое надо выполнить при изменении признака сохранения</param>
        public PodrDictionaryCardViewModel(Podr podr, Action<Podr> updateData, Torsalin.GenUI.Enums.CardEditMode mode, Action<bool> changeIsDirty)
        {
            // In the designer the view model stays empty: Podr is null and no services are
            // resolved.
            if (IsInDesignMode)
                return;

            this.updateData = updateData;

            this.LoadData(podr, mode);
            // If LoadData failed, this.Podr is still null here, because LoadData only shows a
            // message and does not rethrow.
            SignObservableChangeIsDirty(this.Podr, changeIsDirty);
            // Applied after LoadData, so this read-only setup wins over whatever SetPreview chose.
            // It goes through the property setters, so bound controls are notified.
            if (NaletDictionaryListViewModel.IsAoVisibility())
            {
                this.IsReadOnly = true;
                this.IsEdited = false;
                this.EditorButtonsVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>Выполнить код до отображения карточки</summary>
        /// <param name="podr">Объект Podr</param>
        /// <param name="mode">Режим редактирования карточки</param>
        private void LoadData(Podr podr, Torsalin.GenUI.Enums.CardEditMode mode)
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null) throw new UIException("Ошибка получения объекта");

                if (mode == Torsalin.GenUI.Enums.CardEditMode.Update)
                {
                    if (podr == null) throw new UIException("Передан нулевой объект");
                    // In edit mode the record is read again by id through this context rather than
                    // taken from the grid row. If no row matches, Podr becomes null.
                    this.Podr = context.GetList<Podr>(x => x.Where(q => q.id == podr.id)).FirstOrDefault();
                }
                else
                {
                    this.Title = "Добавление записи";
                    // A new record starts active (lAct) and aviation-related (lAvia). The user can
                    // change both before saving.
                    this.Podr = context.New<Podr>();
                    this.Podr.lAct = true;
                    this.Podr.lAvia = true;
                }
                this.SetPreview();
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }

        /// <summary>Установка формата представления объекта</summary>
        private void SetPreview()
        {
            var association = RC.GetUnsafe<IPriravoAssociation>();
            // Mobile clients outside the Ao branch get a view-only card. The backing fields are
            // set directly, without change notifications, because this runs from the constructor
            // before any binding exists. This branch also overwrites the "Добавление записи"
            // title, so a new record on such a client is titled "Просмотр записи".
            if (association.BranchType != PriravoBranchType.Ao && association.IsMobile)
            {
                this.editorButtonsVisibility = Visibility.Collapsed;
                this.isReadOnly = true;
                this.isEdited = false;
                this.Title = "Просмотр записи";
            }
            else
            {
                // Runs for new records too, so on non-mobile or Ao clients a new card ends up
                // titled "Редактирование записи" and not "Добавление записи".
                this.Title = "Редактирование записи";
            }
        }

        /// <summary>
        /// Проверка полей карточки на корректность введенных данных
        /// </summary>
        private bool ValidateSave()
        {
            // Whitespace-only names are rejected as well. For example, "  " passes the first check
            // but becomes "" after Trim.
            if (String.IsNullOrEmpty(this.Podr.cName) || String.IsNullOrEmpty(this.Podr.cName.Trim()))
            {
                // The message goes into UserText, not a message box, so the card shows it inline
                // and Save returns false without touching the context.
                this.UserText = "\"Наименование\" не может быть пустым";
                return false;
            }
            return true;
        }
        /// <summary>
        /// Метод, выполняющийся при нажатии кнопки сохранения
        /// </summary>
        private void SaveExecuted()
        {
            this.Save();
        }
    }
}
