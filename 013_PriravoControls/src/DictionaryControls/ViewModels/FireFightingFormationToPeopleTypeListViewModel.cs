/*
 * Backs a list page of links between firefighting formations and people types for one subject.
 * RefreshInternal loads the records whose people type's territory matches the association's
 * subject code, builds a year list and applies a year filter that feeds the grid. Add and edit
 * open a card bound to UpdateRecords, which merges the card's returned record into the full list
 * and re-applies the current filter; delete marks the selected records deleted and saves them.
 * Subscribe must run before loading, because it supplies the subject code and decides whether
 * editing is offered. Save and Cancel are passed to the open card, and an optional dirty callback
 * is raised while a card is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using System.Windows;
using System.Data.Objects;
using Torsalin.Interfaces.Logging;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class FireFightingFormationToPeopleTypeListViewModel : XceedGridViewModelBase<YasenOldEntities>, IPersistable
    {
        #region Поля

        /// <summary>
        /// View-only defaults; Subscribe replaces these three values with edit labels for the
        /// centre or an Fes branch.
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Collapsed;
        private string editorText = "Просмотр";
        private string editorToolTip = "Просмотр типов команд";
        private IPriravoAssociation priravoAssoc;
        private FireFightingFormationToPeopleTypeCard cardContent;
        /// <summary>
        /// Stays null unless the ChangeIsDirty setter accepted a value, and every call site checks
        /// for null before invoking it.
        /// </summary>
        private Action<bool> changeIsDirty;
        /// <summary>
        /// Null until SetSelectedYear makes its first pick, which is how SetSelectedYear tells a
        /// first load from a reload.
        /// </summary>
        private string selectedYear;

        #endregion

        #region Конструкторы

        public FireFightingFormationToPeopleTypeListViewModel()
        {
            // In the designer nothing is loaded and the view-only defaults stay.
            if (IsInDesignMode) return;

            this.Subscribe();
            // Subscribe must run first: the load query filters on priravoAssoc.SubjectCode.
            this.RefreshCommand.Execute(null);
        }
        #endregion

        #region Свойства

        /// <summary>
        /// Словарь годов
        /// </summary>
        public List<string> YearDictionary { get; private set; }
        /// <summary>
        /// Выбранный год
        /// </summary>
        public string SelectedYear
        {
            get { return selectedYear; }
            set
            {
                // Null is ignored, so the current filter stays; "Все" shows the full list instance
                // itself, and any other value must parse as a short year.
                if (value == null) return;
                selectedYear = value;
                if (selectedYear != "Все")
                {
                    FireFightingFormationToPeopleTypesFiltered = FireFightingFormationToPeopleTypes.Where(x => x.Year == short.Parse(selectedYear)).ToList();
                }
                else
                {
                    FireFightingFormationToPeopleTypesFiltered = FireFightingFormationToPeopleTypes;
                }
                // Selects the first visible record, or nothing when the filtered list is empty;
                // only the filtered list is announced here, and SetSelectedYear raises
                // SelectedYear itself on its first pick.
                SelectedItems = FireFightingFormationToPeopleTypesFiltered.Take(1).ToList();
                RaisePropertyChanged("FireFightingFormationToPeopleTypesFiltered");
            }
        }
        public Action<bool> ChangeIsDirty
        {
            set
            {
                // Other branches never store the callback, so AddInternal, EditInternal and
                // UpdateRecords skip it.
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Fes)
                    this.changeIsDirty = value;
            }
        }
        public FireFightingFormationToPeopleTypeCard CardContent
        {
            get { return this.cardContent; }
            set
            {
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }
        /// <summary>
        /// Full loaded list; the filtered list is either this same instance or a year subset built
        /// from it.
        /// </summary>
        public List<FireFightingFormationToPeopleType> FireFightingFormationToPeopleTypes { get; private set; }
        public List<FireFightingFormationToPeopleType> FireFightingFormationToPeopleTypesFiltered { get; private set; }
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
        public bool IsDirty
        {
            // Always reports clean; unsaved edits live in the card, reached through Save and
            // Cancel.
            get { return false; }
        }
        #endregion

        #region Методы

        public bool Save()
        {
            // With no card open there is nothing to save, so success is reported.
            return cardContent == null ? true : cardContent.Save();
        }
        public void Cancel()
        {
            if (cardContent != null)
                cardContent.Cancel();
        }
        protected override void DeleteInternal()
        {
            try
            {
                if (SelectedItems == null || SelectedItems.Count == 0) return;
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext");
                }

                // The records are fetched again from the context by id, so the objects marked
                // deleted and saved are the context's own rather than the grid's items.
                List<Guid> idsToDelete = SelectedItems.Cast<FireFightingFormationToPeopleType>().Select(x => x.FireFightingFormationToPeopleTypeId).ToList();
                var dataToDel = context.GetList<FireFightingFormationToPeopleType>(q => q.Where(x => idsToDelete.Contains(x.FireFightingFormationToPeopleTypeId))).ToList();
                // Marking and list removal run through the dispatcher, since the lists feed the
                // grid.
                dataToDel.ForEach(x => this.Dispatcher.Invoke(new Action(() =>
                {
                    x.MarkAsDeleted();
                    FireFightingFormationToPeopleTypes.RemoveAll(f => f.FireFightingFormationToPeopleTypeId == x.FireFightingFormationToPeopleTypeId);
                    // When the filter is "Все" both lists are one object, and this second removal
                    // finds nothing.
                    FireFightingFormationToPeopleTypesFiltered.RemoveAll(f => f.FireFightingFormationToPeopleTypeId == x.FireFightingFormationToPeopleTypeId);
                })));
                // Blocks on the wait handle until the asynchronous save completes, then finishes
                // it with SaveObjectEnd.
                var iar = context.SaveObjectBegin(dataToDel, null, null);
                iar.AsyncWaitHandle.WaitOne();//Ждём вводных.
                context.SaveObjectEnd(iar);
                    
                // A new list instance is assigned so the grid sees a changed source; in "Все" mode
                // this also detaches it from the full list until the next year selection.
                FireFightingFormationToPeopleTypesFiltered = new List<FireFightingFormationToPeopleType>(FireFightingFormationToPeopleTypesFiltered);
                RaisePropertyChanged("FireFightingFormationToPeopleTypesFiltered");
            }
            catch (UIException ex)
            {
                // UIException carries a message meant for the user; any other exception gets a
                // generic message and is logged.
                ModalMessageBox.Show(ex.UIMessage, "Ошибка при удалении.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
        protected override void AddInternal()
        {
            FireFightingFormationToPeopleTypeCard card = new FireFightingFormationToPeopleTypeCard();
            // Insert mode with no record; the card reports back through UpdateRecords and receives
            // the dirty callback.
            card.Initialize(Tuple.Create<FireFightingFormationToPeopleType, Action<FireFightingFormationToPeopleType>, CardEditMode, Action<bool>>(null, this.UpdateRecords, CardEditMode.Insert, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = System.Windows.Visibility.Visible;
            if (changeIsDirty != null)
                changeIsDirty(true);
        }
        protected override void EditInternal()
        {
            FireFightingFormationToPeopleTypeCard card = new FireFightingFormationToPeopleTypeCard();
            FireFightingFormationToPeopleType selectedType = SelectedItems.Cast<FireFightingFormationToPeopleType>().FirstOrDefault();
            // With nothing selected, no card is shown and the dirty flag is left unchanged.
            if (selectedType == null) return;
            card.Initialize(Tuple.Create<FireFightingFormationToPeopleType, Action<FireFightingFormationToPeopleType>, CardEditMode, Action<bool>>(selectedType, this.UpdateRecords, CardEditMode.Update, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = System.Windows.Visibility.Visible;
            if (changeIsDirty != null)
                changeIsDirty(true);
        }
        /// <summary>
        /// Called back by the card: a null argument only hides the card, while a record replaces
        /// the one with the same id or is appended.
        /// </summary>
        private void UpdateRecords(FireFightingFormationToPeopleType peopleTypeToFireFightingResource)
        {
            CardContainerVisibility = Visibility.Hidden;
            if (peopleTypeToFireFightingResource != null)
            {
                FireFightingFormationToPeopleType type = FireFightingFormationToPeopleTypes.FirstOrDefault(x=>x.FireFightingFormationToPeopleTypeId == peopleTypeToFireFightingResource.FireFightingFormationToPeopleTypeId);
                if (type != null)
                {
                    FireFightingFormationToPeopleTypes.Remove(type);
                }
                FireFightingFormationToPeopleTypes.Add(peopleTypeToFireFightingResource);
                // A new list instance, so with "Все" the filter below raises a changed grid source.
                FireFightingFormationToPeopleTypes = new List<FireFightingFormationToPeopleType>(FireFightingFormationToPeopleTypes);
                // Years are rebuilt because the record may carry a new year; SetSelectedYear then
                // re-applies the current filter, so the record appears if its year matches.
                UpdateYearDictionary();
                SetSelectedYear();
            }
            // Clears the dirty flag whether or not a record came back.
            if (changeIsDirty != null)
                changeIsDirty(false);
        }
        protected override void RefreshInternal()
        {
            try
            {
                
                IClientContext context = Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>();
                if(context == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }

                // Loads the people type, its territory and the formation with each record, and
                // keeps only rows whose territory code equals the subject code.
                var iar = context.GetListBegin<FireFightingFormationToPeopleType>(q => q
                                .Include("PeopleType")
                                .Include("PeopleType.Ter")
                                .Include("FireFightingFormation")
                                .Where(w=>w.PeopleType.Ter.ter1 == priravoAssoc.SubjectCode), null, null);
                // Waits on the handle, so the refresh blocks its caller until the data arrives.
                iar.AsyncWaitHandle.WaitOne(); //ожидаем выполнения
                FireFightingFormationToPeopleTypes = context.GetListEnd<FireFightingFormationToPeopleType>(iar).ToList();
                UpdateYearDictionary();
                SetSelectedYear();

            }
            catch (UIException ex) { ModalMessageBox.Show(ex.UIMessage, "Ошибка получения списка типов команд.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error); }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении списка типов команд. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
        private void UpdateYearDictionary()
        {
            YearDictionary = new List<string>();
            YearDictionary.Add("Все");
            // Example: years 2021, 2023, 2023 and 2022 give "Все", "2023", "2022", "2021", newest
            // first after the fixed all-years entry.
            foreach (var item in FireFightingFormationToPeopleTypes.Select(x => x.Year).Distinct().OrderByDescending(x => x))
            {
                YearDictionary.Add(item.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            RaisePropertyChanged("YearDictionary");
        }
        private void SetSelectedYear()
        {
            // The first load picks index 1, the newest year, or "Все" when there are no records;
            // later calls reassign the current year so the setter refilters the new lists.
            if (SelectedYear == null && YearDictionary.Count > 0)
            {
                SelectedYear = YearDictionary.Count == 1 ? YearDictionary.First() : YearDictionary[1];
                RaisePropertyChanged("SelectedYear");
            }
            else
                SelectedYear = SelectedYear;
        }

        #endregion

        #region Подписки

        /// <summary>
        /// Writes backing fields directly, so no change notifications are raised; it runs from the
        /// constructor before the first load.
        /// </summary>
        private void Subscribe()
        {
            try
            {
                // Any failure here leaves the page in view-only mode and priravoAssoc unset.
                priravoAssoc = Torsalin.ReferenceCollector.RC.GetUnsafe<IPriravoAssociation>();
                // Editing is offered only to the centre or an Fes branch; everyone else keeps the
                // view-only labels.
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Fes)
                {
                    editorButtonsVisibility = Visibility.Visible;
                    editorText = "Редактировать";
                    editorToolTip = "Редактировать";
                }
            }
            catch (UIException ex)
            { ModalMessageBox.Show(ex.UIMessage, "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error); }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }

        #endregion
    }
}
