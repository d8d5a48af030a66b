using Priravo.Common.Interfaces;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Grid screen model for active monitoring zones; only the central office gets an edit card,
    /// other offices see a view-only label on the same button.
    /// </summary>
    public class ZonaDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>, IPersistable
    {

        private List<Zona> zonaList;
        /// <summary>
        /// Defaults describe view-only mode; RefreshInternal switches both texts to edit wording
        /// only when the office is the center.
        /// </summary>
        private string editorText = "Просмотр";
        private string editorToolTip = "Просмотр зон мониторинга";
        private ZonaDictionaryCard cardContent;

        private IPriravoAssociation priravoAssoc;

        #region IPersistable
        /// <summary>
        /// Данные были изменены
        /// </summary>
        public bool IsDirty
        {
            // Always false, so the host never sees pending changes from this list itself; edits
            // live in the card.
            get { return false; }
        }

        /// <summary>
        /// Сохранение изменений
        /// </summary>
        public bool Save()
        {
            // No card has been opened yet, so there is nothing to save and saving counts as
            // success.
            if (cardContent == null)
            {
                return true;
            }

            return ((IPersistable)cardContent).Save();
        }

        /// <summary>
        /// Отмена изменений
        /// </summary>
        public void Cancel()
        {
        }
        #endregion

        private Action<bool> changeIsDirty;
        /// <summary>
        /// метод смены состояния формы с сохранения или без
        /// false - без изменения
        /// true - с изменением
        /// </summary>
        public Action<bool> ChangeIsDirty
        {
            set
            {
                // The callback is stored only for the central office, so non-center offices never
                // get dirty-state notifications; priravoAssoc must already be set by a refresh,
                // or this throws.
                if (priravoAssoc.IsCenter)
                {
                    changeIsDirty = value;
                }
            }
        }

        /// <summary>
        /// содержимое формы добавления/редактирования записи в справочнике
        /// </summary>
        public ZonaDictionaryCard CardContent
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

        public ZonaDictionaryListViewModel()
        {
            if (IsInDesignMode)
            {
                return;
            }

            // Loads zones and the office association immediately, so ChangeIsDirty can be assigned
            // after construction.
            RefreshCommand.Execute(null);
        }

        /// <summary>
        /// Список зон
        /// </summary>
        public List<Zona> ZonaList
        {
            get { return zonaList; }
        }

        /// <summary>
        /// Текст кнопки "Редактировать(просмотр)"
        /// </summary>
        public String EditorText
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
        /// Подсказка кнопки "Редактировать(просмотр)"
        /// </summary>
        public String EditorToolTip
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
        /// Редактировать параметры выделенного экземпляра зоны 
        /// </summary>
        protected override void EditInternal()
        {
            ZonaDictionaryCard card = new ZonaDictionaryCard();
            // Only the first selected zone is edited; with nothing selected no card is opened.
            Zona zona = SelectedItems.Cast<Zona>().FirstOrDefault();
            if (zona == null)
            {
                return;
            }
            // The card gets the zone, a callback for when it closes, and update mode.
            Tuple<Zona, Action<Zona>, CardEditMode> parameter = new Tuple<Zona, Action<Zona>, CardEditMode>(zona, UpdateRecords, CardEditMode.Update);
            card.Initialize(parameter);

            CardContent = card;
            CardContainerVisibility = Visibility.Visible;

            if (changeIsDirty != null)
            {
                // Marks the host form as having unsaved changes while the card is open.
                changeIsDirty(true);
            }
        }

        /// <summary>
        /// Перезаполнить данные после редактирования/добавления записи
        ///  / обновить в гриде данные после редактирования/добавления записи
        /// </summary>
        /// <param name="zona">запись</param>
        private void UpdateRecords(Zona zona)
        {
            CardContainerVisibility = Visibility.Collapsed;

            // A null zone means the card was closed without saving, so the list is left unchanged.
            if (zona != null) //true - была нажата кнопка Сохранить
            {
                // Replaces by zon_kod: the old entry is removed and the saved one appended, so the
                // edited zone moves to the end of the list.
                Zona oldZona = ZonaList.FirstOrDefault(x => x.zon_kod == zona.zon_kod);
                if (oldZona != null)
                {
                    ZonaList.Remove(oldZona);
                }

                ZonaList.Add(zona);
                zonaList = new List<Zona>(zonaList);
                // Raised by hand because List<Zona> does not notify the grid of Add or Remove; a
                // new list instance is raised, so the bound grid sees a changed source.
                RaisePropertyChanged("ZonaList");
            }

            if (changeIsDirty != null)
            {
                changeIsDirty(false);
            }
        }

        /// <summary>
        /// Обновление списка зон загр. по текущему ао
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                // Association must be resolved before any other step; ChangeIsDirty and the editor
                // texts depend on IsCenter.
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
                if (priravoAssoc.IsCenter)
                {
                    EditorText = "Редактировать";
                    EditorToolTip = "Редактировать зоны мониторинга";
                }

                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }

                // Only zones with act not equal to zero are loaded; the call blocks the calling
                // thread until the query finishes.
                IAsyncResult result = context.GetListBegin<Zona>(q => q.Where(w => w.act != 0));
                result.AsyncWaitHandle.WaitOne();
                zonaList = context.GetListEnd<Zona>(result).ToList();
                RaisePropertyChanged("ZonaList");

                // Selects the first zone, or nothing when the list is empty.
                SelectedItems = zonaList.Take(1).ToList();
            }
            catch (UIException ex)
            {
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка получения списка зон мониторинга.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Ошибка при отображении списка зон мониторинга. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }
    }
}
