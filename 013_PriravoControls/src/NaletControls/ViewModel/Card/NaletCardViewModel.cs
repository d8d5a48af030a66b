/*
 * Backs an editing card for one Nalet record and its NaletWork, NaletLich, NaletGruppa and
 * NaletOsmotr child rows. LoadData attaches a NaletModel, copies its children into the internal
 * snapshot lists, subscribes to its change events and loads the ALO and VS lookup lists for a
 * year. The Add, Edit and Delete commands open child card view models or remove rows from NaletVm,
 * and deletions of stored rows are queued in private lists. SaveInternal validates dates, the VS
 * time limit, group times and overlapping records, asks about key-field changes, then writes the
 * parent, the changed children and the queued deletions, and rebuilds the snapshots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using Priravo.Client;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Priravo.Controls.NaletControls.Card;
using Torsalin.Common.Data;
using Torsalin.Common.Extensions;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Data.Galretia.Model.Old;
using Nalet = Data.Galretia.Model.Old.Nalet;
using VS = Data.Galretia.Model.Old.VS;

namespace Priravo.Controls.NaletControls.ViewModel.Card
{
	/// <summary>
	/// Builds on CardViewModelBase, which supplies ErrorText, WaitContainerVisibility,
	/// CardContainerContent, CardContainerVisibility and the SaveInternal hook overridden below.
	/// </summary>
	public class NaletCardViewModel : CardViewModelBase
	{
		private bool disposed;
		private bool isGridEnabled;
		private bool isGridExpanded;
		private NaletModel naletVm;
		/// <summary>
		/// While false, the next assignment to VsDogovorSelectedItem is dropped and only sets this
		/// to true. VsFilterSelectedItem resets it, so the first selection after each filter change
		/// is ignored.
		/// </summary>
		private bool isVsDogovorWasOpened;
		private bool isCardNowOpened;
		private VsDogovorModel vsDogovorSelectedItem;
		/// <summary>
		/// Starts as the state passed in and becomes Updated after the first successful insert. It
		/// decides insert or update in SaveInternal, the initial grid state, the ALO preselection
		/// in LoadData and where GetYear takes its year from.
		/// </summary>
		private EntityMonitorEvent cardState;
		private bool dropDownIsOpen;
		private RelayCommand<GridTypeEnum> addCommand;
		private RelayCommand<GridTypeEnum> editCommand;
		private RelayCommand<GridTypeEnum> deleteCommand;
		private RelayCommand<IList> workSelectionChangedCommand;
		private FireFilter vsFilterSelectedItem;
		/// <summary>
		/// True only while SaveExternal is running, which makes SaveInternal rethrow a UIException
		/// after showing its message instead of swallowing it.
		/// </summary>
		private bool isRethrowUiException;
		public bool DropDownIsOpen
		{
			get { return dropDownIsOpen; }
			set
			{
				dropDownIsOpen = value;
				RaisePropertyChanged("DropDownIsOpen");
			}
		}
		/// <summary>
		/// Invoked by SetDirty on the dispatcher; while it is null the dirty flag is reported
		/// nowhere.
		/// </summary>
		public Action<bool> SetDirtyMethod { get; set; }
		public Action<object> UpdateDataContextMethod { get; set; }
		public bool IsGridExpanded
		{
			get { return isGridExpanded; }
			set
			{
				isGridExpanded = value;
				RaisePropertyChanged ("IsGridExpanded");
			}
		}
		public bool IsGridEnabled
		{
			get { return isGridEnabled; }
			set
			{
				isGridEnabled = value;
				RaisePropertyChanged ("IsGridEnabled");
			}
		}
		private string terName;
		public string TerName
		{
			get { return terName; }
			set
			{
				terName = value;
				RaisePropertyChanged("TerName");
			}
		}
		/// <summary>
		/// Raises no PropertyChanged; its value is set by LoadData from the association's
		/// BranchType.
		/// </summary>
		public Visibility TerVisible { get; private set; }
		/// <summary>
		/// Replaced by each LoadData call. ThrowErrorOnExistingNaletForVsAndTime reads
		/// AutoLadningDateCalculate from it, so a model must be loaded before any save.
		/// </summary>
		public NaletAdjustmentModel NaletAdjustment { get; private set; }

		public RelayCommand<GridTypeEnum> AddCommand
		{
			// Each command is created on its first read and cached, so bindings always receive the
			// same instance.
			get { return addCommand ?? (addCommand = new RelayCommand<GridTypeEnum>(Add)); }
		}
		public RelayCommand<GridTypeEnum> EditCommand
		{
			// Edit and Delete share one predicate, so both are enabled only when the grid named by
			// the command parameter has at least one selected item.
			get { return editCommand ?? (editCommand = new RelayCommand<GridTypeEnum>(Edit, EditCommnadPredicate)); }
		}
		public RelayCommand<GridTypeEnum> DeleteCommand
		{
			get { return deleteCommand ?? (deleteCommand = new RelayCommand<GridTypeEnum>(Delete, DeleteCommnadPredicate)); }
		}
		/// <summary>
		/// The view passes the grid's selected items here; only the NaletWorkModel entries are kept
		/// in SelectedNaletWork.
		/// </summary>
		public RelayCommand<IList> WorkSelectionChangedCommand { get { return workSelectionChangedCommand ?? (workSelectionChangedCommand = new RelayCommand<IList>(WorkSelectionChanged)); } }

		public NaletModel NaletVm
		{
			get { return naletVm; }
			set
			{
				naletVm = value;
				RaisePropertyChanged ("NaletVm");
			}
		}
		/// <summary>
		/// Rebuilt by LoadData for the year chosen in VsFilterSelectedItem; change notification is
		/// raised there by hand.
		/// </summary>
		public IList<VsDogovorModel> VsDogovorList { get; private set; }
		public VsDogovorModel VsDogovorSelectedItem
		{
			get { return vsDogovorSelectedItem; }
			set
			{
				// Assignments made while the gate is closed change nothing except opening it.
				if (isVsDogovorWasOpened)
				{
					vsDogovorSelectedItem = value;
					// Only a VS with a non-blank Marka1 and cNum is copied into the Nalet.
					// Otherwise the selection is stored but the Nalet and VsIdent keep their old
					// values, and the drop-down still closes.
					if (vsDogovorSelectedItem != null && vsDogovorSelectedItem.VS != null
						&& vsDogovorSelectedItem.VS.Marka != null && !string.IsNullOrWhiteSpace (vsDogovorSelectedItem.VS.Marka.Marka1) && !string.IsNullOrWhiteSpace (vsDogovorSelectedItem.VS.cNum))
					{
						// For Marka1 "A " and cNum " 12" the text is "A, 12"; with a Dogovor, its
						// cNum and short date are appended after another comma.
						string vsIdent = string.Format ("{0}, {1}", vsDogovorSelectedItem.VS.Marka.Marka1.Trim (), vsDogovorSelectedItem.VS.cNum.Trim ());
						if (vsDogovorSelectedItem.VS.Dogovor != null)
						{
							vsIdent += ", " + string.Format ("дог-р № {0} от {1}", vsDogovorSelectedItem.VS.Dogovor.cNum, vsDogovorSelectedItem.VS.Dogovor.dDate.ToShortDateString ());
						}
						// Both the navigation property and Id_VS are set, because SaveInternal
						// reads Id_VS for the time limit and overlap checks and copies it to the
						// stored row on update.
						NaletVm.Nalet.VS = vsDogovorSelectedItem.VS;
						NaletVm.Nalet.Id_VS = vsDogovorSelectedItem.VS.id;
						NaletVm.VsIdent = vsIdent;
					}
					DropDownIsOpen = false;
				}
				else
				{
					isVsDogovorWasOpened = true;
				}
			}
		}
		public IList<ALO> ALOList { get; private set; }

		/// <summary>
		/// Set by the view (SelectedNaletWork through WorkSelectionChangedCommand). Edit opens only
		/// the first item of a list, while DeleteInternal removes the whole list.
		/// </summary>
		public IList<NaletGruppaModel> SelectedGruppa { get; set; }
		public IList<NaletLichModel> SelectedNaletLich { get; set; }
		public IList<NaletOsmotrModel> SelectedNaletOsmotr { get; set; }
		public IList<NaletWorkModel> SelectedNaletWork { get; set; }

		/// <summary>
		/// Rows already in the database that were marked deleted. SaveInternal passes each
		/// non-empty list to SaveObject and then clears it; rows that were never stored are only
		/// removed from the model.
		/// </summary>
		private readonly List<NaletWork> deletedNaletWorks = new List<NaletWork> ();
		private readonly List<NaletLich> deletedNaletLich = new List<NaletLich> ();
		private readonly List<NaletOsmotr> deletedNaletOsmotr = new List<NaletOsmotr> ();
		private readonly List<NaletGruppa> deletedNaletGruppa = new List<NaletGruppa> ();
		/// <summary>
		/// Snapshots of the child rows as field-by-field copies, filled by
		/// FillFirstStateCollections on load and after each save. The delete methods remove the
		/// matching ids, so each snapshot keeps following the model.
		/// </summary>
		internal List<NaletWork> naletWorkList = new List<NaletWork> ();
		internal List<NaletLich> naletLichList = new List<NaletLich> ();
		internal List<NaletGruppa> naletGruppaList = new List<NaletGruppa> ();
		internal List<NaletOsmotr> naletOsmotrList = new List<NaletOsmotr> ();
		public IList<FireFilter> VsFilterSource { get; private set; }
		public FireFilter VsFilterSelectedItem
		{
			get { return vsFilterSelectedItem; }
			set
			{
				// Changing the year filter reruns the whole of LoadData with the filter's Id, not
				// only the VS list. value.Id is read whenever a model is loaded, so a null filter
				// is accepted only before LoadData.
				vsFilterSelectedItem = value;
				// Reopens the gate, so the first VsDogovorSelectedItem assignment after the reload
				// is ignored.
				isVsDogovorWasOpened = false;
				if (naletVm != null)
				{
					LoadData(naletVm, value.Id);
				}
				RaisePropertyChanged("VsFilterSelectedItem");
			}
		}
		public NaletCardViewModel (EntityMonitorEvent cardState)
		{
			this.cardState = cardState;
			// A new card starts with the child grids disabled and collapsed; the first successful
			// insert in SaveInternal enables and expands them.
			if (cardState == EntityMonitorEvent.Added)
			{
				isGridEnabled = false;
				isGridExpanded = false;
			}
			else
			{
				isGridEnabled = true;
				isGridExpanded = true;
			}
			var system = new CoordinateFormatAdjustmentModel ();
			// Fill populates the adjustment object in place; its SystemCurrentYear names the first
			// two filter options.
			RC.GetUnsafe<IAdjustmentSaver> ().Fill (system);
			var currentYear = system.SystemCurrentYear;
			// Ids 1, 2 and 3 are the codes LoadData switches on. If SystemCurrentYear is Y, the
			// names shown are Y, Y-1 and a catch-all option.
			VsFilterSource = new List<FireFilter>
			               {
				               new FireFilter
				               {
					               Id = 1,
					               Name = currentYear.ToString()
				               },
				               new FireFilter
				               {
					               Id = 2,
					               Name = (currentYear - 1).ToString()
				               },
				               new FireFilter
				               {
					               Id = 3,
					               Name = "Все"
				               }
			               };
			// This runs the setter, but LoadData is skipped because naletVm is still null. A later
			// direct LoadData call uses yearId -1, which keeps SystemCurrentYear as the contract
			// year.
			VsFilterSelectedItem = VsFilterSource.First();
		}
		private bool DeleteCommnadPredicate(GridTypeEnum obj)
		{
			// Uses the same selection rule as Edit.
			return EditCommnadPredicate(obj);
		}
		private bool EditCommnadPredicate(GridTypeEnum obj)
		{
			// A grid type without a case here, or a null or empty selection, disables the command.
			switch (obj)
			{
				case GridTypeEnum.ls:
					return SelectedNaletLich != null && SelectedNaletLich.Count > 0;
				case GridTypeEnum.gruppa:
					return SelectedGruppa != null && SelectedGruppa.Count > 0;
				case GridTypeEnum.osmotr:
					return SelectedNaletOsmotr != null && SelectedNaletOsmotr.Count > 0;
				case GridTypeEnum.work:
					return SelectedNaletWork != null && SelectedNaletWork.Count > 0;
			}
			return false;
		}
		/// <summary>
		/// Builds fresh entity objects with the same field values, so later edits to NaletVm do not
		/// reach the snapshot. The Contains checks compare through the entity types' Equals.
		/// SaveInternal clears the lists before calling this again.
		/// </summary>
		private void FillFirstStateCollections()
		{
			foreach (var naletWork in NaletVm.NaletWork)
			{
				var work = new NaletWork
				           {
					           id = naletWork.NaletWork.id,
					           Id_vrem = naletWork.NaletWork.Id_vrem,
					           Vrem = naletWork.NaletWork.Vrem,
					           id_nalet = naletWork.NaletWork.id_nalet,
					           nTime = naletWork.NaletWork.nTime,
					           id_fires = naletWork.NaletWork.id_fires,
					           Fires = naletWork.NaletWork.Fires,
					           nSliv = naletWork.NaletWork.nSliv,
					           nVozd = naletWork.NaletWork.nVozd,
					           dEdit = naletWork.NaletWork.dEdit,
					           PrinadId = naletWork.NaletWork.PrinadId,
					           Prinad = naletWork.NaletWork.Prinad,
					           TrainingJump = naletWork.NaletWork.TrainingJump,
					           TrainingDescent = naletWork.NaletWork.TrainingDescent
				           };
				if (!naletWorkList.Contains(work)) 
					naletWorkList.Add (work);
			}
			foreach (var naletLich in NaletVm.NaletLich)
			{
				var lich = new NaletLich
				           {
					           id = naletLich.NaletLich.id,
					           id_nalet = naletLich.NaletLich.id_nalet,
					           id_ls = naletLich.NaletLich.id_ls,
					           LS = naletLich.NaletLich.LS,
					           lProv = naletLich.NaletLich.lProv,
					           lStag = naletLich.NaletLich.lStag,
					           dEdit = naletLich.NaletLich.dEdit
				           };
				if (!naletLichList.Contains(lich)) 
					naletLichList.Add (lich);
			}
			foreach (var naletLichGruppaViewModel in NaletVm.NaletGruppa)
			{
				var gruppa = new NaletGruppa
				             {
					             id = naletLichGruppaViewModel.NaletGruppa.id,
					             id_nalet = naletLichGruppaViewModel.NaletGruppa.id_nalet,
					             id_naletlich = naletLichGruppaViewModel.NaletGruppa.id_naletlich,
					             id_naletwork = naletLichGruppaViewModel.NaletGruppa.id_naletwork,
					             n1 = naletLichGruppaViewModel.NaletGruppa.n1,
					             n2 = naletLichGruppaViewModel.NaletGruppa.n2,
					             n3 = naletLichGruppaViewModel.NaletGruppa.n3,
					             n4 = naletLichGruppaViewModel.NaletGruppa.n4,
					             n5 = naletLichGruppaViewModel.NaletGruppa.n5,
					             n6 = naletLichGruppaViewModel.NaletGruppa.n6,
					             nVoznag = naletLichGruppaViewModel.NaletGruppa.nVoznag,
					             dEdit = naletLichGruppaViewModel.NaletGruppa.dEdit,
					             ConsiderInReport = naletLichGruppaViewModel.NaletGruppa.ConsiderInReport
				             };
				if (!naletGruppaList.Contains(gruppa))
					naletGruppaList.Add (gruppa);
			}
			foreach (var naletLichOsmotrViewModel in NaletVm.NaletOsmotr)
			{
				var osmotr = new NaletOsmotr
				             {
					             id = naletLichOsmotrViewModel.NaletOsmotr.id,
					             AloId = naletLichOsmotrViewModel.NaletOsmotr.AloId,
					             ALO = naletLichOsmotrViewModel.NaletOsmotr.ALO,
					             dEdit = naletLichOsmotrViewModel.NaletOsmotr.dEdit,
					             KratFact = naletLichOsmotrViewModel.NaletOsmotr.KratFact,
					             id_nalet = naletLichOsmotrViewModel.NaletOsmotr.id_nalet
				             };
				if (!naletOsmotrList.Contains(osmotr)) 
					naletOsmotrList.Add (osmotr);
			}
		}
		/// <summary>
		/// Throws ArgumentNullException when the model or its Nalet is null. NaletVm is assigned
		/// first because FillFirstStateCollections and GetYear both read it.
		/// </summary>
		public void LoadData (NaletModel naletViewModel, int yearId = -1)
		{
			if (naletViewModel == null || naletViewModel.Nalet == null)
			{
				throw new ArgumentNullException("naletViewModel");
			}
			NaletVm = naletViewModel;
			FillFirstStateCollections();
			// Removing the handler before adding it keeps a single subscription when LoadData runs
			// again on the same model, as it does on every filter change. Removing a handler that
			// is not attached does nothing.
			NaletVm.Nalet.PropertyChanged -= NaletCardViewModelPropertyChanged;
			NaletVm.Nalet.PropertyChanged += NaletCardViewModelPropertyChanged;
			NaletVm.PropertyChanged -= NaletCardViewModelPropertyChanged;
			NaletVm.PropertyChanged += NaletCardViewModelPropertyChanged;
			
			var assoc = RC.Get<IPriravoAssociation>();
			var terCod = assoc.SubjectCode;
			var year = GetYear();
			// Lists the ALO rows of the association's SubjectCode for the GetYear year, sorted by
			// alo_sokr. Codes whose alo_bzo ends in "0000" or "00" are excluded: a code ending in
			// 1200 is dropped, one ending in 1234 is kept.
			ALOList = RC.GetContext<YasenOldEntities>().GetList<Data.Galretia.Model.Old.ALO>(q => q.Include("Ter").Where(a => a.Ter.ter1 == terCod && a.Year == year && a.alo_bzo.Substring(a.alo_bzo.Length - 4) != "0000" && a.alo_bzo.Substring(a.alo_bzo.Length - 2) != "00").OrderBy(x => x.alo_sokr));
			// A new record gets the ALO whose alo_bzo equals AviabaseCode. If no ALO matches, the
			// Nalet keeps the ALO it had.
			if (cardState == EntityMonitorEvent.Added)
			{
				var alo = ALOList.FirstOrDefault(o => o.alo_bzo == assoc.AviabaseCode);
				if (alo != null) 
					NaletVm.Nalet.ALO = alo;
			}
			// The territory name is read through the Nalet's ALO and its Ter.
			TerName = Nullify.Get(naletViewModel.Nalet.ALO, x => x.Ter, y => y.name_ter);
			// The territory is shown only for the TPM branch type.
			TerVisible = assoc.BranchType == PriravoBranchType.TPM
				                ? Visibility.Visible
				                : Visibility.Collapsed;
			var system = new CoordinateFormatAdjustmentModel();
			RC.Get<IAdjustmentSaver>().Fill(system);
			var currentYear = system.SystemCurrentYear;
			// yearId picks the contract year. 1 is DateTime.Now.Year, 2 is the year before, and 3
			// becomes -1, which the query below treats as no year filter. Any other value,
			// including the default -1, keeps SystemCurrentYear. With yearId 2 in year Y, only
			// contracts dated in Y-1 are listed.
			var defYear = DateTime.Now.Year;
			if (yearId == 1) currentYear = defYear;
			else if (yearId == 2) currentYear = defYear - 1;
			else if (yearId == 3) currentYear = -1;
			// Lists only active VS rows whose Dogovor is also active, ordered by Marka1. ToList
			// runs the query before each row is wrapped in a VsDogovorModel.
			VsDogovorList = new ObservableCollection<VsDogovorModel> (RC.GetContext<YasenOldEntities>().GetList<VS>(q => q.Include("Marka").Include("Dogovor.Podr").Where(x => x.lAct == true && x.Dogovor.lAct == true && (x.Dogovor.dDate.Year == currentYear || currentYear == -1)).OrderBy(x => x.Marka.Marka1)).ToList().Select(x => new VsDogovorModel (x)));
			RaisePropertyChanged("VsDogovorList");
			// Loaded last; the overlap check during a save reads it.
			NaletAdjustment = new NaletAdjustmentModel();
			RC.Get<IAdjustmentSaver>().Fill(NaletAdjustment);
		}
		private void NaletCardViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any property change on the Nalet or on its model clears the error text and marks the
			// card dirty.
			ErrorText = "";
			SetDirty(true);
		}

		/// <summary>
		/// A new record takes SystemCurrentYear when it is positive and the current year otherwise.
		/// An existing record takes the year of dPolet, falling back to the current year when
		/// dPolet is null or no model is loaded. For example, a stored record with dPolet in year Y
		/// yields Y whatever the settings say.
		/// </summary>
		public int GetYear()
		{
			if (cardState == EntityMonitorEvent.Added)
			{
				var system = new CoordinateFormatAdjustmentModel();
				RC.GetUnsafe<IAdjustmentSaver>().Fill(system);
				return system.SystemCurrentYear > 0 ? system.SystemCurrentYear : DateTime.Now.Year;
			}
			if (NaletVm != null) return NaletVm.Nalet.dPolet != null ? NaletVm.Nalet.dPolet.Value.Year : DateTime.Now.Year;
			return DateTime.Now.Year;
		}
		private void WorkSelectionChanged(IList obj)
		{
			// OfType throws on a null list; items of other types are dropped.
			SelectedNaletWork = obj.OfType<NaletWorkModel>().ToList();
		}
		/// <summary>
		/// Lets a caller outside the card learn the outcome. With the flag set, a UIException from
		/// SaveInternal makes this return false. It returns true whenever SaveInternal returns
		/// normally, and that includes a logged non-UI failure and a declined warning prompt.
		/// </summary>
		public bool SaveExternal()
		{
			try
			{ 
				isRethrowUiException = true;
				SaveInternal();
				return true;
			}
			catch (UIException)
			{
				return false;
			}
			finally
			{
				// Reset in finally, so saves started through other paths only show their errors.
				isRethrowUiException = false;
			}
		}
		protected override void SaveInternal()
		{
			// All checks run before anything is written, so a failed check leaves the database
			// untouched. Every UIException ends the save with its message in ErrorText.
			try
			{
				var context = RC.GetContext<YasenOldEntities>();
				// An application date (dZayavka) later than dPolet is refused; a null in either
				// date skips the check.
				if (naletVm.Nalet.dZayavka != null && naletVm.Nalet.dPolet != null && naletVm.Nalet.dZayavka > naletVm.Nalet.dPolet)
				{
					throw new UIException("Дата заявки не может быть больше даты вылета.");
				}
				// A DateEnd earlier than dPolet is refused on the same terms.
				if (naletVm.Nalet.DateEnd != null && naletVm.Nalet.dPolet != null && naletVm.Nalet.DateEnd < naletVm.Nalet.dPolet)
				{
					throw new UIException ("Дата и время прилета не может быть меньше даты и времени вылета.");
				}
				// A whitespace-only cZayavka is stored as null.
				if (naletVm.Nalet.cZayavka != null && naletVm.Nalet.cZayavka.Trim().Equals(""))
				{
					naletVm.Nalet.cZayavka = null;
				}
				// The time limit is checked against the stored copy of the selected VS. No VS, or
				// a null FlightTime, skips the check.
				var vs = context.GetList<VS>(a => a.Where(b => b.id == NaletVm.Nalet.Id_VS)).FirstOrDefault();
				if (vs != null && vs.FlightTime != null)
				{
					var year = GetYear();
					// The window bounds come from GetYear and both are exclusive. For year Y,
					// dPolet must be after the first instant of Y and before the first instant of
					// Y+1, so a record at exactly that first instant is not counted.
					var d1 = new DateTime(year, 1, 1);
					var d2 = d1.AddYears(1);
					// Other Nalet rows of the same VS in the window are used; this record is
					// excluded because its work comes from NaletVm instead.
					var naletIds = context.GetList<Nalet>(q =>
						q.Where(w => w.Id_VS == vs.id && w.id != naletVm.Nalet.id &&
							w.dPolet > d1 && w.dPolet < d2)).Select(s => s.id).Distinct().ToList();
					var workTimeList = context.GetList<NaletWork>(q =>
						q.Where(w => naletIds.Contains(w.id_nalet))).ToList();
					// Adds the stored nTime of the other records to the unsaved NaletWork times of
					// this card. The message below treats the result as minutes.
					var workTime = workTimeList.Sum(s => s.nTime) + NaletVm.NaletWork.Sum(s => s.NaletWork.nTime);
					var diff = workTime - vs.FlightTime;
					// A total 130 over the limit gives diff 130, shown as 130 / 60 = 2 hours and
					// 130 % 60 = 10 minutes. A total 45 over is shown as minutes only.
					if (diff > 0)
					{
						var str = diff < 60 ? string.Format("{0} мин.", diff) : 
							string.Format("{0} ч. {1} мин.", diff / 60, diff % 60);
						throw new UIException(string.Format("Общее время налёта ВС превышает лимит, указанный в справочнике \"Договора\", на {0}", str));
					}
				}
				// For each work row, the six group times of every group with a matching
				// id_naletwork are summed per group. A group whose total exceeds the work's
				// WorkTimeLength stops the save: groups of 0:40 plus 0:30 make 1:10, which fails
				// against 1:00.
				foreach (var nw in naletVm.NaletWork)
				{
					var naletWorkId = nw.NaletWork.id;
					foreach (var gruppa in naletVm.NaletGruppa.Where(o => o.NaletGruppa.id_naletwork == naletWorkId))
					{
						var time = new TimeSpan ();
						time = time.Add (gruppa.FlightTimeGrp1);
						time = time.Add (gruppa.FlightTimeGrp2);
						time = time.Add (gruppa.FlightTimeGrp3);
						time = time.Add(gruppa.FlightTimeGrp4);
						time = time.Add(gruppa.FlightTimeGrp5);
						time = time.Add(gruppa.FlightTimeGrp6);
						if (time > nw.WorkTimeLength)
							throw new UIException(string.Format("Время по виду работ '{0}' меньше, чем указанное в группах оплаты для {1}", nw.WorkType, gruppa.WorkerFioWithoutNumber));
					}
				}
				// If the user declines the key-field warning, the method returns without writing
				// and without an error message; finally still hides the wait overlay.
				if (!CheckSaveWarnings(context))
				{
					return;
				}
				// dEdit is stamped before the branch so both the insert and the update store it.
				naletVm.Nalet.dEdit = DateTime.Now;

				// Insert path: run the overlap check against every Nalet of the same VS, mark the
				// entity added, save it and mark it unchanged. cardState then becomes Updated so
				// the next save takes the update path.
				if (cardState == EntityMonitorEvent.Added)
				{
					var existentNalet = context.GetList<Nalet>(q => q.Include("ALO").Where(o => o.Id_VS == naletVm.Nalet.Id_VS));
					ThrowErrorOnExistingNaletForVsAndTime(existentNalet);

					naletVm.Nalet.MarkAsAdded();
					context.SaveObject(naletVm.Nalet);
					naletVm.Nalet.MarkAsUnchanged();
					cardState = EntityMonitorEvent.Updated;
					// The grids are enabled through the dispatcher once the parent row exists.
					Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					                                                       {
						                                                       IsGridExpanded = true;
						                                                       IsGridEnabled = true;
					                                                       }));
				}
				else
				{
					// Update path: load the stored row and copy only the fields listed below onto
					// it, after the overlap check. Other Nalet fields are not written here.
					var naletObject = context.GetList<Nalet>(q => q.Where(x => x.id == naletVm.Nalet.id)).FirstOrDefault();
					if (naletObject == null)
					{
						throw new UIException("В базе данных отсутствует обновляемый объект.");
					}

					// Excludes this record's own id, so it cannot overlap with itself.
					var existentNalet = context.GetList<Nalet>(q => q.Include("ALO").Where(o => o.id != naletVm.Nalet.id && o.Id_VS == naletVm.Nalet.Id_VS));
					ThrowErrorOnExistingNaletForVsAndTime(existentNalet);

					naletObject.AloId = naletVm.Nalet.AloId;
					naletObject.cZayavka = naletVm.Nalet.cZayavka;
					naletObject.dZayavka = naletVm.Nalet.dZayavka;
					naletObject.DateEnd = naletVm.Nalet.DateEnd;
					naletObject.dEdit = naletVm.Nalet.dEdit;
					naletObject.dPolet = naletVm.Nalet.dPolet;
					naletObject.Id_VS = naletVm.Nalet.Id_VS;
					context.SaveObject(naletObject);
				}
				// A record with no NaletOsmotr rows but an ALO gets one row for that ALO, with a
				// new id from cGuid.Guid(), added to the model before the child loops run.
				if (naletVm.NaletOsmotr.Count == 0 && naletVm.Nalet.ALO != null)
				{
					NaletOsmotr nosmotr = new NaletOsmotr
					{
						id = cGuid.Guid(),
						dEdit = DateTime.Now,
						id_nalet = naletVm.Nalet.id,
						AloId = naletVm.Nalet.ALO.AloId,
						Nalet = naletVm.Nalet,
						ALO = naletVm.Nalet.ALO
					};
					NaletVm.NaletOsmotr.Add (new NaletOsmotrModel (nosmotr));
				}
				// Each child loop follows the same pattern. It skips Unchanged rows, updates the
				// stored row when one with the same id exists, and otherwise builds a new entity
				// from the same fields. It then saves it and marks the model's entity Unchanged,
				// so the next save skips it.
				foreach (var nw in naletVm.NaletWork)
				{
					if (nw.NaletWork.ChangeTracker.State == ObjectState.Unchanged)
					{
						continue;
					}
					var dbNaletWork = context.GetList<NaletWork>(q => q.Where(x => x.id == nw.NaletWork.id)).FirstOrDefault();
					if (dbNaletWork != null)
					{
						// Only ids and scalar values reach the stored row; navigation properties
						// such as Vrem, Fires and Prinad are not copied.
						dbNaletWork.id = nw.NaletWork.id;
						dbNaletWork.id_nalet = nw.NaletWork.id_nalet;
						dbNaletWork.Id_vrem = nw.NaletWork.Id_vrem;
						dbNaletWork.id_fires = nw.NaletWork.id_fires;
						dbNaletWork.PrinadId = nw.NaletWork.PrinadId;
						dbNaletWork.nTime = nw.NaletWork.nTime;
						dbNaletWork.nSliv = nw.NaletWork.nSliv;
						dbNaletWork.nVozd = nw.NaletWork.nVozd;
						dbNaletWork.dEdit = nw.NaletWork.dEdit;
						dbNaletWork.TrainingDescent = nw.NaletWork.TrainingDescent;
						dbNaletWork.TrainingJump = nw.NaletWork.TrainingJump;
						context.SaveObject(dbNaletWork);
					}
					else
					{ 
						dbNaletWork = new NaletWork
						                   {
																	 id = nw.NaletWork.id,
																	 id_nalet = nw.NaletWork.id_nalet,
																	 Id_vrem = nw.NaletWork.Id_vrem,
																	 id_fires = nw.NaletWork.id_fires,
																	 PrinadId = nw.NaletWork.PrinadId,
																	 nTime = nw.NaletWork.nTime,
																	 nSliv = nw.NaletWork.nSliv,
																	 nVozd = nw.NaletWork.nVozd,
																	 dEdit = nw.NaletWork.dEdit,
																	 TrainingJump = nw.NaletWork.TrainingJump,
																	 TrainingDescent = nw.NaletWork.TrainingDescent
						                   };
					}
					context.SaveObject(dbNaletWork);
					nw.NaletWork.MarkAsUnchanged();
				}
				// Queued work deletions are written after the work upserts, and a Deleted
				// notification is sent for each one. The other deletion lists send no notification
				// here.
				if (deletedNaletWorks.Any())
				{
					context.SaveObject(deletedNaletWorks);
					deletedNaletWorks.ForEach(x => RC.Get<IEntityMonitor> ().Notify (EntityMonitorEvent.Deleted, x));
					deletedNaletWorks.Clear();
				}
				foreach (var nl in naletVm.NaletLich)
				{
					if (nl.NaletLich.ChangeTracker.State == ObjectState.Unchanged)
					{
						continue;
					}
					var dbNaletLich = context.GetList<NaletLich>(q => q.Where(x => x.id == nl.NaletLich.id)).FirstOrDefault();
					if (dbNaletLich != null)
					{
						dbNaletLich.id = nl.NaletLich.id;
						dbNaletLich.id_nalet = nl.NaletLich.id_nalet;
						dbNaletLich.id_ls = nl.NaletLich.id_ls;
						dbNaletLich.lProv = nl.NaletLich.lProv;
						dbNaletLich.lStag = nl.NaletLich.lStag;
						dbNaletLich.dEdit = nl.NaletLich.dEdit;
					}
					else
					{
						dbNaletLich = new NaletLich
						              {
															id = nl.NaletLich.id,
															id_nalet = nl.NaletLich.id_nalet,
															id_ls = nl.NaletLich.id_ls,
															lProv = nl.NaletLich.lProv,
															lStag = nl.NaletLich.lStag,
															dEdit = nl.NaletLich.dEdit
						              };
					}
					context.SaveObject(dbNaletLich);
					nl.NaletLich.MarkAsUnchanged();
				}
				// Lich deletions follow the lich upserts.
				if (deletedNaletLich.Any())
				{
					context.SaveObject(deletedNaletLich);
					deletedNaletLich.Clear ();
				}
				// Groups are written after the work and lich rows, and their queued deletions
				// after the group upserts.
				foreach (var ng in naletVm.NaletGruppa)
				{
					if (ng.NaletGruppa.ChangeTracker.State == ObjectState.Unchanged)
					{
						continue;
					}
					var dbNaletGruppa = context.GetList<NaletGruppa>(q => q.Where(x => x.id == ng.NaletGruppa.id)).FirstOrDefault();
					if (dbNaletGruppa != null)
					{
						dbNaletGruppa.id = ng.NaletGruppa.id;
						dbNaletGruppa.id_nalet = ng.NaletGruppa.id_nalet;
						dbNaletGruppa.id_naletlich = ng.NaletGruppa.id_naletlich;
						dbNaletGruppa.id_naletwork = ng.NaletGruppa.id_naletwork;
						dbNaletGruppa.dEdit = ng.NaletGruppa.dEdit;
						dbNaletGruppa.n1 = ng.NaletGruppa.n1;
						dbNaletGruppa.n2 = ng.NaletGruppa.n2;
						dbNaletGruppa.n3 = ng.NaletGruppa.n3;
						dbNaletGruppa.n4 = ng.NaletGruppa.n4;
						dbNaletGruppa.n5 = ng.NaletGruppa.n5;
						dbNaletGruppa.n6 = ng.NaletGruppa.n6;
						dbNaletGruppa.nVoznag = ng.NaletGruppa.nVoznag;
						dbNaletGruppa.ConsiderInReport = ng.NaletGruppa.ConsiderInReport;
					}
					else
					{
						dbNaletGruppa = new NaletGruppa
						                {
															id = ng.NaletGruppa.id,
															id_nalet = ng.NaletGruppa.id_nalet,
															id_naletlich = ng.NaletGruppa.id_naletlich,
															id_naletwork = ng.NaletGruppa.id_naletwork,
															dEdit = ng.NaletGruppa.dEdit,
															n1 = ng.NaletGruppa.n1,
															n2 = ng.NaletGruppa.n2,
															n3 = ng.NaletGruppa.n3,
															n4 = ng.NaletGruppa.n4,
															n5 = ng.NaletGruppa.n5,
															n6 = ng.NaletGruppa.n6,
															nVoznag = ng.NaletGruppa.nVoznag,
															ConsiderInReport = ng.NaletGruppa.ConsiderInReport
						                };
					}
					context.SaveObject(dbNaletGruppa);
					ng.NaletGruppa.MarkAsUnchanged();
				}
				if (deletedNaletGruppa.Any())
				{
					context.SaveObject(deletedNaletGruppa);
					deletedNaletGruppa.Clear();
				}
				// NaletOsmotr rows, including one created above, are written last among the
				// children.
				foreach (var no in naletVm.NaletOsmotr)
				{
					if (no.NaletOsmotr.ChangeTracker.State == ObjectState.Unchanged)
					{
						continue;
					}
					var dbNaletOsmotr = context.GetList<NaletOsmotr>(q => q.Where(x => x.id == no.NaletOsmotr.id)).FirstOrDefault();
					if (dbNaletOsmotr != null)
					{
						dbNaletOsmotr.id = no.NaletOsmotr.id;
						dbNaletOsmotr.id_nalet = no.NaletOsmotr.id_nalet;
						dbNaletOsmotr.dEdit = no.NaletOsmotr.dEdit;
						dbNaletOsmotr.KratFact = no.NaletOsmotr.KratFact;
						dbNaletOsmotr.AloId = no.NaletOsmotr.AloId;
					}
					else
					{
						dbNaletOsmotr = new NaletOsmotr
						                {
															id = no.NaletOsmotr.id,
															id_nalet = no.NaletOsmotr.id_nalet,
															dEdit = no.NaletOsmotr.dEdit,
															KratFact = no.NaletOsmotr.KratFact,
															AloId = no.NaletOsmotr.AloId
						                };
					}
					context.SaveObject(dbNaletOsmotr);
					no.NaletOsmotr.MarkAsUnchanged();
				}
				if (deletedNaletOsmotr.Any())
				{
					context.SaveObject(deletedNaletOsmotr);
					deletedNaletOsmotr.Clear();
				}
				// Reads the stored DateEnd back into the model after all writes.
				var naletUpdated = context.GetList<Nalet>(q => q.Where(x => x.id == naletVm.Nalet.id)).FirstOrDefault();
				if (naletUpdated != null)
				{
					naletVm.Nalet.DateEnd = naletUpdated.DateEnd;
				}
				// cardState was already switched by the insert path, so a first save is reported
				// as Updated.
				RC.Get<IEntityMonitor> ().Notify (cardState, naletVm.Nalet);
				SetDirty (false);
				// The snapshots are cleared before refilling, so they match the saved model
				// without keeping entries from before the save.
				naletWorkList.Clear();
				naletLichList.Clear();
				naletGruppaList.Clear();
				naletOsmotrList.Clear();
				FillFirstStateCollections();
			}
			catch (UIException ex)
			{
				SetError (ex.UIMessage);
				if (isRethrowUiException)
				{
					throw ex;
				}
				return;
			}
			catch (Exception ex)
			{
				// Any other failure is logged and shown as a generic server error; it is never
				// rethrown.
				RC.Get<ILog>().Error(ex, true);
				SetError ("Нераспознанная ошибка при работе с сервером.");
				return;
			}
			finally
			{
				// Runs on every exit, including the early return after the warning prompt.
				WaitContainerVisibility = Visibility.Collapsed;
			}
		}
		/// <summary>
		/// Narrows the given Nalet rows of the same VS to those whose time span overlaps this
		/// record's. If any remain, it throws a UIException naming their cZayavka numbers and ALO
		/// short names. dPolet must have a value on this record and on every compared row, because
		/// .Value is read.
		/// </summary>
		private void ThrowErrorOnExistingNaletForVsAndTime(IList<Nalet> existentNalet)
		{
			DateTime? end = null;
			// The end of this record is dPolet plus the summed minutes of the entity's NaletWork
			// when AutoLadningDateCalculate is on, DateEnd otherwise, and unknown when both are
			// missing. For example, 10:00 with works of 40 and 50 minutes ends at 11:30.
			if (NaletAdjustment.AutoLadningDateCalculate)
			{
				var work = 0;
				foreach (NaletWork nw in naletVm.Nalet.NaletWork)
					work += nw.nTime;
				end = naletVm.Nalet.dPolet.Value.AddMinutes(work);
			}
			else if (naletVm.Nalet.DateEnd.HasValue)
				end = naletVm.Nalet.DateEnd.Value;

			// With an end, a row matches if its span contains this start, contains this end, or
			// lies wholly inside this span. A row without DateEnd counts as covering its whole
			// dPolet day. Without an end, only the start test is used. For example, this record at
			// 10:00–11:30 and another at 11:00–12:00 match because 11:00 <= 11:30 <= 12:00.
			if (end.HasValue)
				existentNalet =
					existentNalet
						.Where(o => o.dPolet.Value <= naletVm.Nalet.dPolet.Value && 
							((o.DateEnd.HasValue && naletVm.Nalet.dPolet.Value <= o.DateEnd.Value) || (!o.DateEnd.HasValue && naletVm.Nalet.dPolet.Value.Date == o.dPolet.Value.Date)) || 
							o.dPolet.Value <= end.Value && 
							((o.DateEnd.HasValue && end.Value <= o.DateEnd.Value) || (!o.DateEnd.HasValue && end.Value.Date == o.dPolet.Value.Date)) || 
							(naletVm.Nalet.dPolet.Value <= o.dPolet.Value && o.DateEnd.HasValue && o.DateEnd.Value <= end.Value)
						).ToList();
			else
				existentNalet =
					existentNalet
						.Where(o => o.dPolet.Value <= naletVm.Nalet.dPolet.Value && 
							((o.DateEnd.HasValue && naletVm.Nalet.dPolet.Value <= o.DateEnd.Value) || (!o.DateEnd.HasValue && naletVm.Nalet.dPolet.Value.Date == o.dPolet.Value.Date))
						).ToList();

			// The message lists the non-blank cZayavka values joined by commas and the distinct
			// ALO alo_sokr values. When no matching row has an ALO, the message says the ALOs are
			// not determined.
			if (existentNalet.Count > 0)
			{
				var notNullWhiteSpaceNums = existentNalet.Select(o => o.cZayavka).Where(o => !string.IsNullOrWhiteSpace(o));
				string numsAggregate = "";
				if (notNullWhiteSpaceNums.Count() > 0)
				{
					numsAggregate = notNullWhiteSpaceNums.Aggregate((i, j) => i + ", " + j);
				}
				var withAlos = existentNalet.Where(o => o.ALO != null);
				numsAggregate = string.IsNullOrWhiteSpace(numsAggregate)
					? ""
					: " Заявка № " + numsAggregate.Trim() + ", ";
				if (withAlos.Count() > 0)
				{
					// The aggregate appends a line break after each added name: "a", "b", "c"
					// become "a, b", newline, ", c", newline.
					string alosAggregate = withAlos.Select(o => o.ALO.alo_sokr).Distinct().Aggregate((i, j) => i + ", " + j + Environment.NewLine);
					throw new UIException("Данное ВС уже имеет налет на текущее время:" + numsAggregate + " " + alosAggregate);
				}
				throw new UIException("Данное ВС уже имеет налет на текущее время:" + numsAggregate + " а/о не определены.");
			}
		}
		#region Card

		private void Delete (GridTypeEnum obj)
		{
			// Nothing changes unless the user confirms. The overlay shown here is hidden by the
			// finally block in DeleteInternal.
			if (ViewModelHelper.AskDeleteRecords () == MessageBoxResult.Yes)
			{
				WaitContainerVisibility = Visibility.Visible;
				// Deletion is posted to the UI thread behind the wait overlay, so it works on the
				// bound collections from the thread that owns them.
				Application.Current.Dispatcher.BeginInvoke (new Action (() => DeleteInternal (obj)));
			}
		}
		private void Add (GridTypeEnum obj)
		{
			// Opens a child card in the card container with a view model built from this card and
			// no existing item. A grid type without a case raises a UIException, which is shown in
			// a message box.
			try
			{
				switch (obj)
				{
					case GridTypeEnum.work:
					{
						var viewModel = new NaletWorkCardViewModel (this, null);
						// Routing the child's PropertyChanged to OnPropertyChanged makes the
						// card's dirty flag follow the child's IsEdited.
						viewModel.PropertyChanged += OnPropertyChanged;
						var card = new NaletWorkCard {DataContext = viewModel};
						CardContainerContent = card;
						break;
					}
					case GridTypeEnum.ls:
					{
						var viewModel = new NaletLichCardViewModel (this, null);
						viewModel.PropertyChanged += OnPropertyChanged;
						var card = new NaletLichCard {DataContext = viewModel};
						CardContainerContent = card;
						break;
					}
					case GridTypeEnum.osmotr:
					{
						NaletOsmotrViewModel viewModel = new NaletOsmotrViewModel (this, null);
						viewModel.PropertyChanged += OnPropertyChanged;
						var card = new NaletOsmotrCard {DataContext = viewModel};
						CardContainerContent = card;
						break;
					}
					default:
					{
						throw new UIException(string.Format ("Не реализовано: {0}", obj));
					}
				}
				// Reached only after the content was set; any exception skips it, so the container
				// stays hidden.
				CardContainerVisibility = Visibility.Visible;
			}
			catch (UIException ex)
			{
				ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			catch (Exception ex)
			{
				RC.Get<ILog> ().Error (ex, true);
				ModalMessageBox.Show ("Ошибка открытия карточки редактирования объекта.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}
		/// <summary>
		/// Every change on a child card sets the dirty flag to that card's IsEdited, so a child
		/// that reports IsEdited false can also clear it.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			var nwvm = sender as NaletWorkCardViewModel;
			if (nwvm != null) SetDirty (nwvm.IsEdited);
			var lvm = sender as NaletLichCardViewModel;
			if (lvm != null) SetDirty (lvm.IsEdited);
			var gvm = sender as NaletGruppaViewModel;
			if (gvm != null) SetDirty (gvm.IsEdited);
			var ovm = sender as NaletOsmotrViewModel;
			if (ovm != null) SetDirty (ovm.IsEdited);
		}
		private void Edit (GridTypeEnum obj)
		{
			// Opens the first selected item of the chosen grid. With no selection it returns
			// before the container is shown. Unlike Add, this handles gruppa.
			try
			{
				switch (obj)
				{
					case GridTypeEnum.work:
					{
						if (SelectedNaletWork == null || SelectedNaletWork.Count == 0) return;
						var viewModel = new NaletWorkCardViewModel (this, SelectedNaletWork.First ());
						viewModel.PropertyChanged += OnPropertyChanged;
						var card = new NaletWorkCard {DataContext = viewModel};
						CardContainerContent = card;
						break;
					}
					case GridTypeEnum.ls:
					{
						if (SelectedNaletLich == null || SelectedNaletLich.Count == 0) return;
						var viewModel = new NaletLichCardViewModel (this, SelectedNaletLich.First ());
						viewModel.PropertyChanged += OnPropertyChanged;
						var card = new NaletLichCard {DataContext = viewModel};
						CardContainerContent = card;
						break;
					}
					case GridTypeEnum.gruppa:
					{
						if (SelectedGruppa == null || SelectedGruppa.Count == 0) return;
						var viewModel = new NaletGruppaViewModel (this, SelectedGruppa.First ());
						viewModel.PropertyChanged += OnPropertyChanged;
						var card = new NaletGruppaCard {DataContext = viewModel};
						CardContainerContent = card;
						break;
					}
					case GridTypeEnum.osmotr:
					{
						if (SelectedNaletOsmotr == null || SelectedNaletOsmotr.Count == 0) return;
						var viewModel = new NaletOsmotrViewModel (this, SelectedNaletOsmotr.First ());
						viewModel.PropertyChanged += OnPropertyChanged;
						var card = new NaletOsmotrCard {DataContext = viewModel};
						CardContainerContent = card;
						break;
					}
					default:
					{
						throw new UIException(string.Format ("Не реализовано: {0}", obj));
					}
				}
				CardContainerVisibility = Visibility.Visible;
			}
			catch (UIException ex)
			{
				ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			catch (Exception ex)
			{
				RC.Get<ILog>().Error(ex, true);
				ModalMessageBox.Show("Ошибка открытия карточки редактирования объекта.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}
		private void DeleteInternal (object obj)
		{
			// Takes object and casts it back; the dispatcher action passes the original
			// GridTypeEnum.
			var ognu = (GridTypeEnum) obj;
			// Marks the card dirty before anything else, so an empty selection or a failed delete
			// still leaves it dirty.
			SetDirty (true);
			try
			{
				switch (ognu)
				{
					case GridTypeEnum.work:
					{
						if (SelectedNaletWork == null || SelectedNaletWork.Count == 0) return;
						DeleteNaletWork (SelectedNaletWork);
						break;
					}
					case GridTypeEnum.ls:
					{
						if (SelectedNaletLich == null || SelectedNaletLich.Count == 0) return;
						DeleteNaletLich (SelectedNaletLich);
						break;
					}
					case GridTypeEnum.osmotr:
					{
						if (SelectedNaletOsmotr == null || SelectedNaletOsmotr.Count == 0) return;
						DeleteNaletOsmotr (SelectedNaletOsmotr);
						break;
					}
					default:
					{
						throw new UIException (string.Format ("Не реализовано: {0}", ognu));
					}
				}
			}
			catch (UIException ex)
			{
				ModalMessageBox.Show (ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			catch (Exception ex)
			{
				RC.Get<ILog> ().Error (ex, true);
				ModalMessageBox.Show ("Ошибка удаления объекта.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			finally
			{
				// Also runs on the early returns, so the overlay set by Delete is always hidden.
				WaitContainerVisibility = Visibility.Collapsed;
			}
		}
		/// <summary>
		/// Posted to the UI thread, so callers on any thread may use it.
		/// </summary>
		public void SetDirty (bool dirty)
		{
			// SetDirtyMethod is read when the posted action runs, not when SetDirty is called; if
			// it is null then, nothing happens.
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (SetDirtyMethod != null) SetDirtyMethod(dirty);
			}));
		}
		private void SetError (string text)
		{
			// ErrorText is set through the dispatcher, so a read made right after this call may
			// still see the old text.
			Application.Current.Dispatcher.BeginInvoke (new Action (() =>
			{
				ErrorText = text;
			}));
		}
		/// <summary>
		/// Stored rows among the selection are marked deleted and queued for SaveInternal. If none
		/// of the ids is stored, the matching rows are only removed from the model, and if no row
		/// matches there either a UIException is raised. Groups tied to these work ids are removed
		/// as well, and the snapshots drop both the work rows and their groups.
		/// </summary>
		private void DeleteNaletWork (IEnumerable<NaletWorkModel> selnw)
		{
			var context = RC.GetContext<YasenOldEntities>();
			var selectedNaletWorkList = selnw.ToList();
			var ids = selectedNaletWorkList.Select(x => x.NaletWork.id).ToList();
			var NaletWorkList = context.GetList<NaletWork>(q => q.Where(x => ids.Contains(x.id))).ToList();
			if (NaletWorkList.Count == 0)
			{
				var nws = NaletVm.NaletWork.Where(x => ids.Contains(x.NaletWork.id)).ToList();
				if (nws.Count == 0)
				{
					throw new UIException("В базе данных отсутствует удаляемый объект.");
				}
				foreach (var nw in nws)
				{
					NaletVm.NaletWork.Remove (nw);
					NaletVm.Nalet.NaletWork.Remove (nw.NaletWork);
				}
			}
			else
			{
				NaletWorkList.ForEach(x => x.MarkAsDeleted());
				deletedNaletWorks.AddRange(NaletWorkList);
			}
			// Every selected row leaves both the model collection and the Nalet entity's
			// collection, stored or not.
			selectedNaletWorkList.ForEach(x =>
			                         {
				                         NaletVm.NaletWork.Remove(x);
				                         NaletVm.Nalet.NaletWork.Remove(x.NaletWork);
			                         });

			// Stored groups that refer to a deleted work id are marked deleted and queued once
			// each.
			var nalgr = context.GetList<NaletGruppa>(q => q.Where(x => ids.Contains(x.id_naletwork))).ToList();
			foreach (var ng in nalgr)
			{
				ng.MarkAsDeleted();
				if (!deletedNaletGruppa.Contains(ng))
					deletedNaletGruppa.Add(ng);
			}

			// Groups in the model are removed too, including ones that were never saved.
			var nalgrInGroup = NaletVm.NaletGruppa.Where(x => ids.Contains(x.NaletGruppa.id_naletwork)).ToList();
			foreach (var ng in nalgrInGroup)
			{
				NaletVm.NaletGruppa.Remove(ng);
				NaletVm.Nalet.NaletGruppa.Remove(ng.NaletGruppa);
			}

			var toDeleteList = naletWorkList.Where(x => ids.Contains(x.id)).ToList();

			foreach (var dl in toDeleteList)
			{
				naletWorkList.Remove(dl);
				var groupList =
					naletGruppaList.Where(q => q.id_naletwork == dl.id).ToList();
				foreach (var nl in groupList)
				{
					naletGruppaList.Remove(nl);
				}
			}
			toDeleteList.Clear();
		}
		/// <summary>
		/// Looks up stored rows in the same way as DeleteNaletWork. Groups belonging to a removed
		/// NaletLich are found in the model, not the database; they are queued even if never stored
		/// and marked deleted after removal. A Deleted notification goes out for each selected row.
		/// </summary>
		private void DeleteNaletLich (IEnumerable<NaletLichModel> selnl)
		{
			var context = RC.GetContext<YasenOldEntities>();
			var emon = RC.Get<IEntityMonitor>();
			var selectedNaletLichList = selnl.ToList();
			var ids = selectedNaletLichList.Select(x => x.NaletLich.id).ToList();
			var dbNaletLichList = context.GetList<NaletLich>(q => q.Where(x => ids.Contains(x.id))).ToList();
			if (dbNaletLichList.Count == 0)
			{
				var nls = NaletVm.NaletLich.Where(x => ids.Contains(x.NaletLich.id)).ToList();
				if (nls.Count == 0)
				{
					throw new UIException("В базе данных отсутствует удаляемый объект.");
				}
				foreach (var nl in nls)
				{
					NaletVm.NaletLich.Remove(nl);
					NaletVm.Nalet.NaletLich.Remove(nl.NaletLich);
				}
			}
			else
			{
				dbNaletLichList.ForEach(x => x.MarkAsDeleted());
				deletedNaletLich.AddRange(dbNaletLichList);
			}
			selectedNaletLichList.ForEach(x =>
			                         {
				                         NaletVm.NaletLich.Remove(x);
				                         NaletVm.Nalet.NaletLich.Remove(x.NaletLich);
				                         NaletVm.NaletGruppa.Where(g => g.NaletGruppa.id_naletlich == x.NaletLich.id).ToList().ForEach(ng =>
				                                                                                                                 {
					                                                                                                                 if (!deletedNaletGruppa.Contains(ng.NaletGruppa))
						                                                                                                                 deletedNaletGruppa.Add(ng.NaletGruppa);
					                                                                                                                 NaletVm.NaletGruppa.Remove(ng);
					                                                                                                                 NaletVm.Nalet.NaletGruppa.Remove(ng.NaletGruppa);
					                                                                                                                 ng.NaletGruppa.MarkAsDeleted();
				                                                                                                                 });
				                         emon.Notify(EntityMonitorEvent.Deleted, x.NaletLich);
			                         });

			var toDeleteList = naletLichList.Where(x => ids.Contains(x.id)).ToList();
			foreach (var dl in toDeleteList)
			{
				naletLichList.Remove(dl);
			}
			toDeleteList.Clear();

			// Snapshot groups whose id_naletlich matches a removed row are dropped together with
			// the rows.
			var ngToDeleteList = naletGruppaList.Where(x => ids.Contains(x.id_naletlich)).ToList();
			foreach (var ng in ngToDeleteList)
			{
				naletGruppaList.Remove(ng);
			}
			ngToDeleteList.Clear();
		}
		private void DeleteNaletOsmotr (IEnumerable<NaletOsmotrModel> selnosm)
		{
			// No database lookup here. A row counts as stored unless its tracker state is Added,
			// and only stored rows are queued. The state is read before MarkAsDeleted is called. A
			// Deleted notification goes out for every selected row.
			var emon = RC.Get<IEntityMonitor>();
			var selectedNaletOsmotrList = selnosm.ToList();
			selectedNaletOsmotrList.ForEach(x =>
			                           {
				                           NaletVm.NaletOsmotr.Remove(x);
				                           NaletVm.Nalet.NaletOsmotr.Remove(x.NaletOsmotr);
				                           emon.Notify(EntityMonitorEvent.Deleted, x.NaletOsmotr);
				                           var stored = x.NaletOsmotr.ChangeTracker.State != ObjectState.Added;
				                           x.NaletOsmotr.MarkAsDeleted();
				                           if (stored && !deletedNaletOsmotr.Contains(x.NaletOsmotr))
					                           deletedNaletOsmotr.Add(x.NaletOsmotr);
			                           });

			var ids = selectedNaletOsmotrList.Select(x => x.NaletOsmotr.id).ToList();
			var naletOsmotrToDeleteList = naletOsmotrList.Where(x => ids.Contains(x.id)).ToList();
			foreach (var nosm in naletOsmotrToDeleteList)
			{
				naletOsmotrList.Remove(nosm);
			}
			naletOsmotrToDeleteList.Clear();
		}

		/// <summary>
		/// Rebuilds the model's group list from the Nalet entity's groups and wraps each in a new
		/// NaletGruppaModel with ConsiderInReport set to true. The entity list is copied first
		/// because both collections are cleared before refilling.
		/// </summary>
		public void ReloadNaletGruppa()
		{
			var gruppaList = naletVm.Nalet.NaletGruppa.ToList();
			naletVm.NaletGruppa.Clear();
			naletVm.Nalet.NaletGruppa.Clear();
			gruppaList.ForEach(x => 
			{
				naletVm.Nalet.NaletGruppa.Add(x);
				naletVm.NaletGruppa.Add(new NaletGruppaModel(x) { ConsiderInReport = true });
			});
		}
		#endregion
		#region ISave
		/// <summary>
		/// Compares the stored Nalet, loaded with its NaletLich, NaletOsmotr and NaletWork, against
		/// the card and asks Yes or No when key fields differ. Returns true without asking when
		/// nothing differs or no stored row has this id.
		/// </summary>
		private bool CheckSaveWarnings (IClientContext context)
		{
			Dictionary<string, List<string>> warningMessages = new Dictionary<string, List<string>>();
			
			var recorded = context.GetList<Nalet>(q => q.Include("NaletLich").Include("NaletOsmotr").Include("NaletWork").Where(x => x.id == naletVm.Nalet.id)).FirstOrDefault();
			if (recorded != null)
			{
				List<string> naletSubMessages = new List<string>();
				if (recorded.dPolet != naletVm.Nalet.dPolet)
					naletSubMessages.Add("Дата и время вылета");
				if (recorded.Id_VS != naletVm.Nalet.Id_VS)
					naletSubMessages.Add("Тип ВС, б/н, № и дата договора");
				if (naletSubMessages.Count > 0)
					warningMessages.Add("Налет", naletSubMessages);
				if (recorded.NaletLich != null && NaletVm.NaletLich != null)
				{
					List<string> naletLichSubMessages = new List<string>();
					// Only rows present both in the card and in the database are compared, so
					// added or removed child rows raise no warning. Each field label is added once
					// per table.
					foreach(var lich in NaletVm.NaletLich)
					{
						var fromDb = recorded.NaletLich.FirstOrDefault(x => x.id == lich.NaletLich.id);
						if (fromDb != null)
						{
							if(lich.NaletLich.id_ls != fromDb.id_ls && !naletLichSubMessages.Contains("ФИО, т/н."))
								naletLichSubMessages.Add("ФИО, т/н.");
						}
					}
					if (naletLichSubMessages.Count > 0)
						warningMessages.Add("Летчик-наблюдатель", naletLichSubMessages);
				}
				if (recorded.NaletOsmotr != null && NaletVm.NaletOsmotr != null)
				{
					List<string> naletOsmotrSubMessages = new List<string>();
					foreach (var osmotr in NaletVm.NaletOsmotr)
					{
						var fromDb = recorded.NaletOsmotr.FirstOrDefault(x => x.id == osmotr.NaletOsmotr.id);
						if (fromDb != null)
						{
							if (osmotr.NaletOsmotr.AloId != fromDb.AloId && !naletOsmotrSubMessages.Contains("Авиаотделение"))
								naletOsmotrSubMessages.Add("Авиаотделение");
						}
					}
					if (naletOsmotrSubMessages.Count > 0)
						warningMessages.Add("Осмотр авиаотделения", naletOsmotrSubMessages);
				}
				if (recorded.NaletWork != null && NaletVm.NaletWork != null)
				{
					List<string> naletWorkSubMessages = new List<string>();
					foreach (var work in NaletVm.NaletWork)
					{
						var fromDb = recorded.NaletWork.FirstOrDefault(x => x.id == work.NaletWork.id);
						if (fromDb != null)
						{
							if(work.NaletWork.Id_vrem != fromDb.Id_vrem && !naletWorkSubMessages.Contains("Вид работ"))
								naletWorkSubMessages.Add("Вид работ");
							if(work.NaletWork.id_fires != fromDb.id_fires && !naletWorkSubMessages.Contains("№ пожара, а/о..."))
								naletWorkSubMessages.Add("№ пожара, а/о...");
							if(work.NaletWork.PrinadId != fromDb.PrinadId && !naletWorkSubMessages.Contains("Принадлежность"))
								naletWorkSubMessages.Add("Принадлежность");
						}
					}
					if (naletWorkSubMessages.Count > 0)
						warningMessages.Add("Выполненные работы", naletWorkSubMessages);
				}
			}
			var resMessage = "";
			if (warningMessages.Count > 0)
			{
				foreach (var kvpTable in warningMessages)
				{
					// One sentence is built per table. If dPolet and Id_VS both changed, both
					// labels appear in the "Налет" sentence, and Substring removes the trailing
					// comma and space after the last label.
					resMessage += "Изменение ключевых полей (";
					foreach (var field in kvpTable.Value)
					{
						resMessage += field + ", ";
					}
					resMessage = resMessage.Substring(0,resMessage.Length - 2) +
					             ") объекта \"" + kvpTable.Key + "\" может привести к сбою при синхронизации. ";
				}
				// The question is appended once after all the table sentences.
				resMessage += " Продолжить?";

				return ModalMessageBox.Show(resMessage, "Внимание!", MessageBoxButton.YesNo,
					MessageBoxImage.Exclamation) == MessageBoxResult.Yes;
			}
			return true;
		}
		#endregion
		/// <summary>
		/// Detaches the handler that LoadData attached to the Nalet; a model must be loaded. Later
		/// calls do nothing once disposed is set.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					NaletVm.Nalet.PropertyChanged -= NaletCardViewModelPropertyChanged;
				}
				disposed = true;
			}
		}
	}
}
