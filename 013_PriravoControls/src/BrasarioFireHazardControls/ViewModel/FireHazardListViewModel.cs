/*
 * Backs a WPF list of fire-hazard records. It loads the records whose creation time falls in a
 * date range into FullFireHazardList, tracks the grid selection, and adds, opens or deletes
 * records through cards shown by the page manager. Loading runs from the constructor, from
 * RefreshCommand and from entity-monitor notifications, and each load replaces the whole
 * collection. DataGridSelectionChangedCommand fills SelectedFireHazards, and edit and delete act
 * on that list, while their commands are enabled by SelectedItem. CanSendFireHazard updates depend
 * on the abonent menu having been built by reading SendAbonentItems.
 */
using Priravo.Controls.AbonentControls;
using Priravo.Controls.BrasarioFireHazardControls.Converters;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Objects;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Priravo.Controls.BrasarioFireHazardControls.ViewModel;

public sealed class FireHazardListViewModel : ViewModelBase, IEntityMonitorSubscriber
{
	/// <summary>
	/// Replaced as a whole by each refresh rather than updated in place, while delete removes items
	/// from the current instance directly.
	/// </summary>
	private ObservableCollection<FireHazardViewModel> fullFireHazardList;

	private Visibility waitContainerVisibility = Visibility.Collapsed;

	private Visibility cardContainerVisibility = Visibility.Collapsed;

	private RelayCommand<object> sendCommand;

	/// <summary>
	/// Set only by the SendAbonentItems getter and null until it is first read; while null or
	/// empty, refresh and delete leave CanSendFireHazard unchanged.
	/// </summary>
	private IList<Control> sendAbonentItems;

	private bool canSendFireHazard;

	private DateTime beginDate;

	private DateTime endDate;

	private ICommand refreshCommand;

	private ICommand addFireHazardCommand;

	private ICommand deleteFireHazardCommand;

	private ICommand showFireHazardCardCommand;

	/// <summary>
	/// Created on the first selection change, then cleared and refilled in place, so later
	/// selections raise no property change for it.
	/// </summary>
	private List<FireHazardViewModel> selectedFireHazards;

	private FireHazardViewModel selectedItem;

	private int selectedIndex;

	private FrameworkElement cardContainerContent;

	private ICommand dataGridSelectionChangedCommand;

	private ICommand dataGridDoubleClickCommand;

	/// <summary>
	/// Like the other command properties, built on first access and then reused, so every binding
	/// gets the same instance.
	/// </summary>
	public ICommand AddFireHazardCommand
	{
		get
		{
			if (addFireHazardCommand == null)
			{
				addFireHazardCommand = new RelayCommand(AddInternal);
			}
			return addFireHazardCommand;
		}
	}

	public ICommand DeleteFireHazardCommand
	{
		get
		{
			if (deleteFireHazardCommand == null)
			{
				deleteFireHazardCommand = new RelayCommand(DeleteInternal, DeleteFirePredicate);
			}
			return deleteFireHazardCommand;
		}
	}

	public ICommand ShowFireHazardCardCommand
	{
		get
		{
			if (showFireHazardCardCommand == null)
			{
				// Enabled by the same rule as delete, only while SelectedItem is non-null, though
				// EditInternal itself reads SelectedFireHazards.
				showFireHazardCardCommand = new RelayCommand(EditInternal, DeleteFirePredicate);
			}
			return showFireHazardCardCommand;
		}
	}

	public DateTime BeginDate
	{
		get
		{
			return beginDate;
		}
		set
		{
			if (beginDate != value)
			{
				beginDate = value;
				RaisePropertyChanged("BeginDate");
			}
		}
	}

	public DateTime EndDate
	{
		get
		{
			return endDate;
		}
		set
		{
			if (endDate != value)
			{
				endDate = value;
				RaisePropertyChanged("EndDate");
			}
		}
	}

	public ObservableCollection<FireHazardViewModel> FullFireHazardList
	{
		get
		{
			return fullFireHazardList;
		}
		private set
		{
			fullFireHazardList = value;
			RaisePropertyChanged("FullFireHazardList");
		}
	}

	public bool CanSendFireHazard
	{
		get
		{
			return canSendFireHazard;
		}
		private set
		{
			canSendFireHazard = value;
			RaisePropertyChanged("CanSendFireHazard");
		}
	}

