/*
 * Loads TechnicType records for a grid, narrows them to one year, and lets center or DDZ branches
 * insert, edit and delete them. The constructor runs Subscribe, which reads the association codes
 * and editor labels, and then runs RefreshCommand. RefreshInternal fills technicTypeList, rebuilds
 * YearDictionary and reapplies SelectedYear, whose setter builds technicTypeFilteredList. Add and
 * edit open a TechnicTypeDictionaryCard, which calls UpdateRecords back with the saved record;
 * that record is swapped into the list and the list is filtered again. Delete marks records
 * deleted on the dispatcher, removes them from both lists, and blocks until the context save
 * completes.
 */
namespace Priravo.Controls.DictionaryControls.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects;
    using System.Linq;
    using System.Windows;

    using Data.Galretia.Client;
    using Data.Galretia.Model.Old;

    using Torsalin.Exceptions;

    using Torsalin.GenUI.Enums;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.ReferenceCollector;

    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;

    using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

    /// <summary>
    /// Grid view model over YasenOldEntities; it implements IPersistable by passing Save on to the
    /// open card.
    /// </summary>
    public class TechnicTypeDictionaryListViewModel : Torsalin.UI.MVVM.XceedGridViewModelBase<YasenOldEntities>,
                                                      IPersistable
    {
        #region Fields

        /// <summary>
        /// Holds every record loaded by RefreshInternal; UpdateRecords and DeleteInternal keep it
        /// in step, and it is the source for YearDictionary and for filtering.
        /// </summary>
        private List<TechnicType> technicTypeList;

        /// <summary>
        /// Holds the grid's rows: a new filtered list for one year or, for the "Все" entry, the
        /// very same instance as technicTypeList.
        /// </summary>
        private List<TechnicType> technicTypeFilteredList;

        private IPriravoAssociation priravoAssoc;

        /// <summary>
        /// Set from the association's OkrugCode in Subscribe and read only by the query for the Any
        /// branch.
        /// </summary>
        private string okrugCode;

        /// <summary>
        /// Set from the association's SubjectCode in Subscribe and matched against Ter.ter1 in the
        /// per-year queries.
        /// </summary>
        private string territoryCode;

        /// <summary>
        /// These three fields start as a read-only view; Subscribe writes the edit-mode values
        /// straight to the fields, so no change notification is raised during construction.
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Collapsed;

        private string editorText = "Просмотр";

        private string editorToolTip = "Просмотр типов средств";

        private TechnicTypeDictionaryCard cardContent;

        /// <summary>
        /// Stays null unless ChangeIsDirty is assigned while the branch may edit; it is handed to
        /// every card that is opened.
        /// </summary>
        private Action<bool> changeIsDirty;

        private string selectedYear;

        #endregion

        #region Interface Persistable

        /// <summary>
        /// Always false; unsaved changes are signalled through the changeIsDirty callback.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// Returns true when no card is open; otherwise the result is the card's own IPersistable
        /// Save.
        /// </summary>
        public bool Save()
        {
            return this.CardContent == null || ((IPersistable)this.CardContent).Save();
        }

        public void Cancel()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The first entry is "Все", followed by each distinct Year of the loaded records in
        /// descending order, as strings.
        /// </summary>
        public List<string> YearDictionary { get; private set; }

        public string SelectedYear
        {
            get
            {
                return this.selectedYear;
            }

            set
            {
                // A null selection leaves the current filter and rows untouched.
                if (value == null)
                {
                    return;
                }

                this.selectedYear = value;

                if (this.selectedYear != "Все")
                {
                    // Any entry other than "Все" must parse as a short; for example, "2010" keeps
                    // only records whose Year is 2010.
                    this.technicTypeFilteredList =
                        this.technicTypeList.Where(x => x.Year == short.Parse(this.selectedYear)).ToList();

                }
                else
                {
                    this.technicTypeFilteredList = this.technicTypeList;
                }

                // Selects the first row of the new view, or nothing when it is empty, so that
                // EditInternal and DeleteInternal act on a visible row.
                this.SelectedItems = this.TechnicTypeFilteredList.Take(1).ToList();

                // The list reference may be new, so the grid is told to rebind; this setter raises
                // nothing for SelectedYear itself.
                this.RaisePropertyChanged("TechnicTypeFilteredList");
            }
        }

        /// <summary>
        /// Write-only; the callback is kept only for center or DDZ branches, so other branches
        /// never receive dirty notifications. It reads priravoAssoc, so it needs Subscribe to have
        /// run.
        /// </summary>
        public Action<bool> ChangeIsDirty
        {
            set
            {
                if (this.priravoAssoc.IsCenter || this.priravoAssoc.BranchType == PriravoBranchType.DDZ)
                {
                    this.changeIsDirty = value;
                }
            }
        }

        public TechnicTypeDictionaryCard CardContent
        {
            get
            {
                return this.cardContent;
            }

            set
            {
                if (this.cardContent == value)
                {
                    return;
                }

                this.cardContent = value;

                this.RaisePropertyChanged("CardContent");
            }
        }

        public List<TechnicType> TechnicTypeList
        {
            get
            {
                return this.technicTypeList;
            }
        }

        public List<TechnicType> TechnicTypeFilteredList
        {
            get
            {
                return this.technicTypeFilteredList;
            }
        }

        public bool SubjectColumnVisible
        {
            get
            {
                // The subject column is shown for every branch except Subject and Okrug.
                if (this.priravoAssoc.BranchType != PriravoBranchType.Subject &&
                    this.priravoAssoc.BranchType != PriravoBranchType.Okrug)
                {
                    return true;
                }

                return false;
            }
        }

        public Visibility EditorButtonsVisibility
        {
            get
            {
                return this.editorButtonsVisibility;
            }

            private set
            {
                if (this.editorButtonsVisibility != value)
                {
                    this.editorButtonsVisibility = value;

                    this.RaisePropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        public string EditorText
        {
            get
            {
                return this.editorText;
            }

            private set
            {
                if (this.editorText != value)
                {
                    this.editorText = value;

                    this.RaisePropertyChanged("EditorText");
                }
            }
        }

        public string EditorToolTip
        {
            get
            {
                return this.editorToolTip;
            }

            private set
            {
                if (this.editorToolTip != value)
                {
                    this.editorToolTip = value;

                    this.RaisePropertyChanged("EditorToolTip");
                }
            }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Nothing loads in the designer; otherwise Subscribe must run first, because
        /// RefreshInternal reads the codes that Subscribe sets.
        /// </summary>
        public TechnicTypeDictionaryListViewModel()
        {
            if (this.IsInDesignMode)
            {
                return;
            }

            this.Subscribe();

            this.RefreshCommand.Execute(null);
        }

        #endregion

        #region Methods

        protected override void DeleteInternal()
        {
            try
            {
                // With nothing selected, no query or save is made.
                if (this.SelectedItems == null || this.SelectedItems.Count == 0)
                {
                    return;
                }

                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext");
                }

                // Reloads the selected records by TechnicTypeId through the context; those
                // reloaded instances are the ones marked and saved.
                var technicTypeGuidList = this.SelectedItems.Cast<TechnicType>().Select(x => x.TechnicTypeId).ToList();
                var removedList = context.GetList<TechnicType>(q => q.Where(x => technicTypeGuidList.Contains(x.TechnicTypeId))).ToList();
                // Each record is marked and removed from both lists on the dispatcher thread. When
                // both fields hold the same list, the second RemoveAll simply finds nothing.
                removedList.ForEach(
                    x =>
                    this.Dispatcher.Invoke(
                        () =>
                            {
                                x.MarkAsDeleted();

                                this.TechnicTypeList.RemoveAll(t => t.TechnicTypeId == x.TechnicTypeId);
                                this.TechnicTypeFilteredList.RemoveAll(t => t.TechnicTypeId == x.TechnicTypeId);
                            }));
                // Starts the save, blocks on its wait handle and then ends it; any exception from
                // these calls reaches the handlers below.
                var asyncResult = context.SaveObjectBegin(removedList, null, null);
                asyncResult.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(asyncResult);

                this.RaisePropertyChanged("TechnicTypeFilteredList");
            }
            catch (UIException exc)
            {
                // UIException carries a message for the user; any other exception gets a generic
                // message and is also logged.
                ModalMessageBox.Show(exc.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.Show(
                    "Нераспознанная ошибка при удалении. Подробности в логе.",
                    "Ошибка",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc, true);
            }
        }

        protected override void AddInternal()
        {
            // Insert mode starts the card with no record; the card reports back through
            // UpdateRecords.
            var content = new TechnicTypeDictionaryCard();
            content.Initialize(
                new Tuple<TechnicType, Action<TechnicType>, CardEditMode, Action<bool>>(
                    null,
                    this.UpdateRecords,
                    CardEditMode.Insert,
                    this.changeIsDirty));

            this.CardContent = content;
            this.CardContainerVisibility = Visibility.Visible;

            // Inserts are marked dirty as soon as the card opens; EditInternal makes no such call.
            if (this.changeIsDirty != null)
            {
                this.changeIsDirty(true);
            }
        }

        protected override void EditInternal()
        {
            var content = new TechnicTypeDictionaryCard();

            // Only the first selected row is edited; with no selection, the new card is dropped
            // without being shown.
            var selectedItem = this.SelectedItems.Cast<TechnicType>().FirstOrDefault();
            if (selectedItem == null)
            {
                return;
            }

            content.Initialize(
                new Tuple<TechnicType, Action<TechnicType>, CardEditMode, Action<bool>>(
                    selectedItem,
                    this.UpdateRecords,
                    CardEditMode.Update,
                    this.changeIsDirty));

            this.CardContent = content;
            this.CardContainerVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Callback from the card: it hides the card and, for a non-null record, replaces the entry
        /// with the same TechnicTypeId or appends the record. A null record only hides the card and
        /// clears dirty.
        /// </summary>
        private void UpdateRecords(TechnicType technicType)
        {
            this.CardContainerVisibility = Visibility.Collapsed;

            if (technicType != null)
            {
                var presentedTechnicType = this.TechnicTypeList.FirstOrDefault(x => x.TechnicTypeId == technicType.TechnicTypeId);
                if (presentedTechnicType != null)
                {
                    this.TechnicTypeList.Remove(presentedTechnicType);
                }

                this.TechnicTypeList.Add(technicType);

                // Rebuilding the years keeps a new record's year selectable; SetSelectedYear then
                // filters again with the current year.
                this.UpdateYearDictionary();

                this.SetSelectedYear();
            }

            if (this.changeIsDirty != null)
            {
                this.changeIsDirty(false);
            }
        }

        protected override void RefreshInternal()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }

                // The Any branch uses one query: records whose territory's okrug code equals
                // okrugCode, plus records with no territory. Every other branch queries once per
                // year.
                if (RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.Any)
                {
                    var asyncResult =
                        context.GetListBegin<TechnicType>(
                            q => q.Include("Ter.Okrug").Include("Sr").Where(x => x.Ter.Okrug.cod == this.okrugCode || x.TerGuid == null),
                            null,
                            null);

                    // Each query is started asynchronously and then waited on, so this method
                    // blocks until the data arrives.
                    asyncResult.AsyncWaitHandle.WaitOne();

                    this.technicTypeList = context.GetListEnd<TechnicType>(asyncResult).ToList();
                }
                else
                {
                    this.technicTypeList = new List<TechnicType>();

                    var currentYear = CoordinateFormatAdjustmentModel.GetYearFromSettings(RC.Get<Torsalin.Interfaces.Environment.IUser>());

                    // Runs one or two queries for each year from 2006 through the year in the
                    // user's settings; if that year is below 2006, the list stays empty.
                    for (var i = 2006; i <= currentYear; i++)
                    {
                        var asyncResult =
                            context.GetListBegin<TechnicType>(
                                q => q.Include("Ter").Include("Sr").Where(x => x.Ter.ter1 == this.territoryCode && x.Year == i),
                                null,
                                null);

                        asyncResult.AsyncWaitHandle.WaitOne();

                        var elementList = context.GetListEnd<TechnicType>(asyncResult).ToList();

                        // Per-year fallback: when the territory has no records for year i, records
                        // without a territory are loaded for that year instead. For example, with
                        // own rows for 2010 but none for 2011, 2010 gets only the territory's rows
                        // and 2011 gets the territory-less rows.
                        if (elementList.Count == 0)
                        {
                            asyncResult =
                                context.GetListBegin<TechnicType>(
                                    q => q.Include("Ter").Include("Sr").Where(x => (x.Ter.ter1 == this.territoryCode || x.TerGuid == null) && x.Year == i),
                                    null,
                                    null);

                            asyncResult.AsyncWaitHandle.WaitOne();

                            elementList = context.GetListEnd<TechnicType>(asyncResult).ToList();
                        }

                        this.technicTypeList.AddRange(elementList);
                    }
                }

                this.UpdateYearDictionary();

                this.SetSelectedYear();
            }
            catch (UIException exc)
            {
                ModalMessageBox.Show(exc.UIMessage, "Ошибка получения списка типов средств.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.Show(
                    "Ошибка при отображении списка типов средств. Подробности в логе.",
                    "Ошибка",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc, true);
            }
        }

        /// <summary>
        /// Because years are sorted descending, index 1 is always the latest year present.
        /// </summary>
        private void UpdateYearDictionary()
        {
            this.YearDictionary = new List<string> { "Все" };

            foreach (var year in this.technicTypeList.Select(x => x.Year).Distinct().OrderByDescending(x => x))
            {
                this.YearDictionary.Add(year.ToString());
            }

            this.RaisePropertyChanged("YearDictionary");
        }

        private void SetSelectedYear()
        {
            // On the first call, picks the latest year at index 1, or "Все" when no records exist.
            // Later calls reassign the current value, so the setter's filtering runs again on the
            // reloaded list.
            if (this.SelectedYear == null && this.YearDictionary.Count > 0)
            {
                if (this.YearDictionary.Count == 1)
                {
                    this.SelectedYear = this.YearDictionary.First();
                }
                else
                {
                    this.SelectedYear = this.YearDictionary[1];
                }
                // The setter does not notify for SelectedYear, so the selector is told here.
                this.RaisePropertyChanged("SelectedYear");
            }
            else
            {
                this.SelectedYear = this.SelectedYear;
            }
        }

        private void Subscribe()
        {
            try
            {
                // An exception here is shown and logged rather than rethrown, and the fields
                // assigned after the failing line stay unset.
                this.priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();

                if (this.priravoAssoc.IsCenter || this.priravoAssoc.BranchType == PriravoBranchType.DDZ)
                {
                    this.editorButtonsVisibility = Visibility.Visible;
                    this.editorText = "Редактировать";
                    this.editorToolTip = "Редактировать средства тушения";
                }

                this.okrugCode = this.priravoAssoc.OkrugCode;
                this.territoryCode = this.priravoAssoc.SubjectCode;
            }
            catch (UIException exc)
            {
                ModalMessageBox.Show(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                ModalMessageBox.Show(
                    "Ошибка при отображении. Подробности в логе.",
                    "Ошибка",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc, true);
            }
        }
        #endregion
    }
}
