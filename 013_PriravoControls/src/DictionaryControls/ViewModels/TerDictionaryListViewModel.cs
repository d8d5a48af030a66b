/*
 * Loads the Ter rows of the current okrug, builds a list of their years and exposes a
 * year-filtered view of them for the grid. The constructor runs the refresh command, whose
 * RefreshInternal fetches the rows into terList, rebuilds YearDictionary and then calls
 * SetSelectedYear so the filter is applied again to the new rows. terFilteredList is assigned only
 * in the SelectedYear setter, so that setter has to run after every reload. Editing opens a card
 * for the first selected row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Priravo.Common.Interfaces;
using Torsalin.UI.WPF.ModalMessageBox;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using System.Data.Objects;
using System.Linq.Expressions;
using Torsalin.Exceptions;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// View-модель для страницы редактирования списка урочищ
    /// </summary>	
    public class TerDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        /// <summary>
        /// Список урочищ
        /// </summary>
        private List<Ter> terList;

        /// <summary>
        /// Отфильтрованный список
        /// </summary>
        private List<Ter> terFilteredList;

        /// <summary>
        /// Контент карточки для редактирования урочищ
        /// </summary>
        private TerDictionaryCard cardContent;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public TerDictionaryListViewModel()
        {
            // In design mode the constructor stops here, so no data is loaded.
            if (IsInDesignMode)
                return;

            RefreshCommand.Execute(null);
        }

        /// <summary>
        /// Список годов для фильтрации
        /// </summary>
        public List<string> YearDictionary { get; private set; }

        /// <summary>
        /// Выбранный год для фильтрации.
        /// </summary>
        private string selectedYear;
        public string SelectedYear
        {
            get { return selectedYear; }
            set
            {
                selectedYear = value;
                // The entry "Все" makes the filtered list the same instance as terList. Any other
                // value is parsed as an Int16 and matched against Year, so "2016" keeps only rows
                // whose Year is 2016.
                if (selectedYear != "Все")
                    terFilteredList = terList.Where(x => x.Year == Int16.Parse(selectedYear)).ToList();
                else
                    terFilteredList = terList;
                // Only the filtered list is announced here; callers that change the selection
                // raise "SelectedYear" themselves.
                RaisePropertyChanged("TerFilteredList");
            }
        }

        /// <summary>
        /// Контент карточки для редактирования урочищ
        /// </summary>
        public TerDictionaryCard CardContent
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
        /// Список урочищ
        /// </summary>
        public List<Ter> TerList
        {
            get { return terList; }
        }

        /// <summary>
        /// Отфильтрованный список урочищ
        /// </summary>
        public List<Ter> TerFilteredList
        {
            get { return terFilteredList; }

        }

        /// <summary>
        /// Редактировать урочище.
        /// </summary>
        protected override void EditInternal()
        {
            var card = new TerDictionaryCard();

            // With nothing selected, the card is initialized with null.
            card.Initialize(SelectedItems.Cast<Ter>().FirstOrDefault());

            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
            UpdateYearDictionary();
        }

        /// <summary>
        /// Обновить урочища
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");

                // With an empty okrug code the method returns early, leaving terList and the
                // filter as they were.
                var okrugCode = RC.GetUnsafe<IPriravoAssociation>().OkrugCode;
                if (string.IsNullOrEmpty(okrugCode))
                    return;

                var async = context.GetListBegin<Ter>(q => q.Include("Okrug").Where(x => x.Okrug.cod == okrugCode));

                // Blocks on the wait handle until the query ends, so the begin/end pair runs
                // synchronously and the results can be read on the next line.
                async.AsyncWaitHandle.WaitOne();
                terList = context.GetListEnd<Ter>(async).ToList();
                RaisePropertyChanged("TerList");
                UpdateYearDictionary();
                // Must follow UpdateYearDictionary, because SetSelectedYear reads the freshly
                // built YearDictionary.
                SetSelectedYear();
            }
            catch (UIException e)
            {
                ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка получения списка урочищ.",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении списка урочищ. Подробности в логе.", "Ошибка",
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
            // A null terList counts as empty. Years are distinct and newest first, so rows with
            // years 2014, 2016, 2014 give "Все", "2016", "2014".
            foreach (var item in (terList ?? new List<Ter>()).Select(x => x.Year).Distinct().OrderByDescending(x => x))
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
            // years. On later loads the current year is assigned to itself, only to run the filter
            // again against the reloaded terList.
            if ((SelectedYear == null) && (YearDictionary.Count > 0))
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
        }

    }
}
