/*
 * Drives the edit card for one observer-pilot entry (NaletLich) inside a parent flight card
 * (NaletCardViewModel). The constructor either creates a fresh record or finds an existing one,
 * first in the parent's in-memory list and then in the database, and loads the active LS records
 * to pick from. SaveInternal validates the entry, then writes it into both the parent's view-model
 * list and the entity's NaletLich collection. For a new entry it also creates one NaletGruppa row
 * per work row. It refreshes the parent's first-state snapshot lists and then closes the card
 * through CancelInternal, which restores fields from that snapshot and detaches the change
 * handler.
 */
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using Torsalin.Common.Notification;
using Priravo.Client.ViewModel;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.Exceptions;
using System.Windows.Controls;

namespace Priravo.Controls.NaletControls.ViewModel.Card
{
    public class NaletLichCardViewModel : CardViewModelBase
    {
        /// <summary>
        /// Parent card; supplies NaletVm, the snapshot lists naletLichList and naletGruppaList, and
        /// the card container visibility.
        /// </summary>
        private NaletCardViewModel naletCardViewModel;
        /// <summary>
        /// Starts false, so the first assignment to LsSelectedItem is swallowed and only sets this
        /// flag.
        /// </summary>
        private bool isLichWasOpened;
        public string InfoText { get; private set; }
        public NaletLichModel NaletLichModel { get; private set; }
        public IList<LS> FullLsList { get; private set; }

        /// <summary>
        /// Set once in the constructor, Adding or Updating; SaveInternal uses it to choose between
        /// appending the entry and replacing it in place.
        /// </summary>
        private EntityMonitorEvent cardState;

        private LS lsSelectedItem;

        private bool dropDownIsOpen;
        public bool DropDownIsOpen
        {
            get { return dropDownIsOpen; }
            set
            {
                dropDownIsOpen = value;
                RaisePropertyChanged("DropDownIsOpen");
            }
        }
        public LS LsSelectedItem
        {
            get { return lsSelectedItem; }
            set
            {
                // Whatever value arrives first after construction leaves NaletLich.LS untouched;
                // only later selections are stored.
                if (!isLichWasOpened)
                {
                    isLichWasOpened = true;
                    return;
                }
                lsSelectedItem = value;
                NaletLichModel.NaletLich.LS = lsSelectedItem;
                // Raised on the model so the shown worker name follows the newly assigned LS.
                NaletLichModel.OnPropertyChanged("WorkerFio");
                DropDownIsOpen = false;
            }
        }

        /// <summary>
        /// A null naletLichVm means add mode: IsEdited starts true and the new record gets a fresh
        /// Guid, the parent flight's id and both flags false. Otherwise it opens in edit mode with
        /// IsEdited false.
        /// </summary>
        public NaletLichCardViewModel(NaletCardViewModel naletCardViewModel, NaletLichModel naletLichVm)
        {
            var cont = RC.GetContext<YasenOldEntities>();
            if (naletLichVm == null)
            {
                IsEdited = true;
                cardState = EntityMonitorEvent.Adding;
                InfoText = "(добавление записи)";

                NaletLichModel = new NaletLichModel(new NaletLich
                {
                    id = Torsalin.Common.Data.cGuid.Guid(),
                    id_nalet = naletCardViewModel.NaletVm.Nalet.id,
                    lProv = false,
                    lStag = false
                });
            }
            else
            {
                IsEdited = false;
                cardState = EntityMonitorEvent.Updating;
                InfoText = "(редактирование)";

                // The parent's in-memory entry is preferred, so unsaved changes made earlier in
                // this flight card are what gets edited.
                var dviaVm = naletCardViewModel.NaletVm.NaletLich.FirstOrDefault(l => l.NaletLich.id == naletLichVm.NaletLich.id);
                if (dviaVm != null)
                {
                    NaletLichModel = new NaletLichModel(dviaVm.NaletLich);
                }
                else
                {
                    // Fallback to the database, loading LS with the record; if the row is gone,
                    // the UIException stops construction.
                    var dvia = cont.GetList<NaletLich>(q => q.Include("LS").Where(x => x.id == naletLichVm.NaletLich.id)).FirstOrDefault();
                    if (dvia == null)
                    {
                        throw new UIException("В базе данных отсутствует выделенная запись");
                    }
                    NaletLichModel = new NaletLichModel(dvia);
                }

            }

            // Paired with the unsubscribe in CancelInternal, which every close path reaches,
            // including a successful save.
            NaletLichModel.NaletLich.PropertyChanged += NaletLichCardViewModelPropertyChanged;
            this.naletCardViewModel = naletCardViewModel;
            // Choice list for the drop-down: only LS rows with lAct true, with DinLS.Dolg
            // included.
            FullLsList = cont.GetList<LS>(q => q.Include("DinLS.Dolg").Where(a => a.lAct == true));
        }

