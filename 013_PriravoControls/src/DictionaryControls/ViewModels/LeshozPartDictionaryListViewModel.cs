
/*
 * Loads LeshozPart records for the okrug or territory taken from IPriravoAssociation, wraps each
 * in a LeshozPartModel and attaches the matching Leshoz whose cod_lesvo is "00", then shows them
 * in a grid filtered by year. SelectedYear rebuilds the filtered list from the full list, and
 * YearDictionary lists the loaded years behind a leading "Все". Add and edit open a
 * LeshozPartDictionaryCard whose callback, UpdateRecords, replaces the row and reapplies the
 * filter. Delete saves the selected entities as deleted and drops them from both lists. The
 * constructor runs Subscribe before refreshing, because the refresh query reads the codes
 * Subscribe stores.
 */
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;


using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.ModalMessageBox;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;


namespace Priravo.Controls.DictionaryControls.ViewModels
{
	public class LeshozPartDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>, IPersistable
	{
		/// <summary>
		/// Full loaded set; every add, edit and delete updates it.
		/// </summary>
		private List<LeshozPartModel> leshozPartList;
		/// <summary>
		/// Rows for the selected year; with "Все" this is the same instance as leshozPartList.
		/// </summary>
		private List<LeshozPartModel> leshozPartFilteredList;

		private IPriravoAssociation priravoAssoc;
		/// <summary>
		/// okrugCode and territoryCode are set in Subscribe and choose the query filter in
		/// RefreshInternal.
		/// </summary>
		private string okrugCode;
		private string territoryCode;

		private LeshozPartDictionaryCard cardContent;

		/// <summary>
		/// These defaults give a view-only mode; Subscribe switches them to editing for the center
		/// or MultyOkrug branches.
		/// </summary>
		private Visibility editorButtonsVisibility = Visibility.Collapsed;
		private string editorText = "Просмотр";
		private string editorToolTip = "Просмотр урочищ";

		/// <summary>
		/// Stays null unless the ChangeIsDirty setter accepted a value, so every ?.Invoke on it is
		/// then skipped.
		/// </summary>
		private Action<bool> changeIsDirty;

		/// <summary>
		/// Always false; unsaved changes are tracked by the card, through changeIsDirty.
		/// </summary>
		public bool     IsDirty { get { return false; } }

		public bool     Save()
		{
			// With no open card there is nothing to save, so this reports success.
			return CardContent == null ? true : CardContent.Save();
		}

		public void     Cancel()
		{

		}

		public List<string>     YearDictionary { get; private set; }

		private string  selectedYear;
		public string   SelectedYear
		{
			get { return selectedYear; }
			set
			{
				// A null from the binding is ignored, so the current filter stays.
				if (value == null)
					return;

				selectedYear = value;
				// Any value but "Все" is parsed as a year: "2019" keeps only rows with Year ==
				// 2019.
				if (selectedYear != "Все")
					leshozPartFilteredList = leshozPartList.Where(x => x.Year == short.Parse(selectedYear)).ToList();
				else
					leshozPartFilteredList = leshozPartList;
				// Raised even when the year is unchanged, so reassigning the same year refreshes
				// the grid after the lists change.
				RaisePropertyChanged("LeshozPartFilteredList");
			}
		}

		/// <summary>
		/// Write-only and guarded: only the center or MultyOkrug branches keep the callback. It
		/// reads priravoAssoc, which Subscribe sets.
		/// </summary>
		public Action<bool> ChangeIsDirty { set { if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.MultyOkrug) changeIsDirty = value; } }

		public LeshozPartDictionaryCard             CardContent
		{
			get { return cardContent; }
			set
			{
				if (cardContent != value)
				{
					cardContent = value;
					RaisePropertyChanged("CardContent");
				}
			}
		}

		public List<LeshozPartModel>                LeshozPartList { get { return leshozPartList; } }
		public List<LeshozPartModel>                LeshozPartFilteredList { get { return leshozPartFilteredList; } }

		public Visibility                           EditorButtonsVisibility 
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
		public string   EditorText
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
		public string   EditorToolTip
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

		///////////////////////////////////////////// Constructors //////////////////////////////////////////////////

		public LeshozPartDictionaryListViewModel() : base()
		{
			// In the designer no association or data context is read.
			if (IsInDesignMode)
				return;

			Subscribe();

			RefreshCommand.Execute(null);
		}

		////////////////////////////////////////////////////////// Deleting /////////////////////////////////////////////////////////////

