/*
 * Backs an edit card for one fire hazard record. The constructor loads territory and Okatok
 * reference lists for the configured year and subject code. It drops any reference on the given
 * record that is not in those lists, then either reloads the record by Id or builds a new one. Any
 * change to the wrapped record clears the error text and marks the host dirty through a
 * dispatcher-queued callback. Save checks that a territory is set, fills the territory code,
 * writes through the client context and announces the commit on the entity monitor. For imported
 * insert cards the wait overlay stays up until a single-Pdo event delivers the media links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Priravo.Common.Iva;
using Priravo.Common.Brasario.Model;
using Priravo.Common.Model;
using Priravo.Controls.BrasarioControls.Logic;
using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.ModalMessageBox;
using Torsalin.UI.MVVM;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.BrasarioFireHazardControls.ViewModel
{
    public sealed class FireHazardCardViewModel : ViewModelBase, IPersistable, IDisposable, IEntityMonitorSubscriber
    {
        #region Fields

        private Visibility waitContainerVisibility;

        private bool isReadOnly;
        private bool isEdited;
        private string errorText;
        private ICommand cancelCommand;
        private ICommand saveCommand;
        /// <summary>
        /// Chooses the Save path: Insert on first save, then switched to Update so repeated saves
        /// on the same card do not insert again.
        /// </summary>
        private CardEditMode cardState;
        private PdoSource pdoSource;

        private FireHazardViewModel fireHazardViewModel;

        #endregion

        #region Properties

        public Visibility WaitContainerVisibility
        {
            get { return waitContainerVisibility; }
            set
            {
                if (waitContainerVisibility != value)
                {
                    waitContainerVisibility = value;
                    RaisePropertyChanged("WaitContainerVisibility");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has unsaved changes. (IPersistable)
        /// </summary>
        public bool IsDirty { get { return false; } }

        /// <summary>
        /// Gets or sets the set dirty method.
        /// </summary>
        /// <value>The set dirty method.</value>
        public Action<bool> SetDirtyMethod { get; set; }

        /// <summary>
        /// Sets a value indicating whether this instance has unsaved changes. (IPersistable)
        /// </summary>
        /// <param name="dirty">If set to <c>true</c> it is dirty.</param>
        public void SetDirty(bool dirty)
        {
            // BeginInvoke queues the call on the UI dispatcher, so it runs later and reads
            // SetDirtyMethod at that time; a null callback is skipped.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (SetDirtyMethod != null)
                {
                    SetDirtyMethod(dirty);
                }
            }));
        }

        #region Save

        /// <summary>
        /// Returns true only when validation passed and the context saved without exception. Every
        /// failure returns false after showing a message or setting ErrorText.
        /// </summary>
        public bool Save()
        {
            try
            {
                WaitContainerVisibility = Visibility.Visible;
                // A validation failure shows no message box; the reason is left in ErrorText. The
                // finally block still hides the overlay.
                if (ValidateSave(FireHazardViewModel) == false)
                    return false;

                var clientContext = RC.GetContext<YasenOldEntities>();
                if (clientContext == null)
                    throw new UIException("Не удалось получить IClientContext");

                if (cardState == CardEditMode.Insert)
                {
                    var firehazard = clientContext.New<FireHazard>();

                    // A record without an Id takes the Id generated for the new context object.
                    if (FireHazardViewModel.FireHazard.Id == System.Guid.Empty)
                        FireHazardViewModel.FireHazard.Id = firehazard.Id;

                    // Only TerId may be set, for example after a region was picked by id. In that
                    // case the matching territory from TerList is attached to both the record and
                    // the wrapper view model.
                    if (FireHazardViewModel.FireHazard.TerId.HasValue && FireHazardViewModel.FireHazard.Ter == null && FireHazardViewModel.Ter == null && TerList.Any())
                    {
                        var ter = TerList.FirstOrDefault(s => s.TerId == FireHazardViewModel.FireHazard.TerId.Value);
                        if (ter != null)
                        {
                            FireHazardViewModel.Ter = ter;
                            FireHazardViewModel.FireHazard.Ter = ter;
                        }
                    }

                    if (String.IsNullOrEmpty(FireHazardViewModel.FireHazard.TerCode) && FireHazardViewModel.FireHazard.Ter!=null)
                    {
                        FireHazardViewModel.FireHazard.TerCode = FireHazardViewModel.FireHazard.Ter.ter1;
                    }

                    // Last fallback for the code: the territory is looked up by Id alone. This can
                    // find a territory outside the current year or subject that TerList filters
                    // on.
                    if (String.IsNullOrEmpty(FireHazardViewModel.FireHazard.TerCode) && FireHazardViewModel.FireHazard.TerId.HasValue)
                    {
                        var ter = clientContext.GetList<Ter>(q => q.Where(x => x.TerId == FireHazardViewModel.FireHazard.TerId.Value)).FirstOrDefault();
                        if (ter != null)
                        {
                            FireHazardViewModel.FireHazard.TerCode = ter.ter1;
                        }
                    }

                    clientContext.SaveObject(FireHazardViewModel.FireHazard);
                    // After the insert the record is marked unchanged, so the next save, now on
                    // the Update path, starts from a clean state.
                    FireHazardViewModel.FireHazard.MarkAsUnchanged();

                    cardState = CardEditMode.Update;
                }
                else
                {
                    // The record must still exist in the database. If another user deleted it, the
                    // UIException below is shown and nothing is written.
                    if ((clientContext.GetList<FireHazard>(q => q.Include("Ter").Include("Okatok").Where(x => x.Id == FireHazardViewModel.FireHazard.Id)).FirstOrDefault()) == null)
                    {
                        throw new UIException("В базе данных отсутствует обновляемый объект.");
                    }

                    clientContext.SaveObject(FireHazardViewModel.FireHazard);
                }
                // Both insert and update announce a Commit for the saved record to the entity
                // monitor's subscribers.
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Commit, FireHazardViewModel.FireHazard);
                SetDirty(false);

            }
            catch (UIException ex)
            {
                // UIException carries a message meant for the user and is shown as is. Any other
                // exception gets a generic text and is written to the log.
                MessageBox.Show(ex.UIMessage, "Ошибка при сохранении объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при сохранении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
                return false;
            }
            finally
            {
                // Runs on every exit, including the early validation return, so the overlay never
                // stays visible after Save.
                WaitContainerVisibility = Visibility.Collapsed;
            }
            return true;
        }

        public void Cancel()
        {
        }

        #endregion

        public PdoSource PdoSource
        {
            get { return pdoSource; }
            set
            {
                pdoSource = value;
                RaisePropertyChanged("PdoSource");
            }
        }

        public FireHazardViewModel FireHazardViewModel
        {
            get { return fireHazardViewModel; }
            set
            {
                fireHazardViewModel = value;
                RaisePropertyChanged("FireHazardViewModel");
            }
        }

        public string ErrorText
        {
            get { return errorText; }
            set
            {
                if (errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        public string Title { get; private set; }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            private set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        public bool IsEdited
        {
            get { return isEdited; }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    RaisePropertyChanged("IsEdited");
                }
            }
        }

        /// <summary>
        /// Territories of the configured year whose ter1 equals the subject code. Save also
        /// searches it to attach a Ter to the record.
        /// </summary>
        public IList<Ter> TerList { get; private set; }

        public IList<Okatok> OkatokList { get; private set; }

        #endregion

        #region Commands

        public ICommand CancelCommand
        {
            // Both commands are created on first read and the same instance is returned
            // afterwards.
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(CancelExecuted)); }
        }

        public ICommand SaveCommand
        {
            get { return saveCommand ?? (saveCommand = new RelayCommand(SaveExecuted)); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The card cannot open without a region: a missing context or an empty subject code throws
        /// UIException before any list is loaded.
        /// </summary>
        public FireHazardCardViewModel(FireHazard fireHazard, CardEditMode cardState, Action<bool> setDirtyMethod = null)
        {
            // In the designer the constructor stops here, so the lists and FireHazardViewModel
            // stay null.
            if (IsInDesignMode)
                return;

            // The overlay is shown during loading. It is hidden at the end unless the Pdo lookup
            // below is started, in which case its handler hides it.
            WaitContainerVisibility = Visibility.Visible;

            SetDirtyMethod = setDirtyMethod;

            // Set through the field, so no change is raised here. The later IsReadOnly = false
            // then does raise one.
            isReadOnly = true;

            this.cardState = cardState;

            CoordinateFormatAdjustmentModel adjustment = new CoordinateFormatAdjustmentModel();
            // The system current year from the saved adjustment settings decides which territory
            // year is loaded.
            RC.GetUnsafe<IAdjustmentSaver>().Fill(adjustment);
            int currentYear = adjustment.SystemCurrentYear;

            var clientContext = RC.GetContext<YasenOldEntities>();
            if (clientContext == null) throw new UIException("Ошибка получения объекта");

            IPriravoAssociation data = RC.Get<IPriravoAssociation>();
            if (String.IsNullOrEmpty(data.SubjectCode))
            {
                throw new UIException("Не выбран регион в ключе");
            }

            //загрузка справочника ТО
            TerList = clientContext.GetList<Ter>(x => x.Where(o => o.Year == currentYear && o.ter1 == data.SubjectCode));
            // Okatok entries are matched on TerCode equal to the subject code and sorted by name
            // for display.
            OkatokList = clientContext.GetList<Okatok>(x => x.Where(o => o.TerCode == data.SubjectCode)).OrderBy(o => o.name).ToList();

            //Сравниваем контрагентов из выбранного справочника с контрагентами из структуры данных сообщения в случае их отличия присваиваем null
            if(fireHazard != null && fireHazard.TerId!=null)
            {
                // Suppose the passed record's TerId is not among this year's territories for the
                // subject. Then TerId, Ter and TerCode are all cleared, the card opens with no
                // region, and ValidateSave blocks saving until one is chosen.
                if (!TerList.Select(s=>s.TerId).ToList().Contains((Guid)fireHazard.TerId))
                {
                    fireHazard.TerId = null;
                    fireHazard.Ter = null;
                    fireHazard.TerCode = null;
                }
            }

            // Same check for Okatok: an OkatokId missing from OkatokList is cleared together with
            // its navigation property.
            if (fireHazard != null && fireHazard.OkatokId!=null)
            {
                if(!OkatokList.Select(s=>s.OkatokId).ToList().Contains((Guid) fireHazard.OkatokId))
                {
                    fireHazard.OkatokId = null;
                    fireHazard.Okatok = null;
                }
            }

            IsEdited = true;
            IsReadOnly = false;

            // Update mode throws on a null record. Otherwise it swaps in a fresh copy loaded by Id
            // with Ter and Okatok included, so the clearing above does not carry over to the
            // loaded object.
            if (this.cardState==CardEditMode.Update)
            {
                if (fireHazard == null) throw new UIException("Передан нулевой объект");

                var fireHazardId = fireHazard.Id;
                fireHazard = clientContext.GetList<FireHazard>(x => x.Include("Ter").Include("Okatok").Where(q => q.Id == fireHazardId)).FirstOrDefault();
            }
            else if(this.cardState==CardEditMode.Insert)
            {
                // A new record defaults to the first territory in TerList. When TerList is empty,
                // TerId, Ter and TerCode stay null. A record passed in for Insert is kept as is.
                var ter = TerList.FirstOrDefault();

                if (fireHazard == null)
                {
                    fireHazard = new FireHazard
                    {
                        Ter = ter,
                        TerId = ter == null ? (Guid?) null : ter.TerId,
                        TerCode = ter == null ? null : ter.ter1,
                        CreationDate = DateTime.Now
                    };
                }
            }

            FireHazardViewModel = new FireHazardViewModel(fireHazard);
            // The handler is attached to the record itself, not to the wrapper, so every property
            // change of the entity reaches it.
            FireHazardViewModel.FireHazard.PropertyChanged += FireHazardCardViewModelPropertyChanged;

            if (cardState == CardEditMode.Insert && fireHazard != null && fireHazard.IsImported == true && PdoSource == PdoSource.FirePost)
            {
                var dataContext = RC.Get<BrasarioClientListner>();
                if (dataContext != null)
                {
                    dataContext.GotSinglePdo += dataContext_GotSinglePdo;
                    // CreationDate must have a value here, or reading Value throws. The fetched
                    // Pdos are delivered later through GotSinglePdo.
                    dataContext.GetSinglePdos(fireHazard.CreationDate.Value);
                }
            }
            else
            {
                WaitContainerVisibility = Visibility.Collapsed;
            }

            // From now on FireHazard events from the monitor arrive in Notify.
            RC.Get<IEntityMonitor>().Subscribe(typeof(FireHazard), this);
        }

        /// <summary>
        /// Handles the batch requested in the constructor. It fills the media links and always ends
        /// the wait.
        /// </summary>
        private void dataContext_GotSinglePdo(List<Pdo> obj)
        {
            try
            {
                if (obj != null && obj.Count > 0)
                {
                    // The Pdo is matched by its Name equal to the record's ExternalId. Only the
                    // first media item of that Pdo is used, with its preview, thumbnail and video
                    // URLs.
                    var singlePdo = obj.FirstOrDefault(o => o.Name == FireHazardViewModel.FireHazard.ExternalId);
                    if (singlePdo != null)
                    {
                        MediaInfo singleMediaInfo = singlePdo.Media != null && singlePdo.Media.Any() ? singlePdo.Media.ToList()[0] : null;
                        if (singleMediaInfo != null)
                        {
                            FireHazardViewModel.FireHazard.ImageUrl = singleMediaInfo.PreviewImageUrl;
                            FireHazardViewModel.FireHazard.SmallImageUrl = singleMediaInfo.ThumbnailUrl;
                            FireHazardViewModel.FireHazard.VideoUrl = singleMediaInfo.Url;
                        }
                    }
                }
            }
            finally
            {
                // Runs even when there is no match, an empty list or an exception. The overlay
                // closes and the handler is detached, so it acts at most once per subscription.
                WaitContainerVisibility = Visibility.Collapsed;
                InternalUnsign();
            }
        }

        #endregion

        #region Handlers

        private void FireHazardCardViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any edit clears a previous validation message and marks the host dirty.
            ErrorText = "";

            SetDirty(true);
        }

        #endregion

        #region Validation

        private bool ValidateSave(FireHazardViewModel model)
        {
            // Rejects a null record, a missing TerId, or Guid.Empty as TerId.
            if (model.FireHazard == null || !model.FireHazard.TerId.HasValue || model.FireHazard.TerId == Guid.Empty)
            {
                ErrorText = "Должен быть выбран регион.";
                return false;
            }

            return true;
        }

        #endregion

        #region Command execution

        private void SaveExecuted()
        {
            Save();
        }

        private void CancelExecuted()
        {
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Fetches the listener again and detaches the Pdo handler. Both the handler's finally
        /// block and Dispose call this.
        /// </summary>
        internal void InternalUnsign()
        {
            var dataContext = RC.Get<BrasarioClientListner>();
            if (dataContext != null)
            {
                dataContext.GotSinglePdo -= dataContext_GotSinglePdo;
            }
        }

        public void Dispose()
        {
            InternalUnsign();
        }

        #endregion

        /// <summary>
        /// Invoked when the subscribed Type changed.
        /// </summary>
        /// <param name="monitorEvent">What was happened.</param>
        /// <param name="entities">What objects changed.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection entities)
        {
            // Only the first FireHazard in the collection is checked. Only Add or Commit events
            // for the record shown on this card copy the IsItkOsGotMessage flag.
            var firehazard = entities.OfType<FireHazard>().FirstOrDefault();
            if (firehazard != null)
                if (monitorEvent == EntityMonitorEvent.Add || monitorEvent == EntityMonitorEvent.Commit)
                    if (FireHazardViewModel.FireHazard.Id == firehazard.Id)
                        if (FireHazardViewModel.FireHazard.IsItkOsGotMessage != firehazard.IsItkOsGotMessage)
                        {
                            FireHazardViewModel.FireHazard.IsItkOsGotMessage = firehazard.IsItkOsGotMessage;
                            // If setting the flag raises PropertyChanged, the handler queues
                            // SetDirty(true) first. This later-queued call then leaves the host
                            // marked clean, because the flag came from storage and is not a user
                            // edit.
                            SetDirty(false);
                        }
        }
    }
}
