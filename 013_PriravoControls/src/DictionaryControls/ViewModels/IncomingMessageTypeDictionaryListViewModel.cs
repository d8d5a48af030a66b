/*
 * Lists incoming message types and lets center and okrug branches add, edit and delete them
 * through an edit card. Subscribe reads the branch association first, which sets the editor button
 * visibility, text and tooltip and decides whether the dirty-marking callback is kept. The card is
 * given UpdateRecords as a callback, and UpdateRecords puts the saved record into the grid list
 * and hides the card. IPersistable saving goes to the open card, while deletion saves in this
 * class through a blocking begin/end call.
 */
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PriravoCommon = Priravo.Common.Interfaces;
using TorsalinRC = Torsalin.ReferenceCollector.RC;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class IncomingMessageTypeDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>, IPersistable
    {
        #region Private Fields
        private List<IncomingMessageType> incomingMessageTypeList;
        private PriravoCommon.IPriravoAssociation priravoAssoc;
        private string okrugCode, territoryCode;
        private IncomingMessageTypeDictionaryCard cardContent;
        private int selectedIndex;
        private Action<bool> changeIsDirty; 
        #endregion

        #region IPersitable Members
        /// <summary>
        /// Always false; unsaved changes are tracked by the open card.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// With no card open, nothing is pending and true is returned; otherwise the result is
        /// whatever the card's own Save returns.
        /// </summary>
        public bool Save()
        {
            if (cardContent == null)
            {
                return true;
            }
            return (cardContent as IPersistable).Save();
        }

        /// <summary>
        /// Empty; pending card changes are not rolled back here.
        /// </summary>
        public void Cancel()
        {

        } 
        #endregion

        #region Public Properties
        /// <summary>
        /// Выделенная строка
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value != -1 && selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }
        private IncomingMessageType selectedItem;
        public IncomingMessageType SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }

        }
        /// <summary>
        /// Метод окрашивающий ячейку, если в ней изменения
        /// </summary>
        public Action<bool> ChangeIsDirty
        {
            // Write-only; outside the center branch the value is dropped, so changeIsDirty stays
            // null and the later ?.Invoke calls do nothing.
            set
            {
                // priravoAssoc is set in Subscribe. If that lookup failed, this setter throws.
                if (priravoAssoc.IsCenter)
                {
                    changeIsDirty = value;
                }
            }
        }
        /// <summary>
        /// Карта справочной информации
        /// </summary>
        public IncomingMessageTypeDictionaryCard CardContent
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
        /// Список справочника
        /// </summary>
        public List<IncomingMessageType> IncomingMessageTypeList
        {
            // Returns the same instance that the delete and update code changes in place before
            // they swap in a copy.
            get { return incomingMessageTypeList; }
        }
        /// <summary>
        /// Видимость кнопок
        /// </summary>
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
        /// <summary>
        /// Текст кнопки
        /// </summary>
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
        /// <summary>
        /// Текст подсказки
        /// </summary>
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

        /// <summary>
        /// Defaults give read-only view text with hidden editor buttons; Subscribe overwrites these
        /// fields directly, before any binding reads them.
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Collapsed;
        private string editorText = "Просмотр";
        private string editorToolTip = "Просмотр типов входящих сообщений"; 
        #endregion

        #region Constructor
        /// <summary>
        /// Конструктор
        /// </summary>
        public IncomingMessageTypeDictionaryListViewModel()
        {
            if (IsInDesignMode)
            {
                return;
            }
            // Subscribe must run before the refresh and before any binding sets ChangeIsDirty,
            // because both depend on priravoAssoc.
            Subscribe();
            RefreshCommand.Execute(null);

            // Runs after the refresh; the field already holds 0, so this raises no notification.
            SelectedIndex = 0;
        }
        #endregion

        #region Data
        /// <summary>
        /// Удаление записей
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                // With nothing selected, the method returns before any context lookup or save.
                if (SelectedItems == null || SelectedItems.Count == 0)
                {
                    return;
                }
                var clientContext = TorsalinRC.GetContext<YasenOldEntities>();
                if (clientContext == null)
                {
                    throw new UIException("Не удалось получить ClientContext");
                }
                List<IncomingMessageType> incMessageTypeList = new List<IncomingMessageType>();
                // Each record is marked deleted and collected on the UI thread through the
                // Dispatcher, so every selected record is saved in one batch.
                foreach (IncomingMessageType item in SelectedItems.Cast<IncomingMessageType>())
                {
                    Dispatcher.Invoke(() =>
                    {
                        item.MarkAsDeleted();
                        incMessageTypeList.Add(item);
                    });
                }
                // WaitOne blocks until the save finishes; when the save throws, the rows stay in
                // the grid list and the error is shown.
                var begingResult = clientContext.SaveObjectBegin(incMessageTypeList, null, null);
                begingResult.AsyncWaitHandle.WaitOne();
                clientContext.SaveObjectEnd(begingResult);
                // Items are removed from the list the grid shows, then a new list instance is
                // raised so the grid refreshes.
                incMessageTypeList.ForEach(x => { IncomingMessageTypeList.Remove(x); });
                // A new list instance is needed so the grid sees a changed reference and redraws
                // without the removed rows.
                incomingMessageTypeList = new List<IncomingMessageType>(incomingMessageTypeList);
                RaisePropertyChanged("IncomingMessageTypeList");
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка при удалении.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                TorsalinRC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// Создает карточку редактирования типа входящего сообщения(при редактировании)
        /// </summary>
        protected override void EditInternal()
        {
            IncomingMessageTypeDictionaryCard card = new IncomingMessageTypeDictionaryCard();
            IncomingMessageType item = SelectedItem;
            if (item == null)
            {
                return;
            }
            // The tuple gives the card the record, the callback for the saved result, Update mode
            // and the dirty callback, which is null outside the center branch.
            card.Initialize(new Tuple<IncomingMessageType, Action<IncomingMessageType>, CardEditMode, Action<bool>>(item, new Action<IncomingMessageType>(UpdateRecords), CardEditMode.Update, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Создает карточку редактирования типа входящего сообщения(при вводе новой записи)
        /// </summary>
        protected override void AddInternal()
        {
            var card = new IncomingMessageTypeDictionaryCard();
            // Insert mode gets no record, and the grid is marked dirty as soon as the card opens.
            card.Initialize(new Tuple<IncomingMessageType, Action<IncomingMessageType>, CardEditMode, Action<bool>>(null, new Action<IncomingMessageType>(UpdateRecords), CardEditMode.Insert, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = System.Windows.Visibility.Visible;
            changeIsDirty?.Invoke(true);
        }
        /// <summary>
        /// Called by the card when it finishes; it always hides the card and clears the dirty mark.
        /// </summary>
        private void UpdateRecords(IncomingMessageType incMesType)
        {
            CardContainerVisibility = System.Windows.Visibility.Collapsed;
            if (incMesType != null)
            {
                // A record with the same IncomingMessageTypeId is replaced by removing it and
                // appending the new one, so it moves to the end: ids 1, 2, 3 with 2 updated become
                // 1, 3, 2; a new id is just appended.
                IncomingMessageType findResult = IncomingMessageTypeList.FirstOrDefault(x => x.IncomingMessageTypeId == incMesType.IncomingMessageTypeId);
                if (findResult != null)
                {
                    IncomingMessageTypeList.Remove(findResult);
                }
                IncomingMessageTypeList.Add(incMesType);
                // As in deletion, a new list instance makes the grid pick up the change.
                incomingMessageTypeList = new List<IncomingMessageType>(incomingMessageTypeList);
                RaisePropertyChanged("IncomingMessageTypeList");
            }
            changeIsDirty?.Invoke(false);
        }
        #endregion

        #region Actions

        /// <summary>
        /// Загрузка справочника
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
                // The identity query requests every record with no filter.
                var begingResult = clientContext.GetListBegin<IncomingMessageType>(pc => pc, null, null);
                begingResult.AsyncWaitHandle.WaitOne();
                incomingMessageTypeList = clientContext.GetListEnd<IncomingMessageType>(begingResult).ToList();
                RaisePropertyChanged("IncomingMessageTypeList");
                if (incomingMessageTypeList.Any())
                {
                    // The first loaded row becomes selected, which enables the commands that need a
                    // selection. On an empty result the earlier selection remains.
                    SelectedItems = incomingMessageTypeList.Take(1).ToList();
                }
                // Both are raised even when the selection did not change, so bindings reread the
                // current selection.
                RaisePropertyChanged("SelectedItems");
                RaisePropertyChanged("SelectedItem");
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка получения списка типов входящих сообщений.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении списка типов входящих сообщений. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                TorsalinRC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }

        private void Subscribe()
        {
            try
            {
                // GetUnsafe is used here, and a failed lookup is caught below, which leaves
                // priravoAssoc unset.
                priravoAssoc = TorsalinRC.GetUnsafe<PriravoCommon.IPriravoAssociation>();
                // Editing is enabled for the center and for okrug branches; the fields are written
                // directly because this runs in the constructor before bindings attach.
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == Priravo.Common.Model.PriravoBranchType.Okrug)
                {
                    editorButtonsVisibility = Visibility.Visible;
                    editorText = "Редактировать";
                    editorToolTip = "Редактировать типы входящих сообщений";
                }
                // The branch's okrug and subject codes are kept in fields.
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                TorsalinRC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }

        }
        #endregion
    }
}
