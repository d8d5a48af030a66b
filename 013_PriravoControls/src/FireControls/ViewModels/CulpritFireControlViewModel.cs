/*
 * Lets the user pick a fire from those with dynamics in a date range. Refresh loads fires for the
 * current subject code whose Dinamika has a tDateTime between BeginDate and the end of EndDate's
 * day, and wraps them as FireViewModel in FireList. Picking a fire stores its id in CurrentFireId,
 * closes the drop-down and re-raises FireIdent. Refresh clears isFiresWasOpened, so the first
 * non-null selection after each refresh only sets the flag. Later selections take effect.
 */
using System;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.ViewModel;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using Xceed.Wpf.DataGrid;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Linq;
using Priravo.Common.Model.Adjustments;

namespace Priravo.Controls.FireControls.ViewModels
{
	public class CulpritFireControlViewModel : ViewModelBase
	{
		#region Fields

		private string currentFireId;
		/// <summary>
		/// Cleared by Refresh and set by the first non-null selection after it. Only while it is
		/// true is a selection applied.
		/// </summary>
		private bool isFiresWasOpened;
		private bool dropDownIsOpen;
		private DateTime beginDate;
		private DateTime endDate;
		private IList<FireViewModel> fireList;
		private FireViewModel fireViewModelSelectedItem;
		RelayCommand refreshCommand;

		#endregion

		#region Constructors

		public CulpritFireControlViewModel()
		{
			// By default the range runs from midnight today to the current moment.
			BeginDate = DateTime.Now.Date;
			EndDate = DateTime.Now;
		}

		#endregion

		public DateTime BeginDate
		{
			get { return beginDate; }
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
			get { return endDate; }
			set
			{
				if (endDate != value)
				{
					endDate = value;
					RaisePropertyChanged("EndDate");
				}
			}
		}

		/// <summary>
		/// The setter raises PropertyChanged even when the same list is assigned again.
		/// </summary>
		public IList<FireViewModel> FireList
		{
			get { return fireList; }
			private set
			{
				fireList = value;
				RaisePropertyChanged("FireList");
			}
		}

		public FireViewModel FireViewModelSelectedItem
		{
			get { return fireViewModelSelectedItem; }
			set
			{
				// Null is ignored, so a binding cannot clear the selection.
				if (value == null)
					return;
				if (isFiresWasOpened)
				{
					fireViewModelSelectedItem = value;

					if (fireViewModelSelectedItem != null)
						CurrentFireId = fireViewModelSelectedItem.Fire.id;
					
					// закрытие пиала выбора пожара после выбора
					DropDownIsOpen = false;
					// FireIdent is computed from the selection, so its change is raised by hand.
					RaisePropertyChanged("FireIdent");
				}
				else
				{
					isFiresWasOpened = true;
				}
			}
		}

		public bool DropDownIsOpen
		{
			get { return dropDownIsOpen; }
			set
			{
				dropDownIsOpen = value;
				RaisePropertyChanged("DropDownIsOpen");
			}
		}

		public string FireIdent
		{
			get
			{
				if (FireViewModelSelectedItem != null &&
					FireViewModelSelectedItem.Fire != null)
				{
					// Example: nNumber 12, ALO "A", nNumberLes 3 and Leshoz "B" give "№12, A (№3,
					// B)". A null ALO or Leshoz leaves that part empty.
					return string.Format("{0} {1}",
						FireViewModelSelectedItem.Fire != null ? string.Format("№{0}, {1}", FireViewModelSelectedItem.Fire.nNumber, FireViewModelSelectedItem.Fire.ALO != null ? FireViewModelSelectedItem.Fire.ALO.alo_sokr.Trim() : null) : null,
						FireViewModelSelectedItem.Fire != null ? string.Format("(№{0}, {1})", FireViewModelSelectedItem.Fire.nNumberLes, FireViewModelSelectedItem.Fire.Leshoz != null ? FireViewModelSelectedItem.Fire.Leshoz.name_lesh.Trim() : null) : null);	
				}
				// This placeholder is shown while no fire is selected.
				return "Выберите пожар";
			}

		}

		public string CurrentFireId
		{
			get { return currentFireId; }
			set
			{
				if (currentFireId != value)
				{
					currentFireId = value;
					RaisePropertyChanged("CurrentFireId");
				}
			}
		}

		#region Commands

		public RelayCommand RefreshCommand
		{
			// The command is created on first access and then reused.
			get { return refreshCommand ?? (refreshCommand = new RelayCommand(Refresh)); }
		}

		#endregion

		#region Methods

		private void Refresh()
		{
			try
			{
				// Формат запроса на ГРиД, для отображения пожаров за выбранный период
				isFiresWasOpened = false;
				DateTime begin = BeginDate;
				// The end is pushed to 23:59:59, so records later on EndDate's day are included.
				// Example: an EndDate of 14:30 becomes 23:59:59 of that day.
				DateTime end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);

				var context = RC.GetContext<YasenOldEntities>();
				// The subject code is matched against Leshoz.Ter.ter1 in the query.
				var terCod = RC.Get<IPriravoAssociation>().SubjectCode;
				// Numbers are shown in the format chosen in the fire settings.
				var fireTools = new FireAdjustmentModel();
				// Fills fireTools from saved settings before its FireNumberOutputType is read.
				RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Fill(fireTools);
				// The Include calls load related data along with the fires. ToList runs the query
				// at once, so any failure is caught here and FireList keeps its previous value.
				FireList = context
					.GetList<Fires>(q => q
						.Include("ALO")
						.Include("Leshoz")
						.Include("Lesvo")
						.Include("Prinad")
						.Include("Dinamika.Pstate")
						.SelectFiresForCurrentYear()
						.Where(x => x.Leshoz.Ter.ter1 == terCod &&
							x.Dinamika.Any(d => d.tDateTime >= begin && d.tDateTime <= end)))
						.Select(x => new FireViewModel(x, CoordinatesFormatEnum.SpacedOutDegrees, fireTools.FireNumberOutputType))
						.ToList();
					
			}
			catch (ClientContextException ex)
			{
				// A ClientContextException shows its own UIMessage. Any other exception is logged
				// and a generic message is shown.
				MessageBox.Show(ex.UIMessage, "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
			catch (Exception ex)
			{
				RC.Get<ILog>().Error("Ошибка получения списка виновников пожара.", ex, true);
				MessageBox.Show("Ошибка получения виновников пожара. Подробности в логе", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
		}
		#endregion
	}


}
