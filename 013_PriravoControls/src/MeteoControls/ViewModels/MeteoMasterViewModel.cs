namespace Priravo.Controls.MeteoControls.ViewModels
{
    using Priravo.Client.Interfaces;
    using Priravo.Client.ViewModel;
    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;
    using Data.Gis.Model.GeoObject.Geometries;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Querying;
    using Torsalin.Exceptions;
    using Torsalin.GenUI.Data;
    using Torsalin.GenUI.Enums;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.Interfaces.Environment;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.MVVM;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using ReferenceCollector = Torsalin.ReferenceCollector;

    /// <summary>
    /// ViewModel для окна "Метеоинформация".
    /// </summary>
    /// <remarks>
    /// Документация:
    /// <MetaDataID>{b7cb5f5c-6953-499c-9a28-010929328814}</MetaDataID>
    /// </remarks>
    public class MeteoMasterViewModel : XceedGridViewModelBase<YasenOldEntities>, Torsalin.GenUI.Interfaces.IEventSubscriber
    {
        /// <summary>
        /// Полный список метеоинформации.
        /// </summary>
        private List<MeteoVM> meteoList;
        /// <summary>
        /// Фильтрованный список метеоинформации.
        /// </summary>
        private List<MeteoVM> meteoFilteredList;
        /// <summary>
        /// Выбранное АЛО для фильрации.
        /// </summary>
        private ALO selectedAlo;
        /// <summary>
        /// Ассоциация текущих Предприятия, Отдела, Службы.
        /// </summary>
        private IPriravoAssociation priravoAssoc;
        /// <summary>
        /// Флаг о том находимся ли в стадии первой загрузки.
        /// </summary>
        private bool isInitialLoading = true;

        /// <summary>
        /// Менеджер блокировки.
        /// </summary>
        /// <remarks>
        /// Если данные идет загрузка, то вызов команда <see cref="MeteoMasterViewModel.Refresh"/>инициация загрузки должна быть проигнорирована
        /// </remarks>
        private object locker = new object();
        /// <summary>
        /// Callback для изменения признака IsDirty у окна, в котором находится данная ViewModel.
        /// </summary>
        /// <remarks>
        /// Если NULL, то это окно не модальное и ему не требуются никакие подтверждения
        /// </remarks>
        private Action<bool> changeIsDirty;

        /// <summary>
        /// Guid объекта ALO отвечающее за отображение всей метеоинформации.
        /// </summary>
        private Guid aloAll;

        /// <summary>
        /// Guid объекта ALO отвечающее за отображение метеоинформации, не привязанной ни к одному ALO.
        /// </summary>
        private Guid aloNothing;

        /// <summary>
        /// Начальная коммандная дата интервала отображения.
        /// </summary>
        private DateTime beginDate;

        /// <summary>
        /// Конечная коммандная дата интервала отображения.
        /// </summary>
        private DateTime endDate;

        /// <summary>
        /// Флаг о том, было ли начато выполнение загрузки данных, дабы исключить дальнейшую повторную загрузку.
        /// </summary>
        private bool isBeginLoading;

        /// <summary>
        /// Gets the меню управления слоями карты. Создается через GisMenuCreator.
        /// </summary>
        /// <value>
        /// Меню управления слоями карты. Создается через GisMenuCreator.
        /// </value>
        /// <remarks>
        /// <value></value>
        /// Documentation:
        /// <MetaDataID>{4a9ac6a5-3c03-4438-9bcd-add5a0ed02e3}</MetaDataID>
        /// </remarks>
        public ObservableCollection<MenuItem> ShowMenuItems
        {
            get
            {
                var gisMenuCreator = ReferenceCollector.RC.Get<Priravo.Controls.GisControls.GisMenuCreator>();
                // A new menu is built on every read. Notify raises this property on
                // "NeedGisMenuUpdate" so that the binding asks for it again.
                return gisMenuCreator.CreateGisMenu(true);
            }
        }

        /// <summary>
        /// Gets or sets the начальная коммандная дата интервала отображения.
        /// </summary>
        /// <value>
        /// Начальная коммандная дата интервала отображения.
        /// </value>
        /// <remarks>
        /// <value name="BeginDate"></value>
        /// Documentation:
        /// <MetaDataID>{086b18e8-efaf-4b2f-8ef8-2a0ae27318b3}</MetaDataID>
        /// </remarks>
        public DateTime BeginDate
        {
            get
            {
                return this.beginDate;
            }
            set
            {
                if (this.beginDate != value)
                {
                    this.beginDate = value;
                    this.RaisePropertyChanged(() => BeginDate);
                }
            }
        }

        /// <summary>
        /// Gets or sets the конечная коммандная дата интервала отображения. При смене даты выполняется обновление таблицы.
        /// </summary>
        /// <value>
        /// Конечная коммандная дата интервала отображения.
        /// </value>
        /// <remarks>
        /// <value name="EndDate"></value>
        /// Documentation:
        /// <MetaDataID>{8660dbe7-4be8-4275-bed0-1981297c2592}</MetaDataID>
        /// <exception cref="Torsalin.Exceptions.BusinessProcessException">
        /// <MetaDataID>{4b6d735a-a73b-49d9-9e2f-bfc48cbbdfe0}</MetaDataID>
        /// </exception>
        /// </remarks>
        public DateTime EndDate
        {
            get
            {
                return this.endDate;
            }
            set
            {
                if (this.endDate != value)
                {
                    this.endDate = value;
                    this.RaisePropertyChanged(() => EndDate);

                    // While the first load has not started, setting EndDate starts it by itself.
                    // BeginDate has no such hook, so the view has to set BeginDate before EndDate,
                    // or the first load returns early because BeginDate is MinValue.
                    if (this.isInitialLoading)
                    {
                        this.UpdateData();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the callback для изменения признака IsDirty у окна, в котором находится данная ViewModel. Сеттер доступен только на запись.
        /// </summary>
        /// <value>
        /// Callback для изменения признака IsDirty у окна, в котором находится данная ViewModel.
        /// </value>
        /// <remarks>
        /// <value name="ChangeIsDirty"></value>
        /// Documentation:
        /// <MetaDataID>{cd5b1d3e-25e0-4ae4-8542-79ad50b4ba35}</MetaDataID>
        /// </remarks>
        public Action<bool> ChangeIsDirty
        {
            set
            {
                // The callback is stored only for the center or for a station branch. For other
                // branches it stays null, and UpdateRecords skips it.
                if (this.priravoAssoc.IsCenter || this.priravoAssoc.BranchType == PriravoBranchType.Station)
                {
                    this.changeIsDirty = value;
                }
            }
        }

        /// <summary>
        /// Gets the фильтрованный список метеоинформации.
        /// </summary>
        /// <value>
        /// Фильтрованный список метеоинформации.
        /// </value>
        /// <remarks>
        /// <value name="MeteoFilteredList"></value>
        /// Documentation:
        /// <MetaDataID>{53649c61-95b1-47f6-a243-2443b1732827}</MetaDataID>
        /// </remarks>
        public List<MeteoVM> MeteoFilteredList
        {
            get
            {
                return this.meteoFilteredList;
            }
        }

        /// <summary>
        /// Gets the показывать(видима) ли кнопка "Показатели пожарной опасности".
        /// </summary>
        /// <value>
        /// Показывать(видима) ли кнопка "Показатели пожарной опасности".
        /// </value>
        /// <remarks>
        /// <value name="MeteoAutoVisibility"></value>
        /// Documentation:
        /// <MetaDataID>{b4063adc-1e79-43b3-8680-d5ca36741d59}</MetaDataID>
        /// </remarks>
        public Visibility MeteoAutoVisibility
        {
            get
            {
                var adjustmentSaver = ReferenceCollector.RC.Get<IAdjustmentSaver>();
                var meteoAdjustment = new MeteoAdjustmentModel();
                adjustmentSaver.Fill(meteoAdjustment);
                // The button is hidden only when the MeteoAuto setting is 0. Any other value shows
                // it. The setting is read again on every get.
                if (meteoAdjustment.MeteoAuto == 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Gets or sets the dictionary с АЛО для выборки.
        /// </summary>
        /// <value>
        /// The dictionary с АЛО для выборки.
        /// </value>
        /// <remarks>
        /// <value name="AloDictionary"></value>
        /// Documentation:
        /// <MetaDataID>{a0650332-afce-4ecc-ba21-ac0e508db7a8}</MetaDataID>
        /// </remarks>
        public List<ALO> AloDictionary { get; set; }

        /// <summary>
        /// Gets or sets the выбранное АЛО для фильрации. При смене АЛО фильтруются данные в таблице.
        /// </summary>
        /// <value>
        /// Выбранное АЛО для фильрации.
        /// </value>
        /// <remarks>
        /// <value name="SelectedAlo"></value>
        /// Documentation:
        /// <MetaDataID>{d4c59ed6-d22a-4c97-9008-8ca477eee566}</MetaDataID>
        /// <exception cref="Torsalin.Exceptions.BusinessProcessException">
        /// <MetaDataID>{a56adcef-3d0e-4757-81ab-dc3aec77707b}</MetaDataID>
        /// </exception>
        /// </remarks>
        public ALO SelectedAlo
        {
            get
            {
                return this.selectedAlo;
            }
            set
            {
                var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
                this.selectedAlo = value;
                // The filter works by the short names "Все" and "Не задано", not by the aloAll and
                // aloNothing guids. An ALO with either short name is treated as that special
                // entry. A null selection shows every row.
                if (this.selectedAlo == null || this.selectedAlo.alo_sokr == "Все")
                {
                    // In this case the filtered list is the same list instance as meteoList, not a
                    // copy.
                    this.meteoFilteredList = this.meteoList;
                }
                else if (this.selectedAlo.alo_sokr == "Не задано")
                {
                    /* Определяем, для каких станций нужно подтянуть Meteostation в объект Meteo */
                    var meteostationGuids = this.meteoList.Select(t => t.MeteostationId).Distinct().ToList();
                    /* А теперь определим какие из этих станций связаны хотя бы с одним АЛО  */
                    var meteostationGuidsWithoutAlo = meteostationGuids.Where(guid =>
                        context.GetList<MeteostationALO>(t => t.Where(p => p.MeteostationId == guid)).Count == 0 ).ToList();
                    /* И, наконец, выберим только те объекты Meteo с метеостанциями, которые не связаны с АЛО */
                    this.meteoFilteredList = this.meteoList.Where(x => meteostationGuidsWithoutAlo.Contains(x.MeteostationId)).ToList();
                }
                else
                {
                    // The rows are found through the station-to-ALO links, so a station that is
                    // linked to several ALOs shows up under each of them.
                    var meteostationsInAloContext = context.GetList<MeteostationALO>(t => t.Where(p => p.AloId == this.SelectedAlo.AloId));

                    /* Собираем Guid'ы метеостанций, которые привязаны к выбранному АЛО */
                    var meteostationGuids = meteostationsInAloContext.Select(s => s.MeteostationId).Distinct().ToList();

                    /* Собираем привязанные к выбранному АЛО данные метеоинформации  */
                    this.meteoFilteredList = this.meteoList.Where(x => meteostationGuids.Contains(x.MeteostationId)).ToList();
                }

                // Change notification is raised for MeteoFilteredList. For SelectedAlo it is
                // raised only when the caller does it, as UpdateAndSetAloDictionary does.
                this.RaisePropertyChanged(() => this.MeteoFilteredList);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeteoMasterViewModel" /> class, т.е. выполняет прадварительную инициализацию.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{418a2243-fde1-4611-9c61-c78ffd20e6dc}</MetaDataID>
        /// </remarks>
        public MeteoMasterViewModel()
        {
            // At design time nothing is subscribed and priravoAssoc stays null.
            if(this.IsInDesignMode)
            {
                return;
            }

            // These ids are made new for each instance. They only tag the synthetic "Все" and "Не
            // задано" entries so that they have an AloId, and they are never stored.
            this.aloAll = Guid.NewGuid();
            this.aloNothing = Guid.NewGuid();

            this.Subscribe();
        }

        /// <summary>
        /// Выполняет подписку на сообщения от IEventDispatcher и получает ассоциацию Branch, Subdivision, Service.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{90f33022-bf16-4b92-b90d-612d956bd1e0}</MetaDataID>
        /// </remarks>
        private void Subscribe()
        {
            try
            {
                // This subscription makes Notify receive "NeedGisMenuUpdate".
                ReferenceCollector.RC.Get<IEventDispatcher>().Subscribe("NeedGisMenuUpdate", this);
                this.priravoAssoc = ReferenceCollector.RC.Get<IPriravoAssociation>();
                // When the association is missing, an error is shown and the object stays alive
                // with priravoAssoc null. ChangeIsDirty and LoadData then fail on it.
                if (this.priravoAssoc == null)
                {
                    throw new UIException("Не удалось получить IPriravoAssociation");
                }
            }
            catch(UIException uiex)
            {
                MessageBox.Show(uiex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Обрабатывает команду "Редактировать", которая отображает карточку метеоинформации.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{0dcb95a8-9ac4-49bc-a654-d373835c51fb}</MetaDataID>
        /// <exception cref="Torsalin.Exceptions.UIException">
        /// <MetaDataID>{be34135c-9dd4-4f51-9ba9-0e057e05f6f0}</MetaDataID>
        /// </exception>
        /// </remarks>
        protected override void EditInternal()
        {
            if (this.SelectedItems == null || this.SelectedItems.Count == 0)
            {
                return;
            }

            var meteo = this.SelectedItems.OfType<MeteoVM>().FirstOrDefault();

            if (meteo == null)
            {
                return;
            }

            var cardEditMode = CardEditMode.Insert;

            // Есть ли данные в БД по дате m_meteo?
            var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
            // The card is opened for the first Meteo on the same date at any active station, not
            // for the row the user selected. If there is none, it opens in New mode with the
            // selected row.
            var res = context.GetList<Meteo>(q => q
                .Include("Meteostation")
                .Where(t => t.Date == meteo.Date && t.Meteostation != null && t.Meteostation.IsActive)).ToList();
                var meteoFirst = res.FirstOrDefault();

            if (meteoFirst != null)
            {
                cardEditMode = CardEditMode.Update;
                meteo = new MeteoVM(meteoFirst);
            }

            // If a card for this record is already open, it is brought to the front instead of
            // opening a second copy.
            var existMeteoCard = ReferenceCollector.RC.Get<IUIPageManager>().Find(typeof(MeteoCard).FullName, meteo);
            if (existMeteoCard != null)
            {
                existMeteoCard.Activate();
                return;
            }

            try
            {
                var meteoCard = new MeteoCard();

                meteoCard.Initialize(new Tuple<Meteo, Action<Meteo>, CardEditMode>(meteo.Meteo, this.UpdateRecords, cardEditMode));

                ReferenceCollector.RC.Get<IUIPageManager>().Open(meteoCard);
            }
            catch (UIException uiex)
            {
                this.MessageBoxShow(uiex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                this.MessageBoxShow("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Обновляет список записей.
        /// </summary>
        /// <param name="meteo">Метеоинфомация.</param>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{2d2f1c27-2e3a-425f-9152-4ef64a2e4965}</MetaDataID>
        /// </remarks>
        private void UpdateRecords(Meteo meteo)
        {
            // A null argument means the card saved nothing, so no reload is done. Either way the
            // window is marked as not dirty.
            if (meteo != null)
            {
                this.UpdateData();
            }

            if (this.changeIsDirty != null)
            {
                this.changeIsDirty(false);
            }
        }

        /// <summary>
        /// Обновляет список данных о показателях КПП за интервал дат.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{91ac4738-33ac-4463-ba99-354834f664b4}</MetaDataID>
        /// </remarks>
        protected override void RefreshInternal()
        {
            // When either date is still unset (MinValue), nothing is loaded. The overlay that
            // UpdateData showed is hidden again, so the screen is not left in the waiting state.
            if (BeginDate == DateTime.MinValue || EndDate == DateTime.MinValue)
            {
                this.WaitContainerVisibility = Visibility.Collapsed;
                return;
            }

            if (BeginDate > EndDate)
            {
                this.WaitContainerVisibility = Visibility.Collapsed;
                this.MessageBoxShow("Начальная дата не должна превышать конечную", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // A load covers a single year, because the ALO and Ter links below are chosen by
            // EndDate.Year.
            if (BeginDate.Year != EndDate.Year)
            {
                this.WaitContainerVisibility = Visibility.Collapsed;
                this.MessageBoxShow("Нельзя отображать метеоинформацию за разные года. Измените одну из дат фильтра.", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // RefreshInternal runs on a worker thread when it is called from UpdateData, so
            // LoadData and every property it raises run off the UI thread.
            this.LoadData();
        }

        /// <summary>
        /// Обрабатывает команду ПЕЧАТЬ.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{e2e3ca3c-beb2-4683-9ffd-72fcd0e8bdf2}</MetaDataID>
        /// <exception cref="Torsalin.Exceptions.UIException">
        /// <MetaDataID>{7d5f18af-b0d0-4220-8387-210ad45af2fc}</MetaDataID>
        /// </exception>
        /// </remarks>
        protected override void PrintInternal()
        {
            try
            {
                // The report gets distinct whole dates in ascending order. Hourly rows in the
                // selection are ignored.
                var dates = this.SelectedItems.OfType<MeteoVM>().Select(t => t.Date.Date).Distinct().OrderBy(p => p).ToList();
                if (dates.Count == 0)
                {
                    this.MessageBoxShow("Нет выбранных строк для печати метеоинформации", "Печать", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                var actionUnit = new ActionUnit("generateServerReport", "MessageDrivenProcessingCenter.Yasen;FireDangerIndicesTask", new Dictionary<string, object>() { { "CurrentDate", dates } });
                actionUnit.Source = "Execute";
                actionUnit.FriendlyName = "Показатели пожарной опасности";
                ReferenceCollector.RC.Get<IActionManager>().Execute(actionUnit);
            }
            catch (UIException uiex)
            {
                this.MessageBoxShow(uiex.UIMessage, "Ошибка при печати.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                this.MessageBoxShow("Нераспознанная ошибка при печати. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Обрабатывает команду "Удалить", которая удаляет выбранный список записей.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{d1b4131f-8e34-4ddb-914b-195f3de8956a}</MetaDataID>
        /// <exception cref="Torsalin.Exceptions.UIException">
        /// <MetaDataID>{46d52151-41ef-451d-9859-199d25e64e1c}</MetaDataID>
        /// </exception>
        /// </remarks>
        protected override void DeleteInternal()
        {
            try
            {
                if (this.SelectedItems == null || this.SelectedItems.Count == 0)
                {
                    return;
                }

                var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
                var metList = new List<Meteo>();
                var deletedList = new List<MeteoVM>();

                // The selection and the message boxes are used on the UI thread. Deleting itself
                // goes on after Invoke returns.
                this.Dispatcher.Invoke((Action)(() =>
                   {
                     if (!this.SelectedItems.OfType<MeteoVM>().Any())
                     {
                        this.MessageBoxShow("Для удаления почасовой метеоинформации необходимо удалить метеоинформацию за день", "Уведомление",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                        // This return and the one below leave only the lambda. The code after
                        // Invoke still runs: it saves metList, which may be empty, and reloads the
                        // grid.
                        return;
                     }

                    foreach (var item in this.SelectedItems.OfType<MeteoVM>())
                    {
                        var existMeteoCard = ReferenceCollector.RC.Get<IUIPageManager>().Find(typeof(MeteoCard).FullName, item);

                        if (existMeteoCard != null)
                        {
                            if (existMeteoCard is HeaderedContentControl)
                            {
                                this.MessageBoxShow("Перед удалением закройте соответствующую карточку метеоинформации", "Уведомление",
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                            }

                            // Rows before the first row with an open card are already marked as
                            // deleted and are saved. The rest are skipped.
                            return;
                        }

                        item.Meteo.MarkAsDeleted();
                        metList.Add(item.Meteo);
                        deletedList.Add(item);
                    }
                }));

                // Only rows collected before an open card was found are saved here.
                context.SaveObject(metList);

                // These rows are removed from the local list right away, and then a full reload is
                // started in the background.
                deletedList.ForEach(x => this.meteoList.Remove(x));
                this.UpdateData();
            }
            catch (UIException uiex)
            {
                this.MessageBoxShow(uiex.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                this.MessageBoxShow("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Обрабатывает команду "Добавить", которая отображает карточку для создания новой метеоинформации.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{fce4ab2b-8649-42df-95b2-51336f8e1c0c}</MetaDataID>
        /// <exception cref="Torsalin.Exceptions.UIException">
        /// <MetaDataID>{5d89ee53-f2c4-4a2c-949b-9a94fbc05b9f}</MetaDataID>
        /// </exception>
        /// </remarks>
        protected override void AddInternal()
        {
            try
            {
                var meteoCard = new MeteoCard();
                meteoCard.Initialize(new Tuple<Meteo, Action<Meteo>, CardEditMode>(null, this.UpdateRecords, CardEditMode.Insert));
                ReferenceCollector.RC.Get<IUIPageManager>().Open(meteoCard);
            }
            catch (UIException uiex)
            {
                this.MessageBoxShow(uiex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                this.MessageBoxShow("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Выполняет действия по обновлению данных грида.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{0f4c8e9d-5be0-4518-8941-9a600230f82d}</MetaDataID>
        /// </remarks>
        private void UpdateData()
        {
            // The overlay is shown on the calling thread before the background task starts. It is
            // hidden again either by an early return in RefreshInternal or by the finally block in
            // LoadData.
            this.WaitContainerVisibility = Visibility.Visible;
            Task.Factory.StartNew(this.RefreshInternal);
        }

        /// <summary>
        /// Загружает данные метеоинформации за интервал дат.
        /// </summary>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{3029b25f-b3db-4ed2-a68f-f0ebe3f630e0}</MetaDataID>
        /// <exception cref="Torsalin.Exceptions.UIException">
        /// <MetaDataID>{fd3c02f5-5c28-446c-be51-429bc87d1e2b}</MetaDataID>
        /// </exception>
        /// </remarks>
        private void LoadData()
        {
            // This flag drops a second call while a load is running, instead of queueing it behind
            // the lock. The flag is read and set outside the lock, so two threads that start at
            // the same moment can both pass this check. The lock below then runs their loads one
            // after the other.
            if (this.isBeginLoading)
            {
                return;
            }

            this.isBeginLoading = true;

            lock (this.locker)
            {
                try
                {
                    // Once the first load has started, changing EndDate no longer triggers
                    // UpdateData on its own. Later reloads come only from Refresh or from the card
                    // callbacks.
                    this.isInitialLoading = false;
                    var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();

                    /* Собираем метеоинформацию за интервал дат */
                    var meteoListLoaded = context.GetList<Meteo>(q => q
                           .Include("Meteostation")
                           .Where(x => x.Date >= this.BeginDate && x.Date <= this.EndDate)
                    ).ToList();

                    /* Cобираем guid'ы всех собранных метеостанций */
                    var allMeteostationGuids = meteoListLoaded.Select(t => t.MeteostationId).Distinct().ToList();


                    /* А теперь определим какие из этих станций связаны хотя бы с одним АЛО  */
                    var meteostationGuidsWithoutAlo = allMeteostationGuids.Where(guid =>
                        context.GetList<MeteostationALO>(t => t.Where(p => p.MeteostationId == guid)).Count == 0).ToList();

                    /* Получаем текущий субъект */
                    string terCode = this.priravoAssoc.SubjectCode;

                    /* Получаем ALO только для текущего субъекта */
                    IList<MeteostationALO> res = context.GetList<MeteostationALO>(q => q.Include("alo")
                        .Where(p => allMeteostationGuids.Contains(p.MeteostationId) && p.ALO.Ter.ter1 == terCode));

                    /* Guid'ы метеостанций, привязанных к АЛО текущего субъекта */
                    var allMeteostationGuidsToTer = res.Select(u => u.MeteostationId).ToList();

                    /* Оставляем строки, у которых станция привязана к АЛО текущего субъекта или без привязки к АЛО */
                    meteoListLoaded = meteoListLoaded.Where(x => meteostationGuidsWithoutAlo.Contains(x.MeteostationId) || allMeteostationGuidsToTer.Contains(x.MeteostationId)).ToList();

                    // Получаем приязку метостанций к районам, учитывая также тек. субъект и год.
                    IList<MeteostationTer> metTerColl = context.GetList<MeteostationTer>(q => q.Include("Meteostation").Include("Ter")
                        .Where(p => p.Ter.ter1.Trim() == terCode && p.Ter.Year == this.EndDate.Year));

                    // Hourly data is loaded only for stations linked to a district of the current
                    // subject in the year of EndDate. Only these stations can get padded daily
                    // rows.
                    var allMeteostationGuidsForTer = metTerColl.Select(u => u.MeteostationId).Distinct().ToList();

                    var hourlyEndDate = this.EndDate.Date.AddDays(1);
                    IList<MeteoHourly> meteoHourlyListLoaded = context.GetList<MeteoHourly>(q => q.Include("Meteostation")
                           .Where(x => x.DateUTC >= this.BeginDate && x.DateUTC < hourlyEndDate && allMeteostationGuidsForTer.Contains(x.MeteostationId))).ToList();


                    var allMeteostationGuidsToHourly = meteoHourlyListLoaded.Select(u => u.MeteostationId).Distinct().ToList();

                    // This runs the same query as the one above with the same filter, and replaces
                    // the result list with it.
                    meteoHourlyListLoaded = context.GetList<MeteoHourly>(q => q.Include("Meteostation")
                                                   .Where(x => x.DateUTC >= this.BeginDate && x.DateUTC < hourlyEndDate && allMeteostationGuidsForTer.Contains(x.MeteostationId))).ToList();

                    // Only stations that actually have hourly rows in the range take part in the
                    // padding loop below.
                    var meteostationListLoaded = context.GetList<Meteostation>(q => q.Where(x => allMeteostationGuidsToHourly.Contains(x.MeteostationId))).ToList();

                    DateTime checkDate = this.BeginDate.Date;
                    // The loop is do/while, so the begin date is always checked once.
                    // RefreshInternal only calls LoadData when BeginDate is not after EndDate, so
                    // at least one day is always in range.
                    do
                    {
                        foreach (var checkStation in meteostationListLoaded)
                        {
                            var nw = meteoListLoaded.Where(w => (w.Date == checkDate && w.MeteostationId == checkStation.MeteostationId)).FirstOrDefault();
                            // Hourly readings are matched by DateUTC against a local calendar day,
                            // [checkDate, checkDate + 1 day). A reading near midnight can
                            // therefore count toward the neighbouring day.
                            var nh = meteoHourlyListLoaded.Where(w => w.DateUTC >= checkDate && w.DateUTC < checkDate.AddDays(1) && w.MeteostationId == checkStation.MeteostationId).FirstOrDefault();
                            if (nw == null && nh != null)
                            {
                                Meteo meteoNew = new Meteo { MeteoId = Guid.NewGuid(), MeteostationId = checkStation.MeteostationId, Date = checkDate.Date, IsForecast = false, Meteostation = checkStation };
                                meteoNew.MarkAsAdded();
                                meteoListLoaded.Add(meteoNew);
                            }
                        }

                        // Taking .Date after AddDays keeps the counter at midnight, so the match
                        // on w.Date == checkDate compares whole days.
                        checkDate = checkDate.AddDays(1).Date;
                    } while (checkDate <= this.EndDate.Date);
                    // Преобразуем сущность к ViewModel
                    this.meteoList = new List<MeteoVM>(meteoListLoaded.Count);

                    foreach (var m in meteoListLoaded)
                    {
                        this.meteoList.Add(new MeteoVM(m));
                    }

                    this.UpdateAndSetAloDictionary(this.EndDate);
                }
                catch (UIException uiex)
                {
                    this.MessageBoxShow(uiex.UIMessage, "Ошибка получения списка метеоинформации.", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch (Exception ex)
                {
                    this.MessageBoxShow("Ошибка при отображении списка метеоинформации. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                }
                finally
                {
                    // The wait overlay is always hidden here, whether the load worked or failed.
                    this.WaitContainerVisibility = Visibility.Collapsed;
                    // This is reset in finally, so a failed load still lets the next Refresh run.
                    this.isBeginLoading = false;
                }
            }

        }

        /// <summary>
        /// Делает проверку возможности выполнения метода ShowOnMapInternal.
        /// </summary>
        /// <param name="obj"> The object.</param>
        /// <returns>
        /// true – выполнить разрешается.
        /// </returns>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{c17540ea-004c-4af2-a5cf-0944a6a20fa5}</MetaDataID>
        /// </remarks>
        protected override bool ShowOnMapCanExecute(object obj)
        {
            // Showing on the map needs loaded rows and a selection list, even an empty one.
            // ShowOnMapInternal checks the dates itself.
            return this.meteoList != null && this.meteoList.Count > 0 && this.SelectedItems != null;

        }

        /// <summary>
        /// Выполняет отображение метеоинформации на карте.
        /// </summary>
        /// <param name="parameter">Параметр команды – имя подключения к карте, на которое следует вывести метеоинформацию.</param>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{bd293ee7-2026-43e3-8fcb-7fb9df5dccfa}</MetaDataID>
        /// </remarks>
        protected override void ShowOnMapInternal(object parameter)
        {
            try
            {
                if (!this.meteoList.Any())
                {
                    return;
                }

                var groupedByDateListMeteoVM = this.SelectedItems.OfType<MeteoVM>().GroupBy(o => o.Date.Date);
                var groupedByDateMeteoHourly = this.SelectedItems.OfType<MeteoHourly>().GroupBy(o => o.DateLocal.Date);
                // This fails only when neither daily rows nor hourly rows fall on exactly one
                // date. If either kind does, the check passes.
                if (groupedByDateListMeteoVM.Count() != 1 && groupedByDateMeteoHourly.Count() != 1)
                {
                    this.MessageBoxShow("Отобразить метеоинформацию можно только за один день. Для этого достаточно выделить одну строку за необходимую дату.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                var mapController = this.GetWebMapAsDefaultController(parameter);

                /* Определяем дату и метеостанции по выделенным строкам */
                var selectedDate = DateTime.MinValue;
                var selectedMeteoVM = this.SelectedItems.OfType<MeteoVM>();
                var selectedMeteoHourly = this.SelectedItems.OfType<MeteoHourly>();

                var meteostations = new List<Guid>();
                if (selectedMeteoVM != null && selectedMeteoVM.Any())
                {
                    selectedDate = selectedMeteoVM.FirstOrDefault().Date.Date;
                    meteostations = selectedMeteoVM.Select(o => o.MeteostationId).ToList();

                }

                // When both kinds are selected, the hourly rows override the date and the
                // stations. They use DateLocal here, as the check above groups them by
                // DateLocal.
                if (selectedMeteoHourly != null && selectedMeteoHourly.Any())
                {
                    selectedDate = selectedMeteoHourly.FirstOrDefault().DateLocal.Date;
                    meteostations = selectedMeteoHourly.Select(o => o.MeteostationId).ToList();
                }

                // Only the loaded daily rows are drawn, so a date with no daily row draws nothing.
                var meteoVMList = this.meteoList.Where(x => x.Date.Date == selectedDate && meteostations.Contains(x.MeteostationId)).ToList();
                var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    return;
                }

                // These are detached copies built for drawing. Each copy looks up its station with
                // one query.
                var meteoList = new List<Meteo>(meteoVMList.Select(m => new Meteo()
                {
                    MeteoId = m.MeteoId,
                    MeteostationId = m.MeteostationId,
                    Date = m.Date,
                    KPPONesterov = m.KPPONesterov,
                    KPONesterov = m.KPONesterov,
                    KPPOPV1 = m.KPPOPV1,
                    KPOPV1 = m.KPOPV1,
                    KPPOPV2 = m.KPPOPV2,
                    KPOPV2 = m.KPOPV2,
                    Precipitation = m.Precipitation,
                    Temperature = m.Temperature,
                    DewPoint = m.DewPoint,
                    WindAvg = m.WindAvg,
                    IsForecast = m.IsForecast,
                    Meteostation = context.GetList<Meteostation>(q => q.Where(t => t.MeteostationId == m.MeteostationId)).FirstOrDefault()
                }));

                BoundingBox result = ReferenceCollector.RC.Get<IMapDrawer>().DrawMeteo(mapController, meteoList);

                // An empty box means nothing could be placed, so there is no centering and no
                // confirmation message.
                if (result != BoundingBox.Empty)
                {
                    mapController.CenteringToObject(result);
                }

                if (mapController.MapType == Data.Gis.Model.MapController.MapControllerType.DevExpress)
                {
                    mapController.Refresh();
                }

                if (result != BoundingBox.Empty)
                {
                    this.MessageBoxShow($"Отображена метеоинформация за {selectedDate.ToShortDateString()}", "Информация", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (UIException uiex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(uiex, true);
                this.MessageBoxShow(uiex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                this.MessageBoxShow("При отображении метеоинформации произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Обновляет список АЛО и заполняет поле <see cref="AloDictionary"/> возможными значениями АЛО для выборки.
        /// </summary>
        /// <param name="endDate"> The end date.</param>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{e236774c-a278-4f08-bead-b52c2226cfdc}</MetaDataID>
        /// <exception cref="Torsalin.Exceptions.BusinessProcessException">
        /// <MetaDataID>{e903edad-f9a0-4dd5-99a1-5e555d498e36}</MetaDataID>
        /// </exception>
        /// </remarks>
        private void UpdateAndSetAloDictionary(DateTime endDate)
        {
            var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();

            // заполняем фильтр выбора АЛО
            this.AloDictionary = new List<ALO>() { new ALO() { AloId = this.aloAll, alo_name = "Все", alo_sokr = "Все" } };

            int currentYear = endDate.Year;
            if (this.meteoList != null && this.meteoList.Count > 0)
            {
                /* Надо выбрать только те АЛО, которые связаны с выбранными метеостанциями */
                /* Потому первый простой запрос направлен на получение Guid метеостанций */
                var meteostationGuids = this.meteoList.Select(t => t.MeteostationId).Distinct().ToList();

                var ter = this.priravoAssoc.SubjectCode;
                // If the subject has no Ter record for this year, terObj is null. The next query
                // is then skipped and no ALO of the subject is listed.
                var terObj = context.GetList<Ter>(q => q.Where(o => o.ter1 == ter && o.Year == currentYear)).FirstOrDefault();

                /* А второй зпрос возвращает связь станции с АЛО для выделения такой информации конкретно для текущего субъекта */
                /* И только АЛО для текущих метеостанций */
                var selectedAloList = terObj == null ? null : context.GetList<MeteostationALO>(q => q
                .Include("ALO")
                .Include("ALO.Ter")
                .Where(p => 
                meteostationGuids.Contains(p.MeteostationId) && 
                p.ALO != null && p.ALO.Year == currentYear && 
                p.ALO.Ter != null && p.ALO.Ter.TerId == terObj.TerId));

                /* И получаем список уникальных АЛО отфильтрованных по выбранным метеостанциям */
                if (selectedAloList != null && selectedAloList.Any())
                {
                    var aloList = selectedAloList.Select(s => s.ALO).Distinct().OrderBy(a => a.alo_sokr).ToList();
                    this.AloDictionary.AddRange(aloList);
                }

                // "Не задано" is added at most once, and only when at least one loaded station has
                // no ALO link. The break stops the loop after the first such station is found.
                foreach (var guid in this.meteoList.Select(t => t.MeteostationId).Distinct())
                {
                    if(context.GetList<MeteostationALO>(t => t.Where(p => p.MeteostationId == guid)).Count == 0)
                    {
                        this.AloDictionary.Add(new ALO() { AloId = this.aloNothing, alo_name = "Не задано", alo_sokr = "Не задано" });
                        break;
                    }

                }
            }

            this.RaisePropertyChanged(() => this.AloDictionary);

            if (this.SelectedAlo == null && this.AloDictionary.Count > 0)
            {
                this.SelectedAlo = this.AloDictionary.First();
                this.RaisePropertyChanged(() => this.SelectedAlo);
            }
            else
            {
                // Setting the current value again re-applies the filter to the newly loaded
                // meteoList. The selected instance is kept from the old dictionary, so the filter
                // still matches it by its short name or AloId.
                this.SelectedAlo = this.SelectedAlo;
            }
        }

        /// <summary>
        /// Handles the message 'eventType' from 'publisher'.
        /// </summary>
        /// <param name="eventType">Тип сообщения.</param>
        /// <param name="args">Параметр сообщения</param>
        /// <remarks>
        /// Documentation:
        /// <MetaDataID>{b8a6ed6c-e095-4fdb-890f-6718764900b6}</MetaDataID>
        /// </remarks>
        public void Notify(string eventType, object args)
        {
            if(eventType == "NeedGisMenuUpdate")
            {
                this.RaisePropertyChanged(()=>ShowMenuItems);
            }
        }
    }
}
