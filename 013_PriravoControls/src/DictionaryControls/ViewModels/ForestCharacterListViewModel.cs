/*
 * Loads forest character records whose kod is below 10, wraps each one in a
 * ForestCharacterViewModel for the grid, and opens an edit card for SelectedItem. RefreshInternal
 * blocks on the asynchronous begin/end list call until the records arrive, keeping PlharList for
 * later use. EditCanExecute fills the selection from PlharList, so editing is available whenever
 * records exist.
 */
using Priravo.Client.ViewModel;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using TorsalinRC = Torsalin.ReferenceCollector.RC;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class ForestCharacterListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Private Fields
        private List<ForestCharacterViewModel> forestCharacterList;
        /// <summary>
        /// Raw records from the last refresh; EditCanExecute wraps them again each time it runs.
        /// </summary>
        private List<Plhar> PlharList;
        private ForestCharacterDictionaryCard cardContent;
        private int selectedIndex;
        private ForestCharacterViewModel selectedItem;
        #endregion

        #region Public Fields
        /// <summary>
        /// Карта справочной информации
        /// </summary>
        public ForestCharacterDictionaryCard CardContent
        {
            get { return cardContent; }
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
        /// Список справочника
        /// </summary>
        public List<ForestCharacterViewModel> ForestCharacterList
        {
            get { return forestCharacterList; }
            set
            {
                forestCharacterList = value;
                RaisePropertyChanged("ForestCharacterList");
            }
        }

        /// <summary>
        /// Выделенная строка
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // A value of -1 is ignored, so clearing the selection in the view keeps the last
                // index.
                if (value != -1 && selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }
        public ForestCharacterViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }

        }
        #endregion

        #region Constructor
        /// <summary>
        /// Конструктор
        /// </summary>
        public ForestCharacterListViewModel()
        {
            // The field already holds 0, so this assignment raises no notification.
            SelectedIndex = 0;
            if (IsInDesignMode)
            {
                return;
            }
            RefreshCommand.Execute(null);
        }
        #endregion

        #region UI
        /// <summary>
        /// Создает карточку редактирования показателя(при редактировании)
        /// </summary>
        protected override void EditInternal()
        {
            var card = new ForestCharacterDictionaryCard();
            // The card takes SelectedItem, not the SelectedItems collection.
            var item = SelectedItem;
            if (item == null)
            {
                return;
            }
            card.Initialize(item);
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
                // Only records with kod below 10 are requested; WaitOne blocks the calling thread
                // until the begin call completes, and then GetListEnd returns the result.
                var begingResult = clientContext.GetListBegin<Plhar>(pc => pc.Where(z => z.kod < 10), null, null);
                begingResult.AsyncWaitHandle.WaitOne();
                PlharList = clientContext.GetListEnd<Plhar>(begingResult).ToList();
                // The setter already raises the list notification, so the call after it raises it
                // a second time.
                ForestCharacterList = PlharList.Select(x => new ForestCharacterViewModel(x)).ToList();
                RaisePropertyChanged("ForestCharacterList");
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка получения списка характера пожара.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении списка характера пожара. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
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
            // On every check with loaded records, SelectedItems is replaced with fresh wrappers of
            // all records, so the result is true whenever PlharList is non-empty and false only
            // before a successful load or on an empty result.
            if (PlharList != null && PlharList.Any())
            {
                SelectedItems = PlharList.Select(x => new ForestCharacterViewModel(x)).ToList();
            }
            return SelectedItems != null && SelectedItems.Count > 0;
        } 
        #endregion
    }
}
