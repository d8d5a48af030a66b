/*
 * Backs a grid of meteostations for the current territory, with a year filter and ALO and leshoz
 * filters layered on top. The constructor reads the branch association and coordinate format, then
 * UpdateData runs LoadData on a worker task. LoadData fills meteostationTerList and
 * MeteostationList, rebuilds Years and reassigns SelectedYear. That setter rebuilds
 * MeteostationFilteredList for the year and calls FilterState, which reloads the ALO and leshoz
 * choices and resets both selections; each reset calls ApplyFilter, which narrows the list through
 * the link tables. Add and edit open a MeteostationDictionaryCard with UpdateRecords as its
 * callback, and delete saves stations marked as deleted and then reloads everything.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Priravo.Controls.DictionaryControls.Views;
using Priravo.Client.ViewModel;
using Priravo.Common;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using System.Data;
using Torsalin.GenUI.Enums;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Receives adjustment notifications through Notify once Subscribe has registered it with the
    /// entity monitor.
    /// </summary>
    public class MeteostationDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        /// <summary>
        /// One view model per MeteostationTer row, so a station linked to several years appears
        /// more than once.
        /// </summary>
        private List<MeteostationViewModel> meteostationList;
        /// <summary>
        /// What the grid shows: the year subset, narrowed further by the ALO and leshoz choices.
        /// </summary>
        private List<MeteostationViewModel> meteostationFilteredList;
        /// <summary>
        /// Station-to-territory link rows with their Ter loaded; the source for both the year list
        /// and year filtering.
        /// </summary>
        private List<MeteostationTer> meteostationTerList;
        /// <summary>
        /// Passed to every MeteostationViewModel and card created here; set by Subscribe and
        /// changed by Notify.
        /// </summary>
        private CoordinatesFormatEnum coordinateFormat;
        private string okrugCode;
        private string territoryCode;
        private IPriravoAssociation priravoAssoc;
        /// <summary>
        /// Holds either "Все" or a year as text taken from Years.
        /// </summary>
        private string selectedYear;
        private IClientContext context;
        #region фильтр

        /// <summary>
        /// Only the first notification in the batch is inspected, and only the field is set; no
        /// list is rebuilt here, so the new format reaches view models created afterwards.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
            {
                coordinateFormat = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).CoordinateFormat;
            }
        }

        public List<MeteostationViewModel> MeteostationList
        {
            get { return meteostationList; }
            set
            {
                meteostationList = value;
                RaisePropertyChanged(() => MeteostationList);
            }
        }

        public List<MeteostationViewModel> MeteostationFilteredList
        {
            get { return meteostationFilteredList; }
            set
            {
                meteostationFilteredList = value;
                RaisePropertyChanged(() => MeteostationFilteredList);
            }

        }

        public List<string> Years { get; private set; }


        public string SelectedYear
        {
            get
            {
                return selectedYear;
            }

            set
            {
                selectedYear = value;
                // "Все" copies MeteostationList, keeping the first view model per MeteostationId,
                // since the same station can appear once per year. The field is assigned and then
                // filled through the getter, so the change is announced only at the end of the
                // setter.
                if (selectedYear == "Все")
                {
                    meteostationFilteredList = new List<MeteostationViewModel>();
                    foreach (var item in MeteostationList)
                    {
                        if (!MeteostationFilteredList.Select(s => s.MeteostationId).Contains(item.MeteostationId))
                        {
                            MeteostationFilteredList.Add(item);
                        }
                    }
                }
                else
                {
                    // A numeric year keeps the link rows whose Ter.Year equals it, e.g. "2016"
                    // keeps only the 2016 rows; short.Parse runs once per row.
                    MeteostationFilteredList = meteostationTerList.Where(t => t.Ter.Year == short.Parse(selectedYear)).Select(s => new MeteostationViewModel(s.Meteostation, coordinateFormat)).ToList();
                }
                // Rebuilds the ALO and leshoz choices for the new year. Resetting them calls
                // ApplyFilter, which replaces the list built above with one also narrowed by those
                // choices.
                FilterState();
                RaisePropertyChanged(() => MeteostationFilteredList);
            }
        }
        
        /// <summary>
        /// Once FilterState has run, the first entry of each list is a "Все" item with Guid.Empty,
        /// which ApplyFilter treats as no filter.
        /// </summary>
        private List<MeteostationCardAloVM> aloList = new List<MeteostationCardAloVM>();
        private List<MeteostationCardLeshozVM> leshozList = new List<MeteostationCardLeshozVM>();

        /// <summary>
        /// Read-only; FilterState swaps the backing list and raises the change itself.
        /// </summary>
        public List<MeteostationCardAloVM> AloList
        {
            get { return aloList; }
        }

        public List<MeteostationCardLeshozVM> LeshozList
        {
            get { return leshozList; }
        }

        private MeteostationCardAloVM selectedAlo;
        public MeteostationCardAloVM SelectedAlo
        {
            get { return selectedAlo; }
            set
            {
                selectedAlo = value;
                this.RaisePropertyChanged("SelectedAlo");
                // Every selection change refilters from scratch.
                ApplyFilter();
            }
        }

        private MeteostationCardLeshozVM selectedLeshoz;
        public MeteostationCardLeshozVM SelectedLeshoz
        {
            get { return selectedLeshoz; }
            set
            {
                selectedLeshoz = value;
                this.RaisePropertyChanged("SelectedLeshoz");
                ApplyFilter();
            }
        }

        #endregion
        protected override void DeleteInternal()
        {
            try
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                {
                    return;
                }

                var metstationList = new List<Meteostation>();
                var deletedList = new List<MeteostationViewModel>();

                var counter = 0;
                string names = "";
                int count = 0;
                // Sums the Meteo rows of all selected stations and joins their names with ", ",
                // e.g. stations A and B give "A, B" and a count of 2.
                foreach (MeteostationViewModel item in SelectedItems.Cast<MeteostationViewModel>())
                {
                    counter +=
                        context.GetList<Meteo>(
                            x => x.Where(o => o.MeteostationId == item.MeteostationId)).Count;
                    names += (count>0 ? ", " : "") + item.Meteostation.Name;
                    count++;
                }
                // isSingle picks singular or plural Russian word endings in the warning text.
                bool isSingle = count == 1;
                // Confirmation is asked only when Meteo data exist; stations without data are
                // deleted without asking.
                if(counter > 0)
                {
                    if(ModalMessageBox.Show("Есть вы удалите метеостанц"+(isSingle ? "ию " : "ии ")+names+" из справочников, то все данные из таблицы Метео по эт"+(isSingle ? "ой" : "им")+" метеостанц"+(isSingle ? "ии" : "иям")+" также будут удалены. \n\nВы действительно хотите удалить запись о метеостанц"+(isSingle ? "ии" : "иях")+" и связанные с "+(isSingle ? "ней" : "ними")+" данные?", "Предпупреждение!", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // Runs synchronously on the UI thread, where the page manager and message boxes
                // are used, so both lists are filled before the save below starts.
                Dispatcher.Invoke(new Action(() =>
                {
                    foreach (MeteostationViewModel item in SelectedItems.Cast<MeteostationViewModel>())
                    {
                        // A station whose card is open is not deleted. The message appears only
                        // when the found page is a HeaderedContentControl.
                        IUIPage page = RC.Get<IUIPageManager>().Find(typeof(MeteostationDictionaryCard).FullName, item);
                        if (page != null)
                        {
                            if (page is HeaderedContentControl)
                            {
                                ModalMessageBox.Show("Перед удалением закройте соответствующую карточку метеостанции",
                                    "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            // Returning ends the whole loop at the first open card; stations
                            // handled before it stay in the lists and are still saved below.
                            return;
                        }

                        item.Meteostation.MarkAsDeleted();
                        metstationList.Add(item.Meteostation);
                        deletedList.Add(item);
                    }
                }));

                // Begin, waiting on the handle, then End makes the save blocking.
                var asyncResult = context.SaveObjectBegin(metstationList, null, null);
                asyncResult.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(asyncResult);
                // Removes the deleted view models locally, then UpdateData reloads from the
                // database in the background.
                deletedList.ForEach(x => this.MeteostationList.Remove(x));
                UpdateData();
            }
            catch (UIException exc)
            {
                // A UIException carries its own message for the user; any other exception gets a
                // generic message and is written to the log.
                ModalMessageBox.Show(exc.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        protected override void AddInternal()
        {
            try
            {
                var page = new MeteostationDictionaryCard();
                // Stays 0 for "Все", empty or non-numeric text, since TryParse writes 0 on
                // failure.
                int selectedYearAsNumber = 0;
                if (!String.IsNullOrEmpty(SelectedYear))
                {
                    Int32.TryParse(SelectedYear, out selectedYearAsNumber);
                }
                
                ((UIPageContent)page).Initialize(new
                    Tuple<Meteostation, Action<Meteostation>, CoordinatesFormatEnum, CardEditMode, Int32>(null,
                        UpdateRecords, coordinateFormat, CardEditMode.Insert, selectedYearAsNumber));
                // The card opens in Insert mode with no station, and UpdateRecords is handed to it
                // as its callback.
                RC.Get<IUIPageManager>().Open(page, false);
            }
            catch (UIException exc)
            {
                ModalMessageBox.Show(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        protected override void EditInternal()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }

            // Only the first selected station is edited.
            var viewModel = SelectedItems.Cast<MeteostationViewModel>().FirstOrDefault();
            if (viewModel == null)
            {
                return;
            }

            // An already open card for this station is brought forward instead of opening a second
            // one.
            IUIPage page = RC.Get<IUIPageManager>().Find(typeof(MeteostationDictionaryCard).FullName, viewModel);
            if (page != null)
            {
                page.Activate();
                return;
            }
            try
            {
                var card = new MeteostationDictionaryCard();
                // Year is 0 unless the text is non-blank and all digits, e.g. "Все" gives 0 and
                // "2015" gives 2015.
                int selectedYearAsNumber = (!(string.IsNullOrWhiteSpace(selectedYear) || selectedYear.Any(a => !Char.IsDigit(a)))) ? Convert.ToInt32(selectedYear) : 0;
                card.Initialize(new Tuple<Meteostation, Action<Meteostation>, CoordinatesFormatEnum,CardEditMode, Int32>(viewModel.Meteostation, UpdateRecords, coordinateFormat, CardEditMode.Update, selectedYearAsNumber));
                RC.Get<IUIPageManager>().Open(card, false);
            }
            catch (UIException exc)
            {
                ModalMessageBox.Show(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        /// <summary>
        /// Callback handed to cards: replaces the view model with the same MeteostationId, or
        /// appends one for a new station.
        /// </summary>
        private void UpdateRecords(Meteostation meteostation)
        {
            if (meteostation != null)
            {
                var viewModel = MeteostationList.FirstOrDefault(x => x.Meteostation.MeteostationId == meteostation.MeteostationId);
                if (viewModel != null)
                {
                    MeteostationList.Remove(viewModel); 
                }

                MeteostationList.Add(new MeteostationViewModel(meteostation, coordinateFormat));
                // Assigning a new list instance raises MeteostationList's change notification;
                // MeteostationFilteredList is not rebuilt here.
                MeteostationList = new List<MeteostationViewModel>(MeteostationList);
            }
        }

        /// <summary>
        /// Reloads on the calling thread, unlike UpdateData, which uses a task and shows the wait
        /// overlay.
        /// </summary>
        protected override void RefreshInternal()
        {
            LoadData();
        }

        private void Subscribe()
        {
            try
            {
                // priravoAssoc supplies the branch type and the codes that LoadData filters by.
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
                var coordFormatAdjustment = new CoordinateFormatAdjustmentModel();
                // Fill loads the saved coordinate format into the model before any view model is
                // built.
                RC.Get<IAdjustmentSaver>().Fill(coordFormatAdjustment, null, null);
                coordinateFormat = coordFormatAdjustment.CoordinateFormat;
                // From here on, the entity monitor calls Notify on adjustment changes.
                RC.Get<IEntityMonitor>().Subscribe(this);
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;
            }
            catch (UIException exc)
            {
                ModalMessageBox.Show(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        private void UpdateData()
        {
            // Shown here; LoadData's finally block hides it.
            WaitContainerVisibility = Visibility.Visible;
            Task.Factory.StartNew(LoadData);
        }

        private void FilterState()
        {
            // New list instances each time, so the AloList and LeshozList notifications hand the
            // view fresh lists.
            aloList = new List<MeteostationCardAloVM>();
            leshozList = new List<MeteostationCardLeshozVM>();
            
            aloList.Add(new MeteostationCardAloVM("Все", Guid.Empty));
            leshozList.Add(new MeteostationCardLeshozVM("Все", Guid.Empty));

            int year = 0;

            // For "Все" or any text that is not a number, only the "Все" items remain.
            if (int.TryParse(selectedYear, out year))
            {
                // The Ter row for the current territory code and that year; without one, both
                // lists keep only "Все".
                Ter currentTer =
                    context.GetList<Ter>(
                        t => t.Where(p => p.ter1 == territoryCode && p.Year == year))
                        .FirstOrDefault();

                if (currentTer != null)
                {
                    context.GetList<ALO>(
                        q => q.Where(a => a.TerId == currentTer.TerId)).Distinct().OrderBy(a => a.alo_sokr).ToList().ForEach(x => aloList.Add(new MeteostationCardAloVM(x.alo_sokr, x.AloId)));
                    // Only leshozes whose cod_lesvo is "00" are offered.
                    context.GetList<Leshoz>(
                        q => q.Where(a => a.TerId == currentTer.TerId && a.cod_lesvo == "00")).Distinct().OrderBy(a => a.name_lesh).ToList().ForEach(x => leshozList.Add(new MeteostationCardLeshozVM(x.name_lesh, x.LeshozId)));

                }
            }

            // Setting each selection calls ApplyFilter. The first call still sees the previous
            // leshoz; the second sees both reset to "Все".
            SelectedAlo = aloList[0];
            SelectedLeshoz = leshozList.First();
            RaisePropertyChanged(() => AloList);
            RaisePropertyChanged(() => LeshozList);
        }

        /// <summary>
        /// Runs on a worker thread started by UpdateData. The finally block always collapses the
        /// wait overlay, even after an error. A Galrotec branch loads by district code, any other
        /// branch loads by territory code. Only the territory side is trimmed on both sides.
        /// </summary>
        private void LoadData()
        {
            try
            {
                // A fresh context per load; every other method uses whichever context was set
                // last.
                context = RC.GetContext<YasenOldEntities>();
                meteostationTerList =
                    priravoAssoc.BranchType != PriravoBranchType.Galrotec
                        ? context.GetList<MeteostationTer>(
                            s =>
                                s.Include("Meteostation")
                                    .Include("Ter")
                                    .Where(t => t.Ter.ter1.Trim() == territoryCode.Trim())).ToList()
                        : context.GetList<MeteostationTer>(
                            s =>
                                s.Include("Meteostation")
                                    .Include("Ter.Okrug")
                                    .Where(t => t.Ter.Okrug.cod.Trim() == okrugCode)).ToList();

                // One view model per link row, so stations linked to several years repeat; the
                // "Все" filter later drops the repeats.
                MeteostationList = meteostationTerList.Select(m => new MeteostationViewModel(m.Meteostation, coordinateFormat)).ToList();
                // Years must be rebuilt before SetSelectedYear reads it.
                UpdateYears();
                SetSelectedYear();
            }
            catch (UIException exc)
            {
                ModalMessageBox.Show(exc.UIMessage, "Ошибка получения списка метеостанций.",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.Show("Ошибка при отображении списка метеостанций. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
            finally
            {
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }

        private void UpdateYears()
        {
            // "Все" first, then distinct years newest first, e.g. rows of 2014, 2016 and 2016 give
            // "Все", "2016", "2014".
            Years = new List<string> { "Все" };
            Years.AddRange(meteostationTerList.Select(x => x.Ter.Year).Distinct().OrderByDescending(t => t).Select(t => t.ToString()));
            this.RaisePropertyChanged("Years");
        }

        private void SetSelectedYear()
        {
            // Years always holds "Все", so the first load picks the newest year, or "Все" if no
            // rows came back. Otherwise the current value is assigned again only to rerun the
            // setter's filtering on the fresh data.
            if (SelectedYear == null && Years.Count > 0)
            {
                SelectedYear = Years.Count == 1 ? Years[0] : Years[1];
                RaisePropertyChanged("SelectedYear");
            }
            else SelectedYear = SelectedYear;
        }

        private void ApplyFilter()
        {
            // Nothing is filtered while neither choice exists, as before FilterState first sets
            // them.
            if (selectedAlo == null && selectedLeshoz == null)
            {
                return;
            }

            // Repeats the SelectedYear step, so narrowing always starts from the full year subset.
            if (selectedYear == "Все")
            {
                meteostationFilteredList = new List<MeteostationViewModel>();
                foreach (var item in MeteostationList)
                {
                    if (!MeteostationFilteredList.Select(s => s.MeteostationId).Contains(item.MeteostationId))
                    {
                        MeteostationFilteredList.Add(item);
                    }
                }
            }
            else
            {
                MeteostationFilteredList = meteostationTerList.Where(t => t.Ter.Year == short.Parse(selectedYear)).Select(s => new MeteostationViewModel(s.Meteostation, coordinateFormat)).ToList();
            }

            // meteoIds carries over from the ALO step into the leshoz step, so a station must be
            // linked to both the chosen ALO and the chosen leshoz to remain.
            var meteoIds = MeteostationFilteredList.Select(a => a.MeteostationId).ToList();
            if (SelectedAlo != null)
            {
                if (SelectedAlo.AloId != Guid.Empty)
                {
                    // Queries the MeteostationALO link table only for ids already in the list.
                    meteoIds =
                        context.GetList<MeteostationALO>(
                            a => a.Where(b => b.AloId == SelectedAlo.AloId && meteoIds.Contains(b.MeteostationId)))
                            .Select(a => a.MeteostationId).ToList();
                    // Assigned to the field, so only the final RaisePropertyChanged announces the
                    // change.
                    meteostationFilteredList =
                        MeteostationFilteredList.Where(a => meteoIds.Contains(a.MeteostationId)).ToList();
                }
            }

            if (SelectedLeshoz != null)
            {
                if (SelectedLeshoz.LeshozId != Guid.Empty)
                {
                    meteoIds =
                        context.GetList<MeteostationLeshoz>(
                            a => a.Where(b => b.LeshozId == SelectedLeshoz.LeshozId && meteoIds.Contains(b.MeteostationId)))
                            .Select(a => a.MeteostationId).ToList();
                    meteostationFilteredList =
                        MeteostationFilteredList.Where(a => meteoIds.Contains(a.MeteostationId)).ToList();
                }
            }
            RaisePropertyChanged(() => this.MeteostationFilteredList);
        }

        public MeteostationDictionaryListViewModel()
        {
            // Design-time instances skip subscription and loading.
            if (IsInDesignMode)
                return;
            // Subscribe must run first, because LoadData needs priravoAssoc and the territory and
            // district codes.
            Subscribe();
            UpdateData();
        }
    }
}
