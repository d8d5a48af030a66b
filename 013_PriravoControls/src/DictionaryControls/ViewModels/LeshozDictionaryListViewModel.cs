/*
 * Loads Leshoz records whose cod_lesvo is "00" into a grid view model and filters them by year.
 * The set is limited to the user's okrug or territory, as read from IPriravoAssociation. The
 * constructor reads the association in Subscribe, fills leshozList through RefreshInternal, then
 * registers with IEntityMonitor. Data flows from the query into leshozList, then into
 * YearDictionary, and the SelectedYear choice produces LeshozFilteredList for the grid. Add and
 * Edit open a LeshozDictionaryCard, Delete cascades to subordinate records after a confirmation,
 * and Notify applies monitor updates and deletions to the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Subscribes to Leshoz events so that changes saved elsewhere, including by this class's own
    /// DeleteInternal, reach Notify.
    /// </summary>
    public class LeshozDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>,
        IEntityMonitorSubscriber<Leshoz>
    {
        /// <summary>
        /// Holds every loaded row. The instance is never replaced: RefreshInternal clears and
        /// refills it, and Notify edits it in place.
        /// </summary>
        private readonly ObservableCollection<Leshoz> leshozList = new ObservableCollection<Leshoz>();
        /// <summary>
        /// Is either a new per-year subset of leshozList or the leshozList instance itself when
        /// "Все" is selected. Because this reference is swapped, its changes are announced through
        /// LeshozFilteredList.
        /// </summary>
        private ObservableCollection<Leshoz> leshozFilteredList = new ObservableCollection<Leshoz>();
        /// <summary>
        /// Filter keys copied from the association in Subscribe. okrugCode is used for Okrug
        /// branches and territoryCode for all other branches.
        /// </summary>
        private string okrugCode;
        private string territoryCode;
        private IPriravoAssociation priravoAssoc;
        private string editorText = "Редактировать";
        private string editorToolTip = "Редактировать лесничества";
        private Visibility editorButtonsVisibility = Visibility.Visible;

        /// <summary>
        /// Holds "Все" or a year string taken from YearDictionary. It stays null until the first
        /// refresh picks a value.
        /// </summary>
        private string selectedYear;

        public LeshozDictionaryListViewModel()
        {
            // In the designer no services can be resolved, so nothing is loaded or subscribed.
            if (IsInDesignMode) return;
            // Subscribe must run before RefreshCommand: RefreshInternal branches on priravoAssoc
            // and filters by okrugCode or territoryCode, which Subscribe sets.
            Subscribe();
            RefreshCommand.Execute(null);
            // Registration happens after the first load. UnSubscribe is its counterpart.
            RC.Get<IEntityMonitor>().Subscribe<Leshoz>(this);
        }

        public List<string> YearDictionary { get; private set; }

        /// <summary>
        /// The setter does not raise its own change notification. SetSelectedYear raises it when it
        /// picks the initial value.
        /// </summary>
        public string SelectedYear
        {
            get => selectedYear;
            set
            {
                selectedYear = value;

                // A year string is parsed back to short and matched against Year. Values from
                // YearDictionary always parse because they were produced by short.ToString, but
                // null or other text throws here.
                if (selectedYear != "Все")
                    leshozFilteredList = new ObservableCollection<Leshoz>(leshozList.Where(x=>x.Year==
                        short.Parse(selectedYear)));
                else
                {
                    // The check prevents clearing leshozList itself when the filter already
                    // aliases it, which would empty the loaded data. Otherwise only the discarded
                    // per-year copy is emptied.
                    if (leshozFilteredList != leshozList)
                        leshozFilteredList.Clear();
                    leshozFilteredList = leshozList;
                }

                RaisePropertyChanged(nameof(LeshozFilteredList));
            }
        }

        public ObservableCollection<Leshoz> LeshozList => leshozList;

        public ObservableCollection<Leshoz> LeshozFilteredList => leshozFilteredList;

        /// <summary>
        /// Returns true for every branch type except Subject and Subject2. It requires Subscribe to
        /// have assigned priravoAssoc.
        /// </summary>
        public bool SubjectColumnVisible
        {
            get
            {
                if (priravoAssoc.BranchType != PriravoBranchType.Subject &&
                    priravoAssoc.BranchType != PriravoBranchType.Subject2)
                    return true;

                return false;
            }
        }

        public Visibility EditorButtonsVisibility
        {
            get { return editorButtonsVisibility; }
            // Subscribe writes the field directly, before any binding exists, so no notification
            // is needed there.
            private set
            {
                if (editorButtonsVisibility != value)
                {
                    editorButtonsVisibility = value;
                    RaisePropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        /// <summary>
        /// Users of a center association or with login "IAS" get editorText, which Subscribe may
        /// already have set to "Просмотр". Everyone else always gets "Просмотр".
        /// </summary>
        public string EditorText
        {
            get
            {
                var user = RC.Get<IUser>();

                return RC.GetUnsafe<IPriravoAssociation>().IsCenter || user.Login == "IAS"
                    ? editorText
                    : "Просмотр";
            }
            private set
            {
                if (editorText != value)
                {
                    editorText = value;
                    RaisePropertyChanged("EditorText");
                }
            }
        }

        /// <summary>
        /// Uses the same center-or-"IAS" rule as EditorText but returns a Visibility name as a
        /// string for binding.
        /// </summary>
        public string VisibilityOfEditButtons
        {
            get
            {
                var user = RC.Get<IUser>();

                return RC.GetUnsafe<IPriravoAssociation>().IsCenter || user.Login == "IAS"
                    ? "Visible"
                    : "Collapsed";
            }
        }

        /// <summary>
        /// Unlike the edit buttons, only the "IAS" login makes the add buttons visible. Being a
        /// center association is not enough.
        /// </summary>
        public string VisibilityOfAddButtons
        {
            get
            {
                var user = RC.Get<IUser>();
                RC.GetUnsafe<IPriravoAssociation>();

                return user.Login == "IAS"
                    ? "Visible"
                    : "Collapsed";
            }
        }

        /// <summary>
        /// Uses the same rule as EditorText. Users who are neither center nor "IAS" get the
        /// read-only card tooltip.
        /// </summary>
        public string EditorToolTip
        {
            get
            {
                var user = RC.Get<IUser>();

                return RC.GetUnsafe<IPriravoAssociation>().IsCenter || user.Login == "IAS"
                    ? editorToolTip
                    : "Просмотр карточки лесничества";
            }
            private set
            {
                if (editorToolTip != value)
                {
                    editorToolTip = value;
                    RaisePropertyChanged("EditorToolTip");
                }
            }
        }

        protected override void AddInternal()
        {
            // Fill loads the stored settings into the model. The new record takes its Year from
            // SystemCurrentYear.
            var settings = new CoordinateFormatAdjustmentModel();
            RC.GetUnsafe<IAdjustmentSaver>().Fill(settings);
            var year = settings.SystemCurrentYear;


            // cod_lesvo "00" marks a top-level record, the only kind RefreshInternal shows. A
            // fresh Guid gives the card an identity before the record is saved.
            var leshoz = new Leshoz
            {
                Year = (short)year,
                LeshozId = Guid.NewGuid(),
                cod_lesvo = "00",
                cod_lesvo_1lo = "00",
                DateModify = DateTime.Now
            };

            // Change tracking is turned on before the card receives the entity, so field edits
            // made in the card are recorded.
            leshoz.ChangeTracker.ChangeTrackingEnabled = true;

            try
            {

                var card = new LeshozDictionaryCard();
                // The card receives the entity, the UpdateData callback and Insert mode as a
                // single tuple.
                card.Initialize(new Tuple<Leshoz, Action, CardEditMode>(leshoz, UpdateData, CardEditMode.Insert));
                RC.Get<IUIPageManager>().Open(card);
            }
            catch (UIException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.",
                    "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        protected override void EditInternal()
        {
            // Only the first selected row is opened, even when several are selected.
            var item = SelectedItems.Cast<Leshoz>().FirstOrDefault();
            if (item == null)
                return;
            var year = item.Year;

            // Resolves the selection to the instance held in leshozList by matching id,
            // cod_leshoz, top-level code and year. Selections with no such match open nothing.
            var leshozCopy = leshozList.Where(x => x.LeshozId == item.LeshozId && x.cod_leshoz == item.cod_leshoz &&
                                                   x.cod_lesvo == "00" && x.Year == year).FirstOrDefault();

            if (leshozCopy == null)
                return;

            // If a page already exists for this entity, it is brought forward instead of opening a
            // second card.
            var contentOpened = RC.Get<IUIPageManager>().Find(null, leshozCopy);
            if (contentOpened != null)
            {
                contentOpened.Activate();
                return;
            }

            try
            {
                var card = new LeshozDictionaryCard();
                // Existing records open in Preview mode, unlike Insert mode in AddInternal.
                card.Initialize(new Tuple<Leshoz, Action, CardEditMode>(leshozCopy, UpdateData, CardEditMode.Preview));
                RC.Get<IUIPageManager>().Open(card);
            }
            catch (UIException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.",
                    "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }


        private void UpdateData()
        {
        }

        private void Subscribe()
        {
            try
            {
                // Mobile associations of any branch type other than SubjectAksi switch to
                // read-only labels and hide the editor buttons.
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
                if (priravoAssoc.IsMobile && priravoAssoc.BranchType != PriravoBranchType.SubjectAksi)
                {
                    editorButtonsVisibility = Visibility.Collapsed;
                    editorText = "Просмотр";
                    editorToolTip = "Просмотр лесничества";
                }

                // Both codes are stored whatever the branch type; RefreshInternal picks which one
                // to use.
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;
            }
            catch (UIException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(exc, true);
            }
        }

        /// <summary>
        /// The query runs asynchronously, but WaitOne blocks the calling thread until it finishes.
        /// The method therefore returns only once leshozList is filled.
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    return;
                IAsyncResult asyncResult=null;

                // Okrug branches match on the trimmed okrug code through Ter.Okrug, which is why
                // this query also includes "Ter.Okrug". Other branches match Ter.ter1 against the
                // subject code. Both return top-level rows ordered by Year and then by name_lesh.
                if (priravoAssoc.BranchType == PriravoBranchType.Okrug)
                    asyncResult = context
                        .GetListBegin<Leshoz>(
                            q => q
                                .Include("Ter")
                                .Include("Ter.Okrug")
                                .Include("ALO")
                                .Include("RNK")
                                .Include("Prinad1")
                                .Include("Parent")
                                .Include("Zona")
                                .Where(x => x.cod_lesvo == "00" && x.Ter.Okrug.cod.Trim() == okrugCode).OrderBy(x => x.Year)
                                .ThenBy(x => x.name_lesh));
                else
                    asyncResult = context
                        .GetListBegin<Leshoz>(
                            q => q
                                .Include("Ter")
                                .Include("ALO")
                                .Include("RNK")
                                .Include("Prinad1")
                                .Include("Parent")
                                .Include("Zona")
                                .Where(x => x.cod_lesvo == "00" && x.Ter.ter1 == territoryCode).OrderBy(x => x.Year)
                                .ThenBy(x => x.name_lesh));

                asyncResult.AsyncWaitHandle.WaitOne();

                var leshozes = context.GetListEnd<Leshoz>(asyncResult).ToList();

                // Refilling in place keeps the collection bound to the grid the same.
                leshozList.Clear();
                foreach (var l in leshozes)
                    leshozList.Add(l);

                // UpdateYearDictionary must come first, because SetSelectedYear reads
                // YearDictionary to choose or reapply the filter.
                UpdateYearDictionary();
                SetSelectedYear();
            }
            catch (UIException uex)
            {
                ModalMessageBox.MessageBox.Show(uex.UIMessage, "Ошибка получения списка авиабаз.",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении списка авиабаз. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// "Все" is always first, followed by the distinct years, newest first. For example, years
        /// 2019, 2021 and 2021 give ["Все", "2021", "2019"].
        /// </summary>
        private void UpdateYearDictionary()
        {
            YearDictionary = new List<string>();

            YearDictionary.Add("Все");
            foreach (var item in leshozList.Select(x => x.Year).Distinct().OrderByDescending(x => x))
                YearDictionary.Add(item.ToString());

            RaisePropertyChanged(nameof(YearDictionary));
        }

        private void SetSelectedYear()
        {
            // The count is always at least 1 because "Все" is added unconditionally. With no rows
            // the choice is "Все"; otherwise index 1 is the newest year, so 2021 in the example
            // above.
            if (SelectedYear == null && YearDictionary.Count > 0)
            {
                if (YearDictionary.Count == 1)
                    SelectedYear = YearDictionary.First();
                else
                    SelectedYear = YearDictionary[1];
                RaisePropertyChanged(nameof(SelectedYear));
            }
            else
                SelectedYear = SelectedYear;
        }

        /// <summary>
        /// A single try surrounds the whole loop, so an exception on one item stops the remaining
        /// items from being processed.
        /// </summary>
        protected override void DeleteInternal()
        {
            var context = RC.GetContext<YasenOldEntities>();
            if (context == null)
                return;
            var itemsToRemove = SelectedItems.Cast<Leshoz>().ToList();
            if (!itemsToRemove.Any())
            {
                ViewModelHelper.DeleteMessageError();
                return;
            }

            try
            {
                foreach (var item in itemsToRemove)
                {
                    var leshozCopy = item;
                    var result = true;
                    // Only top-level rows have subordinates. These share TerId, Year, cod_leshoz
                    // and Prinad with the parent and have any cod_lesvo other than "00".
                    if (leshozCopy.cod_lesvo == "00")
                    {
                        var lesvoList = context
                            .GetList<Leshoz>(
                                q => q.Where(x =>
                                    x.TerId == leshozCopy.TerId && x.Year == leshozCopy.Year &&
                                    x.cod_leshoz == leshozCopy.cod_leshoz && x.Prinad == leshozCopy.Prinad &&
                                    x.cod_lesvo != "00")).ToList();
                        if (lesvoList.Any())
                            result = System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (System.Windows.MessageBox.Show(
                                        "Данное лесничество содержит участковые лесничества. Они будут удалены. Все равно продолжить?",
                                        "Удаление участковых лесничеств", MessageBoxButton.YesNo,
                                        MessageBoxImage.Question) == MessageBoxResult.No)
                                    return false;
                                try
                                {
                                    lesvoList.ForEach(x => x.MarkAsDeleted());
                                    context.SaveObject(lesvoList);
                                    return true;
                                }
                                catch (Exception ex)
                                {
                                    RC.Get<ILog>().Error("Ошибка удаления лесничеств", ex, true);
                                    ViewModelHelper.DeleteMessageError();
                                }

                                return false;
                            });
                    }

                    // This path is also taken for non-top-level rows and for top-level rows
                    // without subordinates, since result starts as true.
                    if (result)
                    {
                        leshozCopy.MarkAsDeleted();
                        context.SaveObject(leshozCopy);
                        // Broadcasting the deletion lets subscribers, this view model among them,
                        // remove the row from their lists.
                        RC.GetUnsafe<IEntityMonitor>().Notify(EntityMonitorEvent.Deleted, typeof(Leshoz), leshozCopy);
                    }
                }
            }
            catch (UIException exuserr)
            {
                ViewModelHelper.DeleteMessageError(exuserr.UIMessage);
            }
            catch (Exception exs)
            {
                RC.Get<ILog>().Error(exs, true);
                ViewModelHelper.DeleteMessageError();
            }
        }

        protected override bool DeleteCanExecute()
        {
            var user = RC.Get<IUser>();

            // A null user, or any role other than Creator, disables deletion.
            return user != null && user.UserRole == Torsalin.Enums.UserRole.Creator;
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Leshoz> entities)
        {
            // Each updated entity is reloaded from the database with the same includes as the
            // refresh query. It replaces the old instance at the same index, so grid order is
            // preserved. Entities not already in a list are not added.
            if (monitorEvent == EntityMonitorEvent.Updated)
            {
                var context = RC.GetContext<YasenOldEntities>();

                foreach (var leshoz in entities)
                {
                    var newLeshoz = context
                        .GetList<Leshoz>(
                            q =>
                                q
                                    .Include("Ter")
                                    .Include("Ter.Okrug")
                                    .Include("ALO")
                                    .Include("RNK")
                                    .Include("Prinad1")
                                    .Include("Parent")
                                    .Include("Zona")
                                    .Where(x => x.LeshozId == leshoz.LeshozId)).FirstOrDefault();
                    if (newLeshoz == null)
                    {
                        RC.Get<ILog>().Error(
                            "Ошибка в LeshozDictionaryListViewModel.Notify() лесничество не найдено в бд", true);
                        // Returning here also skips every entity after the missing one in this
                        // notification.
                        return;
                    }

                    var oldLeshoz =
                        leshozList.FirstOrDefault(q =>
                            q.LeshozId == leshoz.LeshozId);

                    if (oldLeshoz != null)
                    {
                        var index = leshozList.IndexOf(oldLeshoz);
                        leshozList.Remove(oldLeshoz);
                        leshozList.Insert(index, newLeshoz);
                    }

                    // When the filter is "Все", this is the same collection as leshozList. The
                    // lookup then finds the already inserted instance and replaces it with itself.
                    oldLeshoz = leshozFilteredList.FirstOrDefault(q => q.LeshozId == leshoz.LeshozId);
                    if (oldLeshoz != null)
                    {
                        var index = leshozFilteredList.IndexOf(oldLeshoz);
                        leshozFilteredList.Remove(oldLeshoz);
                        leshozFilteredList.Insert(index, newLeshoz);
                    }
                }
            }
            else if (monitorEvent == EntityMonitorEvent.Deleted)
                foreach (var leshoz in entities)
                {
                    // Top-level rows are removed from both lists. Other rows can only appear in
                    // DetailItems, which is changed on the UI thread and only when it is an
                    // ObservableCollection<Leshoz>.
                    if (leshoz.cod_lesvo == "00")
                    {
                        var old = leshozList.FirstOrDefault(q =>
                            q.LeshozId == leshoz.LeshozId);
                        leshozList.Remove(old);
                        old = leshozFilteredList.FirstOrDefault(q =>
                                q.LeshozId == leshoz.LeshozId);
                        leshozFilteredList.Remove(old);                     
                    }
                    else
                        System.Windows.Application.Current.Dispatcher.Invoke(new MethodInvoker(delegate
                        {
                            var detailLeshoz = DetailItems as ObservableCollection<Leshoz>;
                            if (detailLeshoz != null)
                            {
                                var old = detailLeshoz.FirstOrDefault(x => x.LeshozId == leshoz.LeshozId);
                                if (old != null)
                                    detailLeshoz.Remove(old);
                            }
                        }));
                }
        }

        /// <summary>
        /// Undoes the constructor's registration. Until it is called, the monitor keeps delivering
        /// Leshoz events to this instance.
        /// </summary>
        public void UnSubscribe()
        {
            RC.Get<IEntityMonitor>().Unsubscribe<Leshoz>(this);
        }
    }
}
