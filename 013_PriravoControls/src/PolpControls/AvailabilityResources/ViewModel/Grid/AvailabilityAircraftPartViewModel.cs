/*
 * Backs an editable grid of AvailabilityAircraft rows (MarkaId and Count) that belong to one
 * availability-resources record. The rows are loaded from the YasenOldEntities context, edits are
 * collected in memory, and everything is written back in a single Save. LoadData must run first:
 * it sets AvailabilityResourcesId, rebuilds the observable list, hooks the change handler and
 * resets the pending deletions. Add and Edit show an AvailabilityAircraftCard in the card
 * container, and Delete moves rows from the list into deletedKpos. Save sends detached copies of
 * changed and deleted rows to the context, then notifies the entity monitor, whose Notify
 * callbacks merge rows for the same record back into the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Priravo.Client.ViewModel;

using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Card;
using Priravo.Controls.PolpControls.AvailabilityResources.Card;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid
{
	public class AvailabilityAircraftPartViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<AvailabilityAircraft>
	{
		private readonly IClientContext context;
		private string caption;
		private ObservableCollection<AvailabilityAircraftModel> availabilityAircraftList = new ObservableCollection<AvailabilityAircraftModel>();
		private AvailabilityAircraftModel selectedAvailabilityAircraft;
		/// <summary>
		/// Entities of rows removed from the grid and waiting for Save to delete them; rows whose
		/// tracker state is Added are never recorded here, and LoadData and a successful Save empty
		/// the list.
		/// </summary>
		private List<AvailabilityAircraft> deletedKpos = new List<AvailabilityAircraft>();
		/// <summary>
		/// Set by LoadData and used by Notify to ignore monitor events for other records.
		/// </summary>
		public Guid AvailabilityResourcesId;
		private UIElement cardContainerContent;
		private Visibility cardContainerContentVisibility;
		/// <summary>
		/// Флаг, указывает  что в списке воздушных судов были внесены изменения.
		/// </summary>
		private bool isDirty;
		/// <summary>
		/// Starts empty and is set only by the catch blocks, so a message stays until another
		/// failure replaces it.
		/// </summary>
		private string errorMessage = "";

		public AvailabilityAircraftPartViewModel()
		{
			// The context is resolved once per instance and used for every load and save.
			context = RC.GetContext<YasenOldEntities>();
		}

		#region Data/save/load/delete methods

		public void LoadData(object data)
		{
			// data must be a Guid; Guid.Empty is rejected with an ArgumentException.
			AvailabilityResourcesId = (Guid)data;
			if (AvailabilityResourcesId == Guid.Empty)
				throw new ArgumentException(string.Format("В карточку должен передаваться тип Guid, а передан {0}.", data.GetType()), "data");

			// Marka is included because the rows are sorted by Marka.MarkaCode.
			var availabilityAircraft = context.GetList<AvailabilityAircraft>(q => q.Include("Marka").Where(x => x.AvailabilityResourcesId == AvailabilityResourcesId)).OrderBy(x => x.Marka.MarkaCode);
			// A new collection is built and the handler is attached only after it is filled, so
			// the initial Adds do not set IsDirty.
			AvailabilityAircraftList = new ObservableCollection<AvailabilityAircraftModel>();
			foreach (var item in availabilityAircraft)
				AvailabilityAircraftList.Add(new AvailabilityAircraftModel(item));

			AvailabilityAircraftList.CollectionChanged += AvailabilityAircraftListOnCollectionChanged;

			NotifyPropertyChanged("AvailabilityAircraftList");

			// Reloading drops any deletions that were not yet saved.
			deletedKpos = new List<AvailabilityAircraft>();
			UpdateSelectedItem();
		}

		/// <summary>
		/// Add and Remove set IsDirty at once. Any other action (Replace, Move, Reset) scans every
		/// row and sets IsDirty if some tracker state is not Unchanged. This handler never clears
		/// the flag; only Save does.
		/// </summary>
		private void AvailabilityAircraftListOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
		{
			var collection = sender as ObservableCollection<AvailabilityAircraftModel>;

			if (collection == null)
				return;

			if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add || args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				IsDirty = true;
				return;
			}

			foreach (var availabilityAircraft in collection)
			{
				if (availabilityAircraft.AvailabilityAircraft.ChangeTracker.State != ObjectState.Unchanged)
					IsDirty = true;
			}

			NotifyPropertyChanged("AvailabilityAircraftList");
		}

		/// <summary>
		/// Returns true when all objects were saved. On failure it sets ErrorMessage and returns
		/// false, leaving IsDirty and deletedKpos as they were so Save can be retried.
		/// </summary>
		public bool Save()
		{
			try
			{
				var updatedAvailabilityAircraftes = new List<object>();

				foreach (var availabilityAircraft in AvailabilityAircraftList)
				{
					// Only rows whose state is not Unchanged are copied; for example, of three
					// loaded rows with one edited, one copy is saved.
					if (availabilityAircraft.AvailabilityAircraft.ChangeTracker.State != ObjectState.Unchanged)
					{
						var newAvailabilityAircraft = CreateNewAvailabilityAircraftObj(availabilityAircraft.AvailabilityAircraft);
						updatedAvailabilityAircraftes.Add(newAvailabilityAircraft);
					}
				}

				foreach (var availabilityAircrafts in deletedKpos)
				{
					// The original entity is marked deleted before copying, so the copy carries
					// the Deleted state to the context.
					availabilityAircrafts.MarkAsDeleted();
					var availabilityAircraft = CreateNewAvailabilityAircraftObj(availabilityAircrafts);
					if (!updatedAvailabilityAircraftes.Contains(availabilityAircraft))
						updatedAvailabilityAircraftes.Add(availabilityAircraft);
				}

				foreach (var updatedObj in updatedAvailabilityAircraftes)
				{
					// Objects are validated and saved one at a time; an exception from any of them
					// ends the loop and goes to a catch block.
					context.ValidateObject(updatedObj);
					context.SaveObject(updatedObj);
				}
				// Only copies were saved, so the grid rows are marked stored here.
				foreach (var availabilityAircraft in AvailabilityAircraftList)
					availabilityAircraft.AvailabilityAircraft.AcceptChanges();

				// These steps run only after every object was saved, so a failure keeps the
				// pending state.
				IsDirty = false;
				deletedKpos.Clear();
				// Tells monitor subscribers that AvailabilityAircraft entities were saved.
				RC.Get<IEntityMonitor>().Notify<AvailabilityAircraft>();
				return true;
			}
			catch (UIException uiException)
			{
				ErrorMessage = uiException.UIMessage;
			}
			catch (Exception exception)
			{
				// Показать пользователю, что не удалось сохранить данные.
				ErrorMessage = "При сохранении информации о готовности воздушных судов к пожаротушению произошла ошибка. Подробности для программиста в логе.";
				var logger = RC.Get<ILog>();
				logger.Error(exception, true);
			}
			return false;
		}

		/// <summary>
		/// Builds a new entity holding the ids, MarkaId and Count, plus the original's tracker
		/// state. Tracking is enabled only while State is assigned and disabled afterwards. The
		/// Marka navigation object is not copied.
		/// </summary>
		private AvailabilityAircraft CreateNewAvailabilityAircraftObj(AvailabilityAircraft availabilityAircraftOld)
		{
			var session = new AvailabilityAircraft();
			session.AvailabilityAircraftId = availabilityAircraftOld.AvailabilityAircraftId;
			session.AvailabilityResourcesId = availabilityAircraftOld.AvailabilityResourcesId;
			session.MarkaId = availabilityAircraftOld.MarkaId;
			session.Count = availabilityAircraftOld.Count;

			session.ChangeTracker.ChangeTrackingEnabled = true;
			session.ChangeTracker.State = availabilityAircraftOld.ChangeTracker.State;
			session.ChangeTracker.ChangeTrackingEnabled = false;
			return session;
		}

		#endregion

		#region Grid Command Methods

		protected override void AddInternal()
		{
			try
			{
				// A null row with this grid view model opens the card for a new entry.
				var cardViewModel = new AvailabilityAircraftCardViewModel(null, this);
				var cardView = new AvailabilityAircraftCard { DataContext = cardViewModel };
				CardContainerContent = cardView;
				CardContainerContentVisibility = Visibility.Visible;
				RaisePropertyChanged("CardContainerContentVisibility");
			}
			catch (UIException uiException)
			{
				ErrorMessage = uiException.UIMessage;
			}
			catch (Exception exception)
			{
				ErrorMessage = "При добавлении информации о готовности воздушных судов к пожаротушению произошла ошибка. Подробности для программиста в логе.";
				var logger = RC.Get<ILog>();
				logger.Error(exception, true);
			}
		}

		protected override void EditInternal()
		{
			try
			{
				// The current SelectedAvailabilityAircraft is handed to the card for editing.
				var cardViewModel = new AvailabilityAircraftCardViewModel(SelectedAvailabilityAircraft, this);
				var cardView = new AvailabilityAircraftCard { DataContext = cardViewModel };
				CardContainerContent = cardView;
				CardContainerContentVisibility = Visibility.Visible;
				RaisePropertyChanged("CardContainerContentVisibility");
			}
			catch (UIException uiException)
			{
				ErrorMessage = uiException.UIMessage;
			}
			catch (Exception exception)
			{
				ErrorMessage = "При редактировании информации о готовности воздушных судов к пожаротушению произошла ошибка. Подробности для программиста в логе.";
				var logger = RC.Get<ILog>();
				logger.Error(exception, true);
			}
		}

		protected override void DeleteInternal()
		{
			try
			{
				// With a multi-selection, each selected row is handled; otherwise only
				// SelectedAvailabilityAircraft is.
				if (SelectedItems != null && SelectedItems.Count > 0)
				{
					var selectedItems = new List<AvailabilityAircraftModel>();
					foreach (var selItem in SelectedItems)
					{
						var selKpo = selItem as AvailabilityAircraftModel;

						// The id check keeps an entity from being queued twice, and rows still in
						// Added state are only removed from the list.
						if (!deletedKpos.Any(x => x.AvailabilityAircraftId == selKpo.AvailabilityAircraft.AvailabilityAircraftId) && selKpo.AvailabilityAircraft.ChangeTracker.State != ObjectState.Added)
							deletedKpos.Add(selKpo.AvailabilityAircraft);

						// Matching rows are gathered by id and removed only after the loop, so the
						// list is not changed while SelectedItems is being iterated.
						var elem = AvailabilityAircraftList.FirstOrDefault(d => d.AvailabilityAircraft.AvailabilityAircraftId == selKpo.AvailabilityAircraft.AvailabilityAircraftId);
						if (elem != null && !selectedItems.Contains(elem))
							selectedItems.Add(elem);
					}

					if (selectedItems.Any())
						foreach (var selItem in selectedItems)
							AvailabilityAircraftList.Remove(selItem);
				}
				else
				{
					if (SelectedAvailabilityAircraft == null)
						return;
					// Same rule as the multi-selection path: no duplicate ids, no Added rows in
					// deletedKpos.
					if (!deletedKpos.Any(x => x.AvailabilityAircraftId == SelectedAvailabilityAircraft.AvailabilityAircraft.AvailabilityAircraftId)
						&& SelectedAvailabilityAircraft.AvailabilityAircraft.ChangeTracker.State != ObjectState.Added)
						deletedKpos.Add(SelectedAvailabilityAircraft.AvailabilityAircraft);

					var elem = AvailabilityAircraftList.FirstOrDefault(d => d.AvailabilityAircraft.AvailabilityAircraftId == SelectedAvailabilityAircraft.AvailabilityAircraft.AvailabilityAircraftId);
					if (elem != null)
						AvailabilityAircraftList.Remove(elem);
				}

				// Selects the first remaining row; if the list is now empty, the selection is left
				// as it was.
				UpdateSelectedItem();
			}
			catch (UIException uiException)
			{
				ErrorMessage = uiException.UIMessage;
			}
			catch (Exception exception)
			{
				ErrorMessage = "При удалении информации о готовности воздушных судов к пожаротушению произошла ошибка. Подробности для программиста в логе.";
				var logger = RC.Get<ILog>();
				logger.Error(exception, true);
			}
		}

		#endregion

		#region

		/// <summary>
		/// Registers for AvailabilityAircraft monitor events, if a monitor is available;
		/// Unsubscribe undoes it.
		/// </summary>
		public void Subscribe()
		{
			var entityMonitor = RC.Get<IEntityMonitor>();
			if (entityMonitor == null)
				return;

			entityMonitor.Subscribe(this);
		}

		public void Unsubscribe()
		{
			var entityMonitor = RC.Get<IEntityMonitor>();
			if (entityMonitor == null)
				return;

			entityMonitor.Unsubscribe(this);
		}

		#endregion

		#region Command CanExecute

		protected override bool EditCanExecute()
		{
			return SelectedAvailabilityAircraft != null;
		}

		protected override bool DeleteCanExecute()
		{
			// Delete is enabled by either a single selected row or a multi-selection.
			return SelectedAvailabilityAircraft != null ||
					(SelectedItems != null && SelectedItems.Count > 0);
		}

		#endregion

		#region Notify
		private void NotifyPropertyChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName);
		}
		#endregion

		#region Свойства

		public ObservableCollection<AvailabilityAircraftModel> AvailabilityAircraftList
		{
			get { return availabilityAircraftList; }
			set
			{
				// Reference comparison. A list assigned here does not get the change handler; only
				// LoadData attaches it.
				if (availabilityAircraftList == value)
					return;

				availabilityAircraftList = value;
				NotifyPropertyChanged("AvailabilityAircraftList");
			}
		}

		public AvailabilityAircraftModel SelectedAvailabilityAircraft
		{
			get => selectedAvailabilityAircraft;
			set
			{
				// Raises the change notification even when the same row is assigned again.
				selectedAvailabilityAircraft = value;
				NotifyPropertyChanged("SelectedAvailabilityAircraft");
			}
		}

		public UIElement CardContainerContent
		{
			get { return cardContainerContent; }
			set
			{
				cardContainerContent = value;
				RaisePropertyChanged("CardContainerContent");
			}
		}

		public Visibility CardContainerContentVisibility
		{
			get { return cardContainerContentVisibility; }
			set
			{
				cardContainerContentVisibility = value;
				RaisePropertyChanged("CardContainerContentVisibility");
			}
		}

		public bool IsDirty
		{
			get => isDirty;
			set
			{
				// Change notification is raised only when the value actually flips.
				if (isDirty == value) return;

				isDirty = value;
				NotifyPropertyChanged("IsDirty");
			}
		}

		public string ErrorMessage
		{
			get => errorMessage;
			set
			{
				if (errorMessage == value)
					return;

				errorMessage = value;
				NotifyPropertyChanged("ErrorMessage");
			}
		}
		#endregion

		/// <summary>
		/// Null or empty batches do nothing, and entities of another AvailabilityResourcesId are
		/// skipped.
		/// </summary>
		public void Notify(EntityMonitorEvent monitorEvent, ICollection<AvailabilityAircraft> entities)
		{
			if (entities == null || entities.Count == 0)
				return;

			foreach (var entity in entities)
				if (entity.AvailabilityResourcesId == AvailabilityResourcesId)
					UpdateAvailabilityAircraft(monitorEvent, entity);
		}

		/// <summary>
		/// Added appends a row. Changed removes the row with the same id, if there is one, and
		/// appends a new model at the end, so the MarkaCode order from LoadData is not kept. Other
		/// events fall through the switch unchanged. Each Add or Remove here passes through the
		/// collection handler, which sets IsDirty.
		/// </summary>
		private void UpdateAvailabilityAircraft(EntityMonitorEvent monitorEvent, AvailabilityAircraft Kpo)
		{
			switch (monitorEvent)
			{
				case EntityMonitorEvent.Added:
					AvailabilityAircraftList.Add(new AvailabilityAircraftModel(Kpo));
					break;
				case EntityMonitorEvent.Changed:
					var elem = AvailabilityAircraftList.FirstOrDefault(x => x.AvailabilityAircraft.AvailabilityAircraftId == Kpo.AvailabilityAircraftId);
					if (monitorEvent == EntityMonitorEvent.Added && elem != null)
						return;

					if (elem != null)
						AvailabilityAircraftList.Remove(elem);

					AvailabilityAircraftList.Add(new AvailabilityAircraftModel(Kpo));
					break;
			}
		}

		/// <summary>
		/// Runs after load and delete; with an empty or null list it leaves the selection
		/// untouched.
		/// </summary>
		private void UpdateSelectedItem()
		{
			//Выбранный элемент всегдя первый в списке. Автоматически.
			if (AvailabilityAircraftList != null && AvailabilityAircraftList.Count > 0)
				SelectedAvailabilityAircraft = AvailabilityAircraftList.FirstOrDefault();
		}
	}
}
