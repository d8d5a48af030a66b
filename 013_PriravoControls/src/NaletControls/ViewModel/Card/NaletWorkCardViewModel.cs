/*
 * Backs a card for adding or editing one NaletWork row of a Nalet shown by a parent
 * NaletCardViewModel. The constructor loads the Vrem and Prinad reference lists. It then either
 * builds a new NaletWork with defaults or wraps an existing one, subscribes to its
 * PropertyChanged, and selects the first fire filter, which fills FireList. Changes to the row
 * reset dependent fields by Vrem code and mark the card edited. SaveInternal validates, rejects
 * duplicates in memory and in the database, and merges the row into the parent's collections and
 * its naletWorkList snapshot. It then queues CancelInternal, which writes the snapshot back,
 * detaches the handler and hides the card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.UI.MVVM;
using Torsalin.Common.Querying;
using Torsalin.Common.Data;
using Data.Galretia.Model.Old;
using Priravo.Client.ViewModel;
using System.ComponentModel;
using Torsalin.ReferenceCollector;

using Priravo.Common.Model;
using Torsalin.Common.Notification;
using Priravo.Common.Interfaces;
using System.Data.Objects;
using System.Windows;
using Torsalin.Interfaces.Logging;
using Torsalin.Exceptions;
using Priravo.Common.ViewModel;
using Priravo.Common.Logic;

namespace Priravo.Controls.NaletControls.ViewModel.Card
{
    public class NaletWorkCardViewModel : CardViewModelBase
    {
        /// <summary>
        /// Parent card that owns the NaletVm collections and the naletWorkList snapshot; it is
        /// assigned only after NaletWorkModel is built, but before the first LoadFires call.
        /// </summary>
        private NaletCardViewModel naletCardViewModel;
        private IList<FireViewModel> fireList;
        private FireFilter fireFilterSelectedItem;
        /// <summary>
        /// Reset to false on each filter change; the first non-null FireViewModelSelectedItem value
        /// after that only sets it back to true and is otherwise ignored.
        /// </summary>
        private bool isFiresWasOpened = false;
        private FireViewModel fireViewModelSelectedItem;
        /// <summary>
        /// Add for a new row, Edit otherwise; SaveInternal uses it to choose between appending to
        /// the parent's lists and replacing in place.
        /// </summary>
        private EntityMonitorEvent cardState;
        private bool dropDownIsOpen;

        public bool DropDownIsOpen
        {
            get { return this.dropDownIsOpen; }
            set
            {
                this.dropDownIsOpen = value;
                this.RaisePropertyChanged("DropDownIsOpen");
            }
        }

        public string InfoText { get; private set; }

        public NaletWorkModel NaletWorkModel { get; private set; }
        public IList<Vrem> VremList { get; private set; }
        public IList<Prinad> PrinadList { get; private set; }

        public IList<FireViewModel> FireList
        {
            get { return this.fireList; }
            private set
            {
                this.fireList = value;
                this.RaisePropertyChanged("FireList");
            }
        }
        public bool isEdited = false;
        /// <summary>
        /// The setter raises PropertyChanged even when the value is unchanged.
        /// </summary>
        public bool IsEdited
        {
            get { return this.isEdited; }
            set
            {
                if(this.isEdited != value)
                {
                    this.isEdited = value;
                }
                this.RaisePropertyChanged("IsEdited");
            }
        } 
        public IList<FireFilter> FireFilterSource { get; private set; }

        public FireFilter FireFilterSelectedItem
        {
            get { return this.fireFilterSelectedItem; }
            // The flag is cleared before LoadFires, so the first selection pushed after the new
            // list arrives is not applied to the row.
            set
            {
                this.fireFilterSelectedItem = value;
                this.isFiresWasOpened = false;
                this.LoadFires(value.Id);
                this.RaisePropertyChanged("FireFilterSelectedItem");
            }
        }

        public FireViewModel FireViewModelSelectedItem
        {
            get
            {
                return this.fireViewModelSelectedItem;
            }
            // Null values are dropped, so clearing the selection never clears the row's fire. Once
            // the flag is armed, a value assigns its Fire to NaletWork.Fires, notifies FireIdent
            // and closes the drop-down.
            set
            {
  
                if (value == null)
                {
                    return;
                }
                if (this.isFiresWasOpened)
                {
                    this.fireViewModelSelectedItem = value;
                    if (this.fireViewModelSelectedItem != null)
                    {
                        this.NaletWorkModel.NaletWork.Fires = this.fireViewModelSelectedItem.Fire;
                    }

                    this.NaletWorkModel.OnPropertyChanged("FireIdent");
                    this.DropDownIsOpen = false;
                }
                else
                {
                    this.isFiresWasOpened = true;
                }
            }
        }

        /// <summary>
        /// LoadData runs first because the new-row branch reads PrinadList; its UIException
        /// propagates out of the constructor.
        /// </summary>
        public NaletWorkCardViewModel(NaletCardViewModel naletCardViewModel, NaletWorkModel naletWorkVm)
        {
            LoadData();

            if (naletWorkVm == null)
            {
                IsEdited = false;
                cardState = EntityMonitorEvent.Add;
                this.InfoText = "(добавление записи)";

                // A new row gets a fresh id, is tied to the parent's Nalet, takes the Prinad whose
                // pri_kpri is 1 (null if the list has none) and starts with all counters at zero.
                NaletWork naletWork = new NaletWork
                {
                    id = cGuid.Guid(),
                    id_nalet = naletCardViewModel.NaletVm.Nalet.id
                };
                naletWork.Prinad = this.PrinadList.FirstOrDefault(x => x.pri_kpri == 1);
                naletWork.nSliv = 0;
                naletWork.nVozd = 0;
                naletWork.TrainingJump = 0;
                naletWork.TrainingDescent = 0;
                this.NaletWorkModel = new NaletWorkModel(naletWork);
            }
            else
            {

                IsEdited = false;
                cardState = EntityMonitorEvent.Edit;

                this.InfoText = "(редактирование)";

                // An existing row is looked up by id in the parent's in-memory list first; only
                // when it is absent there is it fetched from the database, with Vrem, Prinad and
                // the fire's related entities included.
                NaletWorkModel workModel =
                    naletCardViewModel.NaletVm.NaletWork.FirstOrDefault(n => n.NaletWork.id == naletWorkVm.NaletWork.id);

                if (workModel != null)
                {
                    this.NaletWorkModel = new NaletWorkModel(workModel.NaletWork);
                }
                else
                {
                    NaletWork naletWork = RC.GetContext<YasenOldEntities>().GetList((ObjectQuery<NaletWork> q) => q
                        .Include("Vrem")
                        .Include("Prinad")
                        .Include("Fires.Leshoz")
                        .Include("Fires.Lesvo")
                        .Include("Fires.Dinamika")
                        .Include("Fires.ALO")
                        .Where(x => x.id == naletWorkVm.NaletWork.id)
                        ).FirstOrDefault();
                    if (naletWork == null)
                    {
                        throw new UIException("В базе данных отсутствует выделенная запись");
                    }
                    this.NaletWorkModel = new NaletWorkModel(naletWork);
                }
            }
            // Subscribed here and removed in CancelInternal; the card must end through
            // CancelInternal or the handler stays attached to the row.
            this.NaletWorkModel.NaletWork.PropertyChanged += NaletWorkCardViewModelPropertyChanged;
            this.naletCardViewModel = naletCardViewModel;
            this.FireFilterSource = new List<FireFilter> { 
                new FireFilter { Id = 1, Name = "Действующие в день налета" }, 
                new FireFilter { Id = 2, Name = "В этом году (год налёта)" }, 
                new FireFilter { Id = 3, Name = "Последние за неделю" } 
            };
            // Setting the property rather than the field triggers LoadFires with filter 1, the
            // fires active on the nalet date.
            this.FireFilterSelectedItem = this.FireFilterSource.First();
        }

        /// <summary>
        /// Every row change clears ErrorText. Code "2" in Id_vrem is the work kind that
        /// SaveInternal requires a fire for; the branches below keep fire, drop and impact counts
        /// only for that kind, and TrainingJump/TrainingDescent only for code "3".
        /// </summary>
        private void NaletWorkCardViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.ErrorText = null;

            if (e.PropertyName == "Fires")
            {
                this.NaletWorkModel.UpdateImageSource();
                // When a fire is picked for code "2", the row's Prinad is overwritten with the
                // fire's Prinad.
                if (this.NaletWorkModel.NaletWork.Id_vrem.Trim() == "2")
                {
                    this.NaletWorkModel.NaletWork.Prinad = this.NaletWorkModel.NaletWork.Fires.Prinad;
                }
            }
            // Switching Vrem to any code other than "2" zeroes nSliv and nVozd and clears the
            // fire. The backing field is cleared directly so the setter's null guard and open flag
            // are bypassed.
            if (e.PropertyName == "Vrem"
                && this.NaletWorkModel.NaletWork.Id_vrem.Trim() != "2")
            {
                this.NaletWorkModel.NaletWork.nSliv = 0;
                this.fireViewModelSelectedItem = null;
                this.RaisePropertyChanged("FireViewModelSelectedItem");
                this.NaletWorkModel.NaletWork.Fires = null;
                this.NaletWorkModel.OnPropertyChanged("FireIdent");
                this.NaletWorkModel.NaletWork.nVozd = 0;
            }
            if (e.PropertyName == "Vrem"
                && this.NaletWorkModel.NaletWork.Id_vrem.Trim() != "3")
            {
                this.NaletWorkModel.NaletWork.TrainingJump = 0;
                this.NaletWorkModel.NaletWork.TrainingDescent = 0;
            }

            // IsEdited only turns on here and never back off; Unchanged or Detached tracker states
            // leave it as it was.
            NaletWork nw = sender as NaletWork;
            if (nw != null)
            {
                if (nw.ChangeTracker.State == ObjectState.Added || nw.ChangeTracker.State == ObjectState.Modified || nw.ChangeTracker.State == ObjectState.Deleted)
                {
                    this.IsEdited = true;
                }
            }
        }

        private void LoadData()
        {
            try
            {
                IClientContext ctx = RC.GetContext<YasenOldEntities>();
                // Only active Vrem rows, ordered by Id_vrem through StringAsNumComparer after the
                // query returns.
                this.VremList = ctx.GetList((ObjectQuery<Vrem> q) => q
                    .Where(x => x.act == 1)).OrderBy(x=>x.Id_vrem, new StringAsNumComparer()).ToList();
                // Prinad keeps active rows plus the pri_kpri 12 row regardless of act, ordered by
                // pri_kpri.
                this.PrinadList = ctx.GetList((ObjectQuery<Prinad> q) => q
                   .Where(x => x.act == 1 || x.pri_kpri == 12m).OrderBy(x => x.pri_kpri));
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("Ошибка получения справочников.");
            }
        }

        /// <summary>
        /// Builds FireList for the region in SubjectCode around a reference date, the nalet's
        /// dPolet or the current time when absent. Failures never throw; they go to ErrorText and
        /// leave the previous FireList in place.
        /// </summary>
        private void LoadFires(int filterCod)
        {
            try
            {
                string terCod = RC.Get<Priravo.Common.Interfaces.IPriravoAssociation>().SubjectCode;
                DateTime dt = this.naletCardViewModel == null || this.naletCardViewModel.NaletVm.Nalet.dPolet == null
                    ? DateTime.Now
                    : this.naletCardViewModel.NaletVm.Nalet.dPolet.Value;
                // Used only by filter 3: with dPolet on 10 June, fires with a Dinamika entry on or
                // after 3 June 00:00 of the time part are kept, with no upper bound.
                DateTime dtMinusWeek = dt.AddDays(-7);
                switch(filterCod)
                {
                    case 1:
                        // Filter 1: fires that SelectFiresActiveForDateIncludeLiquid returns for
                        // the reference date, limited to the region's territory.
                        this.FireList = RC.GetContext<YasenOldEntities>().GetList((ObjectQuery<Fires> q) => q
                                .Include("ALO")
                                .Include("Leshoz")
                                .Include("Lesvo")
                                .Include("Prinad")
                                .Include("Dinamika.Pstate")
                                .SelectFiresActiveForDateIncludeLiquid(dt)
                                .Where(x => x.Leshoz.Ter.ter1 == terCod)).Select(x => new FireViewModel(x)).ToList();
                        break;
                    case 2:
                        // Filter 2: fires of the reference date's year in the region.
                        this.FireList = RC.GetContext<YasenOldEntities>().GetList((ObjectQuery<Fires> q) => q
                                .Include("ALO")
                                .Include("Leshoz")
                                .Include("Lesvo")
                                .Include("Prinad")
                                .Include("Dinamika.Pstate")
                                .SelectFiresForYear(dt.Year)
                                .Where(x => x.Leshoz.Ter.ter1 == terCod)).Select(x => new FireViewModel(x)).ToList();
                        break;
                    case 3:
                        // Filter 3: SelectFiresForCurrentYear narrowed by a Dinamika entry within
                        // the week before the reference date; the year comes from that method, not
                        // from dt.
                        this.FireList = RC.GetContext<YasenOldEntities>().GetList((ObjectQuery<Fires> q) => q
                                .Include("ALO")
                                .Include("Leshoz")
                                .Include("Lesvo")
                                .Include("Prinad")
                                .Include("Dinamika.Pstate")
                                .SelectFiresForCurrentYear()
                                .Where(x => x.Leshoz.Ter.ter1 == terCod && x.Dinamika.Any(d => d.tDateTime >= dtMinusWeek))).Select(x => new FireViewModel(x)).ToList();
                        break;
                    default:
                        // Any other filter id yields an empty list rather than an error.
                        this.FireList = new List<FireViewModel>();
                        break;
                }
            }
            catch (UIException ex)
            {
                this.ErrorText = ex.UIMessage;
            }
            catch (TorsalinException ex)
            {
                this.ErrorText = ex.Message;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                this.ErrorText = "Ошибка получения списка пожаров.";
            }
        }

        /// <summary>
        /// Writes back every editable field from the parent's naletWorkList entry with the same id,
        /// undoing unsaved edits. A row with no entry there, as with a never-saved new row, keeps
        /// its current values.
        /// </summary>
        protected override void CancelInternal()
        {
            NaletWork editedNaletWork = naletCardViewModel.naletWorkList.FirstOrDefault(n => n.id == NaletWorkModel.NaletWork.id);
            if (editedNaletWork != null)
            {
                NaletWorkModel.NaletWork.Id_vrem = editedNaletWork.Id_vrem;
                NaletWorkModel.NaletWork.Vrem = editedNaletWork.Vrem;
                NaletWorkModel.NaletWork.id_nalet = editedNaletWork.id_nalet;
                NaletWorkModel.NaletWork.nTime = editedNaletWork.nTime;
                NaletWorkModel.NaletWork.id_fires = editedNaletWork.id_fires;
                NaletWorkModel.NaletWork.Fires = editedNaletWork.Fires;
                NaletWorkModel.NaletWork.nSliv = editedNaletWork.nSliv;
                NaletWorkModel.NaletWork.nVozd = editedNaletWork.nVozd;
                NaletWorkModel.NaletWork.dEdit = editedNaletWork.dEdit;
                NaletWorkModel.NaletWork.PrinadId = editedNaletWork.PrinadId;
                NaletWorkModel.NaletWork.Prinad = editedNaletWork.Prinad;
                NaletWorkModel.NaletWork.TrainingJump = editedNaletWork.TrainingJump;
                NaletWorkModel.NaletWork.TrainingDescent = editedNaletWork.TrainingDescent;
            }

            // Detaching before hiding the container stops the restores above from being handled
            // after the card is gone.
            this.NaletWorkModel.NaletWork.PropertyChanged -= NaletWorkCardViewModelPropertyChanged;
            if (naletCardViewModel != null)
            {
                this.naletCardViewModel.CardContainerVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Checks run in order: work kind, time, fire for code "2", in-memory duplicate, database
        /// duplicate. The first failure sets an error and stops before any collection is touched.
        /// </summary>
        protected override void SaveInternal()
        {
            try
            {
                // A Vrem with Id_vrem "-1" is treated the same as no Vrem selected.
                if (this.NaletWorkModel.NaletWork.Vrem == null || this.NaletWorkModel.NaletWork.Vrem.Id_vrem == "-1")
                {
                    SetError("Не указано: 'Вид работ'");
                    return;
                }
                if (this.NaletWorkModel.NaletWork.nTime == 0)
                {
                    SetError("Не указано: 'Время'");
                    return;
                }

                if (this.NaletWorkModel.NaletWork.Vrem != null && this.NaletWorkModel.NaletWork.Vrem.Id_vrem.Trim() == "2" && this.NaletWorkModel.NaletWork.id_fires == null)
                {
                    // Thrown rather than set directly; the UIException handler below shows its
                    // UIMessage since the text does not start with "SQL".
                    throw new UIException("Для вида работ 'Тушение' необходимо указать пожар.");
                }

                // Duplicate key is the work kind, nalet, fire and Prinad together; the row's own
                // id is excluded so re-saving an edited row does not match itself.
                NaletWorkModel cmp = this.naletCardViewModel.NaletVm.NaletWork.FirstOrDefault(x => x.NaletWork.Id_vrem == this.NaletWorkModel.NaletWork.Id_vrem
                    && x.NaletWork.id_nalet == this.NaletWorkModel.NaletWork.id_nalet
                    && x.NaletWork.id_fires == this.NaletWorkModel.NaletWork.id_fires
                    && x.NaletWork.PrinadId == this.NaletWorkModel.NaletWork.PrinadId
                    && x.NaletWork.id != this.NaletWorkModel.NaletWork.id);
                if (cmp != null)
                {
                    SetError("Нельзя добавлять повторяющиеся записи.");
                    return;
                }

                //тянем точное состояние записи из БД (по идее тут возможны коллизии, но этого методом оптимистичной блокировки не решить)
                NaletWork cmpNW = RC.GetContext<YasenOldEntities>().PreQuery<NaletWork>().GetListExt((ObjectQuery<NaletWork> q) => q
                    .Where(n =>
                        n.Id_vrem == this.NaletWorkModel.NaletWork.Id_vrem
                        && n.id_nalet == this.NaletWorkModel.NaletWork.id_nalet 
                        && n.id_fires == this.NaletWorkModel.NaletWork.id_fires
                        && n.id != this.NaletWorkModel.NaletWork.id
                        && (this.NaletWorkModel.NaletWork.PrinadId.HasValue
                            ? n.PrinadId.Value == this.NaletWorkModel.NaletWork.PrinadId.Value
                            : n.PrinadId == null))).FirstOrDefault();
                if (cmpNW != null)
                {
                    SetError("Вы пытаетесь сохранить вид работы, который уже есть в базе данных. Нажмите кнопку \"Отменить\" и сохраните карточку налета, затем можно будет внести изменения для указанного вида работ.");
                    return;
                }

                this.NaletWorkModel.NaletWork.dEdit = DateTime.Now;

                // Add appends the model and entity to both parent lists and creates its
                // NaletGruppa rows. Edit swaps the model in at its old index, or appends if it was
                // not found, and replaces the entity in Nalet.NaletWork.
                if (this.naletCardViewModel != null)
                {
                    if (cardState == EntityMonitorEvent.Add)
                    {
                        this.naletCardViewModel.NaletVm.NaletWork.Add(this.NaletWorkModel);
                        this.naletCardViewModel.NaletVm.Nalet.NaletWork.Add(this.NaletWorkModel.NaletWork);
                        this.AddGruppa();
                    }
                    else
                    {
                        NaletWorkModel editedNaletWorkModel = this.naletCardViewModel.NaletVm.NaletWork.FirstOrDefault(x => x.NaletWork.id == this.NaletWorkModel.NaletWork.id);
                        int editedIndex = this.naletCardViewModel.NaletVm.NaletWork.IndexOf(editedNaletWorkModel);
                        this.naletCardViewModel.NaletVm.NaletWork.Remove(editedNaletWorkModel);
                        if (editedIndex >= 0)
                        {
                            this.naletCardViewModel.NaletVm.NaletWork.Insert(editedIndex, this.NaletWorkModel);
                        }
                        else
                        {
                            this.naletCardViewModel.NaletVm.NaletWork.Add(this.NaletWorkModel);
                        }

                        NaletWork editedModel = this.naletCardViewModel.NaletVm.Nalet.NaletWork.FirstOrDefault(x => x.id == this.NaletWorkModel.NaletWork.id);
                        this.naletCardViewModel.NaletVm.Nalet.NaletWork.Remove(editedModel);
                        this.naletCardViewModel.NaletVm.Nalet.NaletWork.Add(this.NaletWorkModel.NaletWork);
                    }
                }
                this.naletCardViewModel.ReloadNaletGruppa();
                // Refreshing the snapshot before the queued CancelInternal runs means that call
                // writes back the just-saved values, so nothing is undone.
                this.UpdateFirstStateCollection();

                // Queued on the dispatcher, so the card closes after SaveInternal returns and
                // after the landing date below is recomputed.
                Application.Current.Dispatcher.BeginInvoke(new Action(CancelInternal));

                // DateEnd becomes dPolet plus the sum of all rows' nTime in minutes, e.g. 10:00
                // with rows of 30 and 45 gives 11:15; without dPolet it stays null.
                if (this.naletCardViewModel.NaletAdjustment.AutoLadningDateCalculate)
                {
                    var nalet = this.naletCardViewModel.NaletVm.Nalet;
                    var time = nalet.NaletWork.Sum(s => s.nTime);
                    nalet.DateEnd = nalet.dPolet != null ? nalet.dPolet.Value.AddMinutes(time) : nalet.dPolet;
                }
            }
            catch (UIException ex)
            {
                // Messages starting with "SQL" are matched on SQL Server error numbers: 2601 and
                // 2627 are unique key violations, 547 a constraint conflict. An SQL message with
                // none of them sets no error.
                if (ex.Message.StartsWith("SQL"))
                {
                    if (ex.Message.Contains(" 2601 ") || ex.Message.Contains(" 2627 "))
                    {
                        this.SetError("Нельзя добавлять повторяющиеся записи.");
                    }
                    if (ex.Message.Contains(" 547 "))
                    {
                        this.SetError("Для вида работ 'Тушение' необходимо заполнить поле '№ пожара, а/о'. Для остальных видов работ поле '№ пожара, а/о', а также поля 'Сливы' и 'Воздействия' должны быть пустые.");
                    }
                }
                else
                {
                    this.SetError(ex.UIMessage);
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                this.SetError("Нераспознанная ошибка при работе с сервером.");
            }
        }

        /// <summary>
        /// Keeps the parent's naletWorkList, the baseline CancelInternal restores from, equal to
        /// the saved row. It adds a separate NaletWork with the same field values when the id is
        /// new, or overwrites the matching entry's fields; Vrem, Fires and Prinad are shared
        /// references.
        /// </summary>
        private void UpdateFirstStateCollection()
        {
            NaletWork editedModel = this.naletCardViewModel.naletWorkList.FirstOrDefault(n => n.id == this.NaletWorkModel.NaletWork.id);
            if (editedModel == null)
            {
                this.naletCardViewModel.naletWorkList.Add(new NaletWork()
                {
                    id = this.NaletWorkModel.NaletWork.id,
                    Id_vrem = this.NaletWorkModel.NaletWork.Id_vrem,
                    Vrem = this.NaletWorkModel.NaletWork.Vrem,
                    id_nalet = this.NaletWorkModel.NaletWork.id_nalet,
                    nTime = this.NaletWorkModel.NaletWork.nTime,
                    id_fires = this.NaletWorkModel.NaletWork.id_fires,
                    Fires = this.NaletWorkModel.NaletWork.Fires,
                    nSliv = this.NaletWorkModel.NaletWork.nSliv,
                    nVozd = this.NaletWorkModel.NaletWork.nVozd,
                    dEdit = this.NaletWorkModel.NaletWork.dEdit,
                    PrinadId = this.NaletWorkModel.NaletWork.PrinadId,
                    Prinad = this.NaletWorkModel.NaletWork.Prinad,
                    TrainingJump = this.NaletWorkModel.NaletWork.TrainingJump,
                    TrainingDescent = this.NaletWorkModel.NaletWork.TrainingDescent
                });
            }
            else
            {
                editedModel.id = this.NaletWorkModel.NaletWork.id;
                editedModel.Id_vrem = this.NaletWorkModel.NaletWork.Id_vrem;
                editedModel.Vrem = this.NaletWorkModel.NaletWork.Vrem;
                editedModel.id_nalet = this.NaletWorkModel.NaletWork.id_nalet;
                editedModel.nTime = this.NaletWorkModel.NaletWork.nTime;
                editedModel.id_fires = this.NaletWorkModel.NaletWork.id_fires;
                editedModel.Fires = this.NaletWorkModel.NaletWork.Fires;
                editedModel.nSliv = this.NaletWorkModel.NaletWork.nSliv;
                editedModel.nVozd = this.NaletWorkModel.NaletWork.nVozd;
                editedModel.dEdit = this.NaletWorkModel.NaletWork.dEdit;
                editedModel.PrinadId = this.NaletWorkModel.NaletWork.PrinadId;
                editedModel.Prinad = this.NaletWorkModel.NaletWork.Prinad;
                editedModel.TrainingJump = this.NaletWorkModel.NaletWork.TrainingJump;
                editedModel.TrainingDescent = this.NaletWorkModel.NaletWork.TrainingDescent;
            }
        }

        /// <summary>
        /// For every crew entry (NaletLich) of this nalet, creates a NaletGruppa linking it to the
        /// new work with all counters and nVoznag at zero. Each entry is added to both the Nalet
        /// entity and NaletVm, so both sides stay in step; it runs only for new rows.
        /// </summary>
        private void AddGruppa()
        {
            Nalet nalet = this.naletCardViewModel.NaletVm.Nalet;
            NaletWork addedNaletWork = this.NaletWorkModel.NaletWork;
            RC.GetContext<YasenOldEntities>();
            this.naletCardViewModel.NaletVm.NaletLich
                .Where(n => n.NaletLich.id_nalet == nalet.id)
                .Select(n => new NaletGruppa
                {
                    id = cGuid.Guid(),
                    id_nalet = nalet.id,
                    id_naletlich = n.NaletLich.id,
                    id_naletwork = addedNaletWork.id,
                    dEdit = DateTime.Now,
                    n1 = 0,
                    n2 = 0,
                    n3 = 0,
                    n4 = 0,
                    n5 = 0,
                    n6 = 0,
                    nVoznag = 0
                }).Select(x => new NaletGruppaModel(x)).ToList().ForEach(x =>
                {
                    nalet.NaletGruppa.Add(x.NaletGruppa);
                    this.naletCardViewModel.NaletVm.NaletGruppa.Add(x);
                });
        }

        /// <summary>
        /// The assignment is queued on the UI dispatcher, so ErrorText changes only after the
        /// current call returns and after row-change handlers that clear it.
        /// </summary>
        private void SetError(string text)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => this.ErrorText = text));
        }
    }
}
