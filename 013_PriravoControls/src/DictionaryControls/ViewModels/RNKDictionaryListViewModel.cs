/*
 * Loads settlement records (table RNK) for the current branch, shows them as row view models in a
 * grid, and opens an edit card for the selected row. The constructor reads the branch association
 * first and stores the okrug and subject codes. Refresh then uses those codes to query
 * current-year territories (TER) and the RNK rows tied to them. Editing hands the card the
 * selected record, those codes and a callback. When the card finishes, the callback re-reads the
 * record, swaps it into the list and clears the dirty flag through ChangeIsDirty. Load and lookup
 * errors in refresh and setup are shown in modal message boxes instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Extensions;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Модель представления для справочника населенных пунктов (таблица RNK).
    /// </summary>
    public class RNKDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Поля

        /// <summary>
        /// Список записей справочника территорий (таблица TER).
        /// </summary>
        private List<Ter> terList;

        /// <summary>
        /// Список записей в таблице RNK.
        /// </summary>
        private List<RNKViewModel> rnkList;

        /// <summary>
        /// Список населенных пунктов.
        /// </summary>
        private List<RNK> districtList;

        /// <summary>
        /// Взаимодействие.
        /// </summary>
        private IPriravoAssociation priravoAssoc;

        /// <summary>
        /// Код округа.
        /// </summary>
        private string okrugCode;

        /// <summary>
        /// Код уровня ТЕР.
        /// </summary>
        private string territoryCode;

        #endregion

        /// <summary>
        /// Содержимое карточки элемента справочника.
        /// </summary>
        private RNKDictionaryCard cardContent;

        #region Свойства

        /// <summary>
        /// Заголовок кнопки редактирования.
        /// </summary>
        public string EditingButtonHeader
        {
            get
            {
                // The label depends on rights: a center association, or a user whose login equals
                // the fixed value, gets the edit wording; everyone else gets the view-only
                // wording.
                var usr = RC.Get<Torsalin.Interfaces.Environment.IUser>();
                if (RC.GetUnsafe<IPriravoAssociation>().IsCenter || usr.Login == "IAS")
                    return "Редактировать";
                return "Просмотр";
            }
        }

        /// <summary>
        /// Действие, вызываемое при изменении данных.
        /// </summary>
        public Action<bool> ChangeIsDirty { get; set; }

        /// <summary>
        /// Возвращает или задает содержимое карточки элемента справочника.
        /// </summary>
        public RNKDictionaryCard CardContent
        {
            get 
            { 
                return this.cardContent; 
            }
            set 
            { 
                // Notification is raised only when a different card instance is assigned, so
                // re-assigning the same card does not re-render the bound container.
                if (this.cardContent != value)
                {
                    this.cardContent = value;
                    this.RaisePropertyChanged("CardContent");
                }
            }
        }

        /// <summary>
        /// Возвращает или задает список записей в таблице RNK.
        /// </summary>
        public List<RNKViewModel> RNKList
        {
            get 
            { 
                return this.rnkList; 
            }
            set 
            {
                // Unlike CardContent, this setter notifies even for the same instance;
                // UpdateRecords relies on replacing the instance to make the grid rebind.
                this.rnkList = value;
                this.RaisePropertyChanged("RNKList");
            }
        }

        #region Позиции

        /// <summary>
        /// Индекс выделенной модели представления.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// Выделенная модель представления.
        /// </summary>
        private RNKViewModel selectedItem;

        /// <summary>
        /// Возвращает или задает индекс выделенного элемента.
        /// </summary>
        public int SelectedIndex
        {
            get 
            { 
                return this.selectedIndex; 
            }
            set 
            {
                // A value of -1 (no selection in the grid) is ignored, so the last real index is
                // kept; for example, after index 3 and then -1, SelectedIndex stays 3.
                if (value != -1 && this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        /// <summary>
        /// Возвращает или задает выделенную модель представления.
        /// </summary>
        public RNKViewModel SelectedItem
        {
            get 
            { 
                return this.selectedItem; 
            }
            set
            {
                selectedItem = value;
                this.RaisePropertyChanged("SelectedItem");
            }
        }

        #endregion

        #region Видимость

        /// <summary>
        /// Определяет видимость столбца субъекта.
        /// </summary>
        /// <returns>true - столбец виден, false - столбец скрыт.</returns>
        public bool SubjectColumnVisible
        {
            get
            {
                // The subject column is hidden for DIS and head-office branches, where the codes
                // come from one subject; every other branch type shows it.
                return !(priravoAssoc.BranchType == PriravoBranchType.ДИС || priravoAssoc.BranchType == PriravoBranchType.Головная);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Конструктор.
        /// </summary>
        public RNKDictionaryListViewModel()
        {
            // The field already defaults to 0, so this assignment raises no change notification.
            SelectedIndex = 0;
            if (IsInDesignMode)
                return;

            // Subscribe must run before the refresh, because RefreshInternal filters by okrugCode
            // and territoryCode, which Subscribe fills.
            Subscribe();
            this.RefreshCommand.Execute(null);
        }

        protected override void EditInternal()
        {
            RNKDictionaryCard card = new RNKDictionaryCard();

            // With no selected row the method returns and the card built above is discarded
            // without being shown.
            var item = SelectedItem;
            if (item == null)
                return;
            
            // The tuple carries the record, territory and okrug codes, the record id,
            // UpdateRecords as the completion callback, update mode and the dirty-flag callback.
            card.Initialize(new Tuple<RNK, string, string, Guid, Action<RNK>, Torsalin.GenUI.Enums.CardEditMode, Action<bool>>(item.RNK, territoryCode, okrugCode, item.RnkId, UpdateRecords, Torsalin.GenUI.Enums.CardEditMode.Update, ChangeIsDirty));
            this.CardContent = card;
            this.CardContainerVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Обновляет измененную запись в списке.
        /// </summary>
        private void UpdateRecords(RNK rn)
        {
            // The card container is hidden first, whether or not a record came back.
            this.CardContainerVisibility = Visibility.Collapsed;

            // A null record means nothing to refresh; only the card is closed and the dirty flag
            // reset.
            if (rn != null)
            {
                var ctx = RC.GetContext<YasenOldEntities>();
                if (ctx == null)
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");

                // The record is re-read from the context by id, so the grid shows stored values
                // rather than the card's in-memory copy.
                var _rn = ctx.GetList<RNK>(q => q.Where(o => o.RnkId == rn.RnkId)).FirstOrDefault();
                if (_rn != null)
                {
                    // The old row is matched by rn_kod; the fresh row is appended at the end, so
                    // an edited record moves to the bottom of the list.
                    var item = RNKList.FirstOrDefault(x => x.RNK.rn_kod == rn.rn_kod);
                    if (item != null)
                        RNKList.Remove(item);
                    // When no territory in terList has the record's TerCode, the territory name is
                    // an empty string.
                    RNKList.Add(new RNKViewModel(_rn, terList.FirstOrDefault(q => q.ter1 == rn.TerCode) != null ? terList.FirstOrDefault(q => q.ter1 == rn.TerCode).name_ter : ""));
                    // A new list instance is assigned through the setter, which raises the
                    // notification, so the bound grid sees a changed source.
                    RNKList = new List<RNKViewModel>(RNKList);
                }
            }

            // The dirty flag is cleared after every close, including the null case.
            if (ChangeIsDirty != null)
                ChangeIsDirty(false);
        }

        protected override void RefreshInternal()
        {
            try
            {
                var ctx = RC.GetContext<YasenOldEntities>();
                if(ctx == null)
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");

                IAsyncResult result;
                List<RNK> lst;
                // The Russia-level branch sees all territories of its okrug; any other branch sees
                // only its own subject code.
                if(RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.Россия)
                {
                    // Territories are limited to the current calendar year and loaded with their
                    // Okrug so the okrug code can be compared.
                    result = ctx.GetListBegin<Data.Galretia.Model.Old.Ter>(q => q.Include("Okrug").Where(x => x.Okrug.cod == okrugCode && x.Year == DateTime.Now.Year));
                    // Each asynchronous request is waited on at once, so the refresh blocks until
                    // the territory list has arrived.
                    result.AsyncWaitHandle.WaitOne();
                    terList = ctx.GetListEnd<Data.Galretia.Model.Old.Ter>(result).ToList();

                    var terCodList = terList.Select(x => x.ter1).ToList();
                    // The territory codes are materialised into a list first, and RNK rows whose
                    // TerCode appears in it are requested.
                    result = ctx.GetListBegin<RNK>(pc => pc.Where(iw => terCodList.Contains(iw.TerCode)));
                }
                else
                {
                    result = ctx.GetListBegin<Data.Galretia.Model.Old.Ter>(q => q.Where(x => x.ter1 == territoryCode && x.Year == DateTime.Now.Year));
                    result.AsyncWaitHandle.WaitOne();
                    terList = ctx.GetListEnd<Data.Galretia.Model.Old.Ter>(result).ToList();

                    // Here RNK rows are filtered directly by the single subject code.
                    result = ctx.GetListBegin<RNK>(pc => pc.Where(iw => iw.TerCode == territoryCode));
                }
                // Both branches leave the RNK request in result, so one wait and one end call
                // serve either path.
                result.AsyncWaitHandle.WaitOne();
                lst = ctx.GetListEnd<RNK>(result).ToList();

                districtList = lst;
                // The field is assigned directly, so the setter's notification does not fire here;
                // it is raised explicitly below.
                rnkList = lst.Select(x => new RNKViewModel(x, Nullify.Get(terList.FirstOrDefault(q => q.ter1 == x.TerCode), t => t.name_ter))).ToList();

                // Raised only after both lists are rebuilt, so the grid never binds to a
                // half-filled state.
                this.RaisePropertyChanged("RNKList");
            }
            catch(UIException ex)
            {
                // UIException carries a message meant for the user and is shown as is; it is not
                // logged.
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка населенных пунктов.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch(Exception ex)
            {
                // Other exceptions get a generic message, and the details go to the log.
                MessageBox.Show("Ошибка при отображении списка населенных пунктов. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Определяет доступна ли команда редактирования.
        /// </summary>
        /// <returns>Возвращает True, если команда доступна.</returns>
        protected override bool EditCanExecute()
        {
            if (districtList != null && districtList.Any())
                SelectedItems = districtList.Select(x => new RNKViewModel(x, Nullify.Get(terList.FirstOrDefault(q => q.ter1 == x.TerCode), t => t.name_ter))).ToList();

            // A null SelectedItems makes the comparison false, so editing is disabled both when
            // there are no items and when the collection is missing.
            return SelectedItems?.Count > 0;
        }

        /// <summary>
        /// Получает данные о взаимодействии окружения и справочника.
        /// </summary>
        private void Subscribe()
        {
            try
            {
                // A missing association is turned into a UIException so the user sees a specific
                // message.
                priravoAssoc = RC.Get<IPriravoAssociation>();
                if(priravoAssoc == null)
                    throw new UIException("Не удалось получить \"PriravoAssociation\". Работа справочника невозможна.");

                // These codes are copied once here and are not re-read on later refreshes.
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;
            }
            catch(UIException ex)
            {
                // Failures are reported and swallowed, so construction continues to the refresh
                // even when the codes were not set.
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
    }
}
