/*
 * Shows fire-fighting formation dictionary records in a grid, filtered by a year chosen from a
 * combo list. A refresh loads every record into FireFightingFormationList, builds YearDictionary
 * from the years found, and then sets SelectedYear. Setting SelectedYear rebuilds
 * FireFightingFormationFilteredList and makes its first row the selection. Editing opens a card
 * for the first selected record, so a refresh has to run before the year filter is used.
 */
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using TorsalinRC = Torsalin.ReferenceCollector.RC;
using Priravo.Client.ViewModel;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class FireFightingFormationListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        /// <summary>
        /// Full list from the last refresh; the filtered list is derived from it and is this same
        /// instance when the "Все" entry is chosen.
        /// </summary>
        private List<FireFightingFormation> FireFightingFormationList;//лист справочника входящих в состав tmp
        private List<FireFightingFormation> fireFightingFormationFilteredList;
        private FireFightingFormationDictionaryCard cardContent;
        private string selectedYear;
        private FireFightingFormationViewModel selectedItem;
        /// <summary>
        /// FireFightingFormationFilteredList
        /// </summary>
        public List<FireFightingFormation> FireFightingFormationFilteredList
        {
            // Read-only for bindings; it changes only through the SelectedYear setter, which
            // raises the notification.
            get
            {
                return fireFightingFormationFilteredList;
            }
        }
        /// <summary>
        /// CardContent
        /// </summary>
        public FireFightingFormationDictionaryCard CardContent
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

        public FireFightingFormationViewModel SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Список годов в справочнике
        /// </summary>
        public List<String> YearDictionary
        {
            get;
            private set;
        }

        /// <summary>
        /// Выбранный год
        /// </summary>
        public String SelectedYear
        {
            get
            {
                return selectedYear;
            }
            set
            {
                selectedYear = value;
                // Any value other than "Все" must parse as Int16, or Int16.Parse throws; records
                // with Year 7, 7 and 9 and a selection of "7" give a two-row filtered list.
                if (selectedYear != "Все")
                {
                    fireFightingFormationFilteredList = FireFightingFormationList.Where(x => x.Year == Int16.Parse(selectedYear)).ToList();
                }
                else
                {
                    fireFightingFormationFilteredList = FireFightingFormationList;
                }



                //сброс выделенной первой строки
                if (fireFightingFormationFilteredList.Count > 0)
                {
                    selectedItem = new FireFightingFormationViewModel( fireFightingFormationFilteredList[0]);
                    selectedItems = new List<FireFightingFormation>() { fireFightingFormationFilteredList[0] };
                }

                RaisePropertyChanged("FireFightingFormationFilteredList");
            }
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public FireFightingFormationListViewModel()
        {
            // In the designer no data is loaded, so the lists stay null.
            if (IsInDesignMode)
            {
                return;
            }
            // Loading starts through the refresh command as soon as the view model is built.
            RefreshCommand.Execute(null);
        }

        #region Implementation

        /// <summary>
        /// Заполнение списка возможных годов 
        /// </summary>
        private void UpdateYearDictionary()
        {
            // A new list instance is created on each refresh so the raised notification rebinds
            // the combo box.
            YearDictionary = new List<string>();
            YearDictionary.Add("Все");
            // Years are distinct and newest first, after the "Все" entry; records with Year 7, 9,
            // 7 give "Все", "9", "7".
            foreach (var year in FireFightingFormationList.Select(x=>x.Year).Distinct().OrderByDescending(x => x))
            {
                YearDictionary.Add(year.ToString());
            }

            RaisePropertyChanged("YearDictionary");
        }

        /// <summary>
        /// Выставляем год по умолчанию (вторая строка справочника, сразу после "Все").
        /// </summary>
        private void SetSelectedYear()
        {
            // On the first load the default is index 1, the newest year, or "Все" when no records
            // exist; with "Все", "9", "7" this picks "9".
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
                // Needed because the SelectedYear setter raises only the filtered-list
                // notification.
                RaisePropertyChanged("SelectedYear");
            }
            else
            {
                // Assigning the current value to itself reruns the filter on the freshly loaded
                // list; a year that is no longer present yields an empty list.
                SelectedYear = SelectedYear;
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// Создает карточку редактирования показателя(при редактировании)
        /// </summary>
        protected override void EditInternal()
        {
            var card = new FireFightingFormationDictionaryCard();
            // A first selected item that is not a FireFightingFormation gives null, and then no
            // card opens.
            var item = SelectedItems?.Count > 0 ? SelectedItems[0] as FireFightingFormation : null;
            if (item == null)
            {
                return;
            }
            card.Initialize(new FireFightingFormationViewModel(item));
            CardContent = card;
            CardContainerVisibility = System.Windows.Visibility.Visible;
        }

        #endregion

        #region Data
        /// <summary>
        /// Получение всех записей справочника
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                var clientContext = TorsalinRC.GetContext<YasenOldEntities>();
                if (clientContext == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }

                // The list must be loaded before the years are built and the year is set, because
                // both steps read it.
                FireFightingFormationList = clientContext.GetList<FireFightingFormation>().ToList();
                UpdateYearDictionary();
                SetSelectedYear();
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка получения списка преобладающих типов леса.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении списка преобладающих типов леса. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                TorsalinRC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }

        #endregion

        #region Enable
        /// <summary>
        /// Проверка возможности редактирования
        /// </summary>
        /// <returns></returns>
        protected override bool EditCanExecute()
        {
            // Editing needs at least one selected row.
            return SelectedItems != null && SelectedItems.Count > 0;
        }

        #endregion
    }
}