        /// <summary>
        /// Any property change on the record clears the error text. IsEdited is set only when the
        /// change tracker reports Modified, Added or Deleted; other states leave it as it was.
        /// </summary>
        private void NaletLichCardViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ErrorText = null;
            var rec = sender as NaletLich;
            if (rec != null)
            {
                if (rec.ChangeTracker.State == ObjectState.Modified
                   || rec.ChangeTracker.State == ObjectState.Added
                   || rec.ChangeTracker.State == ObjectState.Deleted)
                {
                    IsEdited = true;
                }
            }
        }

        protected override void CancelInternal()
        {
            // Looks up the snapshot copy kept by the parent. A new entry that was never saved has
            // none, so nothing is restored and only the close steps run.
            var naletLichModel = naletCardViewModel.naletLichList.FirstOrDefault(n => n.id == NaletLichModel.NaletLich.id);
            if (naletLichModel != null)
            {
                NaletLichModel.NaletLich.id = naletLichModel.id;
                NaletLichModel.NaletLich.id_nalet = naletLichModel.id_nalet;
                NaletLichModel.NaletLich.id_ls = naletLichModel.id_ls;
                NaletLichModel.NaletLich.LS = naletLichModel.LS;
                NaletLichModel.NaletLich.lProv = naletLichModel.lProv;
                NaletLichModel.NaletLich.lStag = naletLichModel.lStag;
                NaletLichModel.NaletLich.dEdit = naletLichModel.dEdit;
            }
            NaletLichModel.NaletLich.PropertyChanged -= NaletLichCardViewModelPropertyChanged;
            if (naletCardViewModel != null)
            {
                naletCardViewModel.CardContainerVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// ErrorText is set later on the UI thread through BeginInvoke, so it appears after the
        /// current save call has returned.
        /// </summary>
        private void SetError(string text)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { ErrorText = text; }));
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: LS required, no in-memory
        /// duplicate, no database duplicate, and not both lProv and lStag. Only then is anything
        /// written.
        /// </summary>
        protected override void SaveInternal()
        {
            try
            {
                if (NaletLichModel.NaletLich.LS == null)
                {
                    SetError("Не указано: 'ФИО, т/н'");
                    return;
                }
                // A duplicate is another entry with the same LS and flight but a different id.
                // Excluding its own id lets an edited entry be saved unchanged.
                var isThere = naletCardViewModel.NaletVm.NaletLich
                    .FirstOrDefault(x => x.NaletLich.id_ls == NaletLichModel.NaletLich.id_ls
                        && x.NaletLich.id_nalet == NaletLichModel.NaletLich.id_nalet && x.NaletLich.id != NaletLichModel.NaletLich.id);
                if (isThere != null)
                {
                    SetError("Нельзя добавлять повторяющиеся записи.");
                    return;
                }

                // Same duplicate rule checked against the database, catching rows that are stored
                // but not in the parent's list.
                var vvv = RC.GetContext<YasenOldEntities>()
                        .PreQuery<NaletLich>()
                        .GetListExt<NaletLich>(q => q.Where(n => n.id_ls == NaletLichModel.NaletLich.id_ls
                                                    && n.id_nalet == NaletLichModel.NaletLich.id_nalet
                                                    && n.id != NaletLichModel.NaletLich.id), -1).FirstOrDefault();
                if (vvv != null)
                {
                    SetError("Вы пытаетесь сохранить информацию об участии летчика-наблюдателя, которая уже есть в базе данных. Нажмите кнопку \"Отменить\" и сохраните карточку налета, затем можно будет внести изменения для указанного летнаба.");
                    return;
                }

                if (NaletLichModel.NaletLich.lProv == true && NaletLichModel.NaletLich.lStag == true)
                {
                    SetError("Летнаб не может быть одновременно проверяющим и стажером.");
                    return;
                }


                // Stamped only after validation passes, so rejected saves leave dEdit as it was.
                NaletLichModel.NaletLich.dEdit = DateTime.Now;


                if (naletCardViewModel != null)
                {
                    if (cardState == EntityMonitorEvent.Adding)
                    {
                        // In add mode the in-memory check is repeated without the id exclusion. A
                        // match throws a UIException, and the catch block below shows it through
                        // UIMessage.
                        if (naletCardViewModel.NaletVm.NaletLich.FirstOrDefault(nl => nl.NaletLich.id_ls == NaletLichModel.NaletLich.id_ls && nl.NaletLich.id_nalet == NaletLichModel.NaletLich.id_nalet) != null)
                            throw new UIException("Нельзя добавлять повторяющиеся записи.");

                        naletCardViewModel.NaletVm.NaletLich.Add(NaletLichModel);
                        naletCardViewModel.NaletVm.Nalet.NaletLich.Add(NaletLichModel.NaletLich);
                        // Runs only for new entries, so editing an existing one never creates
                        // extra group rows.
                        AddGruppa();
                    }
                    else
                    {
                        var viewModel = naletCardViewModel.NaletVm.NaletLich.FirstOrDefault(x => x.NaletLich.id == NaletLichModel.NaletLich.id);
                        // IndexOf returns -1 when no entry matches; the new model is then appended
                        // instead of inserted. Otherwise it takes the old one's position, e.g.
                        // index 2 stays 2.
                        var index = naletCardViewModel.NaletVm.NaletLich.IndexOf(viewModel);
                        naletCardViewModel.NaletVm.NaletLich.Remove(viewModel);
                        if (index < 0) index = naletCardViewModel.NaletVm.NaletLich.Count;
                        naletCardViewModel.NaletVm.NaletLich.Insert(index, NaletLichModel);

                        // This removes a NaletLich item whose id equals this entry's id. Remove
                        // with null returns false when there is no match.
                        var forRemove = naletCardViewModel.NaletVm.Nalet.NaletLich.FirstOrDefault(x => x.id == NaletLichModel.NaletLich.id);
                        naletCardViewModel.NaletVm.Nalet.NaletLich.Remove(forRemove);


                        naletCardViewModel.NaletVm.Nalet.NaletLich.Add(NaletLichModel.NaletLich);
                    }
                }


                // The parent rebuilds its group data only after both collections hold the saved
                // entry.
                naletCardViewModel.ReloadNaletGruppa();
                // This must come before the deferred CancelInternal: that method copies snapshot
                // values back onto the record, and after this call they equal the saved values, so
                // the edits survive the close.
                UpdateFirstStateCollection();

                // Closing is queued on the dispatcher instead of called directly, so it runs after
                // the current save call has finished.
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)CancelInternal);
            }
            catch (UIException ex)
            {
                // Messages starting with "SQL" are matched by error number: 2601 or 2627 give the
                // duplicate message, and 547 gives the prover/trainee message. An "SQL" message
                // with none of these numbers sets no error.
                if (ex.Message.StartsWith("SQL"))
                {
                    if (ex.Message.Contains(" 2601 ") || ex.Message.Contains(" 2627 "))
                    {
                        SetError("Нельзя добавлять повторяющиеся записи.");
                    }
                    if (ex.Message.Contains(" 547 "))
                    {
                        SetError("Летнаб не может быть одновременно проверяющим и стажером.");
                    }
                }
                else
                {
                    this.SetError(ex.UIMessage);
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and the user sees only a generic server error.
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                SetError("Нераспознанная ошибка при работе с сервером.");
            }
        }

        /// <summary>
        /// Keeps the parent's first-state copy of this entry current. If none exists, it adds a
        /// separate NaletLich with the same fields; otherwise it overwrites the existing copy's
        /// fields. Because the copy is a different instance, later edits on the card do not reach
        /// it.
        /// </summary>
        private void UpdateFirstStateCollection()
        {
            var firstStateNalLich = naletCardViewModel.naletLichList.FirstOrDefault(n => n.id == NaletLichModel.NaletLich.id);
            if (firstStateNalLich == null)
            {
                var newnl = new NaletLich();
                newnl.id = NaletLichModel.NaletLich.id;
                newnl.id_nalet = NaletLichModel.NaletLich.id_nalet;
                newnl.id_ls = NaletLichModel.NaletLich.id_ls;
                newnl.LS = NaletLichModel.NaletLich.LS;
                newnl.lProv = NaletLichModel.NaletLich.lProv;
                newnl.lStag = NaletLichModel.NaletLich.lStag;
                newnl.dEdit = NaletLichModel.NaletLich.dEdit;
                naletCardViewModel.naletLichList.Add(newnl);
            }
            else
            {
                firstStateNalLich.id = NaletLichModel.NaletLich.id;
                firstStateNalLich.id_nalet = NaletLichModel.NaletLich.id_nalet;
                firstStateNalLich.id_ls = NaletLichModel.NaletLich.id_ls;
                firstStateNalLich.LS = NaletLichModel.NaletLich.LS;
                firstStateNalLich.lProv = NaletLichModel.NaletLich.lProv;
                firstStateNalLich.lStag = NaletLichModel.NaletLich.lStag;
                firstStateNalLich.dEdit = NaletLichModel.NaletLich.dEdit;
            }
        }


        /// <summary>
        /// Creates one NaletGruppa per work row of the flight, linking the flight, this entry and
        /// that work row, with all counters zero. Three work rows give three group rows; with none,
        /// nothing is added.
        /// </summary>
        private void AddGruppa()
        {
            var nalet = naletCardViewModel.NaletVm.Nalet;
            var addedNaletLich = NaletLichModel.NaletLich;

            List<NaletGruppaModel> gruppaVm = naletCardViewModel.NaletVm.NaletWork.Select(nWork =>
                  new NaletGruppaModel(new NaletGruppa()
              {
                  id = Torsalin.Common.Data.cGuid.Guid(),
                  id_nalet = nalet.id,
                  id_naletlich = addedNaletLich.id,
                  id_naletwork = nWork.NaletWork.id,
                  dEdit = DateTime.Now,
                  n1 = 0,
                  n2 = 0,
                  n3 = 0,
                  n4 = 0,
                  n5 = 0,
                  n6 = 0,
                  nVoznag = 0
              })).ToList();

            // Each new row goes into the entity's NaletGruppa collection and into the view-model
            // list, wrapped in a second NaletGruppaModel around the same entity.
            gruppaVm.ForEach(x =>
            {
                naletCardViewModel.NaletVm.Nalet.NaletGruppa.Add(x.NaletGruppa);
                naletCardViewModel.NaletVm.NaletGruppa.Add(new NaletGruppaModel(x.NaletGruppa));
            });

            // A separate field-by-field copy of each row goes into the parent's snapshot list
            // naletGruppaList.
            foreach (NaletGruppaModel grupp in gruppaVm)
            {
                var newrec = new NaletGruppa();
                newrec.id = grupp.NaletGruppa.id;
                newrec.id_nalet = grupp.NaletGruppa.id_nalet;
                newrec.id_naletlich = grupp.NaletGruppa.id_naletlich;
                newrec.id_naletwork = grupp.NaletGruppa.id_naletwork;
                newrec.n1 = grupp.NaletGruppa.n1;
                newrec.n2 = grupp.NaletGruppa.n2;
                newrec.n3 = grupp.NaletGruppa.n3;
                newrec.n4 = grupp.NaletGruppa.n4;
                newrec.n5 = grupp.NaletGruppa.n5;
                newrec.n6 = grupp.NaletGruppa.n6;
                newrec.nVoznag = grupp.NaletGruppa.nVoznag;
                newrec.dEdit = grupp.NaletGruppa.dEdit;
                naletCardViewModel.naletGruppaList.Add(newrec);
            }
        }

        public bool isEdited;
        /// <summary>
        /// PropertyChanged is raised on every set, even when the value does not change.
        /// </summary>
        public bool IsEdited
        {
            get { return isEdited; }
            set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                }
                this.RaisePropertyChanged("IsEdited");
            }
        }
    }
}
