/*
 * A WPF grid view model that lists PeopleType records from the YasenOldEntities context, filters
 * them by year, deletes the selected rows, and adds or edits rows through a
 * PeopleTypeDictionaryCard. The constructor first runs Subscribe, which stores the branch
 * association and the okrug and subject codes, then runs RefreshCommand. RefreshInternal uses
 * those codes in its queries to fill peopleTypeList, rebuilds the year choices and reapplies the
 * year filter. The card reports a saved record back through UpdateRecords, which merges it into
 * the full list and filters again.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;

using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using GalaSoft.MvvmLight.Command;
using Xceed.Wpf.DataGrid;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
	public class PeopleTypeDictionaryListViewModel :
		XceedGridViewModelBase<YasenOldEntities>, IPersistable
	{
		/// <summary>
		/// Every record from the last refresh, plus records saved through the card since then; the
		/// year filter reads from this list.
		/// </summary>
		List<PeopleType> peopleTypeList;
		/// <summary>
		/// The rows the grid shows. When "Все" is selected this is the same list instance as
		/// peopleTypeList, not a copy.
		/// </summary>
		List<PeopleType> peopleTypeFilteredList;

		IPriravoAssociation priravoAssoc; 

		#region Реализация IPersistable

		#region Общая реализация
		private string okrugCode;
		private string territoryCode;
		private Visibility editorButtonsVisibility = Visibility.Collapsed;
		/// <summary>
		/// Always false; pending card edits are signalled through the changeIsDirty callback
		/// instead.
		/// </summary>
		public bool IsDirty
		{
			get
			{
		      return false;
			}
		}

		/// <summary>
		/// With no open card there is nothing to save, so the call reports success.
		/// </summary>
		public bool Save()
		{
			//Сохранение текущего элемента, когда вызывается для списка
			if (cardContent == null)
			{
				return true;
			}
			return ((IPersistable)cardContent).Save();
		}

		public void Cancel() { }
		#endregion

		//Набор годов в таблице
		public List<string> YearDictionary { get; private set; }

		//Год
		string selectedYear;
		/// <summary>
		/// A null value is ignored. "Все" shows every record; any other value goes through
		/// Int16.Parse, so "2010" keeps only records with Year 2010. The selection then resets to
		/// the first filtered row, or to an empty list when no row matches.
		/// </summary>
		public string SelectedYear
		{
			get { return selectedYear; }
			set
			{
				if (value == null) return;
				selectedYear = value;
				if (selectedYear != "Все")
				{
					peopleTypeFilteredList = peopleTypeList.Where(x => x.Year == Int16.Parse(selectedYear)).ToList();
				}
				else
				{
					peopleTypeFilteredList = peopleTypeList;
				}
				SelectedItems = peopleTypeFilteredList.Take(1).ToList();
				RaisePropertyChanged("PeopleTypeFilteredList");
			}
		}


		#endregion

		private Action<bool> changeIsDirty;
		/// <summary>
		/// The callback is kept only for the center or a hidden branch. Elsewhere changeIsDirty
		/// stays null, cards receive null, and the null checks in AddInternal and UpdateRecords
		/// skip the call.
		/// </summary>
		public Action<bool> ChangeIsDirty
		{
			set
			{
				if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.HiddenBranch)
				{
					changeIsDirty = value;
				}
			}
		}

		PeopleTypeDictionaryCard cardContent;
		public PeopleTypeDictionaryCard CardContent
		{
			get { return cardContent; }
			set
			{
				// Assigning the same card again raises no change notification.
				if (ReferenceEquals(cardContent, value)) return;
				cardContent = value;
				RaisePropertyChanged("CardContent");
			}
		}

		//Набор типов команд в ЦПД
		public List<PeopleType> PeopleTypeList
		{
			get { return peopleTypeList; }
		}

		//Набор типов команд в таблице
		public List<PeopleType> PeopleTypeFilteredList
		{
			get { return peopleTypeFilteredList; }
		}

		/// <summary>
		/// True for every branch type except Subject and Okrug.
		/// </summary>
		public bool SubjectColumnVisible
		{
			get
			{
			    if (priravoAssoc.BranchType != PriravoBranchType.Subject && priravoAssoc.BranchType != PriravoBranchType.Okrug)
			    {
			        return true;
			    }
			    return false;
			}
		}

		/// <summary>
		/// Starts Collapsed. Subscribe writes the backing field directly, without a notification,
		/// for branches that may edit.
		/// </summary>
		public Visibility EditorButtonsVisibility
		{
			get { return editorButtonsVisibility; }

			private set
			{
				if (editorButtonsVisibility != value)
				{
					editorButtonsVisibility = value;
					RaisePropertyChanged("EditorButtonsVisibility");
				}
			}
		}

		string editorText = "Просмотр";
		public string EditorText
		{
			get { return editorText; }

			private set
			{
				if (editorText != value)
				{
					editorText = value;
					RaisePropertyChanged("EditorText");
				}
			}
		}

		string editorToolTip = "Просмотр типов команд";
		public string EditorToolTip
		{
			get { return editorToolTip; }

			private set
			{
				if (editorToolTip != value)
				{
					editorToolTip = value;
					RaisePropertyChanged("EditorToolTip");
				}
			}
		}


		public PeopleTypeDictionaryListViewModel()
		{
			// In the designer no services are read and no queries run.
			if (IsInDesignMode)
			{
				return;
			}
			Subscribe();
			RefreshCommand.Execute(null);
		}

		protected override void DeleteInternal()
		{
			try
			{
				if (SelectedItems == null || SelectedItems.Count == 0) return;

				var cc = RC.GetContext<YasenOldEntities>();
				if (cc == null)
					throw new UIException("Не удалось получить ClientContext");
				// The selected rows are fetched again from the context by id, and those fetched
				// objects are the ones marked and saved below.
				List<Guid> peopleTypeGuidList = SelectedItems.Cast<PeopleType>().Select(x => x.PeopleTypeId).ToList();
				var items = cc.GetList<PeopleType>(q => q.Where(x => peopleTypeGuidList.Contains(x.PeopleTypeId))).ToList();
				// Dispatcher.Invoke runs each marking and list removal on the UI thread and blocks
				// until it finishes, so the bound lists change on that thread. RemoveAll matches
				// by id, so a second pass over the same list instance removes nothing.
				items.ForEach(x => Dispatcher.Invoke(() =>
				{
					x.MarkAsDeleted();
					PeopleTypeList.RemoveAll(p => p.PeopleTypeId == x.PeopleTypeId);
					PeopleTypeFilteredList.RemoveAll(p => p.PeopleTypeId == x.PeopleTypeId);
				}));

				// The asynchronous save is waited on synchronously; SaveObjectEnd finishes it and
				// any exception it throws goes to the handlers below.
				var asyncResult = cc.SaveObjectBegin(items, null, null);
				asyncResult.AsyncWaitHandle.WaitOne();
				cc.SaveObjectEnd(asyncResult);
				// The lists were changed in place, so the grid is told to re-read them.
				RaisePropertyChanged("PeopleTypeFilteredList");
			}
			catch (UIException ex)
			{
				MessageBox.Show(ex.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(ex, true);
			}
		}

		protected override void AddInternal()
		{
			// The card opens in Insert mode with no record and calls UpdateRecords when it
			// finishes. The dirty flag is raised as soon as the card opens.
			var card = new PeopleTypeDictionaryCard();
			card.Initialize(new Tuple<PeopleType, Action<PeopleType>, CardEditMode, Action<bool>>
				(null, UpdateRecords, CardEditMode.Insert, changeIsDirty));
			CardContent = card;
			CardContainerVisibility = Visibility.Visible;
			if (changeIsDirty != null)
			{
				changeIsDirty(true);
			}
		}

		protected override void EditInternal()
		{
			var card = new PeopleTypeDictionaryCard();
			// Only the first selected row is edited; with nothing selected, no card opens.
			PeopleType peopleType = SelectedItems.Cast<PeopleType>().FirstOrDefault();
			if (peopleType == null) return;
			card.Initialize(new Tuple<PeopleType, Action<PeopleType>, CardEditMode, Action<bool>>
				(peopleType, UpdateRecords, CardEditMode.Update, changeIsDirty));
			CardContent = card;
			CardContainerVisibility = Visibility.Visible;
		}

		/// <summary>
		/// The card container always closes and the dirty flag is cleared. A non-null record
		/// replaces the entry with the same id, or is appended, and the year list and year filter
		/// are rebuilt so it appears in the grid when its year matches.
		/// </summary>
		private void UpdateRecords(PeopleType peopleType)
		{
			CardContainerVisibility = Visibility.Collapsed;
			if (peopleType != null)
			{
				var item = PeopleTypeList.FirstOrDefault(x => x.PeopleTypeId == peopleType.PeopleTypeId);
				if (item != null) PeopleTypeList.Remove(item);
				PeopleTypeList.Add(peopleType);
				UpdateYearDictionary();
				SetSelectedYear();
			}
			if (changeIsDirty != null)
			{
				changeIsDirty(false);
			}
		}

		protected override void RefreshInternal()
		{
			try
			{
				var cc = RC.GetContext<YasenOldEntities>();
				if (cc == null)
				{
					throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
				}

			    var res = RC.Get<IPriravoAssociation>();
			    // OkrugBranch makes one query: records whose territory lies in okrugCode, plus
			    // records with no territory.
			    if (res.BranchType == PriravoBranchType.OkrugBranch)
			    {
			            var asyncResult = cc.GetListBegin<PeopleType>(pc => pc.Include("Ter.Okrug").Include("Tip")
							.Where(iw => iw.Ter.Okrug.cod == okrugCode || iw.TerGuid==null), null, null);
						asyncResult.AsyncWaitHandle.WaitOne();
						peopleTypeList = cc.GetListEnd<PeopleType>(asyncResult).ToList();
			    }
				else
				{
					// Other branches query one year at a time, from 2006 up to and including the
					// year from the user's settings.
					peopleTypeList = new List<PeopleType>();
					var maxYear = CoordinateFormatAdjustmentModel.GetYearFromSettings(RC.Get<IUser>()) ;
					for (int year = 2006; year <= maxYear; ++year)
					{
						var asyncResult = cc.GetListBegin<PeopleType>(pc => pc.Include("Ter").Include("Tip").Where(iw => iw.Ter.ter1 == territoryCode && iw.Year == year), null, null);
						asyncResult.AsyncWaitHandle.WaitOne();
						List<PeopleType> yearPeopleTypes = cc.GetListEnd<PeopleType>(asyncResult).ToList();
						// If a year has no subject-specific records, the query runs again with the
						// unassigned (TerGuid null) records included. For example, a year with
						// subject rows shows only those, and a year without any shows the general
						// rows.
						if (yearPeopleTypes.Count == 0)
						{
							asyncResult = cc.GetListBegin<PeopleType>(pc => pc.Include("Ter").Include("Tip").Where(iw => (iw.Ter.ter1 == territoryCode || iw.TerGuid == null) && iw.Year == year), null, null);
							asyncResult.AsyncWaitHandle.WaitOne();
							yearPeopleTypes = cc.GetListEnd<PeopleType>(asyncResult).ToList();
						}
						
						peopleTypeList.AddRange(yearPeopleTypes);
					}
				}
				
				UpdateYearDictionary();
				SetSelectedYear();
			}
			catch (UIException ex)
			{
				MessageBox.Show(ex.UIMessage, "Ошибка получения списка типов команд.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Ошибка при отображении списка типов команд. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(ex, true);
			}
		}

		/// <summary>
		/// The list is "Все" followed by the distinct years, newest first; years 2007, 2009, 2007
		/// give ["Все", "2009", "2007"].
		/// </summary>
		private void UpdateYearDictionary()
		{
			YearDictionary = new List<string>();
			YearDictionary.Add("Все");
			foreach (var year in peopleTypeList.Select(x => x.Year).Distinct().OrderByDescending(x => x))
			{
				YearDictionary.Add(year.ToString());
			}
			RaisePropertyChanged("YearDictionary");
		}

		private void SetSelectedYear()
		{
			// On the first load the newest year, at index 1, is chosen, or "Все" when there are no
			// records.
			if (SelectedYear == null && YearDictionary.Count > 0)
			{
				if (YearDictionary.Count == 1)
				{
					SelectedYear = YearDictionary.First();
				}
				else
				{
					SelectedYear = YearDictionary[1];
				}
				RaisePropertyChanged("SelectedYear");
			}
			else
			{
				// Reassigning the current value reruns the filter in the setter. If that year no
				// longer has records, the grid is empty.
				SelectedYear = SelectedYear;
			}
		}

		private void Subscribe()
		{
			try
			{
				// For the center or a hidden branch, editing labels and buttons are switched on.
				// The okrug and subject codes are kept for RefreshInternal's queries. After an
				// error these fields keep their defaults.
				priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();

				if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.HiddenBranch  )
				{
					editorButtonsVisibility = Visibility.Visible;
					editorText = "Редактировать";
					editorToolTip = "Редактировать тип команд";
				}

				okrugCode = priravoAssoc.OkrugCode;
				territoryCode = priravoAssoc.SubjectCode;
			}
		    catch (UIException ex)
		    {
		        MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
		    }
		    catch (System.Exception ex)
			{
				MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(ex, true);
			}
		}
	}
}
