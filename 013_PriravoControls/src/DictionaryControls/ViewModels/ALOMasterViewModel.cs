using Priravo.Client.Interfaces;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.GisControls;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Enums;


using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;

using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Gis.MapX;

using Torsalin.Interfaces.Logging;

using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Collections;
using Data.Gis.Model.BaseObject;
using System.Windows.Controls;

using Xceed.Wpf.DataGrid;
using Priravo.Controls.DictionaryControls.ViewModels;

using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Представляет ViewModel для списка авиационных баз.
    /// </summary>
    public class ALOMasterViewModel : XceedGridViewModelBase<Data.Galretia.Model.Old.YasenOldEntities>, IEntityMonitorSubscriber<AdjustmentNotification>, IPersistable, IEventSubscriber
    {
        private List<ALO> aloList;
        private List<ALO> aloFilteredList;        
        private string okrugCode;
        private string territoryCode;
        private IPriravoAssociation priravoAssoc;
        private ALODictionaryCard cardContent;
        private Action<bool> changeIsDirty;
        /// <summary>
        /// Свойство, указывающее на наличие несохранённых изменений.
        /// </summary>
        public bool IsDirty { get { return false; } }

        /// <summary>
        /// Сохраняет состояние ViewModel и родительской карты.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // With no card ever opened there is nothing to save, so saving counts as successful.
            if (cardContent == null) return true;
            return ((IPersistable)cardContent).Save();
        }
        /// <summary>
        /// Отменяет сделанные изменения и восстанавливает состояние ViewModel и родительской карты.
        /// </summary>
        public void Cancel()
        {

        }

        #region Реализация интерфейса IEntityMonitorSubscriber
        /// <summary>
        /// Получает уведомление об изменении состояния объекта.
        /// </summary>
        /// <param name="monitorEvent">Тип состояния объекта.</param>
        /// <param name="entities">Объекты, изменившие состояние.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
            {
                // Only the first notification is read. A changed coordinate format triggers a full
                // reload so the coordinate strings are rebuilt.
                coordinateFormat = (Torsalin.Enums.CoordinatesFormatEnum)((entities.First().Adjustments["CoordinateFormatAdjustment"] as Priravo.Common.Model.CoordinateFormatAdjustmentModel)).CoordinateFormat;
                UpdateData();
            }
        }
        #endregion

        #region Реализация интерфейса IEventSubscriber
        /// <summary>
        /// Принимает уведомления
        /// </summary>
        /// <param name="eventType">Тип события</param>
        /// <param name="args">Аргументы события</param>
        public void Notify(string eventType, object args)
        {
            if (eventType == "NeedGisMenuUpdate")
            {
                RaisePropertyChanged("ShowMenuItems");
            }
        }
        #endregion

        #region Свойства
        /// <summary>
        /// Получает пункты меню карты
        /// </summary>
        public ObservableCollection<MenuItem> ShowMenuItems
        {
            get
            {
               // A new menu is built on every read. "NeedGisMenuUpdate" raises this property so
               // the binding rereads it.
               return RC.Get<GisMenuCreator>().CreateGisMenu(true);
            }
        }

        public List<string> YearDictionary { get; private set; }

        private string selectedYear;
        public string SelectedYear
        {
            get
            {
                return selectedYear;
            }
            set
            {
                selectedYear = value;
                // "Все" must match the first entry added in UpdateYearDictionary. Any other value
                // is parsed as a short, so a string outside the year list throws here.
                if (selectedYear != "Все")
                {
                    aloFilteredList = aloList.Where(x => x.Year == short.Parse(selectedYear)).ToList();
                }
                else
                {
                    aloFilteredList = aloList;
                }
                // The selection is reset to at most one row, the first of the filtered list. It is
                // an empty list when the filter leaves nothing.
                SelectedItems = aloFilteredList.Take(1).ToList();
                // The grid binds to ALOCenterFilteredList, which has no setter, so the change is
                // raised here by hand.
                RaisePropertyChanged("ALOCenterFilteredList");
            }
        }

        /// <summary>
        /// Получает действия при изменении Isdirty.
        /// </summary>
        public Action<bool> ChangeIsDirty
        {
            set
            {
                // The callback is stored only for Center or Central users. For other users
                // changeIsDirty stays null, and the card gets null as its dirty-state callback.
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Central)
                {
                    changeIsDirty = value;
                }
            }
        }

        /// <summary>
        /// Получает список авиабаз
        /// </summary>
        public List<ALO> ALOCenterList
        {
            get
            {
                return aloList;
            }
        }
        /// <summary>
        /// Получает отфильтрованный список авиабаз
        /// </summary>
        public List<ALO> ALOCenterFilteredList
        {
            get
            {
                return aloFilteredList;
            }
        }

        /// <summary>
        /// Получает или задает поставляемый для отображения объект.
        /// </summary>
        public ALODictionaryCard CardContent
        {
            get
            {
                return cardContent;
            }
            set
            {
                if (cardContent == value)
                    return;
                this.cardContent = value;
                RaisePropertyChanged("CardContent");
            }
        }

        /// <summary>
        /// Признак необходимости показа столбца Regional Branch
        /// </summary>
        public bool SubjectColumnVisible
        {
            get
            {
                // The column is hidden for Okrug and Subject users and shown for every other
                // branch type.
                return !(priravoAssoc.BranchType == PriravoBranchType.Okrug || 
                priravoAssoc.BranchType == PriravoBranchType.Subject);
            }
        }

        /// <summary>
        /// Возвращает строку с названием кнопки 
        /// редактирования или просмотра элемента списка
        /// </summary>
        public string EditText
        {
            get
            {
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Central)
                    return "Редактировать";
                else
                    return "Просмотр";
            }
        }

        /// <summary>
        /// Возвращает строку с названием подсказки для кнопки 
        /// редактирования или просмотра элемента списка
        /// </summary>
        public string EditToolTip
        {
            get
            {
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Central)
                    return "Редактировать авиаотделение";
                else
                    return "Просмотреть авиаотделение";
            }
        }
        #endregion
        private Torsalin.Enums.CoordinatesFormatEnum coordinateFormat = Torsalin.Enums.CoordinatesFormatEnum.DegreeMinuteSecondSpace;

        /// <summary>
        /// Инициализирует новый экземпляр класса ALOMasterViewModel.
        /// </summary>
        public ALOMasterViewModel()
        {
            if (IsInDesignMode) return;

            Subscribe();

            UpdateData();
        }

        private void Subscribe()
        {
            try
            {
                //Подписка на уведомление обновления меню
                RC.Get<IEventDispatcher>().Subscribe("NeedGisMenuUpdate", this);
                // priravoAssoc and the codes are set here. If an exception is caught, they stay
                // null, and the later UpdateData and the branch checks in the properties will
                // fail.
                priravoAssoc = RC.Get<IPriravoAssociation>();
                if (priravoAssoc == null)
                    throw new UIException("Не удалось получить IPriravoAssocitation");
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Отображает контрол карточки для редактирования.
        /// </summary>
        protected override void EditInternal()
        {
            ALODictionaryCard card = new ALODictionaryCard();
            ALO selItem = SelectedItems.Cast<ALO>().FirstOrDefault();
            // With no selected row, nothing opens. The card created above is simply dropped.
            if (selItem == null)
                return;
            // The card receives the item, UpdateRecords as its close callback, the current
            // coordinate format, the edit mode and the dirty-state callback, in this tuple order.
            card.Initialize(new Tuple<ALO, Action<ALO>, CoordinatesFormatEnum, CardEditMode, Action<bool>>
                (selItem, UpdateRecords, coordinateFormat, CardEditMode.Update, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
        }

        private void UpdateRecords(ALO alo)
        {
            CardContainerVisibility = Visibility.Hidden;
            // A null ALO means the card closed without a saved record, so the grid is not
            // reloaded. The card is hidden and the dirty flag is cleared either way.
            if (alo != null)
                UpdateData();
            if (changeIsDirty != null)
            {
                changeIsDirty(false);
            }
        }

        /// <summary>
        /// Обновляет список баз целеуказаний.
        /// </summary>
        protected override void RefreshInternal()
        {
            LoadData();
        }
        /// <summary>
        /// Загружает данные в сетку.
        /// </summary>
        private void UpdateData()
        {
            //Запускаем заполнение в отдельном потоке
            WaitContainerVisibility = Visibility.Visible;
            // LoadData runs off the UI thread. Its error message boxes and the callback therefore
            // run off the dispatcher too. WaitContainerVisibility is hidden again in
            // FillAloDataCallback's finally block, or in LoadData when no query is started.
            Task.Factory.StartNew(LoadData);
        }   
        
        /// <summary>
        /// Синхронная загрузка
        /// </summary>
        private void LoadData()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    // If there is no context, the method returns without a callback, so the wait
                    // indicator set by UpdateData is hidden here.
                    WaitContainerVisibility = Visibility.Hidden;
                    return;
                }
                //Загружаем данные
                if (priravoAssoc.BranchType == PriravoBranchType.OkrugCenter)
                {
                    // The query runs asynchronously, and the context is passed as AsyncState so
                    // that FillAloDataCallback can end the call.
                    context.GetListBegin<ALO>(q => q
                        .Include("Ter") //Грузим таблицу округов
                        .Include("Ter.Okrug")
                        .Where(x => x.alo_bzo.Substring(2, 4) == "0000" && x.Ter.Okrug.cod.Trim() == okrugCode), FillAloDataCallback, context);
                }
                else
                {
                    // Every branch type other than OkrugCenter is filtered by the user's own
                    // territory code.
                    context.GetListBegin<ALO>(q => q.Include("Ter")
                        .Where(x => x.alo_bzo.Substring(2, 4) == "0000" && x.Ter.ter1 == territoryCode), FillAloDataCallback, context);
                }
            }
            catch (UIException ex)
            {
                WaitContainerVisibility = Visibility.Hidden;
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка авиабаз.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                WaitContainerVisibility = Visibility.Hidden;
                MessageBox.Show("Ошибка при отображении списка авиабаз. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Обновляет список годов
        /// </summary>
        private void UpdateYearDictionary()
        {
            YearDictionary = new List<string>();
            YearDictionary.Add("Все");
            // Years run newest first after "Все". SetSelectedYear depends on this order to pick
            // the latest year.
            foreach (var record in aloList.Select<ALO, short>(x => x.Year).Distinct().OrderByDescending<short, short>(x => x))
            {
                YearDictionary.Add(record.ToString());
            }
            RaisePropertyChanged("YearDictionary");
        }

        /// <summary>
        /// Устанавливает SelectedYear
        /// </summary>
        private void SetSelectedYear()
        {
            // On the first load the default is YearDictionary[1], the most recent year, because
            // index 0 is "Все". Example: years 2019 and 2021 give ["Все","2021","2019"], so "2021"
            // is chosen. Count is 1 only when aloList is empty.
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
                return;
            }
            // When a year is already chosen, the setter runs again on the new aloList. That
            // rebuilds the filtered list and resets the selection to its first row after a reload.
            SelectedYear = SelectedYear;
        }


        /// <summary>
        /// Заполняет данные об авиабазах в Callback
        /// </summary>
        /// <param name="ar"></param>
        private void FillAloDataCallback(IAsyncResult ar)
        {
            try
            {
                var context = ar.AsyncState as Torsalin.Common.Querying.IClientContext;
                // aloList is replaced wholesale. Earlier references returned by ALOCenterList keep
                // the old list.
                aloList = context.GetListEnd<ALO>(ar).ToList();
                foreach (var ao in aloList)
                {
                    // Latitude and longitude are formatted one at a time, with the other
                    // coordinate passed as 0. The text follows the current coordinateFormat, which
                    // is why a format change reloads the data.
                    ao.ShirotaPartial = GPSPoint.GetFormatString(coordinateFormat.ToString(), Convert.ToDouble(ao.nLat), 0, "lat", null);
                    ao.DolgotaPartial = GPSPoint.GetFormatString(coordinateFormat.ToString(), 0, Convert.ToDouble(ao.nLon), "lon", null);
                }
                // The order matters. YearDictionary must be rebuilt before SetSelectedYear reads
                // it and filters aloList.
                RaisePropertyChanged("ALOCenterList");
                UpdateYearDictionary();
                SetSelectedYear();
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка авиабаз.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка авиабаз. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
            finally
            {
                WaitContainerVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Проверяет возможность отображения базы на карте.
        /// </summary>
        /// <param name="parameter">Параметр команды.</param>
        /// <returns>True, если возможно отображение выбранных баз аэродрома на карте.</returns>
        protected override bool ShowOnMapCanExecute(object parameter)
        {
            // SelectedItems is only checked for null, not for being empty. An empty selection
            // draws nothing and does not center the map.
            return SelectedItems != null && ALOCenterFilteredList != null && ALOCenterFilteredList.Count > 0;
        }
            

        /// <summary>
        /// Отображает выбранную базу на карте.
        /// </summary>
        /// <param name="parameter">Обобщенный параметр команды.</param>
        protected override void ShowOnMapInternal(object parameter)
        {
            try
            {
                var map = GetWebMapAsDefaultController(parameter);
                
                int failedCount;
                // DrawAlo reports through failedCount how many selected items were not drawn. The
                // message below blames missing coordinates.
                var bBox = RC.Get<IMapDrawer>().DrawAlo(map, SelectedItems.OfType<ALO>().ToList(), out failedCount);

                // An empty bounding box means nothing was drawn, so the map is not centered.
                if (bBox != BoundingBox.Empty)
                {
                    map.CenteringToObject(bBox);
                }
                // Only MapX maps are refreshed explicitly after drawing.
                if (map.MapType == MapControllerType.MapX)
                {
                    map.Refresh();
                }

                if (failedCount > 0)
                {
                    Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(string.Format("Не удалось отобразить некоторые авиаотделения ({0}).\nПричина: не указаны координаты.", failedCount), "Уведомление", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("При отображении авиаотделений произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
