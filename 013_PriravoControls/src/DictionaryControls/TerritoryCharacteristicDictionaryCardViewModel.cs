/*
 * Backs a card for viewing, adding or editing one territory characteristic record (Ter), whose
 * fields bind to Territory and to the visibility and read-only flags. The constructor reads the
 * system current year from settings and subscribes to the entity monitor. LoadData then decides
 * edit rights from the branch association, loads or creates the record, and calls FillSubjects to
 * resolve the subject for the record's year. Changing the year, through CurrentYear or an
 * adjustment notification for a new record, rewrites Territory.Year and resolves the subject id
 * again. Save validates the record, stores it through the data context and hands it to the update
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Модель представления карточки справочника характеристик территорий.
	/// </summary>
	public class TerritoryCharacteristicDictionaryCardViewModel : ViewModelBase, IPersistable, IEntityMonitorSubscriber<AdjustmentNotification>
	{
		#region Private properties
		/// <summary>
		/// Обработчик обновления списка характеристик.
		/// </summary>
		private Action<Ter> updateData;
		private Visibility subjectFieldVisibility = Visibility.Collapsed;
		private ICommand saveCommand;
		private string errorText;
		/// <summary>
		/// Read-only until LoadData finds a center or aviabase branch.
		/// </summary>
		private bool isReadOnly = true;
		private Visibility yearFieldVisibility = Visibility.Collapsed;
		private bool isEdited;
		private string okrugCode;
		/// <summary>
		/// Both codes come from the branch association. A non-empty territoryCode is checked first
		/// in the CurrentYear setter, while a non-empty okrugCode is checked first in FillSubjects.
		/// </summary>
		private string territoryCode;
		/// <summary>
		/// Starts as the system current year read in GetTools. It stays 0 if reading settings
		/// fails, which gives new records Year 0, and ValidateSave rejects that.
		/// </summary>
		private decimal currentYear;
		#endregion
		#region Public properties
		/// <summary>
		/// Признак того, что объект необходимо сохранить.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Текущий год.
		/// </summary>
		public decimal CurrentYear
		{
			get
			{
				return currentYear;
			}
			set
			{
				if (currentYear != value)
				{
					currentYear = value;
					// The cast to short drops any fraction (2024.9 gives 2024) and throws
					// OverflowException above 32767.
					Territory.Year = (short)value;
					// With a subject code, the record id is looked up again for the new year.
					// Otherwise, with an okrug code, the subject list is rebuilt for that year and
					// the selection is carried over by ter1.
					if (!String.IsNullOrEmpty(territoryCode))
					{
						GetTerId();
						return;
					}
					if (!String.IsNullOrEmpty(okrugCode))
					{
						FillSubjects();
						RaisePropertyChanged("SubjectList");
					}
				}
			}
		}
		/// <summary>
		/// Объект для отображения данных в форме.
		/// </summary>
		public Ter Territory { get; private set; }
		/// <summary>
		/// Заголовок табуляции.
		/// </summary>
		public string Title { get; private set; }
		/// <summary>
		/// Видимость поля "Субъект РФ".
		/// </summary>
		public Visibility SubjectFieldVisibility
		{
			get
			{
				return subjectFieldVisibility;
			}
			private set
			{
				if (subjectFieldVisibility != value)
				{
					subjectFieldVisibility = value;
					RaisePropertyChanged("SubjectFieldVisibility");
				}
			}
		}
		/// <summary>
		/// Текст ошибки проверки данных.
		/// </summary>
		public string ErrorText
		{
			get
			{
				return errorText;
			}
			private set
			{
				if (errorText != value)
				{
					errorText = value;
					RaisePropertyChanged("ErrorText");
				}
			}
		}
		/// <summary>
		/// Видимость поля "Год".
		/// </summary>
		public Visibility YearFieldVisibility
		{
			get
			{
				return yearFieldVisibility;
			}
			private set
			{
				if (yearFieldVisibility != value)
				{
					yearFieldVisibility = value;
					RaisePropertyChanged("YearFieldVisibility");
				}
			}
		}
		/// <summary>
		/// Признак того, что карточка находится в режиме "Только для чтения", необходимо для блокировки редактирования полей.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return isReadOnly;
			}
			private set
			{
				if (isReadOnly != value)
				{
					isReadOnly = value;
					RaisePropertyChanged("IsReadOnly");
				}
			}
		}
		/// <summary>
		/// Признак того, что запись доступна для редактирования.
		/// </summary>
		public bool IsEdited
		{
			get
			{
				return isEdited;
			}
			private set
			{
				if (isEdited != value)
				{
					isEdited = value;
					RaisePropertyChanged("IsEdited");
				}
			}
		}
		/// <summary>
		///Список субъектов.
		/// </summary>
		public List<Ter> SubjectList { get; private set; }
		/// <summary>
		/// Команда сохранения объекта.
		/// </summary>
		public ICommand SaveCommand
		{
			get
			{
				// Created once on first access and reused by every later binding.
				if (saveCommand == null)
					saveCommand = new RelayCommand(SaveExecuted);
				return saveCommand;
			}
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="territory">Характеристика.</param>
		/// <param name="updateData">Обработчик обновления списка характеристик.</param>
		/// <param name="mode">Режим работы окна.</param>
		public TerritoryCharacteristicDictionaryCardViewModel(Ter territory, Action<Ter> updateData, CardEditMode mode,
			Action<bool> changeIsDirty)
		{
			// In design mode nothing is loaded, so Territory stays null.
			if (IsInDesignMode)
				return;
			// Order matters: GetTools sets currentYear before LoadData uses it for a new record,
			// and LoadData assigns Territory before it is passed to SignObservableChangeIsDirty.
			GetTools();
			this.updateData = updateData;
			LoadData(territory, mode);
			SignObservableChangeIsDirty(Territory, changeIsDirty);
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Получает экземпляры используемых инструментов.
		/// </summary>
		private void GetTools()
		{
			try
			{
				var adjustments = new CoordinateFormatAdjustmentModel();
				// The adjustment saver fills the model, and only SystemCurrentYear is taken from
				// it.
				RC.GetUnsafe<IAdjustmentSaver>().Fill(adjustments);
				currentYear = adjustments.SystemCurrentYear;
				// Subscribing here is what makes Notify receive later adjustment changes.
				RC.GetUnsafe<IEntityMonitor>().Subscribe(this);
			}
			catch
			{
				// Set through the field, so no change notification is raised; currentYear keeps
				// its default 0.
				errorText = "Ошибка получения настроек.";
			}
		}
		/// <summary>
		/// Загружает данные из сервиса.
		/// </summary>
		/// <param name="territory">Характеристика.</param>
		/// <param name="mode">Режим работы окна.</param>
		private void LoadData(Ter territory, CardEditMode mode)
		{
			try
			{
				var context = RC.GetContext<YasenOldEntities>();
				if (context == null)
				{
					throw new UIException("Ошибка получения IClientContext");
				}
				var priravoAssotiation = RC.GetUnsafe<IPriravoAssociation>();
				// Only the center and the two aviabase branch types may edit; other branches get a
				// read-only card titled for viewing. The flags are set through fields, without
				// notifications.
				if (priravoAssotiation.IsCenter || priravoAssotiation.BranchType == PriravoBranchType.BranchAviabase || priravoAssotiation.BranchType == PriravoBranchType.BranchAviaBazaPLGolovnaya)
				{
					isReadOnly = false;
					isEdited = true;
					Title = "Редактирование записи";
				}
				else
				{
					Title = "Просмотр записи";
				}
				territoryCode = priravoAssotiation.SubjectCode;
				okrugCode = priravoAssotiation.OkrugCode;
				if (mode == CardEditMode.Update)
				{
					if (territory == null)
					{
						throw new UIException("Передан нулевой объект");
					}
					// The record is reloaded from the context by TerId instead of using the passed
					// instance; if no row matches, Territory becomes null.
					Territory = context.GetList<Ter>(x => x.Where(q => q.TerId == territory.TerId)).FirstOrDefault();
				}
				else
				{
					// Adding overrides the title chosen above, but the read-only state still
					// follows the branch check.
					Title = "Добавление записи";
					Territory = context.New<Ter>();
					Territory.Year = (short)currentYear;
					yearFieldVisibility = Visibility.Visible;
				}
				// The same context is passed on, so FillSubjects does not fetch another one.
				FillSubjects(context);
			}
			catch (UIException exp)
			{
				// UIException carries a message meant for the user; any other exception gets a
				// generic message and is logged.
				ModalMessageBox.Show(exp.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception exception)
			{
				ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(exception, true);
			}
		}
		/// <summary>
		/// Получает Id отображаемого объекта.
		/// </summary>
		/// <param name="context">Контекст.</param>
		private void GetTerId(IClientContext context = null)
		{
			try
			{
				if (context == null)
					context = RC.GetContext<YasenOldEntities>();
				if (context == null)
				{
					throw new UIException("Ошибка получения IClientContext");
				}
				// Takes the TerId of the record with the branch subject code and the card's year.
				// When no such record exists, FirstOrDefault over Guid gives Guid.Empty, which
				// ValidateSave reports as an empty subject field.
				Territory.TerId =
					context.GetList<Ter>(x => x.Where(q => q.ter1 == territoryCode && q.Year == Territory.Year)).Select(q => q.TerId)
						.FirstOrDefault();
			}
			catch (UIException exp)
			{
				ModalMessageBox.Show(exp.UIMessage, "Ошибка получения субъекта.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception exception)
			{
				ModalMessageBox.Show("Ошибка при получении субъекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(exception, true);
			}
		}
		/// <summary>
		/// Заполняет ComboBox субъектов.
		/// </summary>
		/// <param name="context">Контекст.</param>
		private void FillSubjects(IClientContext context = null)
		{
			try
			{
				if (context == null)
					context = RC.GetContext<YasenOldEntities>();
				if (context == null)
				{
					throw new UIException("Ошибка получения IClientContext");
				}
				if (!String.IsNullOrEmpty(okrugCode))
				{
					// The current selection is captured from the old list before the list is
					// replaced. On the first call the list is null, so TerId is left as loaded.
					Ter subject = null;
					if (SubjectList != null)
					{
						subject = SubjectList.FirstOrDefault(x => x.TerId == Territory.TerId);
					}
					// Lists the okrug's subjects for the current Territory.Year, ordered by ter1.
					SubjectList =
						context.GetList<Ter>(q => q.Include("Okrug")
							.Where(x => x.Okrug.cod == okrugCode && x.Year == Territory.Year)
							.OrderBy(x => x.ter1))
							.ToList();
					// Set through the field, so no notification is raised for the visibility
					// change.
					subjectFieldVisibility = Visibility.Visible;
					if (subject != null)
					{
						// Re-selects by ter1 in the new year's list. If a subject chosen for 2023
						// also has a 2024 record, TerId moves to the 2024 id; if not, TerId
						// becomes Guid.Empty and validation demands a new choice.
						subject = SubjectList.FirstOrDefault(x => x.ter1 == subject.ter1 && x.Year == Territory.Year);
						if (subject == null)
						{
							Territory.TerId = Guid.Empty;
						}
						else
						{
							Territory.TerId = subject.TerId;
						}
					}
				}
				else
				{
					// Without an okrug code, the subject is fixed by the branch's own code. Unlike
					// GetTerId, a missing record for the year leaves TerId unchanged here.
					if (!String.IsNullOrEmpty(territoryCode))
					{
						var subject =
							context.GetList<Ter>(q => q.Where(x => x.ter1 == territoryCode && x.Year == Territory.Year)).FirstOrDefault();
						if (subject != null)
						{
							Territory.TerId = subject.TerId;
						}
					}
				}
			}
			catch (UIException exp)
			{
				ModalMessageBox.Show(exp.UIMessage, "Ошибка получения списка субъектов.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception exception)
			{
				ModalMessageBox.Show("Ошибка при получении списка субъектов. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(exception, true);
			}
		}
		/// <summary>
		/// Проверяет введенные данные перед сохранением.
		/// </summary>
		private bool ValidateSave()
		{
			// Cleared first so that a passing check also removes the previous message. Checks run
			// in order and the first failure sets the text.
			ErrorText = "";
			if (Territory.TerId == Guid.Empty)
			{
				ErrorText = "Поле \"Субъект РФ\" не может быть пустым.";
				return false;
			}
			if (Territory.Year == 0)
			{
				ErrorText = "Поле \"Год\" не может быть нулевым.";
				return false;
			}
			// The lifted comparison on nullable dates is false when either date is null, so this
			// order check only applies when both are set.
			if (Territory.FireDangerousPeriodBegin > Territory.FireDangerousPeriodEnd)
			{
				ErrorText = "Дата начала сезона не может быть больше даты окончания сезона.";
				return false;
			}
			// Each date must fall within the record's year: with Year 2024, a begin date in
			// December 2023 fails.
			if (Territory.FireDangerousPeriodBegin != null && Territory.FireDangerousPeriodBegin.Value.Year != Territory.Year)
			{
				ErrorText = "Дата начала пожароопасного сезона должна быть задана в пределах указанного года.";
				return false;
			}
			if (Territory.FireDangerousPeriodEnd != null && Territory.FireDangerousPeriodEnd.Value.Year != Territory.Year)
			{
				ErrorText = "Дата окончания пожароопасного сезона должна быть задана в пределах указанного года.";
				return false;
			}
			return true;
		}
		#endregion
		#region Commands execute methods
		/// <summary>
		/// Выполняет сохранение изменений в объекте.
		/// </summary>
		private void SaveExecuted()
		{
			// The bool result is discarded; failures show up through ErrorText or a message box.
			Save();
		}
		#endregion
		#region IPersistable
		/// <summary>
		/// Сохранение характеристики.
		/// </summary>
		public bool Save()
		{
			try
			{
				// On a validation failure, false is returned with ErrorText set and nothing is
				// stored.
				if (!ValidateSave())
					return false;
				IClientContext currentContext = RC.GetContext<YasenOldEntities>();
				if (currentContext == null)
				{
					throw new UIException("Невозможно сохранить объект");
				}
				currentContext.SaveObject(Territory);
				if (SubjectList != null && Territory == null)
				{
					Territory = SubjectList.FirstOrDefault(x => x.TerId == Territory.TerId);
				}
				if (updateData != null)
				{
					// The callback receives the saved record so its owner can refresh the list.
					updateData(Territory);
				}
			}
			catch (UIException exp)
			{
				ModalMessageBox.Show(exp.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
			catch (Exception exception)
			{
				ModalMessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(exception, true);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Отмена изменений.
		/// </summary>
		public void Cancel()
		{
		}
		#endregion
		/// <summary>
		/// Событие отлова изменений в связанной сущности.
		/// </summary>
		public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
		{
			// Only the first notification in the collection is examined.
			if (entities != null && entities.Count > 0)
			{
				var notification = entities.First();
				// Only a record still in the Added state follows the new year; existing records
				// keep theirs.
				if (notification.Adjustments.ContainsKey("CoordinateFormatAdjustment") &&
					Territory.ChangeTracker.State == ObjectState.Added)
				{
					// Assigned to the field rather than to CurrentYear, so the setter's GetTerId
					// path is skipped; FillSubjects handles both the okrug and the subject code
					// instead.
					currentYear =
						((notification.Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).
							SystemCurrentYear);
					Territory.Year = (short) currentYear;
					FillSubjects();
					RaisePropertyChanged("SubjectList");
				}
			}
		}
	}
}
