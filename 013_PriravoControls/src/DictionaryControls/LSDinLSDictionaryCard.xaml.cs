/*
 * Shows and edits one LS record together with its DinLS rows as a page card. Initialize receives
 * the record, a callback and an edit mode, then LoadData fetches or creates the LS and SetPreview
 * fills the Dolg and ALO lookup lists and decides whether editing is allowed. The add and delete
 * commands change LS.DinLS and the grid-bound DinLSList together, and deletions of saved rows are
 * held back in deletedDinLSList until saving. AsyncSave runs SaveAll, which validates, saves the
 * record with its pending deletions and then AfterSave reloads it and passes it to the callback.
 * Property changes on the bound record and its rows set IsDirty once the card is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Priravo.Common.Interfaces;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.Helpers;
using Torsalin.UI.WPF.ModalMessageBox;
using System.Windows.Controls;
using Torsalin.UI.WPF.Controls;
using Priravo.Controls.DictionaryControls.Views.Dictionary;
using System.Windows.Markup;

namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Interaction logic for LSDinLSDictionaryCard.xaml
	/// </summary>
	public partial class LSDinLSDictionaryCard : WaitablePersistablePageContent
	{
		#region Переменные
		/// <summary>
		/// Holds already-saved DinLS rows removed by the user, since removing them from LS.DinLS
		/// alone would not delete them; SaveAll re-adds them marked as deleted. Rows still in the
		/// Added state never enter this list.
		/// </summary>
		private List<DinLS> deletedDinLSList = new List<DinLS>();
		private string title;
		private Action<LS> updateData;
		private ICommand saveCommand;
		private ICommand addDinLSCommand;
		private ICommand deleteDinLSCommand;
		private int dinLSSelectedIndex;
		private Visibility editorButtonsVisibility;
		private bool isReadOnly;
		/// <summary>
		/// Starts true and is only switched to false by SetPreview when the card becomes read-only.
		/// </summary>
		private bool isEdited = true;
		private string errorMessage;
		#endregion
		#region Свойства
		public LS LS { get; private set; }
		public ObservableCollection<DinLS> DinLSList { get; private set; }
		public IList<Dolg> DolgList { get; private set; }
		public IList<ALO> ALOList { get; private set; }
		public string ErrorMessage
		{
			get
			{
				return this.errorMessage;
			}
			set
			{
				if (this.errorMessage != value)
				{
					this.errorMessage = value;
					this.NotifyPropertyChanged("ErrorMessage");
				}
			}
		}
		public int DinLSSelectedIndex
		{
			get
			{
				return this.dinLSSelectedIndex;
			}
			set
			{
				if (this.dinLSSelectedIndex != value)
				{
					this.dinLSSelectedIndex = value;
					this.NotifyPropertyChanged("DinLSSelectedIndex");
				}
			}
		}
		public Visibility EditorButtonsVisibility
		{
			get
			{
				return this.editorButtonsVisibility;
			}
			private set
			{
				if (this.editorButtonsVisibility != value)
				{
					this.editorButtonsVisibility = value;
					this.NotifyPropertyChanged("EditorButtonsVisibility");
				}
			}
		}
		public bool IsReadOnly
		{
			get
			{
				return this.isReadOnly;
			}
			private set
			{
				if (this.isReadOnly != value)
				{
					this.isReadOnly = value;
					this.NotifyPropertyChanged("IsReadOnly");
				}
			}
		}
		public bool IsEdited
		{
			get
			{
				return this.isEdited;
			}
			private set
			{
				if (this.isEdited != value)
				{
					this.isEdited = value;
					this.NotifyPropertyChanged("IsEdited");
				}
			}
		}
		#endregion
		#region Команды
		public ICommand SaveCommand
		{
			get
			{
				return this.saveCommand ?? (this.saveCommand = new RelayCommand(() => this.Save()));
			}
		}
		public ICommand AddDinLSCommand
		{
			get
			{
				// The command parameter must have a ToString that parses as an int, which becomes
				// the new selected index.
				return this.addDinLSCommand ?? (this.addDinLSCommand = new RelayCommand<object>(this.AddDinLS));
			}
		}
		public ICommand DeleteDinLSCommand
		{
			get
			{
				// The command parameter is expected to be an IList of the selected DinLS rows.
				return this.deleteDinLSCommand ?? (this.deleteDinLSCommand = new RelayCommand<object>(this.DeleteDinLS));
			}
		}
		#endregion
		public LSDinLSDictionaryCard()
		{
			this.InitializeComponent();

			this.Loaded += this.LsDinLsDictionaryCardLoaded;
			this.WaitControl = this.ctrWait;
		}
		#region Переопределенные методы.
		/// <summary>
		/// Returns true only when data is an LS whose id matches the card's current LS. It reads
		/// through DataContext, which Initialize sets to this, so before Initialize it returns
		/// false.
		/// </summary>
		public override bool IsSameData(string key, object data)
		{
			if (data == null)
				return false;

			var ls = data as LS;
			if (ls == null)
				return false;

			var cardRank = this.DataContext as LSDinLSDictionaryCard;
			if ((cardRank == null) || (cardRank.LS == null))
				return false;

			return cardRank.LS.id == ls.id ? true : false;
		}
		public override string GetPageTitle()
		{
			return this.title;
		}
		/// <summary>
		/// Any data other than a Tuple&lt;LS, Action&lt;LS&gt;, CardEditMode&gt; is ignored and the
		/// card stays empty. The title is the trimmed cName when a record is given, a fixed text
		/// for Insert with no record, and otherwise stays null.
		/// </summary>
		public override void Initialize(object data)
		{
			var tuple = data as Tuple<LS, Action<LS>, CardEditMode>;
			if (tuple == null)
				return;

			if (tuple.Item1 != null)
				this.title = tuple.Item1.cName.Trim();
			else if (tuple.Item3 == CardEditMode.Insert)
				this.title = "Новый сотрудник";

			this.updateData = tuple.Item2;

			// LS must be loaded before DataContext is assigned, because the DataContextChanged
			// handler subscribes to the LS and its rows that exist at that moment.
			this.LoadData(tuple.Item1, tuple.Item3);
			this.DataContext = this;
		}
		protected override bool AsyncSave()
		{
			return this.SaveAll();
		}
		#endregion
		#region Приватные методы.
		private void LsDinLsDictionaryCardLoaded(object sender, RoutedEventArgs e)
		{
			this.ctrNomer.Focus();
		}
		/// <summary>
		/// In Update mode the record is re-read by id with DinLS included, and its rows are copied
		/// into DinLSList sorted by dDate. Any other mode creates a new LS with lAct set and
		/// DateModify set to now. UIException text goes to ErrorMessage, while other exceptions are
		/// logged and replaced with a generic message.
		/// </summary>
		private void LoadData(LS ls, CardEditMode mode)
		{
			try
			{
				var context = RC.GetContext<YasenOldEntities>();
				if (context == null)
					throw new UIException("Ошибка получения объекта");
				
				// Recreated on every load so the grid binds to a fresh collection.
				this.DinLSList = new ObservableCollection<DinLS>();

				if (mode == CardEditMode.Update)
				{
					if (ls == null)
						throw new UIException("Передан нулевой объект");

					this.LS = context.GetList<LS>(q => q.Include("DinLS").Where(x => x.id == ls.id)).FirstOrDefault();

					foreach (var item in this.LS.DinLS.OrderBy(x => x.dDate))
						this.DinLSList.Add(item);
				}
				else
				{
					this.LS = context.New<LS>();
					this.LS.lAct = true;
					this.LS.DateModify = DateTime.Now;
				}

				this.SetPreview(context);
			}
			catch (UIException ex)
			{
				this.ErrorMessage = ex.UIMessage;
			}
			catch (Exception ex)
			{
				this.ErrorMessage = "Ошибка при отображении объекта. Подробности для программиста в логе.";
				RC.Get<ILog>().Error(ex, true);
			}
		}
		/// <summary>
		/// Lets exceptions propagate to LoadData, which turns them into ErrorMessage.
		/// </summary>
		private void SetPreview(IClientContext context)
		{
			try
			{
				var priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();

				this.DolgList = context.GetList<Dolg>(q => q.OrderBy(x => x.cName));

				// When BranchType is not Na, ALO rows are filtered by Ter.ter1 equal to
				// SubjectCode. For Na, Ter.Okrug is included and rows are filtered by Okrug.cod
				// equal to OkrugCode. Both branches keep only the current year and sort by
				// alo_sokr.
				this.ALOList = priravoAssoc.BranchType != Priravo.Common.Model.PriravoBranchType.Na
					? context.GetList<ALO>(
						q => q.Where(x => x.Ter.ter1 == priravoAssoc.SubjectCode &&
										x.Year == DateTime.Now.Year).OrderBy(x => x.alo_sokr))
					: context.GetList<ALO>(
						q => q.Include("Ter.Okrug").Where(x => x.Ter.Okrug.cod == priravoAssoc.OkrugCode &&
													x.Year == DateTime.Now.Year).OrderBy(x => x.alo_sokr));

				((ValueProxy)this.Resources["HasAlosResource"]).Value = ALOList.Any();

				// && binds tighter than ||, so the card turns read-only when it is not the center
				// and the branch is not Ao, or whenever IsAoVisibility returns true. For a center
				// the first part is false, so only IsAoVisibility decides.
				if (!priravoAssoc.IsCenter && priravoAssoc.BranchType != Priravo.Common.Model.PriravoBranchType.Ao ||
					ViewModels.NaletDictionaries.NaletDictionaryListViewModel.IsAoVisibility())
				{
					this.EditorButtonsVisibility = Visibility.Collapsed;
					this.IsEdited = false;
					this.IsReadOnly = true;
				}

				// Preselects the first row when there is any.
				if (this.LS.DinLS != null && this.LS.DinLS.Count > 0)
					this.DinLSSelectedIndex = 0;
			}
			catch (UIException)
			{
				throw;
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// Checks run in order and the first failure sets ErrorMessage and returns false.
		/// ErrorMessage is cleared first, so a stale message from an earlier attempt does not
		/// remain after a successful check.
		/// </summary>
		private bool ValidateSave(IClientContext context)
		{
			try
			{
				this.ErrorMessage = "";

				if (string.IsNullOrEmpty(this.LS.cNomer))
				{
					this.ErrorMessage = "Раздел \"Личный состав:\" поле \"Табельный номер\" не может быть пустым.";
					return false;
				}
				if (string.IsNullOrEmpty(this.LS.cName))
				{
					this.ErrorMessage = "Раздел \"Личный состав:\" поле \"ФИО\" не может быть пустым.";
					return false;
				}
				if (this.LS.DinLS != null && this.LS.DinLS.Count > 0)
				{
					// Any row whose id_dolg is still 0 fails the save.
					if (this.LS.DinLS.FirstOrDefault(x => x.id_dolg == 0) != null)
					{
						this.ErrorMessage = "Раздел \"Динамика личного состава:\" поле \"Должность\" не может быть пустым.";
						return false;
					}
				}
				// The duplicate search by cNomer and cName runs only for new records, so editing
				// an existing one never matches itself.
				if (this.LS.ChangeTracker.State == ObjectState.Added)
				{
					if (
						context.GetList<LS>(q => q.Where(x => x.cNomer == this.LS.cNomer && x.cName == this.LS.cName))
							.FirstOrDefault() != null)
					{
						this.ErrorMessage = "Такой сотрудник уже существует в базе.";
						return false;
					}
				}
				// The date is compared by day, month and year only, so two entries with the same
				// id_ls and id_dolg on the same calendar day at different times count as
				// duplicates. Excluding its own id keeps the row from matching itself.
				if (this.LS.DinLS1 != null && this.LS.DinLS1.ChangeTracker.State != ObjectState.Unchanged)
				{
					if (
						context.GetList<DinLS>(
							q => q.Where(x => x.id_ls == this.LS.DinLS1.id_ls &&
											x.dDate.Day == this.LS.DinLS1.dDate.Day &&
											x.dDate.Month == this.LS.DinLS1.dDate.Month &&
											x.dDate.Year == this.LS.DinLS1.dDate.Year &&
											x.id_dolg == this.LS.DinLS1.id_dolg &&
											x.id != this.LS.DinLS1.id)).FirstOrDefault() != null)
					{
						this.ErrorMessage = "Динамика личного состава не должна содержать одинаковые записи.";
						return false;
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
		/// <summary>
		/// Validation runs first. Saving and AfterSave run through a synchronous Dispatcher.Invoke,
		/// so exceptions thrown inside reach the catches below and the method returns false.
		/// </summary>
		private bool SaveAll()
		{
			try
			{
				var context = RC.GetContext<YasenOldEntities>();
				if (context == null)
					throw new UIException("Невозможно сохранить объект");

				if (!this.ValidateSave(context))
					return false;
				
				this.Dispatcher.Invoke(new Action(() => 
				{
					if (this.deletedDinLSList.Count > 0)
					{
						// Deleted rows are re-attached as deleted so SaveObject on LS sends their
						// removal along with the rest of the record.
						this.deletedDinLSList.ForEach(x =>
						{
							x.MarkAsDeleted();
							this.LS.DinLS.Add(x);
						});
						// Emptied once the rows are back in LS.DinLS, so a retry after a failed
						// save does not add them a second time.
						this.deletedDinLSList.Clear();
					}

					context.SaveObject(this.LS);
					this.AfterSave(context);
				}));
			}
			catch (UIException e)
			{
				this.ErrorMessage = e.UIMessage;
				return false;
			}
			catch (Exception e)
			{
				this.ErrorMessage = "Ошибка при сохранении. Подробности для программиста в логе.";
				RC.Get<ILog>().Error(e, true);
				return false;
			}

			return true;
		}
		/// <summary>
		/// Reloads the saved record including DinLS.Dolg, so new rows get their ids and references,
		/// and refills DinLSList in dDate order.
		/// </summary>
		private void AfterSave(IClientContext context)
		{
			try
			{
				this.deletedDinLSList.Clear();
				
				// Загрузка записи с уже с актуальными данными (Id элементов, справочные данные и т.д.) 
				this.LS = context.GetList<LS>(
						q => q.Include("DinLS.Dolg").Where(x => x.id == this.LS.id))
						.FirstOrDefault();

				this.DinLSList.Clear();
				foreach (var item in this.LS.DinLS.OrderBy(x => x.dDate))
					this.DinLSList.Add(item);

				this.Dispatcher.Invoke(new Action(() => 
				{
					// Setting DataContext to null and back forces every binding to re-read and
					// reruns DataContextChanged, which hooks the reloaded LS and its rows.
					this.DataContext = null;
					this.DataContext = this;
					this.title = this.LS.cName.Trim();
					RC.Get<Torsalin.GenUI.Interfaces.IUIPageManager>().SetCaption(this.title, null, this.LS);
				}));

				this.ErrorMessage = String.Empty;
				this.IsDirty = false;

				// The callback receives the reloaded LS, not the instance that was edited.
				if (this.updateData != null)
					this.updateData(this.LS);
			}
			catch (UIException)
			{
				throw;
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// For example, a parameter of "3" selects index 3 after the new row is added. A parameter
		/// that does not parse reaches the general catch and is logged.
		/// </summary>
		private void AddDinLS(object o)
		{
			try
			{
				int index = int.Parse(o.ToString());

				var context = RC.GetContext<YasenOldEntities>();
				if (context == null)
					throw new UIException("Ошибка при добавлении объекта");

				var dinLS = context.New<DinLS>();
				dinLS.id_ls = this.LS.id;
				dinLS.dDate = DateTime.Now;

				// Added to both collections: LS.DinLS for saving and DinLSList for the grid.
				this.LS.DinLS.Add(dinLS);
				this.DinLSList.Add(dinLS);

				this.DinLSSelectedIndex = index;

				this.IsDirty = true;
			}
			catch (UIException e)
			{
				this.ErrorMessage = e.UIMessage;
			}
			catch (Exception ex)
			{
				this.ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
				RC.Get<ILog>().Error(ex, true);
			}
		}
		/// <summary>
		/// A null or empty selection returns before the confirmation dialog is shown. Anything
		/// other than Yes leaves the rows untouched.
		/// </summary>
		private void DeleteDinLS(object o)
		{
			try
			{
				var objects = o as IList;
				if (objects == null || objects.Count == 0)
					return;

				var result = Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Вы действительно хотите удалить выделенные записи?",
				 "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question);

				if (result != MessageBoxResult.Yes)
					return;

				var context = RC.GetContext<YasenOldEntities>();
				if (context == null)
					throw new UIException("Ошибка при удалении объекта");

				// The selection is copied first, because the passed list may change as rows leave
				// the bound collection.
				var selectedObjects = objects.Cast<DinLS>().ToList();
				for (int i = selectedObjects.Count - 1; i >= 0; i--)
				{
					// Rows still Added were never saved, so dropping them from the collections is
					// enough. Other rows are kept for deletion at save.
					if (selectedObjects[i].ChangeTracker.State != ObjectState.Added)
						this.deletedDinLSList.Add(selectedObjects[i]);

					this.LS.DinLS.Remove(selectedObjects[i]);
					this.DinLSList.Remove(selectedObjects[i]);
				}
				// Reselects the first remaining row.
				if (LS.DinLS.Count > 0)
					this.DinLSSelectedIndex = 0;

				this.IsDirty = true;
			}
			catch (UIException e)
			{
				this.ErrorMessage = e.UIMessage;
			}
			catch (Exception ex)
			{
				this.ErrorMessage = "Ошибка при удалении объекта. Подробности для программиста в логе.";
				RC.Get<ILog>().Error(ex, true);
			}
		}
		/// <summary>
		/// Moves the Data_PropertyChanged subscriptions from the old card's LS and rows to the new
		/// card's. Only rows present at that moment are subscribed.
		/// </summary>
		private void PersistablePageContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var oldPropertyChanged = e.OldValue as INotifyPropertyChanged;
			if (oldPropertyChanged != null)
			{
				var card = oldPropertyChanged as LSDinLSDictionaryCard;
				if (card != null && card.LS != null)
				{
					((INotifyPropertyChanged)card.LS).PropertyChanged -= this.Data_PropertyChanged;

					foreach (var item in card.LS.DinLS.Cast<INotifyPropertyChanged>())
						item.PropertyChanged -= this.Data_PropertyChanged;
				}
			}

			var newPropertyChanged = e.NewValue as INotifyPropertyChanged;
			if (newPropertyChanged != null)
			{
				var card = newPropertyChanged as LSDinLSDictionaryCard;
				if (card != null && card.LS != null)
				{
					((INotifyPropertyChanged)card.LS).PropertyChanged += this.Data_PropertyChanged;

					foreach (var item in card.LS.DinLS.Cast<INotifyPropertyChanged>())
						item.PropertyChanged += this.Data_PropertyChanged;
				}
			}
		}
		private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes raised before the card is loaded, such as during initial binding, do not
			// mark it dirty.
			if (!this.IsLoaded)
				return;

			this.IsDirty = true;
		}
		#endregion
	}
}
