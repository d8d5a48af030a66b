/*
 * Drives the edit card for one TechnicType dictionary record. The constructor first reads the
 * system's current year from the adjustment settings and subscribes to adjustment notifications.
 * It then decides from the branch association whether the card may edit, loads an existing record
 * or creates a new one, and fills the subject and Sr lists. Save trims and validates the record,
 * checks it for duplicates, writes it through the context and passes it to the updateData
 * callback. Errors are shown in message boxes, and unexpected exceptions are also logged.
 */
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Enums;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.Exceptions;
using Torsalin.UI.WPF.ModalMessageBox;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// ViewModel карточки справочника Типы средств тушения.
	/// </summary>
	public class TechnicTypeDictionaryCardViewModel : ViewModelBase, Torsalin.GenUI.Interfaces.IPersistable, IEntityMonitorSubscriber<AdjustmentNotification>
	{
		#region Databinded Properties - Свойства для связывания с UI

		/// <summary> Отображаемый объект справочника
		/// </summary>
		public TechnicType TechnicType { get; private set; }
		/// <summary> Наименование страницы
		/// </summary>
		public string Title { get; private set; }
		/// <summary> Флаг видимости поля субъекта.
		/// </summary>
		public Visibility SubjectFieldVisibility
		{
			get { return subjectFieldVisibility; }
			private set
			{
				if (subjectFieldVisibility != value)
				{
					subjectFieldVisibility = value;
					RaisePropertyChanged("SubjectFieldVisibility");
				}
			}
		}
		/// <summary> Флаг видимости поля года.
		/// </summary>
		public Visibility YearFieldVisibility
		{
			get { return yearFieldVisibility; }
			private set
			{
				if (yearFieldVisibility != value)
				{
					yearFieldVisibility = value;
					RaisePropertyChanged("YearFieldVisibility");
				}
			}
		}
		/// <summary> Текст ошибки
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
		/// <summary> Признак возможности изменения полей.
		/// </summary>
		public bool IsReadOnly
		{
			get { return isReadOnly; }
			private set
			{
				if (isReadOnly != value)
				{
					isReadOnly = value;
					RaisePropertyChanged("IsReadOnly");
				}
			}
		}
		/// <summary> Признак редактируемости записи.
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

		public List<Ter> SubjectList { get; private set; }
		public List<Sr> SrList { get; private set; }
		#endregion


		#region Commands - Команды
		public ICommand SaveCommand
		{
			get
			{
				if (saveCommand == null)
				{
					saveCommand = new RelayCommand(SaveExecuted);
				}
				return saveCommand;
			}
		}

		#endregion


		public TechnicTypeDictionaryCardViewModel(TechnicType technicType, Action<TechnicType> updateData, CardEditMode mode, Action<bool> changeIsDirty)
		{
			// In design mode nothing is loaded, so TechnicType and both lists stay null.
			if (IsInDesignMode) return;

			// Must run before LoadData, because a new record takes its Year and its default
			// subject from currentYear.
			GetTools();

			this.updateData = updateData;
			this.LoadData(technicType, mode);

			// Runs after LoadData so that it receives the record LoadData loaded or created.
			SignObservableChangeIsDirty(TechnicType, changeIsDirty);
		}


		/// <summary>
		/// Always false, whatever has been edited on the card.
		/// </summary>
		public bool IsDirty => false;
		public bool Save()
		{
			try
			{
				// Получение IClientContext.
				var context = RC.GetContext<YasenOldEntities>();
				if (context == null)
				{
					throw new UIException("Невозможно сохранить объект");
				}
				// Trimming happens before validation and before the duplicate lookup, so " A " is
				// compared as "A".
				TechnicType.Name = TechnicType.Name?.Trim();
				TechnicType.ShortName = TechnicType.ShortName?.Trim();

				// Only new records get their TechnicTypeId replaced, from the helper's result for
				// the current id and Year, with null as the third argument; existing records keep
				// their id.
				if (TechnicType.ChangeTracker.State == ObjectState.Added)
				{
					TechnicType.TechnicTypeId = Common.Helpers.PriravoDictionaryHelper.GetGuidForYearAndTer(TechnicType.TechnicTypeId, TechnicType.Year, null);
				}


				// A validation failure returns false without a message box; the reason is left in
				// ErrorText.
				if (ValidateSave(context) == false)
				{
					return false;
				}
				
				TechnicType.DateModify = DateTime.Now;
				context.SaveObject(TechnicType);

				// Gives the object passed to updateData its Sr from the loaded active list; if no
				// active Sr has that code, Sr stays null.
				if (TechnicType.Sr == null)
					TechnicType.Sr = SrList.FirstOrDefault(x => x.sr_kod == TechnicType.SrCode);

				// Обновление данных на странице со справочником.
				if (updateData != null)
				{
					updateData(TechnicType);
				}

			}
			catch (UIException ex)
			{
				// UIException carries a message meant for the user, so it is shown as is; any
				// other exception gets a generic message and is logged.
				MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
				return false;
			}
			return true;
		}

		public void Cancel()
		{
		}
		public void Notify(EntityMonitorEvent monitorEvent, System.Collections.Generic.ICollection<AdjustmentNotification> entities)
		{
			// Only the first notification is examined, and only when it carries
			// CoordinateFormatAdjustment.
			if (entities != null && entities.Count > 0 &&
				entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
			{
				//Добавление
				if (TechnicType.ChangeTracker.State == ObjectState.Added)
				{
					// Existing records ignore the change. A new record takes the new system year,
					// and its subject list is rebuilt, which FillSubjects filters by
					// TechnicType.Year.
					currentYear = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).SystemCurrentYear;
					FillSubjects();
					RaisePropertyChanged("SubjectList");
				}
			}
		}


		#region UI Variables - Переменные, поддерживающие свойства для связывания с UI
		/// <summary>
		/// Until LoadData grants rights, the card is read-only and both optional fields are hidden.
		/// </summary>
		private Visibility subjectFieldVisibility = Visibility.Collapsed;
		private bool isReadOnly = true;
		private Visibility yearFieldVisibility = Visibility.Collapsed;
		#endregion

		#region Variables - Переменные
		private Action<TechnicType> updateData;
		private ICommand saveCommand;
		private string errorText;
		bool isEdited;
		int currentYear;
		/// <summary>
		/// Both codes come from the branch association; FillSubjects uses okrugCode first and falls
		/// back to territoryCode.
		/// </summary>
		string territoryCode;
		string okrugCode;
		#endregion

		#region Methods - Методы
		/// <summary>
		/// If reading the settings throws, the subscription is skipped as well, currentYear stays
		/// 0, and the error is written to the field without raising ErrorText.
		/// </summary>
		private void GetTools()
		{
			try
			{
				CoordinateFormatAdjustmentModel tools = new CoordinateFormatAdjustmentModel();
				RC.GetUnsafe<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Fill(tools, null, null);
				currentYear = tools.SystemCurrentYear;

				RC.GetUnsafe<IEntityMonitor>().Subscribe<AdjustmentNotification>(this);
			}
			catch
			{
				errorText = "Ошибка получения настроек.";
			}
		}

		/// <summary> Загрузка данных для отображения на странице.
		/// </summary>
		private void LoadData(TechnicType technicType, CardEditMode mode)
		{
			try
			{
				var context = RC.GetContext<YasenOldEntities>();
				if (context == null)
				{
					throw new UIException("Ошибка получения объекта");
				}

				var priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
				// Only the center or a Gu branch may edit. These backing fields are set directly
				// during construction, so no change events are raised for them.
				if (priravoAssoc.IsCenter == true ||
					priravoAssoc.BranchType == PriravoBranchType.Gu)
				{
					isReadOnly = false;
					isEdited = true;
					Title = "Редактирование записи";
				}
				else
				{
					Title = "Просмотр записи";
				}

				territoryCode = priravoAssoc.SubjectCode;
				okrugCode = priravoAssoc.OkrugCode;

				// In Update mode the title from the rights check stays; a new record always gets
				// the "Добавление записи" title.
				if (mode == CardEditMode.Update)
				{
					if (technicType == null)
					{
						throw new UIException("Передан нулевой объект");
					}

					// Reloads the record by id together with its Ter instead of using the passed
					// instance. MarkAsModified makes ValidateSave treat it as existing. If no row
					// matches, the null result makes MarkAsModified throw, and the generic handler
					// reports it.
					TechnicType = context.GetList<TechnicType>(x => x.Include("Ter").Where(q => q.TechnicTypeId == technicType.TechnicTypeId)).FirstOrDefault();
					TechnicType.MarkAsModified();
				}
				else
				{
					// The default subject is the association's subject for the current year.
					var subject = context.GetList<Ter>(x => x.Where(q => q.ter1 == priravoAssoc.SubjectCode && currentYear == q.Year)).FirstOrDefault();

					Title = "Добавление записи";
					TechnicType = context.New<TechnicType>();
					TechnicType.IsActive = true;
					TechnicType.Year = (short)currentYear;
					// The year field is visible only for new records.
					yearFieldVisibility = Visibility.Visible;
					TechnicType.Ter = subject;
				}

				FillSubjects(context);
				FillTip(context);
				
			}
			catch (UIException ex)
			{
				MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
			}
		}

		private void FillTip(Torsalin.Common.Querying.IClientContext context)
		{
			try
			{
				// Only Sr rows with act equal to 1 are offered, sorted by sr_sokr.
				var sr = context.GetList<Sr>(q => q.Where(t => t.act == (decimal?)(int)1)).ToList();

				SrList = sr.OrderBy(x => x.sr_sokr).ToList();
			}
			catch (UIException ex)
			{
				MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
			}
		}

		/// <summary>
		/// With an okrug code, this remembers the subject picked from the old list by TerGuid and
		/// reloads the okrug's subjects for the record's Year. It then picks the same ter1 code
		/// again in the new list. For example, a subject with ter1 "X" chosen for year N maps to
		/// the year N+1 row with ter1 "X", or TerGuid becomes null if that row is missing. With
		/// only a territory code, TerGuid is set to that territory for the year and the list stays
		/// null. With neither code, nothing changes.
		/// </summary>
		private void FillSubjects(Torsalin.Common.Querying.IClientContext context = null)
		{
			try
			{
				if (context == null)
				{
					context = RC.GetContext<YasenOldEntities>();
				}

				if (context == null)
				{
					throw new UIException("Ошибка получения IClientContext");
				}

				if (!string.IsNullOrEmpty(okrugCode))
				{
					Ter subject = null;
					if(SubjectList!=null && TechnicType.TerGuid!=null)
						subject =  SubjectList.FirstOrDefault(x => x.TerId == TechnicType.TerGuid);

					SubjectList = context.GetList<Ter>(q => q.Include("Okrug").Where(x => x.Okrug.cod == okrugCode && x.Year == TechnicType.Year)).ToList();

					if (SubjectList != null)
					{
						subjectFieldVisibility = Visibility.Visible;
						RaisePropertyChanged("SubjectFieldVisibility");
					}

					if (subject != null)
					{
						subject = SubjectList.FirstOrDefault(x => x.ter1 == subject.ter1 && x.Year == TechnicType.Year);
						if (subject == null)
							TechnicType.TerGuid = null;
						else
							TechnicType.TerGuid = subject.TerId;
					}
				}
				else if (!string.IsNullOrEmpty(territoryCode))
				{
					var ter = context.GetList<Ter>(q => q.Where(x => x.ter1 == territoryCode && x.Year == TechnicType.Year)).FirstOrDefault();

					if (ter != null)
						TechnicType.TerGuid = ter.TerId;
				}
			}
			catch (UIException ex)
			{
				MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
			}
		}

		private bool ValidateSave(Torsalin.Common.Querying.IClientContext context)
		{
			// Clearing ErrorText first removes the message from a previous attempt. The checks run
			// in order, and the first failure wins.
			ErrorText = "";
			if (string.IsNullOrEmpty(TechnicType.Name) || string.IsNullOrEmpty(TechnicType.Name.Trim()))
			{
				ErrorText = "Поле \"Наименование\" не может быть пустым.";
				return false;
			}
			if (string.IsNullOrEmpty(TechnicType.ShortName) || string.IsNullOrEmpty(TechnicType.ShortName.Trim()))
			{
				ErrorText = "Поле \"Сокр. наименование\" не может быть пустым.";
				return false;
			}
			// A SrCode of 0 means no type was chosen from the list.
			if (TechnicType.SrCode == 0)
			{
				ErrorText = "В поле \"Тип\" необходимо выбрать значение из списка.";
				return false;
			}
			if (TechnicType.TerGuid == null)
			{
				ErrorText = "Поле \"Субъект РФ\" не может быть пустым.";
				return false;
			}

			// A duplicate is a record with the same Name, ShortName, SrCode, TerGuid and Year.
			var curTechnicType = context.GetList<TechnicType>(q => q.Where(x => x.Name == this.TechnicType.Name && x.Name == TechnicType.Name && 
																			x.ShortName == TechnicType.ShortName && x.SrCode == TechnicType.SrCode && 
																			x.TerGuid == TechnicType.TerGuid && x.Year == TechnicType.Year)).FirstOrDefault();
			// A match always blocks a new record. It blocks an existing record only if the match
			// has a different id, so saving an unchanged record again passes.
			if (curTechnicType != null)
			{
				//Добавление
				if (TechnicType.ChangeTracker.State == ObjectState.Added ||
				(TechnicType.ChangeTracker.State == ObjectState.Modified && TechnicType.TechnicTypeId != curTechnicType.TechnicTypeId))
				{
				ErrorText = "Такой тип средства тушения уже существует.";
				return false;
				}
			}

			return true;
		}


		/// <summary>
		/// The command ignores Save's result; failures are already shown by Save or through
		/// ErrorText.
		/// </summary>
		private void SaveExecuted()
		{
			Save();
		}

		#endregion
	}
}
