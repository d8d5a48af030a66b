/*
 * Backs a WPF editing form for one flight log record held in FlightLogInternal. The constructor
 * hooks a property-change handler that reports the form as dirty through an injected delegate,
 * then LoadData reads the working year and fills the reference lists. LoadData saves at once when
 * the record has no work plans and no landing points. The private methods edit the record: plan
 * texts, landing points, monthly Nalet units with one NaletWork row per route point, times,
 * distances and weather. Save first copies the view's NaletList back into the record, then
 * SaveInternal refreshes crew and references and passes a save action to CurrentDbWorker.ExecSave.
 */
#region usings

using Priravo.Bkpo.Report;
using Priravo.Bkpo.UI.BortJournalUI;
using Priravo.Bkpo.UI.Common;
using Priravo.Client.Logic;
using Priravo.Report;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Progress;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.Asynchronous;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

#endregion

namespace Priravo.Bkpo.UI.Controls.FlightLogControls
{
    internal partial class FlightLogViewModel : ViewModelBase, IDisposable
    {
        #region Params

        /// <summary>
        /// Starts Hidden and becomes Visible only inside the save action built by SaveInternal; the
        /// SplashVisibility setter raises no change notification.
        /// </summary>
        private Visibility splashVisibility = Visibility.Hidden;
        private bool isLoading;
        /// <summary>
        /// Stays null until the host assigns it, and while it is null SetDirty discards every dirty
        /// report.
        /// </summary>
        private Action<bool> setDirtyMethod;
        /// <summary>
        /// After a save, it receives MonitorEvents.EntityInserted joined with the record ID, but
        /// only when the record's DatoEntry is null.
        /// </summary>
        private Action<object> updateDataContextMethod;
        private RelayCommand printCommand;
        private RelayCommand saveCommand;
        private RelayCommand<object> selectionChangedCommand;
        private RelayCommand addPlanTextCommand;
        private RelayCommand removePlanTextCommand;
        private RelayCommand getNextFireNumberCommand;
        private RelayCommand getKpoCommand;
        private RelayCommand<object> addLandingPointCommand;
        private RelayCommand removeLandingPointCommand;
        private RelayCommand dateChangedCommand;
        private RelayCommand applyWhetherCommand;
        private RelayCommand temperatureChangedCommand;
        private RelayCommand createNaletCommand;
        private RelayCommand naletChangedCommand;
        private ObservableCollection<string> planeCommanderList;
        private ObservableCollection<string> pilotObserverFioList;
        private ObservableCollection<ALO> aloList;
        private ObservableCollection<Marka> planeList;
        private ObservableCollection<Route> routeList;
        private ObservableCollection<string> planTextList;
        private ObservableCollection<RouteSegment> routeSegments;
        private ObservableCollection<Nalet> naletList;
        /// <summary>
        /// The three fields below are typed object but exposed as string through an 'as' cast, so a
        /// non-string value would read back as null.
        /// </summary>
        private object newPlanText;
        private object errorText;
        private object errorNaletText;
        private Data.Galretia.Model.Old.FlightLog flightLogInternal;
        private FlightLogWorkPlan workPlanSelected;
        private RouteSegment routeSegmentSelected;
        private FlightLogLandingPoint landingPointSelected;
        /// <summary>
        /// The 2000 only lasts until LoadData replaces it with the system year or the stored
        /// setting.
        /// </summary>
        private int currentYear = 2000;
        private bool _disposed = false;
        /// <summary>
        /// делегат, который вызывается при изменении состояния объекта для указания грязного состояния
        /// </summary>
        public Action<bool> SetDirtyMethod
        {
            get { return setDirtyMethod; }
            set { setDirtyMethod = value; }
        }
        /// <summary>
        /// делегат для установки параметра для списка в BJUI
        /// </summary>
        public Action<object> UpdateDataContextMethod
        {
            get { return updateDataContextMethod; }
            set { updateDataContextMethod = value; }
        }
        /// <summary>
        /// Видимость контрола прогресса.
        /// </summary>
        public Visibility SplashVisibility
        {
            get { return splashVisibility; }
            set { splashVisibility = value; }
        }
        /// <summary>
        /// Команда выполнения запроса на отображение отчета формуляра.
        /// </summary>
        public RelayCommand PrintCommand
        {
            get { return printCommand; }
            private set { printCommand = value; }
        }
        /// <summary>
        /// Команда сохранения
        /// </summary>
        public RelayCommand SaveCommand
        {
            get { return saveCommand; }
            private set { saveCommand = value; }
        }
        /// <summary>
        /// Команда при выделении полета в списке
        /// </summary>
        public RelayCommand<object> SelectionChangedCommand
        {
            get { return selectionChangedCommand; }
            private set { selectionChangedCommand = value; }
        }
        /// <summary>
        /// Команда для добавления плановой точки полета
        /// </summary>
        public RelayCommand AddPlanTextCommand
        {
            get { return addPlanTextCommand; }
            private set { addPlanTextCommand = value; }
        }
        /// <summary>
        /// Команда для удаления плановой точки полета
        /// </summary>
        public RelayCommand RemovePlanTextCommand
        {
            get { return removePlanTextCommand; }
            private set { removePlanTextCommand = value; }
        }
        /// <summary>
        /// Команда для получения следующего номера задания на выполнение пожара
        /// </summary>
        public RelayCommand GetNextFireNumberCommand
        {
            get { return getNextFireNumberCommand; }
            private set { getNextFireNumberCommand = value; }
        }
        /// <summary>
        /// Команда для получения КПО
        /// </summary>
        public RelayCommand GetKpoCommand
        {
            get { return getKpoCommand; }
            private set { getKpoCommand = value; }
        }
        /// <summary>
        /// Команда для добавления посадочной площадки
        /// </summary>
        public RelayCommand<object> AddLandingPointCommand
        {
            get { return addLandingPointCommand; }
            private set { addLandingPointCommand = value; }
        }
        /// <summary>
        /// Команда для удаления посадочной площадки
        /// </summary>
        public RelayCommand RemoveLandingPointCommand
        {
            get { return removeLandingPointCommand; }
            private set { removeLandingPointCommand = value; }
        }
        /// <summary>
        /// Команда при изменении даты в категориях С,Д
        /// </summary>
        public RelayCommand DateChangedCommand
        {
            get { return dateChangedCommand; }
            private set { dateChangedCommand = value; }
        }
        /// <summary>
        /// Команда вызывается при применении параметров погоды из объекта карты (полигона)
        /// </summary>
        public RelayCommand ApplyWhetherCommand
        {
            get { return applyWhetherCommand; }
            private set { applyWhetherCommand = value; }
        }
        /// <summary>
        /// Команда для изменения температуры
        /// </summary>
        public RelayCommand TemperatureChangedCommand
        {
            get { return temperatureChangedCommand; }
            private set { temperatureChangedCommand = value; }
        }
        /// <summary>
        /// Команда для создания календарной единицы Налета
        /// </summary>
        public RelayCommand CreateNaletCommand
        {
            get { return createNaletCommand; }
            private set { createNaletCommand = value; }
        }
        /// <summary>
        /// Команда для изменения выделенной календарной единицы Налета
        /// </summary>
        public RelayCommand NaletChangedCommand
        {
            get { return naletChangedCommand; }
            private set { naletChangedCommand = value; }
        }
        /// <summary>
        /// Список экипажей положения рабочих мест экипажа
        /// </summary>
        public ObservableCollection<string> PlaneCommanderList
        {
            get { return planeCommanderList; }
            // Each list setter replaces the whole collection and notifies, so bindings pick up the
            // new instance rather than item changes.
            set { planeCommanderList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Список экипажей положения рабочих мест экипажа
        /// </summary>
        public ObservableCollection<string> PilotObserverFioList
        {
            get { return pilotObserverFioList; }
            set { pilotObserverFioList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Список ЗАПАДов
        /// </summary>
        public ObservableCollection<ALO> ALOList
        {
            get { return aloList; }
            set { aloList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Список самолетов
        /// </summary>
        public ObservableCollection<Marka> PlaneList
        {
            get { return planeList; }
            set { planeList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Список маршрутов для ЗАПАДа
        /// </summary>
        public ObservableCollection<Route> RouteList
        {
            get { return routeList; }
            set { routeList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Список плановых точек для ЗАПАДа
        /// </summary>
        public ObservableCollection<string> PlanTextList
        {
            get { return planTextList; }
            set { planTextList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Список сегментов для таблицы по ЗАПАДу
        /// </summary>
        public ObservableCollection<RouteSegment> RouteSegments
        {
            get { return routeSegments; }
            set { routeSegments = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Список календарных ведомостей de facto FlLog
        /// </summary>
        public ObservableCollection<Nalet> NaletList
        {
            get { return naletList; }
            set { naletList = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Запись о полете
        /// </summary>
        public Data.Galretia.Model.Old.FlightLog FlightLogInternal
        {
            get { return flightLogInternal; }
            private set
            {
                // A notification is raised only when a different instance is assigned; assigning
                // the same record again does nothing.
                if (flightLogInternal != value)
                {
                    flightLogInternal = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Новый текст плановой точки
        /// </summary>
        public string NewPlanText
        {
            get { return newPlanText as string; }
            set
            {
                // The field is typed object, so this inequality compares references, and an equal
                // string held in a different instance still raises a notification.
                if (newPlanText != value)
                {
                    newPlanText = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Выбранное рабочее место в таблице
        /// </summary>
        public FlightLogWorkPlan WorkPlanSelected
        {
            get { return workPlanSelected; }
            set
            {
                if (workPlanSelected != value)
                {
                    workPlanSelected = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Выбранный сегмент в таблице
        /// </summary>
        public RouteSegment RouteSegmentSelected
        {
            get { return routeSegmentSelected; }
            set
            {
                if (routeSegmentSelected != value)
                {
                    routeSegmentSelected = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Выбранная посадочная площадка в таблице
        /// </summary>
        public FlightLogLandingPoint LandingPointSelected
        {
            get { return landingPointSelected; }
            set
            {
                if (landingPointSelected != value)
                {
                    landingPointSelected = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Текст ошибки для формуляра полета
        /// </summary>
        public string ErrorText
        {
            get { return errorText as string; }
            set
            {
                if (errorText != value)
                {
                    errorText = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Текст ошибки по календарной единице Налета
        /// </summary>
        public string ErrorNaletText
        {
            get { return errorNaletText as string; }
            set
            {
                if (errorNaletText != value)
                {
                    errorNaletText = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="flLog">Формуляр полета</param>
        public FlightLogViewModel(Data.Galretia.Model.Old.FlightLog flLog)
        {
            // The handler is attached before any assignment, so every later notification passes
            // through SetDirty(true); notifications raised during construction are dropped,
            // because SetDirtyMethod cannot be assigned until the constructor has returned.
            PropertyChanged += FlightLogViewModelPropertyChanged;
            FlightLogInternal = flLog;
            LoadData();
            // Set after LoadData, so the default entry text is in place even when LoadData ran an
            // early save.
            NewPlanText = "АДФЗ-Д-Д";
        }

        #endregion

        #region Загрузка данных

        /// <summary>
        /// Загрузка данных по умолчанию
        /// </summary>
        public void LoadData()
        {
            // The system year is the fallback. A null setting, or one shorter than four
            // characters, keeps that fallback.
            currentYear = DateTime.Now.Year;
            var val = CoreEntities.GetValue<string>("SELECT TOP 1 VALUE FROM SETTING WHERE NAME = 'CurrentYear'");
            if (val != null && val.Length >= 4)
                int.TryParse(val.Substring(0, 4), out currentYear);

            // Reference lists must exist before any later step reads ALO, PlaneList or the crew
            // name lists.
            FillAllList();

            // The view list is filled only when the record's first Nalet already has at least one
            // NaletWork row. Otherwise NaletList stays null, and UpdateNaletList and
            // TemperatureChanged return early.
            if (FlightLogInternal.NaletList.Count > 0 && FlightLogInternal.NaletList[0].NaletWork.Count > 0)
            {
                NaletList = new ObservableCollection<Nalet>(FlightLogInternal.NaletList.AllItems);
                OnPropertyChanged("NaletList");
            }

            // A record with zero work plans and zero landing points is saved right away, so the
            // success or error message box can appear while the view model is still being
            // constructed.
            if (FlightLogInternal.FlightLogWorkPlan.Count + FlightLogInternal.FlightLogLandingPoint.Count == 0)
            {
                Save();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Метод для заполнения базовых таблиц для формуляра
        /// </summary>
        private void FillAllList()
        {
            // Only ALOs that are hidden neither by flag nor by version are listed. If that filter
            // leaves nothing, the full ALO table is used so the list is never empty because of the
            // filter.
            var aloList = new ObservableCollection<ALO>(CoreEntities.ALOes.Where(x => x.HideALO == false && x.HideVersion == false));
            ALOList = aloList.Count > 0 ? aloList : new ObservableCollection<ALO>(CoreEntities.ALOes.ToList());
            OnPropertyChanged("ALOList");

            var fl = FlightLogInternal;
            // A name match against PlanePlaceChangedCommand wins. Without one, the ALO whose ID
            // equals the record's IDALO is used, and ALO can still end up null.
            ALO = PlanePlaceChangedCommand != null ?
                ALOList.FirstOrDefault(x => x.NameALO == PlanePlaceChangedCommand) : null;
            ALO = ALO ?? ALOList.FirstOrDefault(x => x.ID == fl.IDALO);

            var planeList = new ObservableCollection<Marka>(CoreEntities.Markas
                .Where(x => x.IDAirGroup == fl.IDAirGroup));

            // The fallback Where tests the record's bort number, not the candidate row. Every
            // Marka with the record's IDMarka is kept when the record has no bort number
            // (BortNumber null or BortNumber1 empty), and none is kept otherwise.
            PlaneList = planeList.Count > 0 ? planeList : new ObservableCollection<Marka>(CoreEntities.Markas
                .Where(x => x.ID == fl.IDMarka && String.IsNullOrEmpty(fl.BortNumber == null ? null : fl.BortNumber.BortNumber1)));

            OnPropertyChanged("PlaneList");

            // Crew name lists are built on the first call, and rebuilt only when the chosen ALO
            // differs from the record's IDALO.
            if (PlaneCommanderList == null || fl.IDALO != ALO.ID)
            {
                // Names come from other flight logs of the same ALO that have both an air group
                // and a Marka set. The current record is excluded by ID, and duplicates are
                // removed.
                var pilots = CoreEntities.FlightLogs
                    .Where(x => x.ID != fl.ID && x.IDALO == ALO.ID && x.IDAirGroup != null && x.IDMarka != null)
                    .Select(x => x.PilotInCommand.FIO).Distinct();

                var observers = CoreEntities.FlightLogs
                    .Where(x => x.ID != fl.ID && x.IDALO == ALO.ID && x.IDAirGroup != null && x.IDMarka != null)
                    .Select(x => x.PilotObserver.FIO).Distinct();

                // Null and empty names are dropped before the collections are built.
                PlaneCommanderList = new ObservableCollection<string>(pilots.Where(x => String.IsNullOrEmpty(x) == false));
                PilotObserverFioList = new ObservableCollection<string>(observers.Where(x => String.IsNullOrEmpty(x) == false));
            }
        }

        /// <summary>
        /// Обновление календарной единицы Нележа
        /// </summary>
        private void UpdateNaletList()
        {
            // Keeps the view list and the record's Nalet list in step. A view item whose ID is in
            // the record is swapped for the record's instance, and a view item missing from the
            // record is appended to it. For example, view [A, B] and record [A'] (same ID as A)
            // become view [A', B] and record [A', B].
            if (NaletList == null)
                return;

            // Writing NaletList[i] replaces an element in place and leaves the count unchanged, so
            // indexing stays valid during the loop.
            for (int i = 0; i < NaletList.Count; i++)
            {
                bool notFound = true;
                for (int j = 0; j < FlightLogInternal.NaletList.Count; j++)
                {

                    if (NaletList[i].ID == FlightLogInternal.NaletList[j].ID)
                    {
                        NaletList[i] = FlightLogInternal.NaletList[j];
                        notFound = false;
                        break;
                    }
                }
                if (notFound)
                {
                    FlightLogInternal.NaletList.Add(NaletList[i]);
                }
            }
        }

        /// <summary>
        /// Метод, вызываемый, когда для маршрута в ComboBox изменяется выделенное значение
        /// </summary>
        /// <param name="o"></param>
        private void RouteCmbSelectionChanged(object o)
        {
            // A null selection leaves the record's route fields untouched; otherwise the route's
            // name and both route texts are copied onto the record.
            if (o == null)
                return;

            var route = o as Route;

            var flLog = FlightLogInternal;
            flLog.RouteText = route.RouteText;
            flLog.RouteName = route.RouteName;
            flLog.RouteSemanticText = route.RouteSemanticText;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Метод для добавления плановой точки полета
        /// </summary>
        private void AddPlanText()
        {
            // Null or empty input adds nothing, otherwise the text is stored upper-cased, for
            // example "abc" becomes "ABC". The input field is cleared in both cases.
            if (String.IsNullOrEmpty(NewPlanText) == false)
                PlanTextList.Add(NewPlanText.ToUpper());
            NewPlanText = null;
        }
        /// <summary>
        /// Метод для удаления плановой точки полета
        /// </summary>
        private void RemovePlanText()
        {
            // Does nothing when the list is empty; otherwise it removes by the value of the last
            // entry.
            if (PlanTextList.Count > 0)
                PlanTextList.Remove(PlanTextList[PlanTextList.Count - 1]);
        }
        /// <summary>
        /// Метод для добавление посадочной точки
        /// </summary>
        /// <param name="o">КПО</param>
        private void AddLandingPoint(object o)
        {
            if (o == null)
                return;

            // Any non-null argument must be a RouteIandIP, because the direct cast throws
            // InvalidCastException for other types.
            var riAndIp = (RouteIandIP)o;

            var island = riAndIp.IP.Island;

            var addedLandingPoint = new Data.Galretia.Model.Old.FlightLogLandingPoint();
            // The new point gets its own ID and the Added state, so the record carries it as a new
            // child row.
            addedLandingPoint.SetIDTO();
            addedLandingPoint.SetEntityState(Data.Galretia.Model.Old.ObjectState.Added);
            addedLandingPoint.State = "П";
            addedLandingPoint.IDFlightLog = FlightLogInternal.ID;
            addedLandingPoint.OKAY = riAndIp.Okay;
            addedLandingPoint.RouteIandIP = riAndIp;
            // A missing latitude (PNTY) or longitude (PNTX) on the route point becomes 0 rather
            // than null.
            addedLandingPoint.Lat = (decimal)(riAndIp.IP.PNTY == null ? 0 : (double)riAndIp.IP.PNTY);
            addedLandingPoint.Lon = (decimal)(riAndIp.IP.PNTX == null ? 0 : (double)riAndIp.IP.PNTX);
            if (island != null)
            {
                addedLandingPoint.OrdRemotePnt =
                    island.IslandDistance == null ? (decimal)0 : (decimal)island.IslandDistance;
                // A null island time gives an empty string. Otherwise the first five characters of
                // its text are kept, so "01:30:00" becomes "01:30", and a text shorter than five
                // characters makes Substring throw.
                addedLandingPoint.OrdRemotePntTime =
                    island.IslandTime == null ? "" : island.IslandTime.ToString().Substring(0, 5);
            }
            addedLandingPoint.StateClass = riAndIp.RIType;
            // The counting date is taken from the flight date at the moment of adding, and later
            // changes to the flight date do not update it.
            addedLandingPoint.DateCounting = FlightLogInternal.FlightDate;
            addedLandingPoint.ALO = riAndIp.ALOStart;

            FlightLogInternal.FlightLogLandingPoint.Add(addedLandingPoint);
        }
        /// <summary>
        /// Метод для удаления выделенной посадочной площадки
        /// </summary>
        private void RemoveLandingPoint()
        {
            // A selected point is removed only when no NaletWork rows hang on it. A point with
            // work rows, or no selection at all, leaves the list unchanged.
            if (LandingPointSelected != null && LandingPointSelected.NaletWork.Count == 0)
                FlightLogInternal.FlightLogLandingPoint.Remove(LandingPointSelected);
        }
        /// <summary>
        /// Метод для сохранения формуляра полета
        /// </summary>
        private void Save()
        {
            // Runs before saving so that Nalets created only in the view list reach the record and
            // are saved with it.
            UpdateNaletList();

            try
            {
                // The success message, the insert notification and SetDirty(false) follow only
                // when SaveInternal returns without an exception. A thrown exception shows its
                // message and leaves the dirty state as it was.
                SaveInternal();
                MessageBoxPop.ShowRus("Сохранение успешно");
                if (FlightLogInternal != null && FlightLogInternal.DatoEntry == null && UpdateDataContextMethod != null)
                    UpdateDataContextMethod(MonitorEvents.EntityInserted + FlightLogInternal.ID);
                // Clearing dirty comes after SaveInternal's own notifications, which the handler
                // had just turned into dirty reports.
                SetDirty(false);
            }
            catch (Exception e)
            {
                MessageBoxPop.ShowRus("Вознимка ошибка при сохранении:\r\n" + e.Message);
            }
        }

        private void SaveInternal()
        {
            // Crew values held by the view model are written into the record before anything is
            // sent.
            var flLog = FlightLogInternal;

            flLog.SetPilotCommander(PilotCommander);
            flLog.SetPilotCommander2(PilotCommander2);
            flLog.SetSecondCrewCommander(SecondCrewCommander);

            flLog.SetPilotObserver(PilotObserver);
            flLog.SetPilotObserver2(PilotObserver2);
            flLog.SetSecondCrewObserver(SecondCrewObserver);

            // The modify time is local time shifted by CoreEntities.TimeDifference, and it is
            // stamped again after ExecSave is called.
            flLog.ModifyDate = DateTime.Now + CoreEntities.TimeDifference;
            flLog.PlaneCommander = PlanePlaceChangedCommand;
            // Re-points TD4, ALO and Marka at context instances before the record is serialised.
            CheckFlightLog();
            OnPropertyChanged();
            // Relies on the order of CompleteEntityState: any value at or above Added counts as
            // creation, and lower values count as a change.
            var entityMonitorEvent = FlightLogInternal.CompleteEntityState >= CompleteEntityState.Added ?
                EntityMonitorEvent.Creation : EntityMonitorEvent.Change;

            // For creation, balf stays null and SavingAsync receives null. Only the change path
            // builds an update action.
            Action<IProgressWrapping> balf = null;
            if (entityMonitorEvent == EntityMonitorEvent.Change)
            {
                // Before the snapshot, the change path marks the record as locked with
                // LockWritePrefix joined with HostId.
                flLog.LockInfo = LockWritePrefix + HostId;

                // The exchange object is built here, before the action runs, and the action sends
                // this object, not a rebuild of the live record at run time.
                var completeFl = flLog.BuildEntireEntityExchange();
                var modifyLandingPoints = new List<Guid>();
                var modifyWorkPl = new List<Guid>();
                // A stored snapshot of the landing point means an edit was pending. The current
                // point is found through LandingPointSelected's ID, so the selection must still be
                // set while landPntBeforeMod is non-null.
                if (landPntBeforeMod != null)
                {
                    var currentPoint = (from x in flLog.FlightLogLandingPoint where x.ID == LandingPointSelected.ID select x).FirstOrDefault();
                    // Only a point that differs from its snapshot has its ID sent as modified; an
                    // unchanged point adds nothing.
                    if (!CompleteEntity<FlightLogLandingPoint>.EntitiesAreEqual(currentPoint, landPntBeforeMod))
                    {
                        modifyLandingPoints.Add(currentPoint.ID);
                    }
                }

                if (workPlBeforeMod != null)
                {
                    // Work plans follow the same rule, matched through WorkPlanSelected's ID and
                    // compared with workPlBeforeMod.
                    var currentPoint = (from x in flLog.FlightLogWorkPlan where x.ID == WorkPlanSelected.ID select x).FirstOrDefault();
                    if (!CompleteEntity<FlightLogWorkPlan>.EntitiesAreEqual(currentPoint, workPlBeforeMod))
                    {
                        modifyWorkPl.Add(currentPoint.ID);
                    }
                }
                // The snapshots are cleared after comparison, so the next save compares only
                // against snapshots taken after this one.
                landPntBeforeMod = null;
                workPlBeforeMod = null;

                // The deferred work shows the progress control and sends the whole record together
                // with the IDs of the changed landing points and work plans.
                balf = progress =>
                {
                    SplashVisibility = Visibility.Visible;
                    FlightLogLogic.UpdateFlightLogEntire(completeFl, modifyLandingPoints, modifyWorkPl);
                };
            }

            // SaveCommand is passed with the work and a completion callback. When the window is
            // marked as closing, the callback warns the user and clears WindowIsClosing.
            CurrentDbWorker.ExecSave(SaveCommand, () => SavingAsync(balf),
                (x, y) =>
                {
                    SaveCallback(entityMonitorEvent);
                    if (WindowIsClosing)
                    {
                        MessageBoxResult messageBoxResult =
                            MessageBoxPop.BoxRus("Внесены непоправимые данные.\r\n" +
                            "Перед закрытием нужно все сохранить",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        WindowIsClosing = false;
                    }
                });

            flLog.ModifyDate = DateTime.Now + CoreEntities.TimeDifference;
        }

        /// <summary>
        /// обновление других участников за исключением сохраняющего
        /// </summary>
        /// <param name="entityMonitorEvent"></param>
        private void SaveCallback(EntityMonitorEvent entityMonitorEvent)
        {
        }

        /// <summary>
        /// Печать формуляра полета
        /// </summary>
        private void PrintInternal()
        {
            // A report is built from the record and the data context only when a record is
            // present; otherwise printing does nothing.
            var dc = CoreEntities;

            if (FlightLogInternal != null)
                BeginReportingAsync(new FlightLogReport(FlightLogInternal, dc).CreateReport());
        }
        /// <summary>
        /// Метод для установки грязного состояния формуляра
        /// </summary>
        /// <param name="dirty">Состояние</param>
        private void SetDirty(bool dirty)
        {
            // With no delegate assigned, dirty reports are silently ignored.
            if (SetDirtyMethod == null)
                return;
            SetDirtyMethod(dirty);
        }
        /// <summary>
        /// Метод для заполнения Нежи всех календарных единиц
        /// </summary>
        /// <param name="segm"></param>
        /// <param name="bjLogic"></param>
        /// <param name="temp"></param>
        private void SetHbezprToSegment(RouteSegment segm, BortJournalLogic bjLogic, double temp)
        {
            // Loops over every Avt of the segment's route point. Each pass writes into the same
            // NaletWork rows (same Nalet, same segment ID), so the last Avt's value is the one
            // that remains: values 120 and then 0 leave 0.
            foreach (var item in segm.RoutePoint.Avt)
            {
                var avt = item;
                // The bort journal is looked up by the flight log's ID. When none exists, the
                // whole method returns and leaves the remaining Avt entries unprocessed.
                var bJMif = CoreEntities.BortJournals.FirstOrDefault(x => x.ID == FlightLogInternal.ID);
                if (bJMif == null)
                    return;

                var mf = bjLogic.GetMarshArhive
                    (avt.ID, (Guid)bJMif.IDMarshArhive, MarshTypeEnum.EliminatingHighObstructions);

                // Without an archive entry, H stays 0, and 0 is still written to the selected
                // Nalets.
                double H = 0;
                if (mf != null)
                {
                    // The computed value is rounded to a whole number, for example 143.6 becomes
                    // 144.
                    H = BJCalc.CalcHbezpr(temp, mf);
                    H = Math.Round(H, 0);
                }
                // Only Nalets selected in the calendar are written. A NaletWork row for this
                // segment is created when it is missing.
                foreach (var nal in NaletList.Where(x => x.SelectedInCalendar))
                {
                    var naletWork = CoreEntities.CreateNaletWorkIfNotExist(nal, segm.ID);
                    naletWork.Hbezpr = (decimal)H;
                }
            }
        }
        /// <summary>
        /// Применение параметров погоды из объекта карты (полигона)
        /// </summary>
        /// <param name="pnt">Посадочная площадка</param>
        private void SetWheatherToLandPoint(FlightLogLandingPoint pnt)
        {
            // Without a selected weather object the landing point is left unchanged.
            if (WhetherSelected == null)
                return;

            pnt.WeatherDate = FlightLogInternal.FlightDate;
            pnt.TZ = WhetherSelected.TemperatureGround;
            // H0 receives Height1 multiplied by 100, so 15 becomes 1500.
            pnt.H0 = (double)WhetherSelected.Height1 * 100;
            pnt.TH1 = WhetherSelected.Temperature;
            pnt.Height = WhetherSelected.Height2;
            pnt.WindDirection = (short)WhetherSelected.WindDirection;
            pnt.WindSpeed = WhetherSelected.WindSpeed;
            // A null forecast reliability keeps the point's existing Reliab value instead of
            // clearing it.
            if (WhetherSelected.ReliabilityOfForecast != null)
                pnt.Reliab = WhetherSelected.ReliabilityOfForecast;

            pnt.RFC = WhetherSelected.RFC;
            // Composition is divided by 10 in decimal arithmetic, so 7 becomes 0.7.
            pnt.DHG = (decimal)((decimal)WhetherSelected.Composition / 10);
        }
        /// <summary>
        /// Установка времени восхода/захода для посадочной площадки
        /// </summary>
        /// <param name="landPnt"></param>
        private void CalcSunRise(FlightLogLandingPoint landPnt)
        {
            if (landPnt == null)
                return;

            // The offsets measure how far the landing point lies from its route point, in latitude
            // and in longitude.
            var dlat = (double)landPnt.Lat - (double)landPnt.RouteIandIP.RoutePoint.PNTY;
            var dlon = (double)landPnt.Lon - (double)landPnt.RouteIandIP.RoutePoint.PNTX;

            var objDate = FlightLogInternal.FlightDate;
            // Sunrise and sunset are computed at the route point's coordinates for the flight
            // date, not at the landing point's own coordinates.
            var sunR = CalcLogic.GetSunriseSunset((double)landPnt.RouteIandIP.RoutePoint.PNTY, (double)landPnt.RouteIandIP.RoutePoint.PNTX, objDate);

            // Both conditions must hold, so day 20 of month 8 takes this branch while day 10 of
            // month 9 takes the other one.
            if (objDate.Month >= 8 && objDate.Day > 15)
            {
                // The latitude offset widens the window before the computed time: |dlat| of 3
                // gives 2.55, which rounds to 3 hours.
                landPnt.FromOTime = sunR - new TimeSpan((int)Math.Round(Math.Abs(dlat) * 0.85), 0, 0);
                landPnt.ToOTime = sunR + new TimeSpan(0, 0, 0);
            }
            else
            {
                landPnt.FromOTime = sunR - new TimeSpan(0, 0, 0);
                // In the other branch the longitude offset widens the window after the computed
                // time instead, for example |dlon| of 1 gives 0.85, which rounds to 1 hour.
                landPnt.ToOTime = sunR + new TimeSpan((int)Math.Round(Math.Abs(dlon) * 0.85), 0, 0);
            }
        }
        /// <summary>
        /// Вроде почему-то ссылка на параметр по умолчанию теряется, поэтому тут вручную восстанавливаем
        /// </summary>
        private void CheckFlightLog()
        {
            // Each reference is replaced only when the context finds a row with the stored ID, so
            // a failed lookup keeps the current value.
            var d4 = CoreEntities.TD4.FirstOrDefault(x => x.ID == FlightLogInternal.IDTD4);
            if (d4 != null)
                FlightLogInternal.TD4 = d4;

            var aloFlLog = CoreEntities.ALOes.FirstOrDefault(x => x.ID == FlightLogInternal.IDALO);
            if (aloFlLog != null)
                FlightLogInternal.ALO = aloFlLog;

            // Marka is looked up only when the record already holds one, using that instance's ID
            // rather than a separate ID field.
            if (FlightLogInternal.Marka != null)
            {
                var plane = CoreEntities.Markas.FirstOrDefault(x => x.ID == FlightLogInternal.Marka.ID);
                if (plane != null)
                    FlightLogInternal.Marka = plane;
            }
        }
        /// <summary>
        /// Создание календарной единицы Налета
        /// </summary>
        private void CreateNalet()
        {
            // When the validator display returns false, nothing is created and the error text is
            // left unchanged.
            if (foErrorNalet.Display(CreateNewNaletValidator()) == false)
                return;

            ErrorNaletText = null;

            var nastrDate = CoreEntities.TimeOfEntry;
            // A unit always covers a whole month and is dated on its first day, built from the
            // chosen year and month.
            var naletDate = new DateTime(Convert.ToInt32(CurrentYearCommand), Convert.ToInt32(CurrentMonthCommand), 1);
            var nal = FlightLogInternal.NaletList.FirstOrDefault(
                x => x.MonthOfDate == Convert.ToInt32(CurrentMonthCommand)
                     && x.YearOfDate == Convert.ToInt32(CurrentYearCommand)
                     && x.NaletDate == naletDate
            );

            // A new unit is built only when none exists for that month. Any existing unit is
            // reused, and the list refresh below still runs.
            if (nal == null)
            {
                // Only the new unit stays selected in the calendar, because all previously
                // selected view items are cleared.
                if (NaletList != null)
                    foreach (var item in NaletList.Where(x => x.SelectedInCalendar))
                        item.SelectedInCalendar = false;

                var naletWorkList = new List<NaletWork>();
                var fl = FlightLogInternal;
                // Union collects the Avt entries of the route points behind the landing points and
                // work plans and drops duplicates, so each gets exactly one NaletWork row.
                var avts = fl.FlightLogLandingPoint
                    .SelectMany(y => y.RouteIandIP.RoutePoint.Avt)
                    .Union(fl.FlightLogWorkPlan.SelectMany(y => y.RoutePoint.Avt));

                foreach (var item in avts)
                {
                    var naletWork = new NaletWork();
                    naletWork.SetIDTO();
                    naletWork.SetEntityState(Data.Galretia.Model.Old.ObjectState.Added);
                    naletWork.IDRoutePoint = item.IDRoutePoint;
                    naletWork.IDFlightLog = FlightLogInternal.ID;
                    naletWork.Axis = item.Azim;
                    // An Avt that has landing points gets Hpr 225 and the entry time as
                    // DateNedoLet. Otherwise its first work plan decides: HTek 0 gives 300 and any
                    // other value gives 225. With no work plan, FirstOrDefault gives 0.
                    if (item.FlightLogLandingPoint.Count > 0)
                    {
                        naletWork.Hpr = item.FlightLogLandingPoint
                            .Select(s => (decimal)225).FirstOrDefault();
                        naletWork.DateNedoLet = CoreEntities.TimeOfEntry;
                    }
                    else
                    {
                        naletWork.Hpr = item.FlightLogWorkPlan
                            .Select(s => s.HTek == 0 ? 300 : (decimal)225).FirstOrDefault();
                    }
                    naletWork.IkoTD = 0;
                    naletWorkList.Add(naletWork);
                }
                var date = naletDate;

                var alo = ALO;

                nal = new Nalet
                {
                    ID = Guid.NewGuid(),
                    IDFlightLog = FlightLogInternal.ID,
                    NaletDate = naletDate,
                    SelectedInCalendar = true,
                };

                // Crew counts are copied from the chosen ALO. Without an ALO they keep their
                // defaults.
                if (alo != null)
                {
                    nal.NCom1 = 1;
                    nal.NCom2 = alo.NumCrew1;
                    nal.NCom3 = alo.NumCrew2;
                    nal.NCom4 = alo.NumCrew3;
                }
                nal.NaletWork.AddRange(naletWorkList);
                nal.YearOfDate = date.Year;
                nal.MonthOfDate = date.Month;

                FlightLogInternal.NaletList.Add(nal);

                // Save syncs NaletList into the record first, and the new unit is already in the
                // record's list, so it is saved with the record.
                Save();
            }

            // The cutoff is the last day of the month before the entry time, so an entry in month
            // 5 keeps units dated from the last day of month 4 onward. Older units are kept only
            // when they have work rows.
            nastrDate = new DateTime(nastrDate.Year, nastrDate.Month, 1).AddDays(-1);
            var nastrDate1 = CoreEntities.TimeOfEntry;
            NaletList = new ObservableCollection<Nalet>
                (FlightLogInternal.NaletList.AllItems.Where(x => x.NaletDate >= nastrDate || x.NaletWork.Count > 0 || x.NaletDate >= nastrDate1));
            foreach (var item in NaletList)
            {
                // Each unit's work rows are filtered by a condition text on its own ID.
                item.NaletWork.DefaultViewCondition = "IDNalet == " + item.ID;
            }

            // The calendar month of the chosen unit is marked green after every day's green flag
            // has been cleared; when that month is not in the calendar, nothing is marked.
            var val = CalendarListForYear.FirstOrDefault(x => x.CurrentMonth == naletDate.Month && x.Year == naletDate.Year);

            if (val != null)
            {
                foreach (var item in CalendarListForYear)
                    foreach (var item2 in item.Days)
                        item2.BackgroundGreen = false;

                val.BackgroundGreen = true;
            }

            OnPropertyChanged("NaletList");
        }
        /// <summary>
        /// Обновление/создание календарной единицы Налета
        /// </summary>
        private void NaletChanged()
        {
            // When validation fails and a month is chosen, the view falls back to that month's
            // fourth day. CalendarListForYear must hold the months in order from index 0, so month
            // 3 reads index 2, and each month must have at least four days.
            if (foErrorNalet.Display(CurrentMonthChangedValidator()) == false)
            {
                if (CurrentMonthCommand != null)
                {
                    var monthInt = Convert.ToInt32(CurrentMonthCommand);
                    foreach (var item in CalendarListForYear)
                        foreach (var item2 in item.Days)
                            item2.IsSelected = false;
                    CalendarListForYear[monthInt - 1].Days[3].IsSelected = true;
                    var ncl = CalendarListForYear[monthInt - 1];
                    NaletDateCommand = new DateTime(ncl.Year, ncl.CurrentMonth, ncl.Days[3].DayNumber);
                    OnPropertyChanged("NaletDateCommand");
                }
                // After a failed validation the method stops, leaving NaletList and the green
                // marks unchanged.
                return;
            }

            foreach (var item in CalendarListForYear)
                foreach (var item2 in item.Days)
                    item2.BackgroundGreen = false;

            // Joining with "" turns a null value into an empty string, so the check passes only
            // when both year and month have text.
            if (String.IsNullOrEmpty(CurrentYearCommand + "") == false
                && String.IsNullOrEmpty(CurrentMonthCommand + "") == false)
            {
                var naletDate = NaletDateCommand;
                var val = CalendarListForYear.FirstOrDefault(x => x.CurrentMonth == naletDate.Month && x.Year == naletDate.Year);

                if (val != null)
                {
                    foreach (var item in CalendarListForYear)
                        foreach (var item2 in item.Days)
                            item2.BackgroundGreen = false;

                    val.BackgroundGreen = true;
                }

                // After highlighting by NaletDateCommand, the date is rebuilt as the first of the
                // chosen month, which is how units are dated.
                naletDate = new DateTime(Convert.ToInt32(CurrentYearCommand), Convert.ToInt32(CurrentMonthCommand), 1);
                if (NaletList != null)
                    foreach (var item in NaletList)
                        item.SelectedInCalendar = false;

                // An existing unit for the month is simply selected, and NaletList keeps its
                // content.
                var current = FlightLogInternal.NaletList.FirstOrDefault(x => x.NaletDate == naletDate);
                if (current != null)
                    current.SelectedInCalendar = true;
                else
                {
                    // Without a matching unit, the view shows the earliest later, non-deleted
                    // units instead. From units in months 6, 6 and 8, both month-6 units are kept,
                    // because no other unit is dated earlier.
                    var currentNalets = FlightLogInternal.GetValueList(x => !x.IsDeleted && x.NaletDate > naletDate);
                    currentNalets = new List<Nalet>(currentNalets.Where(x => !currentNalets.Any(y => y.NaletDate < x.NaletDate)));

                    if (NaletList != null)
                        NaletList.Clear();
                    NaletList = new ObservableCollection<Nalet>(currentNalets);
                    ErrorNaletText = "Ошибка: календарной единицы не существует!";
                }
            }

            OnPropertyChanged();
        }
        /// <summary>
        /// Дата в категориях С,Д изменена
        /// </summary>
        private void DateChanged()
        {
            // Runs only for a selected work plan whose State, lower-cased, equals one of the two
            // compared codes and whose remote-point time text is non-empty.
            if (WorkPlanSelected != null && (WorkPlanSelected.State.ToLower() == "с"
                || WorkPlanSelected.State.ToLower() == "д") && WorkPlanSelected.OrdRemotePntTime != null
                && WorkPlanSelected.OrdRemotePntTime != "")
            {
                // 100 is the speed used when neither an ALO speed nor an indicator-based speed is
                // found.
                decimal speed = 100;
                TimeSpan time;
                var flightDate = FlightLogInternal.FlightDate;
                DateTime startDate, stopDate;
                // The start time joins the flight date with the hour and minute taken from
                // FromOTime.
                startDate = new DateTime(flightDate.Year, flightDate.Month, flightDate.Day, GetHour(WorkPlanSelected.FromOTime), GetMinute(WorkPlanSelected.FromOTime), 0);

                var aloLogic = new ALOLogic();
                var aloSpeed = aloLogic.GetALOSpeed(WorkPlanSelected.RoutePoint.ID, FlightLogInternal.FlightDate);

                if (aloSpeed != null)
                    speed = (decimal)aloSpeed.IndicatorSpeed;

                TimeSpan? aloStayTime = null;
                // Stay time comes from the work plan's own ALO first, and from the record's ALO
                // when the work plan has none.
                if (WorkPlanSelected.ALO != null)
                    aloStayTime = WorkPlanSelected.ALO.ALOStayTime;
                else if (FlightLogInternal.ALO != null)
                    aloStayTime = FlightLogInternal.ALO.ALOStayTime;

                if (aloStayTime != null)
                {
                    var departureDate = startDate - (TimeSpan)aloStayTime;

                    WorkPlanSelected.ALOEntryTime = departureDate;
                    // Departure is entry plus GVP hours, converted to minutes, so a GVP of 1.5
                    // adds 90 minutes.
                    WorkPlanSelected.ALODepartureTime = departureDate.AddMinutes((double)(WorkPlanSelected.GVP * 60));
                }

                if (WorkPlanSelected.State.ToLower() == "с")
                {
                    // For the first code, the segment time is derived from the stored distance and
                    // the split time text, and the speed comes from the work plan ALO's indicator
                    // when one is present.
                    time = CalcTimeRouteSegment(WorkPlanSelected.OrdRemotePnt, (decimal)WorkPlanSelected.OrdRemotePntTime.Split(':').ToSignificant());
                    if (WorkPlanSelected.ALO != null)
                    {
                        if (WorkPlanSelected.ALO.AloIndicaor != null)
                        {
                            speed = CalcIndicatedSpeed(
                                (int)WorkPlanSelected.ALO.AloIndicaor.BortTemperature1,
                                (int)WorkPlanSelected.ALO.AloIndicaor.KUB1,
                                WorkPlanSelected.ALO.AloIndicaor.TemperatureBort,
                                WorkPlanSelected.ALO.AloIndicaor.Height,
                                (short)WorkPlanSelected.ALO.AloIndicaor.TypeVerification,
                                time);
                        }
                    }
                }
                else
                {
                    stopDate = new DateTime(flightDate.Year, flightDate.Month, flightDate.Day, GetHour(WorkPlanSelected.ToOTime), GetMinute(WorkPlanSelected.ToOTime), 0);
                    // For the other code, the segment time is the span from FromOTime to ToOTime
                    // on the flight date: 10:00 to 11:30 gives 1.5 hours. The speed then comes
                    // from the indicator of the ALO returned with the speed lookup.
                    time = stopDate - startDate;

                    if (aloSpeed != null)
                    {
                        if (aloSpeed.ALO.AloIndicaor != null)
                        {
                            speed = CalcIndicatedSpeed(
                                (int)aloSpeed.ALO.AloIndicaor.BortTemperature1,
                                (int)aloSpeed.ALO.AloIndicaor.KUB1,
                                aloSpeed.ALO.AloIndicaor.TemperatureBort,
                                aloSpeed.ALO.AloIndicaor.Height,
                                (short)aloSpeed.ALO.AloIndicaor.TypeVerification,
                                time);
                        }
                    }
                }

                // The speed is truncated to an int before the distance is recomputed, so 180.9 is
                // passed as 180.
                WorkPlanSelected.OrdRemotePnt = CalcRouteSegment(time, (int)speed);
                OnPropertyChanged("WorkPlanSelected");
            }
        }
        /// <summary>
        /// Применение параметров погоды из объекта карты (полигона)
        /// </summary>
        private void ApplyWheather()
        {
            // Both a selected landing point and a selected weather object are required; otherwise
            // nothing changes.
            if (LandingPointSelected == null || WhetherSelected == null)
                return;

            SetWheatherToLandPoint(LandingPointSelected);
        }
        /// <summary>
        /// Температура изменена
        /// </summary>
        private void TemperatureChanged()
        {
            // A null or empty view list stops the whole recalculation, including the landing-point
            // weather and sunrise steps.
            if (NaletList == null || NaletList.Count == 0)
                return;

            var bjLogic = new BortJournalLogic();

            double temp = 0;
            // The temperature comes from the first unit selected in the calendar; with no
            // selection or a null value it is 0. Math.Round rounds halves to even, so 16.5 becomes
            // 16 and 17.5 becomes 18.
            var val = NaletList.FirstOrDefault(x => x.SelectedInCalendar);
            if (val != null)
            {
                temp = val.Temperatura_vozduha == null ? 0 : (double)val.Temperatura_vozduha;
                temp = Math.Round(temp, 0);
            }

            foreach (var item in RouteSegments)
                SetHbezprToSegment(item, bjLogic, temp);

            var landPnts = FlightLogInternal.FlightLogLandingPoint;

            // Weather is applied only to points that have OKAY set, but sunrise times are
            // recomputed for every landing point.
            foreach (var item in landPnts)
            {
                if (item.OKAY != null)
                    SetWheatherToLandPoint(item);
                CalcSunRise(item);
            }

            OnPropertyChanged();
        }
        #endregion

        #region PropertyChanged
        /// <summary>
        /// Событие при изменении параметров
        /// </summary>
        private void FlightLogViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property notification, including those the view model raises itself during
            // loading and saving, reports the form as dirty.
            SetDirty(true);
        }
        #endregion

        /// <summary>
        /// Follows the standard dispose pattern: the virtual overload is called with true, and
        /// finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
