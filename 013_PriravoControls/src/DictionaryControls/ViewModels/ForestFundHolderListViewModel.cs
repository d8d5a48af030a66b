/*
 * Loads forest fund holder records (Prinad) whose act field is non-zero through the
 * YasenOldEntities client context, wraps each in a ForestFundHolderViewModel for the grid, and
 * opens a ForestFundHolderDictionaryCard for SelectedItem. RefreshInternal stores the filtered
 * records in PrinadList before building ForestFundHolderList, and EditCanExecute reads that same
 * PrinadList. The constructor executes RefreshCommand unless it is running in a designer.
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
	public class ForestFundHolderListViewModel : XceedGridViewModelBase<YasenOldEntities>
	{
		#region Свойства

		private ForestFundHolderDictionaryCard cardContent;
		public ForestFundHolderDictionaryCard CardContent
		{
			get
			{
				return cardContent;
			}
			set
			{
				// The notification fires only for a different instance. EditInternal builds a new
				// card each time, so every edit raises it.
				if (this.cardContent != value)
				{
					this.cardContent = value;
					RaisePropertyChanged("CardContent");
				}
			}
		}

		private List<ForestFundHolderViewModel> forestFundHolderList;
		/// <summary>
		/// Список принадлежностей лесов.
		/// </summary>
		public List<ForestFundHolderViewModel> ForestFundHolderList
		{
			get
			{
				return forestFundHolderList;
			}
			set
			{
				forestFundHolderList = value;
				RaisePropertyChanged("ForestFundHolderList");
			}
		}

		/// <summary>
		/// Filtered records from the last successful refresh; null before one succeeds and
		/// unchanged when a refresh fails.
		/// </summary>
		List<Prinad> PrinadList;//< Список всех принадлежностей лесов.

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
				// Only -1 is ignored, which keeps the previous index rather than clearing it.
				if (value != -1)
					if (this.selectedIndex != value)
					{
						this.selectedIndex = value;
						RaisePropertyChanged("SelectedIndex");
					}
			}
		}

		/// <summary>
		/// выбранная принадлежность леса.
		/// </summary>
		private ForestFundHolderViewModel selectedItem;
		public ForestFundHolderViewModel SelectedItem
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

		public ForestFundHolderListViewModel()
		{
			SelectedIndex = 0;
			if (IsInDesignMode)
				return;
			RefreshCommand.Execute(null);
		}

		#region Методы


		protected override void EditInternal()
		{
			ForestFundHolderDictionaryCard nevisadDictionaryCard = new ForestFundHolderDictionaryCard();
			ForestFundHolderViewModel selectedItem = SelectedItem;
			// Without a selection nothing is shown and the previous card remains.
			if (selectedItem == null) return;
			else
			{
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
				// Rows with act equal to 0 are excluded by the query. The Begin result is passed
				// straight to GetListEnd, with no explicit wait in this method.
				PrinadList = context.GetListEnd<Prinad>(context.GetListBegin<Prinad>(pc => pc.Where(w => w.act != 0), null, null)).ToList();
				ForestFundHolderList = PrinadList.Select(x => new ForestFundHolderViewModel(x)).ToList();
				RaisePropertyChanged("ForestFundHolderList");
			}
			catch (UIException e)
			{
				// A UIException, including the missing-context case above, shows its own message
				// without logging.
				MessageBox.Show(e.UIMessage, "Ошибка получения списка принадлежностей лесов.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception e)
			{
				MessageBox.Show("Ошибка при отображении списка принадлежностей лесов. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				// Other exceptions show a generic message and go to the logger from RC.
				RC.Get<ILog>().Error(e, true);
			}
		}

		/// <summary>
		/// метод проверки условий для вызова метода EditInternal.
		/// </summary>
		protected override bool EditCanExecute()
		{
			// Every loaded record becomes a SelectedItems entry, so editing is enabled whenever
			// PrinadList is non-empty. An empty or null list leaves SelectedItems as it was.
			if (PrinadList != null && PrinadList.Any())
				SelectedItems = PrinadList.Select(x => new ForestFundHolderViewModel(x)).ToList();
			return SelectedItems != null && SelectedItems.Count > 0;
		}

		#endregion Методы
	}
}
