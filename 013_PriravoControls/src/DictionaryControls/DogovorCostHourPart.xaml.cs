/*
 * Edits the per-hour cost rows (VSCostByType) of one contract inside a persistable card part,
 * which serves as its own DataContext. Initialize takes the contract id from its data, and
 * LoadData reads that contract's rows plus the Marka and Vrem lookup lists. The add and delete
 * commands then change VSCostByTypeList in memory and set IsDirty. Removed rows that were already
 * stored wait in deletedVSCostList. Save first rejects duplicate Marka/Vrem pairs, then stores
 * those deletions, and after that every added or modified row. Failures during load, add, delete
 * and save end up in ErrorMessage rather than being thrown to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Priravo.Common.Logic;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для DogovorCostHourPart.xaml
    /// </summary>
    public partial class DogovorCostHourPart : PersistablePart
    {
        #region Fields

        /// <summary>
        /// Contract id set by LoadData; AddVSCost stamps it on every new row.
        /// </summary>
        private string dogovorId;

        /// <summary>
        /// Backing field of IsEdited; it starts as true.
        /// </summary>
        private bool isEdited = true;

        /// <summary>
        /// Список удаленных стоимостей по видам работ
        /// </summary>
        private List<VSCostByType> deletedVSCostList = new List<VSCostByType>();

        #endregion

        #region Overridden methods

        #region ElementWrapper

        /// <summary>
        /// Returns false when validation fails or storing throws, with ErrorMessage set; IsDirty is
        /// cleared only on success.
        /// </summary>
        public override bool Save()
        {
            return SaveAll();
        }
        #endregion
        #endregion

        #region Methods

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            if (data == null)
                throw new ArgumentException("data");
            // The data object's text form is used as the contract id.
            string dogovorId = data.ToString();
            // LoadData runs before DataContext is set, so VSCostByTypeList is already filled when
            // the DataContext change handler subscribes to its rows.
            LoadData(dogovorId, editMode);

            DataContext = this;
        }

        #endregion

		#region Constructors

		public DogovorCostHourPart(PartDefinition partDefinition) : base(partDefinition)
		{
			InitializeComponent();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Replaced as a whole by LoadData; being observable, it lets the view follow the adds and
		/// removes made by the commands.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<VSCostByType> VSCostByTypeList { get; private set; }

		/// <summary>
		/// Ordered by Marka1. Its first entry is the default MarkaId of a new row, and it supplies
		/// the type name in the duplicate message.
		/// </summary>
		public List<Marka> MarkaList { get; private set; }

		/// <summary>
		/// Ordered by Id_vrem using StringAsNumComparer. Its first entry is the default VremId of a
		/// new row, and it supplies the work name in the duplicate message.
		/// </summary>
		public List<Vrem> VremList { get; private set; }

		#region SelectedTeh

		private int vsCostSelectedIndex;
		/// <summary>
		/// Индекс выбранной в данный момент стоимости
		/// </summary>
		public int VSCostSelectedIndex
		{
			get { return vsCostSelectedIndex; }
			set
			{
				// Notification is raised only on a real change, so rebinding the same index stays
				// silent.
				if (vsCostSelectedIndex != value)
				{
					vsCostSelectedIndex = value;
					NotifyPropertyChanged("VSCostSelectedIndex");
				}
			}
		}

		/// <summary>
		/// Протокол ошибок для вывода пользователю
		/// </summary>
		private string errorMessage;
		/// <summary>
		/// Протокол ошибок для вывода пользователю
		/// </summary>
		public string ErrorMessage
		{
			get { return errorMessage; }
			set
			{
				if (errorMessage != value)
				{
					errorMessage = value;
					NotifyPropertyChanged("ErrorMessage");
				}
			}
		}

		#endregion

		#region EditorButtonsVisibility

		private Visibility editorButtonsVisibility;
		/// <summary>
		/// Видимость кнопок "Сохранить" и "Отменить" (кнопки для редактирования данных)
		/// </summary>
		public Visibility EditorButtonsVisibility
		{
			get { return editorButtonsVisibility; }
			private set
			{
				if (editorButtonsVisibility != value)
				{
					editorButtonsVisibility = value;
					NotifyPropertyChanged("EditorButtonsVisibility");
				}
			}
		}

		#endregion

		#region IsReadOnly

		private bool isReadOnly;
		/// <summary>
		/// Признак того, что поля только для чтения
		/// </summary>
		public bool IsReadOnly
		{
			get { return isReadOnly; }
			private set
			{
				if (isReadOnly != value)
				{
					isReadOnly = value;
					NotifyPropertyChanged("IsReadOnly");
				}
			}
		}

		#endregion

		#region IsEdited
		public bool IsEdited
		{
			get { return isEdited; }
			private set
			{
				if (isEdited != value)
				{
					isEdited = value;
					NotifyPropertyChanged("IsEdited");
				}
			}
		}
		#endregion

		#region AddContactCommand
		private System.Windows.Input.ICommand addVSCostCommand;
		/// <summary>
		/// Команда добавления стоимости
		/// </summary>
		public System.Windows.Input.ICommand AddVSCostCommand
		{
			get
			{
				// Created on first access and reused afterwards.
				return addVSCostCommand ??
					(addVSCostCommand = new RelayCommand(AddVSCost));
			}
		}
		#endregion

		#region DeleteContactCommand
		private System.Windows.Input.ICommand deleteVSCostCommand;
		/// <summary>
		/// Команда удаления стоимости
		/// </summary>
		public System.Windows.Input.ICommand DeleteVSCostCommand
		{
			get
			{
				// The command parameter reaches DeleteVSCost as the selected rows.
				return deleteVSCostCommand ??
					(deleteVSCostCommand = new RelayCommand<object>(DeleteVSCost));
			}
		}
		#endregion

		#endregion

		#region Methods



		/// <summary>
		/// Валидация
		/// </summary>
		/// <returns></returns>
		private bool ValidateSave()
		{
			try
			{
				// Cleared first, so a message from an earlier attempt does not outlive a passing
				// check.
				ErrorMessage = "";

				//Контроль на повторяющиеся типы оборудования и виды работ
				var grouped1 = VSCostByTypeList.GroupBy(q => q.MarkaId).Select(s => new{Id = s.Key, Count = s.Count()}).ToList();
				// Only types that occur more than once can hold a duplicate pair. For example,
				// rows (M1,V1), (M2,V1) pass here because each MarkaId occurs once.
				foreach (var item in grouped1.Where(x => x.Count > 1))
				{
					var query = VSCostByTypeList.Where(x => x.MarkaId == item.Id).Select(s => s).ToList();
					if (query.Count() > 0)
					{
						var grouped2 = query.GroupBy(q => q.VremId).Select(s => new{Id = s.Key, Count = s.Count()}).ToList();
						// Within one type, rows whose VremId repeats are kept. For rows (M1,V1),
						// (M1,V2), (M1,V1), V1 counts 2, so res holds both (M1,V1) rows, and the
						// first of them is named in the message.
						List<VSCostByType> res = query.Where(x => grouped2.First(c => c.Id == x.VremId).Count > 1).Select(s=>s).ToList();

						if (res.Count() > 0)
						{
							Marka m = MarkaList.FirstOrDefault(x => x.id_marka == res.First().MarkaId);
							Vrem v = VremList.FirstOrDefault(x => x.Id_vrem == res.First().VremId);
							ErrorMessage = String.Format("Повторяющиеся значения в полях: \"Тип ВС\" = \"{0}\" и \"Вид работ\" = \"{1}\". ", m.Marka1, v.vrem1);
							return false;
						}
					}

				}
			}
			catch (UIException)
			{
				throw;
			}
			catch (Exception)
			{
				throw;
			}
			return true;
		}

		private bool SaveAll()
		{
			try
			{
				// Obtained before validation, so an unavailable context is reported even when the
				// rows contain no duplicates.
				var cc = RC.GetContext<YasenOldEntities>();
				if (null == cc)
				{
					throw new UIException("Невозможно сохранить объект");
				}

				if (!ValidateSave())
				{
					return false;
				}

				// Deletions are stored before additions and changes. Each queued row is flagged as
				// deleted and sent in one batch, and the begin/end pair is waited on
				// synchronously.
				if (deletedVSCostList.Count > 0)
				{
					foreach (var d in deletedVSCostList)
					{
						d.MarkAsDeleted();
					}
					var result = cc.SaveObjectBegin(deletedVSCostList, null, null);
					result.AsyncWaitHandle.WaitOne();
					cc.SaveObjectEnd(result);
				}

				// Emptied after the deletions are stored, so the next save does not send them
				// again.
				deletedVSCostList.Clear();

				var saveList = new List<VSCostByType>();
				foreach (var d in VSCostByTypeList)
				{
					// Rows in an unchanged state are skipped, so only new or edited rows are sent.
					if (d.ChangeTracker.State == ObjectState.Added ||
						d.ChangeTracker.State == ObjectState.Modified)
					{
						saveList.Add(d);
					}
				}

				if (saveList.Count > 0)
				{
					var result = cc.SaveObjectBegin(saveList, null, null);
					result.AsyncWaitHandle.WaitOne();
					cc.SaveObjectEnd(result);
					// The stored rows count as unchanged, so a later save does not insert them again.
					foreach (var d in saveList)
						d.MarkAsUnchanged();
				}
			}
			catch (UIException uiex)
			{
				ErrorMessage = uiex.UIMessage;
				return false;
			}
			catch (Exception ex)
			{
				// Unexpected errors are logged and replaced by a general message; UIException text
				// above is shown as it is.
				RC.Get<ILog>().Error(ex, true);
				ErrorMessage = "Ошибка при сохранении списка стоимости 1 часа по видам работ. Подробности для программиста в логе.";
				return false;
			}

			IsDirty = false;
			return true;
		}

		private void AddVSCost()
		{
			try
			{
				// Taken before the add, so it equals the new row's position, which is selected
				// below.
				int index = VSCostByTypeList.Count;

				var cc = RC.GetContext<YasenOldEntities>();
				if (null == cc)
				{
					throw new UIException("Ошибка при добавлении объекта");
				}

				var vscost = cc.New<VSCostByType>();
				// A new row defaults to the first type and first work kind. An empty MarkaList or
				// VremList ends in the general catch, which logs and shows the message.
				vscost.MarkaId = MarkaList.FirstOrDefault().id_marka;
				vscost.VremId = VremList.FirstOrDefault().Id_vrem;
				vscost.DogovorId = dogovorId;
				VSCostByTypeList.Add(vscost);
				// A row added here is not in the list when DataContext is set, so its edits are
				// watched from here on, also after a save has cleared IsDirty.
				((System.ComponentModel.INotifyPropertyChanged)vscost).PropertyChanged += Data_PropertyChanged;

				NotifyPropertyChanged("VSCostList");

				VSCostSelectedIndex = index;

				// The row is new and not yet stored, so the part becomes dirty even before any
				// field is edited.
				IsDirty = true;
			}
			catch (UIException uiex)
			{
				ErrorMessage = uiex.UIMessage;
			}
			catch (Exception ex)
			{
				ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
				RC.Get<ILog>().Error(ex, true);
			}
		}

		/// <summary>
		/// Удаление стоимостей
		/// </summary>
		/// <param name="o">Выбранные элементы списка</param>
		private void DeleteVSCost(object o)
		{
			try
			{
				// Nothing changes unless the user confirms.
				if (ViewModelHelper.AskDeleteRecords() != MessageBoxResult.Yes)
					return;

				var cc = RC.GetContext<YasenOldEntities>();

				if (null == cc)
				{
					throw new UIException("Ошибка при удалении объекта");
				}

				var selecteditems = o as IList;
				if (null == selecteditems || selecteditems.Count == 0)
					return;
				// The selection is copied, so the loop walks a fixed snapshot while rows leave
				// VSCostByTypeList.
				var selectedList = selecteditems.Cast<VSCostByType>().ToList();
				for (int i = selectedList.Count - 1; i >= 0; i--)
				{
					// Rows still in the Added state were never stored and are simply dropped. Any
					// other row is queued so SaveAll can delete it.
					if (selectedList[i].ChangeTracker.State != ObjectState.Added)
					{
						deletedVSCostList.Add(selectedList[i]);
					}
					VSCostByTypeList.Remove(selectedList[i]);
				}
				NotifyPropertyChanged("VSCostList");
				// Selection moves to the first remaining row; when the list becomes empty, the
				// index is left as it was.
				if (VSCostByTypeList.Count > 0)
				{
					VSCostSelectedIndex = 0;
				}

				IsDirty = true;
			}
			catch (UIException uiex)
			{
				ErrorMessage = uiex.UIMessage;
			}
			catch (Exception ex)
			{
				RC.Get<ILog>().Error(ex, true);
				ErrorMessage = "При удалении объекта возникла ошибка. Подробности для программиста в логе.";
			}
		}

		/// <summary>
		/// Заполнение данных для заообработки
		/// </summary>
		/// <param name="dogovorId"></param>
		/// <param name="editMode"></param>
		private void LoadData(string dogovorId, CardEditMode editMode)
		{
			try
			{
				// Stored for later use by AddVSCost.
				this.dogovorId = dogovorId;

				var cc = RC.GetContext<YasenOldEntities>();

				// Existing rows of the contract are loaded in every mode; for a new contract the
				// list comes back empty.
				VSCostByTypeList = new System.Collections.ObjectModel.ObservableCollection<VSCostByType>(
					cc.GetList<VSCostByType>(q => q.Where(x => x.DogovorId == dogovorId)).ToList());
				// In Preview mode the backing field is set directly; no notification is sent,
				// since the binding has not been made yet.
				if (editMode == CardEditMode.Preview && VSCostByTypeList.Count() > 0)
				{
					vsCostSelectedIndex = 0;
				}

				MarkaList = cc.GetList<Marka>(x => x.OrderBy(q => q.Marka1)).ToList();
				IComparer<object> c = new StringAsNumComparer();
				VremList = cc.GetList<Vrem>(x => x).OrderBy(q => q.Id_vrem, c).ToList();
			}
			catch (UIException uiex)
			{
				// On failure the lists after the failing step stay unset, and the message is shown
				// instead.
				ErrorMessage = uiex.UIMessage;
			}
			catch (Exception ex)
			{
				RC.Get<ILog>().Error(ex, true);
				ErrorMessage = "Ошибка при получении списка стоимостей часа по типам работ. Подробности для программиста в логе.";
			}
		}

		void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Any property change on a subscribed row marks the part as needing a save.
			IsDirty = true;
		}

		private void PersistablePart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Handlers are detached from the previous context's rows, so a replaced part does not
			// keep marking itself dirty through them.
			var oldObj = e.OldValue as System.ComponentModel.INotifyPropertyChanged;
			if (oldObj != null)
			{
				var vm = oldObj as DogovorCostHourPart;
				if (vm != null)
				{
					foreach (var item in vm.VSCostByTypeList.Cast<System.ComponentModel.INotifyPropertyChanged>())
					{
						item.PropertyChanged -= Data_PropertyChanged;
					}
				}
			}
			var newObj = e.NewValue as System.ComponentModel.INotifyPropertyChanged;
			if (newObj != null)
			{
				var vm = newObj as DogovorCostHourPart;
				if (vm != null)
				{
					// Only rows present when the context changes are subscribed. Rows added later
					// are subscribed by AddVSCost itself.
					foreach (var item in vm.VSCostByTypeList.Cast<System.ComponentModel.INotifyPropertyChanged>())
					{
						item.PropertyChanged += Data_PropertyChanged;
					}
				}
			}
		}
		#endregion
	}
}
