/*
 * Backs a card for entering one day of weather data. It builds one editable MeteoVM row per active
 * weather station for a single date, checks the entered values and writes each row back as a Meteo
 * record through the client context. The constructor calls LoadData. In update mode LoadData
 * gathers the stored records of a date plus blank rows for the territory's other stations; in
 * insert mode it builds blank rows for a new date. SaveWithParam, reached through SaveCommand or
 * Save, validates the rows, fills the KPPO and KPO index fields, saves each record and reloads the
 * card. The context, territory code and year that LoadData stores are shared with DateValueChanged
 * and the save path, so LoadData has to run before them.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Priravo.Calculation;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Meteo = Data.Galretia.Model.Old.Meteo;
using MeteoAdjustmentModel = Priravo.Common.Model.MeteoAdjustmentModel;
using Meteostation = Data.Galretia.Model.Old.Meteostation;

namespace Priravo.Controls.MeteoControls.ViewModels
{
    /// <summary>
    /// Вью-модель карточки метеоданных
    /// Выделена из MeteoCardLogic
    /// Логика перенесена прозрачным образом
    /// </summary>
    public class MeteoCardViewModel : ViewModelBase, IPersistable, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        /// <summary>
        /// Обновить колонки данных
        /// </summary>
        private bool updateColumns;
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is the same, so flipping it
        /// from Notify always reaches the view.
        /// </summary>
        public bool UpdateColumns
        {
            get { return updateColumns; }
            set
            {
                updateColumns = value;
                RaisePropertyChanged("UpdateColumns");
            }
        }

        /// <summary>
        /// Dirty (для случая, когда закрывается окно)
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Set to true by the PropertyChanged handler whenever MeteoDate changes, and reset to
        /// false at the end of a successful SaveWithParam; like UpdateColumns it raises on every
        /// set.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                isDirty = value;
                RaisePropertyChanged("IsDirty");
            }
        }

        /// <summary>
        /// Метод для обработки ситуации, когда тихо сохраняются
        /// изменения и список данных должен обновиться (чтобы не затереть
        /// введенные в функции сохранения данные)
        /// </summary>
        private Action<Meteo> updateData;

        /// <summary>
        /// Проводит первичную проверку данных вводимой записи
        /// подготавливает объект к сохранению (но не сохраняет)
        /// Сохранение происходит при выходе из окна
        /// </summary>
        private bool SaveWithParam(bool isUpdateCard = true)
        {
            // Both catch blocks show a message box and return false; IsDirty is then left as it
            // was, so the card still counts as unsaved.
            try
            {
                // The context is fetched again here instead of using the context field, so a save
                // works even if LoadData failed before storing it.
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Невозможно сохранить объект");

                // Validation runs before anything is read or written; on failure ErrorText already
                // holds the reason and nothing is saved.
                if (!ValidateSave())
                    return false;

                // All station-to-scale links, with their Meteoscale loaded, are read once before
                // the loop and filtered in memory for each row.
                var meteoscaleMeteostation = context.GetList<MeteostationMeteoscale>(a => a.Include("Meteoscale")).ToList();

                foreach (var meteoVm in MeteoList)
                {
                    // The Meteo property is reused as the current record of the loop, so after the
                    // loop it holds the last row's record.
                    Meteo = context.GetList<Meteo>(q => q.Where(m => m.MeteoId == meteoVm.MeteoId)).FirstOrDefault();
                    // A row with no stored record by that id gets a new Meteo with a fresh Guid,
                    // carrying the row's station and forecast flag.
                    if (Meteo == null)
                    {
                        Meteo = new Meteo
                                    {
                                        MeteoId = Guid.NewGuid(),
                                        MeteostationId = meteoVm.MeteostationId,
                                        IsForecast = meteoVm.IsForecast
                                    };
                    }

                    // The measured values are always copied from the row; the record's date comes
                    // from the card's MeteoDate and not from the row.
                    Meteo.Precipitation = meteoVm.Precipitation;
                    Meteo.Temperature = meteoVm.Temperature;
                    Meteo.DewPoint = meteoVm.DewPoint;
                    Meteo.Date = MeteoDate;
                    Meteo.WindAvg = meteoVm.WindAvg;

                    // The previous day is compared by day, month and year separately, so the time
                    // of day stored in Date does not matter; for MeteoDate 1 March 2021 it looks
                    // for 28 February 2021 at the same station.
                    DateTime yesterday = MeteoDate.AddDays(-1);
                    var beforeMeteo = context.GetList<Meteo>(q =>
                                                             q.Where(
                                                                 t =>
                                                                 t.MeteostationId == Meteo.MeteostationId &&
                                                                 t.Date.Day == yesterday.Day && t.Date.Month == yesterday.Month &&
                                                                 t.Date.Year == yesterday.Year)).
                        FirstOrDefault();

                    // The adjustment model starts empty and is filled only when an
                    // IAdjustmentSaver is registered; without one, none of the index fields below
                    // are touched, so a new record keeps its defaults and a stored record keeps
                    // its saved values.
                    var adjModel = new MeteoAdjustmentModel();
                    var repo = RC.Get<IAdjustmentSaver>();
                    if (repo != null)
                    {
                        repo.Fill(adjModel);
                        // Only the mode value 2 turns on automatic calculation; every other value
                        // takes the indices typed into the row.
                        if (adjModel.MeteoAuto == 2 /* ST_Auto */)
                        {
                            //автоматический расчет - проставляем значения, которые слали от клиента проигнорированны
                            if (beforeMeteo != null)
                            {
                                // PV1 combines today's precipitation with the previous day's
                                // temperature, dew point and PV1 value, so each day's PV1 builds
                                // on the day before.
                                Meteo.KPPOPV1 = MeteoHelper.KppoPv1(Meteo.Precipitation, beforeMeteo.Temperature,
                                                                    beforeMeteo.DewPoint, beforeMeteo.KPPOPV1);
                                // The Nesterov value uses today's precipitation, temperature and
                                // dew point, carried forward from the previous day's Nesterov
                                // value.
                                Meteo.KPPONesterov = MeteoHelper.KppoNesterov(Meteo.Precipitation, Meteo.Temperature,
                                                                              Meteo.DewPoint,
                                                                              beforeMeteo.KPPONesterov);
                            }
                            else
                            {
                                // With no record for the previous day the chain starts over: PV1
                                // is 0 and the Nesterov value is computed from a starting value of
                                // 0.
                                Meteo.KPPOPV1 = 0;
                                Meteo.KPPONesterov = MeteoHelper.KppoNesterov(Meteo.Precipitation, Meteo.Temperature,
                                                                              Meteo.DewPoint, 0);
                            }
                            // In automatic mode PV2 is always reset to 0, so its KPO value below
                            // is derived from 0.
                            Meteo.KPPOPV2 = 0;

                            // Picks the first scale linked to this station whose range covers the
                            // day of year; for 10 June 2021 (day 161) a scale running from 1 May
                            // (day 121) to 31 August (day 243) matches. A range whose begin day of
                            // year is later than its end day of year never matches, and with no
                            // match null is passed to MeteoHelper.Kpo.
                            Meteoscale meteoscale =
                                meteoscaleMeteostation.Where(p => p.MeteostationId == Meteo.MeteostationId).Select(
                                    m => m.Meteoscale).Where(p =>
                                    MeteoDate.DayOfYear >= p.DateBegin.DayOfYear &&
                                     MeteoDate.DayOfYear <= p.DateEnd.DayOfYear).
                                    FirstOrDefault();

                            // Each KPO value is derived from its matching KPPO value through the
                            // same scale, so these lines must run after the KPPO values are set.
                            Meteo.KPONesterov = MeteoHelper.Kpo(meteoscale, Meteo.KPPONesterov);
                            Meteo.KPOPV1 = MeteoHelper.Kpo(meteoscale, Meteo.KPPOPV1);
                            Meteo.KPOPV2 = MeteoHelper.Kpo(meteoscale, Meteo.KPPOPV2);
                        }
                        else
                        {
                            //иначе - расставляем как было и корректируем масштаб
                            Meteo.KPPOPV1 = meteoVm.KPPOPV1;
                            // In manual mode all six index values come from the row as entered,
                            // with no recalculation.
                            Meteo.KPOPV1 = meteoVm.KPOPV1;
                            Meteo.KPPOPV2 = meteoVm.KPPOPV2;
                            Meteo.KPOPV2 = meteoVm.KPOPV2;
                            Meteo.KPPONesterov = meteoVm.KPPONesterov;
                            Meteo.KPONesterov = meteoVm.KPONesterov;
                        }
                    }                   

                    // Each record is saved on its own inside the loop, so if a later row throws,
                    // the rows before it are already stored.
                    context.SaveObject(Meteo);

                    // Save passes true here, reloading the whole card after each row; SaveExecuted
                    // passes false and reloads once, in its continuation, after the save succeeds.
                    if (isUpdateCard)
                        LoadData(Meteo, CardEditMode.Update);
                }

                // The callback runs once after the loop, with the last record handled, so the
                // caller's list can refresh with the values that were just written.
                if (updateData != null)
                {
                    updateData(Meteo);
                }

                // Reached only when every row has been saved.
                IsDirty = false;
            }
            catch (UIException ex)
            {
                // A UIException carries a message meant for the user and is shown as is; it is not
                // logged.
                ModalMessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK,
                                     MessageBoxImage.Hand);
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception gets a generic message and is written to the log.
                ModalMessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка",
                                     MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Отступ или какие-то действия по отмене ввода
        /// </summary>
        public void Cancel()
        {

        }

        /// <summary>
        /// Непостредственно метеоинформация
        /// </summary>
        public Meteo Meteo { get; set; }

        /// <summary>
        /// Список метеостанций и их метеоинформация
        /// </summary>
        public List<MeteoVM> MeteoList { get; set; }

        /// <summary>
        /// Метеоинформация
        /// </summary>
        private DateTime meteoDate;
        /// <summary>
        /// Raises PropertyChanged only when the date actually changes, which is what lets the
        /// PropertyChanged handler mark the card dirty.
        /// </summary>
        public DateTime MeteoDate
        {
            get
            {
                return meteoDate;
            }
            set
            {
                if (meteoDate != value)
                {
                    meteoDate = value;
                    RaisePropertyChanged("MeteoDate");
                }
            }
        }

        /// <summary>
        /// Заголовок окна
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Режим вставки
        /// </summary>
        public bool CardModeIsInsert { get; set; }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        private string errorText;
        /// <summary>
        /// Cleared by ValidateSave at the start of each validation and filled by the first failing
        /// check or by DateValueChanged.
        /// </summary>
        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                if (errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        /// <summary>
        /// Доступна кнопка сохранения или нет
        /// </summary>
        private bool saveButtonIsEnabled = true;
        /// <summary>
        /// Starts as true; DateValueChanged turns it off when records already exist for the chosen
        /// date.
        /// </summary>
        public bool SaveButtonIsEnabled
        {
            get
            {
                return saveButtonIsEnabled;
            }
            set
            {
                if (saveButtonIsEnabled != value)
                {
                    saveButtonIsEnabled = value;
                    RaisePropertyChanged("SaveButtonIsEnabled");
                }
            }
        }
        /// <summary>
        /// Команда сохранения
        /// </summary>
        private ICommand saveCommand;

        /// <summary>
        /// Created lazily on first access and then reused; running it goes through SaveExecuted.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new RelayCommand(SaveExecuted);
                }

                return saveCommand;
            }
        }

        private ICommand dateValueChangedCommand;

        /// <summary>
        /// Lets the view re-run the existing-data check when the date changes; it uses the context
        /// field, so it needs LoadData to have stored that context first.
        /// </summary>
        public ICommand DateValueChangedCommand
        {
            get
            {
                if (dateValueChangedCommand == null)
                {
                    dateValueChangedCommand = new RelayCommand(DateValueChanged);
                }

                return dateValueChangedCommand;
            }
        }
        /// <summary>
        /// Видимость контейнера с карточкой
        /// </summary>
        private Visibility cardContainerVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts collapsed; no code here changes it.
        /// </summary>
        public Visibility CardContainerVisibility
        {
            get
            {
                return cardContainerVisibility;
            }
            set
            {
                if (cardContainerVisibility != value)
                {
                    cardContainerVisibility = value;
                    RaisePropertyChanged("CardContainerVisibility");
                }
            }
        }
        /// <summary>
        /// Видимость контейнера 'подождите'
        /// </summary>
        private Visibility waitContainerVisibility = Visibility.Collapsed;
        /// <summary>
        /// Made visible by SaveExecuted for the length of a save and collapsed again in its
        /// continuation.
        /// </summary>
        public Visibility WaitContainerVisibility
        {
            get
            {
                return waitContainerVisibility;
            }
            set
            {
                if (waitContainerVisibility != value)
                {
                    waitContainerVisibility = value;
                    RaisePropertyChanged("WaitContainerVisibility");
                }
            }
        }
        
        /// <summary>
        /// In design mode the constructor returns at once, so nothing is loaded and no subscription
        /// is made.
        /// </summary>
        public MeteoCardViewModel(Meteo meteo, Action<Meteo> updateData, CardEditMode mode)
        {
            // design mode
            if (IsInDesignMode)
                return;

            this.updateData = updateData;
            Title = "Метеоинформация за день";
            // Registers for entity-monitor notifications, which arrive in Notify.
            RC.Get<IEntityMonitor>().Subscribe(this);

            LoadData(meteo, mode);
            // The handler is attached only after LoadData, so the MeteoDate set during the first
            // load does not mark the card dirty.
            PropertyChanged += MeteoCardViewModel_PropertyChanged;
        }

        /// <summary>
        /// Следит за изменением связанных полей. 
        /// </summary>
        private void MeteoCardViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a date change marks the card dirty; edits to the rows do not go through this
            // handler.
            if(e.PropertyName == "MeteoDate")
            {
                IsDirty = true;
            }
        }

        /// <summary>
        /// Подготавливает данные. Вызывается вначале
        /// </summary>
        private void LoadData(Meteo meteo, CardEditMode mode)
        {
            try
            {
                // These three fields are set on every load and reused by DateValueChanged and
                // later queries; the territory code filters stations by their territory.
                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
                context = RC.GetContext<YasenOldEntities>();
                territoryCode = priravoAssoc.SubjectCode;

                if (meteo != null)
                    Title = "Метеоинформация за " + meteo.Date.ToShortDateString();

                // Update mode edits an existing day: it starts from the stored records that share
                // the given record's Date value exactly.
                if (mode == CardEditMode.Update)
                {
                    CardModeIsInsert = false;
                    var adj = new CoordinateFormatAdjustmentModel();
                    // The system's current year picks which yearly territory entries are used to
                    // find the stations.
                    currentYear = adj.SystemCurrentYear;

                    if (meteo == null)
                        throw new UIException("Передан нулевой объект");

                    // Only records of active stations are taken, and the comparison on Date
                    // includes the time part.
                    var meteostationsForUpdate = context.GetList<Meteo>(q => q.Include("Meteostation")
                                                                         .Where(t => t.Date == meteo.Date
                                                                                     && t.Meteostation != null &&
                                                                                     t.Meteostation.IsActive)).ToList();
                    // Expects at least one such record, since its date becomes the card's
                    // MeteoDate on the next line.
                    Meteo = meteostationsForUpdate.FirstOrDefault();
                    MeteoDate = Meteo.Date.Date;
                    // Stations that already have a record for the day are listed so that the
                    // territory query below leaves them out, so no station gets two rows.
                    var updateMeteostationGuids =
                        meteostationsForUpdate.Select(s => s.MeteostationId).Distinct().ToList();

                    // Active stations linked to this territory for the current year that have no
                    // record yet for the day; the territory code is compared after trimming the
                    // stored value.
                    var meteostationsForInsert =
                        context.PreQuery<MeteostationTer>().GetListExt<MeteostationTer>(q => q.
                            Include("Meteostation").Include("Ter").
                            Where(t => t.Ter.ter1.Trim() == territoryCode && t.Ter.Year == currentYear &&
                                       t.Meteostation != null && t.Meteostation.IsActive &&
                                       !updateMeteostationGuids.Contains(t.MeteostationId))).Select(
                                           m => m.Meteostation).ToList();
                    // Each of these stations gets a blank record for the same date with a fresh
                    // id, so every station in the territory appears on the card.
                    foreach (Meteostation meteostation in meteostationsForInsert)
                    {
                        var meteoTemp = new Meteo
                                        {
                                            MeteoId = Guid.NewGuid(),
                                            MeteostationId = meteostation.MeteostationId,
                                            Date = MeteoDate,
                                            Meteostation = meteostation
                                        };
                        meteostationsForUpdate.Add(meteoTemp);
                    }

                    // The rows are rebuilt from scratch, so any edits not yet saved are dropped on
                    // reload.
                    MeteoList = new List<MeteoVM>(meteostationsForUpdate.Count);
                    foreach (Meteo m in meteostationsForUpdate)
                    {
                        MeteoList.Add(new MeteoVM(m));
                    }
                }
                else
                {
                    // Insert mode sets up a new day: the date comes from the given record, or
                    // today when none is given.
                    CardModeIsInsert = true;
                    Title = "Метеоинформация за день";
                    // аналог формы, т.е. ни кто не анализирует результат выполнения
                    var adj = new CoordinateFormatAdjustmentModel();
                    currentYear = adj.SystemCurrentYear;
                    if (meteo != null)
                        MeteoDate = meteo.Date;
                    else
                        MeteoDate = DateTime.Now.Date;
                    // Runs the existing-data check at once, so the save button is off from the
                    // start if the day already has records; the context field was set above, which
                    // this call needs.
                    DateValueChanged();

                    var meteostationsForUpdate = new List<Meteo>();
                    // When a record is given, its date's stations are used only as the station
                    // list; their values are not copied.
                    if (meteo != null)
                        meteostationsForUpdate = context.GetList<Meteo>(q => q.Include("Meteostation")
                                                                             .Where(t => t.Date == meteo.Date
                                                                                         && t.Meteostation != null &&
                                                                                         t.Meteostation.IsActive)).ToList
                            ();


                    var updateMeteostationGuids =
                        meteostationsForUpdate.Select(s => s.MeteostationId).Distinct().ToList();

                    var meteostationsForInsert =
                        context.PreQuery<MeteostationTer>().GetListExt<MeteostationTer>(q => q.
                            Include("Meteostation").Include("Ter").
                            Where(t => t.Ter.ter1.Trim() == territoryCode && t.Ter.Year == currentYear &&
                                       t.Meteostation != null && t.Meteostation.IsActive &&
                                       !updateMeteostationGuids.Contains(t.MeteostationId))).Select(
                                           m => m.Meteostation).ToList();
                                           

                    MeteoList = new List<MeteoVM>(meteostationsForInsert.Count + meteostationsForUpdate.Count);

                    // New empty entities are created for those stations, holding only the card's
                    // date and the station.
                    foreach (var meteoTemp in meteostationsForUpdate)
                    {
                        var mVm = context.New<Meteo>();
                        mVm.Date = MeteoDate;
                        mVm.MeteostationId = meteoTemp.MeteostationId;
                        mVm.Meteostation = meteoTemp.Meteostation;

                        MeteoList.Add(new MeteoVM(mVm));
                    }


                    // Territory stations that have no row yet get empty entities too; their own
                    // date is today's, but saving uses MeteoDate anyway.
                    foreach (Meteostation meteostation in meteostationsForInsert)
                    {
                        var m = context.New<Meteo>();
                       
                        m.Date = DateTime.Now.Date;
                        m.MeteostationId = meteostation.MeteostationId;
                        m.Meteostation = meteostation;

                        MeteoList.Add(new MeteoVM(m));
                    }


                }

                // MeteoList has no setter notification, so the change is raised by hand after the
                // list is rebuilt.
                RaisePropertyChanged("MeteoList");

                // An empty list means no station matched, so the user is told to fill in the
                // station reference data and the card stays empty.
                if (MeteoList.Count == 0)
                {
                    ModalMessageBox.Show(
                        "Для занесения метеоинформации необходимо заполнить справочник метеостанций (Справочники\\Справочники метеоинформации\\Метеостанции)." +
                        Environment.NewLine + Environment.NewLine +
                        "Проверьте, указана ли в данном справочнике принадлежность метеостанции к а/о или лесничествам.", "Информация",
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (UIException ex)
            {
                // Load errors are only shown, and for non-UI errors logged; the card stays with
                // whatever state was set before the failure.
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK,
                                     MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка",
                                     MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex);
            }
        }

        /// <summary>
        /// При изменении даты проверяет данные на соответствие.
        /// 
        /// </summary>
        private void DateValueChanged()
        {
            try
            {
                // Looks for any record on exactly MeteoDate, including the time part; only whether
                // at least one exists matters, so the list stops at one.
                var meteos = context.GetList<Meteo>(q => q.Where(t => t.Date == MeteoDate)).Take(1).ToList();
                // A date that already has data blocks saving and tells the user to use the edit
                // path instead.
                if (meteos.Count > 0)
                {
                    ErrorText =
                        string.Format(
                            "За {0} уже имеется метеоинформация. Если хотите её изменить, воспользуйтесь кнопкой \"Редактировать\" в окне \"Метео\".",
                            MeteoDate.ToShortDateString());
                    SaveButtonIsEnabled = false;
                    return;
                }

                // ErrorText is left as it is here; it is cleared on the next validation.
                SaveButtonIsEnabled = true;
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения метеоинформации.", MessageBoxButton.OK,
                                     MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка получения метеоинформации. Подробности в логе.", "Ошибка",
                                     MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex);
            }
        }

        /// <summary>
        /// Инициализьт, чтобы случайно не передали null
        /// </summary>
        protected MeteoCardViewModel()
        {
            // Leaves the context and the other fields unset, so data methods can't be used on an
            // instance built this way.
            waitContainerVisibility = Visibility.Collapsed;
        }

        //ассоциация
        private IPriravoAssociation priravoAssoc;

        //контекст БД
        private IClientContext context;

        //код территории
        private string territoryCode;

        //текущий год
        private int currentYear;

        /// <summary>
        /// Shows the wait overlay, runs the save without a per-row reload and then reloads the card
        /// once.
        /// </summary>
        private void SaveExecuted()
        {
            WaitContainerVisibility = Visibility.Visible;
            // The save and its continuation are queued to the UI thread's synchronization context.
            // The card is reloaded only after a successful save, so unsaved edits stay on the card.
            var uiScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
            System.Threading.Tasks.Task.Factory.StartNew(() => SaveWithParam(false), System.Threading.CancellationToken.None,
                                                         System.Threading.Tasks.TaskCreationOptions.None, uiScheduler).ContinueWith(t =>
                                                                                {
                                                                                    WaitContainerVisibility = Visibility.Collapsed;
                                                                                    // Reading Result does not block here, since the
                                                                                    // continuation starts only after the save task has
                                                                                    // ended.
                                                                                    if (t.Result)
                                                                                        LoadData(Meteo, CardEditMode.Update);
                                                                                }, uiScheduler);
        }

        /// <summary>
        /// Saves with a reload of the card after each row and returns whether every row was saved.
        /// </summary>
        public bool Save()
        { return SaveWithParam(); 
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so only one message shows at
        /// a time; empty (null) fields are allowed. For example, precipitation 120 fails the first
        /// check even if the temperature is also out of range.
        /// </summary>
        private bool ValidateSave()
        {
            ErrorText = "";

            // если есть хоть одна вм (а она должна быть одна), которая не в диапазоне - возвращаем на исправление
            if (MeteoList.Any(m => m.Precipitation != null && (m.Precipitation < 0 || m.Precipitation > 100)))
            {
                ErrorText = "Количество осадков должно быть в пределах от 0 до 100";
                return false;
            }

            // The limits are inclusive: -100 and 70 pass, -100.5 fails.
            if (MeteoList.Any(m => m.Temperature != null && (m.Temperature < -100 || m.Temperature > 70)))
            {
                ErrorText = "Температура должна быть в пределах от -100 до 70";
                return false;
            }

            // Dew point is allowed from -60 to 40, limits included.
            if (MeteoList.Any(m => m.DewPoint != null && (m.DewPoint < -60 || m.DewPoint > 40)))
            {
                ErrorText = "Температура точки росы должна быть в пределах от -60 до 40";
                return false;
            }

            // Average wind is allowed from 0 to 130, limits included.
            if (MeteoList.Any(m => m.WindAvg != null && (m.WindAvg < 0 || m.WindAvg > 130)))
            {
                ErrorText = "Средний ветер должен быть в пределах от 0 до 130";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the first notified entity is looked at; when its adjustments include the meteo key,
        /// UpdateColumns is flipped so the view can rebuild its columns.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, System.Collections.Generic.ICollection<AdjustmentNotification> entities)
        {
            if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CONSTMeteoAdjustmentNotification"))
            {
                // The value is toggled rather than set, so each notification is a change the view
                // will see, whatever the current value is.
                UpdateColumns = !UpdateColumns;
            }
        }
    }
}