		protected override void DeleteInternal()
		{
			try
			{
				// With nothing selected nothing is saved.
				if (SelectedItems == null || SelectedItems.Count == 0)
					return;

				var client = RC.GetContext<YasenOldEntities>();
				if (client == null)
				{
					throw new UIException("Не удалось получить ClientContext");
				}

				List<LeshozPart> leshozPartList = new List<LeshozPart>();
				foreach (var item in SelectedItems.Cast<LeshozPartModel>().Select(t => t.LeshozPart))
				{
					// Each entity is marked deleted and collected through the Dispatcher, in
					// selection order.
					Dispatcher.Invoke(() =>
					{
						item.MarkAsDeleted();
						leshozPartList.Add(item);
					});
				}

				// All marked entities are saved in one call before the lists change; if the save
				// throws, the grid keeps its rows.
				client.SaveObject(leshozPartList);
				// Rows are matched by LeshozPartId. When the filter is "Все" both lists are one
				// instance, so the second Remove finds nothing.
				leshozPartList.ForEach(x => { var lpm = LeshozPartList.FirstOrDefault(t => t.LeshozPartId == x.LeshozPartId); LeshozPartList.Remove(lpm); LeshozPartFilteredList.Remove(lpm); });
				// A new instance, so the binding sees a changed reference and not just the same
				// list.
				leshozPartFilteredList = new List<LeshozPartModel>(leshozPartFilteredList);
				RaisePropertyChanged("LeshozPartFilteredList");
			}
			catch (UIException ex)
			{
				MessageBox.Show(ex.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(ex, true);
			}
		}

		////////////////////////////////////////////////////////// Editing //////////////////////////////////////////////////////////


		protected override void EditInternal()
		{
			LeshozPartDictionaryCard cardContent = new LeshozPartDictionaryCard();
			// Only the first selected row is edited.
			LeshozPart leshozPart = SelectedItems.Cast<LeshozPartModel>().Select(t => t.LeshozPart).FirstOrDefault();
			if (leshozPart == null)
				return;

			// The tuple holds the entity, the callback run when the card finishes, the mode and
			// the dirty callback.
			cardContent.Initialize(new Tuple<LeshozPart, Action<LeshozPart>, CardEditMode, Action<bool>>(
				leshozPart,
				UpdateRecords,
				CardEditMode.Update,
				changeIsDirty));

			this.CardContent           = cardContent;
			this.CardContainerVisibility = Visibility.Visible;
		}

		////////////////////////////////////////////////////////// Adding //////////////////////////////////////////////////////////

		protected override void AddInternal()
		{
			LeshozPartDictionaryCard cardContent = new LeshozPartDictionaryCard();

			// A null entity in Insert mode has the card create a new record.
			cardContent.Initialize(new Tuple<LeshozPart, Action<LeshozPart>, CardEditMode, Action<bool>>(
				null,
				UpdateRecords,
				CardEditMode.Insert,
				changeIsDirty));

			this.CardContent = cardContent;
			this.CardContainerVisibility = Visibility.Visible;

			// Adding marks the view dirty at once; for editing this is left to the card.
			changeIsDirty?.Invoke(true);
		}

		///////////////////////////////////////////// Data updating /////////////////////////////////////////////////////////

		private void    UpdateRecords(LeshozPart leshozPart)
		{
			// Runs on both outcomes: a null argument only closes the card.
			CardContainerVisibility = Visibility.Collapsed;

			if (leshozPart != null)
			{
				// An edited record replaces its old row by id; an inserted one finds no row and is
				// just appended.
				var lpmItem = LeshozPartList.FirstOrDefault(x => x.LeshozPartId == leshozPart.LeshozPartId);
				if (lpmItem != null)
					LeshozPartList.Remove(lpmItem);

				var lpm = new LeshozPartModel(leshozPart);

				var context = RC.GetContext<YasenOldEntities>();
				// Unlike RefreshInternal, the Leshoz is queried from the context for this one
				// record: same year and cod_leshoz, Prinad equal to the parent's, cod_lesvo "00".
				lpm.Leshoz = context.GetList<Leshoz>().Where(w => w.Year == lpm.Year && w.cod_leshoz == lpm.Lesvo.cod_leshoz && 
					w.Prinad == lpm.Lesvo.ParentPrinad && w.cod_lesvo == "00" && w.Prinad == lpm.Lesvo.ParentPrinad).Take(1).FirstOrDefault();
				
				if (lpm.Leshoz != null)
				{
					lpm.LeshozName = lpm.Leshoz.name_lesh.Trim();
					lpm.LeshozId = lpm.Leshoz.LeshozId;
				}

				// The row is appended at the end, not at its former position.
				LeshozPartList.Add(lpm);
				// A new list instance, so with "Все" the filter below raises a changed grid source.
				leshozPartList = new List<LeshozPartModel>(leshozPartList);

				// Years are rebuilt since the record may carry a new year; SetSelectedYear then
				// reapplies the current filter.
				UpdateYearDictionary();
				SetSelectedYear();
			}

			// The card finished, whether saved or cancelled, so the dirty flag is cleared.
			changeIsDirty?.Invoke(false);
		}

		protected override void RefreshInternal()
		{
			try
			{
				IClientContext clientContext = RC.GetContext<YasenOldEntities>();
				// MultyOkrug branches filter by territory (ter1); all others by okrug code,
				// skipping territories with no Okrug.
				IList<LeshozPart> leshozPartContextList = RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.MultyOkrug ? 
					clientContext.GetList<LeshozPart>(x => x.Leshoz.Ter.ter1 == territoryCode).ToList() : 
					clientContext.GetList<LeshozPart>(x => x.Leshoz.Ter.Okrug != null && x.Leshoz.Ter.Okrug.cod == okrugCode);

                // All Leshoz rows with cod_lesvo "00" are loaded once and matched in memory for
                // each part.
                var leshozContextList = clientContext.GetList<Leshoz>(w => w.cod_lesvo == "00").ToList();

				// The list is replaced only here; if a query above throws, the old list and filter
				// stay as they were.
				leshozPartList = new List<LeshozPartModel>();
				foreach (var item in leshozPartContextList)
				{
					var                     lpm = new LeshozPartModel(item);
					lpm.Leshoz = leshozContextList.FirstOrDefault(w => w.Year == lpm.Year && w.cod_leshoz == lpm.Lesvo.cod_leshoz &&
						w.Prinad == lpm.Lesvo.ParentPrinad && w.cod_lesvo == "00" && w.Prinad == lpm.Lesvo.ParentPrinad);
					if (lpm.Leshoz != null)
					{
						lpm.LeshozName = lpm.Leshoz.name_lesh.Trim();
						lpm.LeshozId = lpm.Leshoz.LeshozId;
					}

					leshozPartList.Add(lpm);
				}

				UpdateYearDictionary();
				SetSelectedYear();
			}
			catch (UIException ex)
			{
				MessageBox.Show(ex.UIMessage, "Ошибка получения списка урочищ.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка при отображении списка урочищ. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(ex, true);
			}
		}

		private void    UpdateYearDictionary()
		{
			// E.g. years 2018, 2020, 2020 give ["Все", "2020", "2018"]: distinct, newest first.
			YearDictionary = new List<string> { "Все" };
			foreach (var item in leshozPartList.Select(x => x.Year).Distinct().OrderByDescending(x => x))
			{
				YearDictionary.Add(item.ToString());
			}

			RaisePropertyChanged("YearDictionary");
		}

		private void    SetSelectedYear()
		{
			// On the first load SelectedYear is null. With ["Все", "2020", "2018"] it becomes
			// "2020"; with no records only "Все" exists and is chosen.
			if (SelectedYear == null && YearDictionary.Count > 0)
			{
				// Если выбор года пуст, выбираем последний год
				SelectedYear = YearDictionary.Count == 1 ? YearDictionary.First() : YearDictionary[1];
				RaisePropertyChanged("SelectedYear");
			}
			else
			{
				// не срабатывает установка свойства, если год не меняется
				SelectedYear = SelectedYear;
			}
		}

		/////////////////////////////////////////////// PRIVATE METHODS //////////////////////////////////////////////////////

		private void    Subscribe()
		{
			try
			{
                // If this throws, the error is shown and the codes stay null, so the refresh query
                // matches on null codes.
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();

                // The backing fields are set directly, with no change notification.
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == Priravo.Common.Model.PriravoBranchType.MultyOkrug)
                {
                    editorButtonsVisibility = Visibility.Visible;
                    editorText = "Редактировать";
                    editorToolTip = "Редактировать урочища";
                }
                okrugCode = priravoAssoc.OkrugCode;
                // SubjectCode is the value compared with ter1 for MultyOkrug branches.
                territoryCode = priravoAssoc.SubjectCode;
            }
			catch (UIException uiEx)
			{
				MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<ILog>().Error(ex, true);
			}
		}
	}
}
