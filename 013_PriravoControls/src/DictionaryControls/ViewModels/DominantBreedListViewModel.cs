/*
 * Loads every breed record (Poroda) through the YasenOldEntities client context, wraps each in a
 * DominantBreedViewModel for the grid, and opens a DominantBreedDictionaryCard for SelectedItem.
 * RefreshInternal stores the raw records in PorodaList before building DominantBreedList, and
 * EditCanExecute reads that same PorodaList. The constructor executes RefreshCommand unless it is
 * running in a designer.
 */
using Priravo.Client.ViewModel;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
	public class DominantBreedListViewModel : XceedGridViewModelBase<YasenOldEntities>
	{
		#region Свойства

		private DominantBreedDictionaryCard cardContent;
		public DominantBreedDictionaryCard CardContent
		{
			get
			{
				return cardContent;
			}
			set
			{
				if (this.cardContent != value)
				{
					this.cardContent = value;
					RaisePropertyChanged("CardContent");
				}
			}
		}

		private List<DominantBreedViewModel> dominantBreedList;
		/// <summary>
		/// Список пород.
		/// </summary>
		public List<DominantBreedViewModel> DominantBreedList
		{
			get
			{
				return dominantBreedList;
			}
			set
			{
				dominantBreedList = value;
				RaisePropertyChanged("DominantBreedList");
			}
		}

		/// <summary>
		/// Raw records from the last successful refresh; null before one succeeds and unchanged
		/// when a refresh fails.
		/// </summary>
		List<Poroda> PorodaList;//< Список всех пород.

		/// <summary>
		/// Выбранный индекс элемента из списка.
		/// </summary>
		private int selectedIndex;
		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				// Only -1 is ignored, so the previous index is kept instead of being cleared.
				if (value != -1)
					if (this.selectedIndex != value)
					{
						this.selectedIndex = value;
						RaisePropertyChanged("SelectedIndex");
					}
			}
		}

		/// <summary>
		/// выбранная порода.
		/// </summary>
		private DominantBreedViewModel selectedItem;
		public DominantBreedViewModel SelectedItem
		{
			get
			{
				return this.selectedItem;
			}
			set
			{
				this.selectedItem = value;
				RaisePropertyChanged("SelectedItem");
			}
		}

		#endregion Свойства

		public DominantBreedListViewModel()
		{
			SelectedIndex = 0;
			if (IsInDesignMode)
				return;
			RefreshCommand.Execute(null);
		}

		#region Методы


		protected override void EditInternal()
		{
			DominantBreedDictionaryCard nevisadDictionaryCard = new DominantBreedDictionaryCard();
			DominantBreedViewModel selectedItem = SelectedItem;
			// With no selection the method returns, and the current card and its visibility stay
			// as they were.
			if (selectedItem == null) return;
			else
			{
				// The card is filled before it is assigned, so bindings on CardContent receive a
				// ready card.
				nevisadDictionaryCard.Initialize(selectedItem);
				CardContent = nevisadDictionaryCard;
				CardContainerVisibility = Visibility.Visible;
			}
		}


		/// <summary>
		/// метод обновления вьюмодели.
		/// </summary>
		protected override void RefreshInternal()
		{
			try
			{
				IClientContext context = RC.GetContext<YasenOldEntities>();
				if (context == null)
					throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
				// The query returns the set unchanged, so every breed is fetched, and the thread
				// then blocks until the request completes.
				IAsyncResult result = context.GetListBegin<Poroda>(pc => pc, null, null);
				result.AsyncWaitHandle.WaitOne();
				PorodaList = context.GetListEnd<Poroda>(result).ToList();
				DominantBreedList = PorodaList.Select(x => new DominantBreedViewModel(x)).ToList();
				RaisePropertyChanged("DominantBreedList");
			}
			catch (UIException e)
			{
				// A UIException, including the missing-context one above, shows its own message
				// and is not logged.
				MessageBox.Show(e.UIMessage, "Ошибка получения списка пород.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception e)
			{
				MessageBox.Show("Ошибка при отображении списка пород. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				// Any other failure shows a generic message and is passed to the logger from RC.
				RC.Get<ILog>().Error(e, true);
			}
		}

		/// <summary>
		/// метод проверки условий для вызова метода EditInternal.
		/// </summary>
		protected override bool EditCanExecute()
		{
			// SelectedItems is rebuilt from all loaded records, so the result is true whenever the
			// last refresh returned a row. With none loaded, SelectedItems keeps its earlier
			// value.
			if (PorodaList != null && PorodaList.Any())
				SelectedItems = PorodaList.Select(x => new DominantBreedViewModel(x)).ToList();
			return SelectedItems != null && SelectedItems.Count > 0;
		}

		#endregion Методы
	}
}
