/*
 * Shows the territory characteristic rows for the grid with a year filter, and adds, edits and
 * deletes them through a card. The constructor calls Subscribe, which caches the association, the
 * okrug and subject codes and the editor captions, and only then runs the refresh. RefreshInternal
 * queries by okrug code on the center branch and by ter1 elsewhere, then rebuilds YearDictionary
 * and reapplies the filter through SelectedYear. The card calls back into UpdateRecords to merge a
 * saved row. The IPersistable members hand saving to the open card.
 */
using System;
using System.Linq;
using System.Windows;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Data.Galretia.Model.Old;
using Torsalin.UI.MVVM;
using System.Collections.Generic;

using System.Data.Objects;
using System.Linq.Expressions;
using Priravo.Common.Interfaces;
using Torsalin.UI.WPF.ModalMessageBox;
using Priravo.Common.Model;
using Torsalin.GenUI.Interfaces;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;


namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// View-модель для вкладки "Характеристики участков" на справочнике.
    /// </summary>	
    public class TerritoryCharacteristicDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>, IPersistable
    {
        /// <summary>
        /// Список участков.
        /// </summary>
        private List<Ter> territoryList;

        /// <summary>
        /// Отфильтрованный список участков.
        /// </summary>
        private List<Ter> territoryFilteredList;

        /// <summary>
        /// Ассоциация Авиас.
        /// </summary>
        private IPriravoAssociation priravoAssoc;

        /// <summary>
        /// Код округа.
        /// </summary>
        private string okrugCode;

        /// <summary>
        /// Код территории.
        /// </summary>
        private string territoryCode;

        /// <summary>
        /// Контент карточки для редактирования участков.
        /// </summary>
        private TerritoryCharacteristicDictionaryCard cardContent;

        /// <summary>
        /// Collapsed by default (set explicitly); Subscribe makes it Visible only for the
        /// center and for Kgs and Lhu branches.
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Collapsed;

        /// <summary>
        /// These view-mode captions stay in effect unless Subscribe switches them to edit captions
        /// for the center, Kgs and Lhu branches.
        /// </summary>
        private string editorText = "Просмотр";
        private string editorToolTip = "Просмотр характеристик";
        /// <summary>
        /// Stays null unless the ChangeIsDirty setter accepted a value, and every call site checks
        /// it for null.
        /// </summary>
        private Action<Boolean> changeIsDirty;
        private String selectedYear;


        /// <summary>
        /// Always reports false, whatever the card holds.
        /// </summary>
        public bool IsDirty { get { return false; } }

        /// <summary>
        /// With no card open there is nothing to save, so the result is true; otherwise the card's
        /// own Save result is returned.
        /// </summary>
        public bool Save()
        {
            if (CardContent == null) return true;

            return CardContent.Save();
        }

        public void Cancel()
        {//do nothing
        }


        /// <summary>
        /// Конструктор.
        /// </summary>
        public TerritoryCharacteristicDictionaryListViewModel()
        {
            if (IsInDesignMode)
                return;

            // Subscribe has to come first, because RefreshInternal reads okrugCode and
            // territoryCode, which it fills in.
            Subscribe();
            RefreshCommand.Execute(null);
        }



        /// <summary>
        /// Список годов для фильтрации.
        /// </summary>
        public List<string> YearDictionary { get; private set; }

        /// <summary>
        /// Выбранный год для фильтрации.
        /// </summary>
        public string SelectedYear
        {
            get { return selectedYear; }
            set
            {
                // A null value is ignored, so the previous filter stays in effect.
                if (value == null)
                {
                    return;
                }
                selectedYear = value;
                // "Все" shares the territoryList instance, and any other value is parsed as an
                // Int16 and matched against Year.
                if (selectedYear != "Все")
                    territoryFilteredList = territoryList.Where(x => x.Year == Int16.Parse(selectedYear)).ToList();
                else
                    territoryFilteredList = territoryList;
                RaisePropertyChanged("TerritoryFilteredList");
            }
        }


        /// <summary>
        /// Write-only. The callback is kept only for the center, Kgs and Lhu branches; for the
        /// others it stays null, and cards then receive null.
        /// </summary>
        public Action<Boolean> ChangeIsDirty
        {
            set
            {
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Kgs || priravoAssoc.BranchType == PriravoBranchType.Lhu)
                    changeIsDirty = value;
            }
        }

        /// <summary>
        /// Контент карточки для редактирования/добавить.
        /// </summary>
        public TerritoryCharacteristicDictionaryCard CardContent
        {
            get
            {
                return cardContent;
            }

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
        /// Список участков.
        /// </summary>
        public List<Ter> TerritoryList
        {
            get { return territoryList; }
        }

        /// <summary>
        /// Отфильтрованный список участков.
        /// </summary>
        public List<Ter> TerritoryFilteredList
        {
            get { return territoryFilteredList; }
            // Copies the given rows into a new list, so the filtered list is never the same
            // instance as the argument.
            private set
            {
                territoryFilteredList = new List<Ter>();
                territoryFilteredList.AddRange(value);
                RaisePropertyChanged("TerritoryFilteredList");
            }
        }

        /// <summary>
        /// Видимость колонки "ОРГАНИЗАЦИЯ"
        /// </summary>
        public Boolean SubjectColumnVisible
        {
            get
            {
                // True for every branch type except Center and FilialLfu.
                if (priravoAssoc.BranchType != PriravoBranchType.Center && priravoAssoc.BranchType != PriravoBranchType.FilialLfu)
                    return true;
                return false;
            }
        }
        /// <summary>
        ///Кнопки редактор/просмотр 
        /// </summary>
        public Visibility EditorButtonsVisibility
        {
            get
            {
                return editorButtonsVisibility;
            }
            private set
            {
                if (editorButtonsVisibility != value)
                {
                    editorButtonsVisibility = value;
                    RaisePropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        public String EditorText
        {
            get
            {
                return editorText;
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
        public String EditorToolTip
        {
            get
            {
                return editorToolTip;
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

        /// <summary>
        /// Удалить записи.
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                // With no selection nothing is deleted and no message is shown.
                if (SelectedItems == null || SelectedItems.Count == 0)
                    return;

                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Не удалось получить ClientContext");

                var territoryList = new List<Ter>();

                foreach (var item in SelectedItems.Cast<Ter>())
                {
                    // Each selected row is reloaded by TerId through the dispatcher. Rows no
                    // longer found are skipped, and found ones are marked as deleted before being
                    // collected.
                    Dispatcher.Invoke(() =>
                    {
                        var territory = context.GetList<Ter>(x => x.Where(q => q.TerId == item.TerId)).FirstOrDefault();
                        if (territory != null)
                            territoryList.Add(territory.MarkAsDeleted());
                    });
                }

                // All marked rows are saved in one call, which blocks until it finishes. Only
                // after it succeeds are the local lists trimmed.
                var async = context.SaveObjectBegin(territoryList, null, null);
                async.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(async);

                territoryList.ForEach(x =>
                {
                    // When the filter is "Все", both lists are the same instance and the second
                    // removal finds nothing. Rows are matched by TerId, because the items are
                    // reloaded instances.
                    TerritoryList.RemoveAll(t => t.TerId == x.TerId);
                    TerritoryFilteredList.RemoveAll(t => t.TerId == x.TerId);
                });
                RaisePropertyChanged("TerritoryFilteredList");
            }
            catch (UIException e)
            {
                ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка при удалении.",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }
        }

        /// <summary>
        /// Редактировать запись.
        /// </summary>
        protected override void EditInternal()
        {
            var card = new TerritoryCharacteristicDictionaryCard();
            // With no selection the method returns before any card is shown.
            Ter selectedTerritory = (Ter)SelectedItems.Cast<Ter>().FirstOrDefault();
            if (selectedTerritory == null) return;
            // The tuple passes the row, UpdateRecords as the completion callback, Update mode and
            // the dirty callback, which may be null.
            card.Initialize(new Tuple<Ter, Action<Ter>, Torsalin.GenUI.Enums.CardEditMode, Action<Boolean>>(selectedTerritory, UpdateRecords, Torsalin.GenUI.Enums.CardEditMode.Update, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Добавить запись.
        /// </summary>
        protected override void AddInternal()
        {
            var card = new TerritoryCharacteristicDictionaryCard();
            // Insert mode gets a null row, so the card starts empty.
            card.Initialize(new Tuple<Ter, Action<Ter>, Torsalin.GenUI.Enums.CardEditMode, Action<Boolean>>(null, UpdateRecords, Torsalin.GenUI.Enums.CardEditMode.Insert, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
            UpdateYearDictionary();

            // Opening an add card marks the host as dirty at once; UpdateRecords clears it again.
            if (changeIsDirty != null)
                changeIsDirty(true);
        }

        /// <summary>
        /// Called by the card when it finishes. It hides the card, and for a non-null row it
        /// replaces the row with the same TerId or appends it, then rebuilds the years and
        /// reapplies the filter. A new row with Year 2017, for example, adds "2017" to the year
        /// list. A null row only hides the card. Both paths clear the dirty flag.
        /// </summary>
        private void UpdateRecords(Ter territory)
        {
            CardContainerVisibility = Visibility.Collapsed;
            if (territory != null)
            {
                var oldRecord = TerritoryList.FirstOrDefault(x => x.TerId == territory.TerId);
                if (oldRecord != null)
                {
                    TerritoryList.Remove(oldRecord);
                }
                TerritoryList.Add(territory);
                UpdateYearDictionary();
                SetSelectedYear();
            }

            if (changeIsDirty != null)
                changeIsDirty(false);
        }
        /// <summary>
        /// Обновить записи.
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");

                // The branch type is read again from RC here, not from the cached priravoAssoc.
                // The center branch filters by okrug code, and every other branch filters by ter1
                // equal to the subject code.
                var async = RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.Center
                    ? context.GetListBegin<Ter>(q => q.Include("Okrug").Where(iw => iw.Okrug.cod == okrugCode))
                    : context.GetListBegin<Ter>(q => q.Where(iw => iw.ter1 == territoryCode));

                async.AsyncWaitHandle.WaitOne();
                territoryList = context.GetListEnd<Ter>(async).ToList();
                UpdateYearDictionary();
                // Runs after the years are rebuilt, so the current year is checked against the new
                // YearDictionary and the filtered list is rebuilt from the reloaded rows.
                SetSelectedYear();

                // Selects the first visible row after a refresh.
                SelectedItems = TerritoryFilteredList.Take(1).ToList();
            }
            catch (UIException e)
            {
                ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка получения списка типов средств.",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении списка типов средств. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }
        }
        /// <summary>
        /// Обновляет список годов для фильтра по году.
        /// </summary>
        private void UpdateYearDictionary()
        {
            YearDictionary = new List<string>();
            YearDictionary.Add("Все");
            // Years are distinct and newest first after the leading "Все", so years 2015, 2016
            // give "Все", "2016", "2015".
            foreach (var item in territoryList.Select(x => x.Year).Distinct().OrderByDescending(x => x))
            {
                YearDictionary.Add(item.ToString());
            }

            RaisePropertyChanged("YearDictionary");
        }

        /// <summary>
        /// Приводит выбранное и фильтрованное значение по году в реальному положению.
        /// </summary>
        private void SetSelectedYear()
        {
            // On the first load the newest year (index 1) is chosen, or "Все" when there are no
            // rows. Later calls assign the current year to itself, only to rerun the filter. The
            // list is announced again at the end in either case.
            if (SelectedYear == null && YearDictionary.Count > 0)
            {
                if (YearDictionary.Count == 1)
                {
                    SelectedYear = YearDictionary.First();
                }
                else
                {
                    SelectedYear = YearDictionary[1];
                }
                RaisePropertyChanged("SelectedYear");
            }
            else
            {
                SelectedYear = SelectedYear;
            }
            RaisePropertyChanged("TerritoryFilteredList");
        }

        /// <summary>
        /// Получает переменные, от которых зависит отображение окна.
        /// </summary>
        private void Subscribe()
        {
            try
            {
                // The association is cached here, and ChangeIsDirty, SubjectColumnVisible and the
                // editor captions all read this field.
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();// ссылка на ассоциацию

                // кнопки редактировать и удалить
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Kgs || priravoAssoc.BranchType == PriravoBranchType.Lhu)
                {
                    // The backing fields are written directly, so no change notifications are
                    // raised for these values.
                    editorButtonsVisibility = Visibility.Visible;
                    editorText = "Редактировать";
                    editorToolTip = "Редактировать характеристики";
                }


                // RefreshInternal uses these codes to build its query. If this block fails they
                // keep their previous values, which start out as null.
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;//ter1

            }
            catch (UIException e)
            {
                ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
            }

        }




    }
}