	/// <summary>
	/// Each read rebuilds the menu for the FireHazard type and, as a side effect, sets
	/// CanSendFireHazard to whether the menu has any items.
	/// </summary>
	public IList<Control> SendAbonentItems
	{
		get
		{
			sendAbonentItems = RC.Get<AbonentMenuCreator>().CreateAbonentMenu(typeof(FireHazard));
			CanSendFireHazard = sendAbonentItems.Count > 0;
			return sendAbonentItems;
		}
	}

	public List<FireHazardViewModel> SelectedFireHazards
	{
		get
		{
			return selectedFireHazards;
		}
		private set
		{
			selectedFireHazards = value;
			RaisePropertyChanged("SelectedFireHazards");
		}
	}

	public FireHazardViewModel SelectedItem
	{
		get
		{
			return selectedItem;
		}
		set
		{
			selectedItem = value;
			RaisePropertyChanged("SelectedItem");
		}
	}

	public int SelectedIndex
	{
		get
		{
			return selectedIndex;
		}
		set
		{
			if (selectedIndex != value)
			{
				selectedIndex = value;
				RaisePropertyChanged("SelectedIndex");
			}
		}
	}

	public Visibility WaitContainerVisibility
	{
		get
		{
			return waitContainerVisibility;
		}
		private set
		{
			if (waitContainerVisibility != value)
			{
				waitContainerVisibility = value;
				RaisePropertyChanged("WaitContainerVisibility");
			}
		}
	}

	public FrameworkElement CardContainerContent
	{
		get
		{
			return cardContainerContent;
		}
		private set
		{
			cardContainerContent = value;
			RaisePropertyChanged("CardContainerContent");
		}
	}

	public Visibility CardContainerVisibility
	{
		get
		{
			return cardContainerVisibility;
		}
		set
		{
			if (cardContainerVisibility != value)
			{
				cardContainerVisibility = value;
				RaisePropertyChanged("CardContainerVisibility");
			}
		}
	}

	public ICommand DataGridSelectionChangedCommand
	{
		get
		{
			if (dataGridSelectionChangedCommand == null)
			{
				dataGridSelectionChangedCommand = new RelayCommand<object>(DataGridSelectionChanged);
			}
			return dataGridSelectionChangedCommand;
		}
	}

	public ICommand RefreshCommand
	{
		get
		{
			if (refreshCommand == null)
			{
				refreshCommand = new RelayCommand(RefreshInternal);
			}
			return refreshCommand;
		}
	}

	public ICommand DataGridDoubleClickCommand
	{
		get
		{
			if (dataGridDoubleClickCommand == null)
			{
				dataGridDoubleClickCommand = new RelayCommand(DataGridDoubleClick);
			}
			return dataGridDoubleClickCommand;
		}
	}

	/// <summary>
	/// Subscribes before the first load so that later insert and update events trigger refreshes.
	/// The default range runs from midnight today to the current moment, and the first load runs
	/// synchronously through RefreshCommand.
	/// </summary>
	public FireHazardListViewModel()
	{
		RC.Get<IEntityMonitor>().Subscribe(typeof(FireHazard), this);
		BeginDate = DateTime.Now.Date;
		EndDate = DateTime.Now;
		RefreshCommand.Execute(null);
	}

	private void DataGridDoubleClick()
	{
		EditInternal();
	}

	private void Send(object obj)
	{
		Task.Factory.StartNew(SendInternal, obj);
	}

	private void SendInternal(object obj)
	{
	}

	/// <summary>
	/// Loads the hazards created from BeginDate up to the end of EndDate's day and replaces
	/// FullFireHazardList. The wait overlay shows during the load, and finally hides it even on
	/// failure.
	/// </summary>
	protected void RefreshInternal()
	{
		try
		{
			WaitContainerVisibility = Visibility.Visible;
			DateTime begin = BeginDate;
			DateTime dateTime = EndDate;
			int year = dateTime.Year;
			dateTime = EndDate;
			int month = dateTime.Month;
			dateTime = EndDate;
			// Only EndDate's day is kept, set to 23:59:59, so an EndDate of 14:30 widens to
			// 23:59:59 that day. Because the query compares with a strict less-than, records
			// created at 23:59:59 or later that day are left out.
			DateTime end = new DateTime(year, month, dateTime.Day, 23, 59, 59);
			List<Guid> list = new List<Guid>();
			if (FullFireHazardList != null && FullFireHazardList.Count > 0 && SelectedFireHazards != null)
			{
				foreach (FireHazardViewModel selectedFireHazard in SelectedFireHazards)
				{
					list.Add(selectedFireHazard.FireHazard.Id);
				}
			}
			IClientContext context = RC.GetContext<YasenOldEntities>();
			using (context)
			{
				// Ter and Okatok are loaded eagerly and rows come newest first; each entity is
				// wrapped in its own FireHazardViewModel.
				FullFireHazardList = new ObservableCollection<FireHazardViewModel>(from x in context.GetList<FireHazard>((ObjectQuery<FireHazard> q) => (from x in q.Include("Ter").Include("Okatok")
						where x.CreationDate >= begin && x.CreationDate < end
						select x).OrderByDescending((FireHazard x) => x.CreationDate))
					select new FireHazardViewModel(x));
			}
		}
		catch (ClientContextException ex)
		{
			// Context errors show their own UI message and are not logged; any other error is
			// logged and reported with a generic text.
			ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		catch (Exception ex2)
		{
			RC.Get<ILog>().Error("Ошибка получения списка пожароопасных объектов.", ex2, true);
			ModalMessageBox.Show("Ошибка получения списка пожароопасных объектов. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		finally
		{
			WaitContainerVisibility = Visibility.Collapsed;
			// Send availability is recalculated only once the abonent menu has been built with
			// items, and then it follows whether the list is non-empty.
			if (sendAbonentItems != null && sendAbonentItems.Count > 0 && FullFireHazardList != null)
			{
				CanSendFireHazard = FullFireHazardList.Count > 0;
			}
		}
	}

	protected void AddInternal()
	{
		try
		{
			FireHazardCard fireHazardCard = new FireHazardCard();
			// A null entity with Insert mode has the card start a new record.
			fireHazardCard.Initialize(new Tuple<FireHazard, CardEditMode>((FireHazard)null, CardEditMode.Insert));
			RC.Get<IUIPageManager>().Open(fireHazardCard, false);
		}
		catch (UIException ex)
		{
			RC.Get<ILog>().Error(ex, true);
			ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		catch (Exception ex2)
		{
			RC.Get<ILog>().Error(ex2, true);
			ModalMessageBox.Show("При добавлении пожароопасного объекта произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
	}

	protected void EditInternal()
	{
		try
		{
			if (SelectedFireHazards != null && SelectedFireHazards.Count != 0)
			{
				// Only the first selected item is opened, even when several are selected.
				FireHazardViewModel selItem = SelectedFireHazards.First();
				// If a card for this view model is already open, it is brought forward instead of
				// opening a second one.
				IUIPage iUIPage = RC.Get<IUIPageManager>().Find(typeof(FireHazardCard).FullName, selItem);
				if (iUIPage != null)
				{
					iUIPage.Activate();
					return;
				}
				IClientContext context = RC.GetContext<YasenOldEntities>();
				// The entity is reloaded by Id with Ter and Okatok included rather than reusing
				// the list's instance. FirstOrDefault yields null if the record is no longer
				// found.
				FireHazard fireHazard = context.GetList<FireHazard>((ObjectQuery<FireHazard> q) => from x in q.Include("Ter").Include("Okatok")
						where x.Id == selItem.FireHazard.Id
						select x).FirstOrDefault();
				FireHazardCard fireHazardCard = new FireHazardCard();
				fireHazardCard.Initialize(new Tuple<FireHazard, CardEditMode>(fireHazard, CardEditMode.Update));
				RC.Get<IUIPageManager>().Open(fireHazardCard, false);
			}
		}
		catch (UIException ex)
		{
			RC.Get<ILog>().Error(ex, true);
			ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		catch (Exception ex2)
		{
			RC.Get<ILog>().Error(ex2, true);
			ModalMessageBox.Show("При редкатировании пожароопасного объекта произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
	}

	/// <summary>
	/// Gates both the delete and show-card commands on SelectedItem, which is set separately from
	/// the SelectedFireHazards list.
	/// </summary>
	private bool DeleteFirePredicate()
	{
		return SelectedItem != null;
	}

	/// <summary>
	/// Deletes every selected hazard in order. Open cards for them are closed, the entities are
	/// reloaded by Id, marked deleted and saved in one call, the monitor is told of each deletion,
	/// and the rows are removed from the list locally.
	/// </summary>
	protected void DeleteInternal()
	{
		try
		{
			// Copied so that the loops below work on a fixed snapshot of the selection.
			List<FireHazardViewModel> list = SelectedFireHazards.ToList();
			if (!list.Any())
			{
				return;
			}
			List<Guid> ids = new List<Guid>();
			list.ForEach(delegate(FireHazardViewModel x)
			{
				IUIPage iUIPage = RC.Get<IUIPageManager>().Find(typeof(FireHazardCard).FullName, x);
				if (iUIPage != null)
				{
					// Dispatcher.Invoke runs the close on the UI thread and waits for it to
					// finish.
					Application.Current.Dispatcher.Invoke(delegate
					{
						iUIPage.Close(false);
					});
				}
				ids.Add(x.FireHazard.Id);
			});
			IClientContext context = RC.GetContext<YasenOldEntities>();
			IEntityMonitor emon = RC.Get<IEntityMonitor>();
			List<FireHazard> hazards = context.GetList<FireHazard>((ObjectQuery<FireHazard> q) => from x in q
					where ids.Contains(x.Id)
					select x).ToList();
			hazards.ForEach(delegate(FireHazard x)
			{
				x.MarkAsDeleted();
			});
			context.SaveObject(hazards);
			// Notifications are sent only after the save returns. Notify ignores Deleted events,
			// so the list is not reloaded, and the rows are removed by hand below.
			hazards.ForEach(delegate(FireHazard x)
			{
				emon.Notify(EntityMonitorEvent.Deleted, x);
			});
			list.ForEach(delegate(FireHazardViewModel x)
			{
				FullFireHazardList.Remove(x);
			});
		}
		catch (UIException ex)
		{
			RC.Get<ILog>().Error(ex, true);
			ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		catch (Exception ex2)
		{
			RC.Get<ILog>().Error(ex2, true);
			ModalMessageBox.Show("При редкатировании пожароопасного объекта произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		finally
		{
			// Same send-availability rule as after a refresh.
			if (sendAbonentItems != null && sendAbonentItems.Count > 0)
			{
				CanSendFireHazard = FullFireHazardList.Count > 0;
			}
		}
	}

	/// <summary>
	/// Reloads the whole list when any FireHazard among the entities was inserted or updated; other
	/// event kinds and entity types are ignored.
	/// </summary>
	public void Notify(EntityMonitorEvent monitorEvent, ICollection entities)
	{
		if (entities.OfType<FireHazard>().Any() && (monitorEvent == EntityMonitorEvent.Inserted || monitorEvent == EntityMonitorEvent.Updated))
		{
			RefreshCommand.Execute(null);
		}
	}

	/// <summary>
	/// Receives the grid's selected items as an IList, and any other argument is ignored.
	/// </summary>
	private void DataGridSelectionChanged(object o)
	{
		try
		{
			if (!(o is IList list))
			{
				return;
			}
			if (SelectedFireHazards == null)
			{
				SelectedFireHazards = new List<FireHazardViewModel>();
			}
			else
			{
				SelectedFireHazards.Clear();
			}
			// The cast throws if the selection holds items of another type, and that exception
			// lands in the general catch below.
			foreach (FireHazardViewModel item in list.Cast<FireHazardViewModel>())
			{
				SelectedFireHazards.Add(item);
			}
			IEventDispatcher iEventDispatcher = RC.Get<IEventDispatcher>();
			if (iEventDispatcher != null && SelectedFireHazards != null)
			{
				// Publishes the underlying FireHazard entities, not the view models, under the
				// EntitiesSelectedInGrid event name.
				iEventDispatcher.DispatchEvent("EntitiesSelectedInGrid", (from x in SelectedFireHazards
					select x.FireHazard).ToList());
			}
		}
		catch (UIException ex)
		{
			ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		catch (Exception ex2)
		{
			RC.Get<ILog>().Error(ex2, true);
			ModalMessageBox.Show("Ошибка при отображении списка пожаров. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
	}
}
