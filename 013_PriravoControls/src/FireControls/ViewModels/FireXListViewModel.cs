/*
 * Backs a WPF grid of fire records. It loads the fires for a date period and the organisation's
 * subject on a background task, narrows them in memory by state, size, KChS and same-day
 * liquidation flags, and wraps each one in a FireViewModel. Commands act on the current selection
 * to open, create, delete, print, export, forecast, map or send fires, and most of them report
 * errors in modal boxes instead of rethrowing. Subscriptions to the entity monitor, the event
 * dispatcher and the client context, made in the constructor, keep rows and send statuses current
 * after changes made elsewhere, and Dispose removes them. The filter setters share the isClearAll
 * flag so that a batch reset reloads only once.
 */
using Priravo.Client.Interfaces;
using Priravo.Client.Linking;
using Priravo.Common.Interfaces;
using Priravo.Common.Logic;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Priravo.Controls.AbonentControls;
using Priravo.Controls.FireControls;
using Priravo.Controls.FireForecastControls;
using Priravo.Controls.FireForecastControls.ViewModel;
using Priravo.Controls.GisControls;
using Priravo.Controls.GisControls.RouteControls;
using Priravo.Controls.GisControls.RouteControls.ViewModel;
using Priravo.Controls.NaletControls.ViewModel.Grid;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Gis.Services.Converters;
using Data.Galretia.Model.Old;
using Torsalin.Common.Collections;

using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Common.Reporting;
using Torsalin.Enums;
using Torsalin.Environment;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Data;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.UI.Adjustment;
using Torsalin.UI.Adjustment.Controls;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.Converters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Objects;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using ReferenceCollector = Torsalin.ReferenceCollector;

namespace Priravo.Controls.FireControls.ViewModels
{
    /// <summary>
    /// Модель представления списка пожаров
    /// </summary>
    public sealed class FireXListViewModel : ViewModelBase, IDisposable, IContextListener, IEventSubscriber,
        IEntityMonitorSubscriber<AdjustmentNotification>, IEntityMonitorSubscriber<Fires>, IEntityMonitorSubscriber<NaletListViewModel>,
        IEntityMonitorSubscriber<NaletWork>, IEntityMonitorSubscriber<Nalet>
    {
        #region Поля

        /// <summary>
        /// Entity type name passed to the access manager by IsCreatable, IsEditable and
        /// IsDeletable, so rights are checked against "Fires".
        /// </summary>
        private string entityTypeName = "Fires";

        /// <summary>
        /// Client-context subscription for data messages. CreateSendMessageSubscription creates it
        /// once, and Dispose removes it and sets it back to null.
        /// </summary>
        ClientSubscription clientSubscribtion;

        /// <summary>
        /// Bound period bounds. The constructor and LoadData set them to today 00:00 and today
        /// 23:59, and LoadFires copies them into FireBeginDate and FireEndDate when a load starts.
        /// </summary>
        private DateTime beginDate;

        private DateTime endDate;

        /// <summary>
        /// Set while a LoadFires body runs and cleared in its outer finally block. A LoadFires call
        /// that finds it set skips loading.
        /// </summary>
        private bool beginLoadFires;

        /// <summary>
        /// Current rows. LoadFires assigns a new instance on every load, so code that still holds
        /// the previous instance sees it cleared, not refilled.
        /// </summary>
        private NotifyPropertyChangedObservableCollection<FireViewModel> firesList;

        private FireViewModel selectedItem;

        /// <summary>
        /// Filled by DataGridSelectionChanged from the grid's selected items. After the first
        /// selection the same List instance is cleared and refilled instead of being replaced.
        /// </summary>
        private List<FireViewModel> selectedFires;

        /// <summary>
        /// Dynamics row chosen in the view. When it is set, ShowFireCard and EditItem open the card
        /// positioned on that dynamics instead of on the fire's active one.
        /// </summary>
        private DinamikaViewModel selectedDinamika;

        private int selectedDinamikaCount;

        private string selectedFiltersText;

        private string selectedStateFiltersText;

        /// <summary>
        /// Backing fields of the additional filters. Each setter reloads unless isClearAll is set,
        /// and LoadFires reads them through their properties while filtering.
        /// </summary>
        private bool isBigFiresOnly;

        private bool isKhcSFiresOnly;

        private bool isLiquidFirstDayOnly;

        /// <summary>
        /// State filters. When none is set, LoadFires keeps every state. Setting the last of the
        /// three clears all of them again, because all three together select the same rows as none.
        /// </summary>
        private bool includeActiveFires;

        private bool includeLocalizeFires;

        private bool includeLiquidateFires;

        /// <summary>
        /// Read lock taken only in cliProc_OnDataFailSend while it searches FiresList.
        /// </summary>
        private ReaderWriterLockSlim readerWriterLockSlim = new ReaderWriterLockSlim();

        #region Команды

        /// <summary>
        /// Send command created on first read. The default column titles below match the non-From
        /// branch of SetTools.
        /// </summary>
        RelayCommand<object> _sendCommand;
        private string azimuthNPTitle = "Аз. от н/п";
        private string distanceNPTitle = "Дал. от н/п";
        /// <summary>
        /// Created on first read and reused. Its parameter is the grid's selected items, which
        /// DataGridSelectionChanged copies into SelectedFires.
        /// </summary>
        public ICommand DataGridSelectionChangedCommand
        {
            get
            {
                if (dataGridSelectionChangedCommand == null)
                {
                    dataGridSelectionChangedCommand = new RelayCommand<object>(DataGridSelectionChanged);
                }
                return dataGridSelectionChangedCommand;
            }
        }

        /// <summary>
        /// Enabled only while IsEditable holds, so a user with neither Update nor Read right cannot
        /// open the card by double click.
        /// </summary>
        public ICommand DataGridDoubleClickCommand
        {
            get
            {
                if (dataGridDoubleClickCommand == null)
                {
                    dataGridDoubleClickCommand = new RelayCommand(DataGridDoubleClick, () => IsEditable);
                }
                return dataGridDoubleClickCommand;
            }
        }

        /// <summary>
        /// Runs ExpandingItems, which re-raises IsExpanded under the wait overlay.
        /// </summary>
        public ICommand ExpandingItemsCommand
        {
            get
            {
                return expandingItemsCommand ?? (expandingItemsCommand = new RelayCommand(ExpandingItems));
            }
        }

        /// <summary>
        /// Clears both filter groups with a single reload through ClearAdditionalFilters.
        /// </summary>
        public ICommand ClearAdditionalFiltersCommand
        {
            get
            {
                return clearAdditionalFiltersCommand ?? (clearAdditionalFiltersCommand = new RelayCommand(ClearAdditionalFilters));
            }
        }

        /// <summary>
        /// AddFirePredicate disables creation for the Forestry branch.
        /// </summary>
        public ICommand AddFireCommand
        {
            get
            {
                if (addFireCommand == null)
                {
                    addFireCommand = new RelayCommand(AddFire, AddFirePredicate);
                }
                return addFireCommand;
            }
        }

        /// <summary>
        /// DeleteFires does its work on a background task after asking the user to confirm.
        /// </summary>
        public ICommand DeleteFireCommand
        {
            get
            {
                if (deleteFireCommand == null)
                {
                    deleteFireCommand = new RelayCommand(DeleteFires, DeleteFirePredicate);
                }
                return deleteFireCommand;
            }
        }

        /// <summary>
        /// Enabled by ExportToExcelPredicate under the same conditions that make ExportToExcel
        /// write rows.
        /// </summary>
        public ICommand ExportToExcelCommand
        {
            get
            {
                if (exportToExcelCommand == null)
                {
                    exportToExcelCommand = new RelayCommand(ExportToExcel, ExportToExcelPredicate);
                }
                return exportToExcelCommand;
            }
        }

        /// <summary>
        /// Enabled when either a fire row or a dynamics row is chosen. ShowFireCard then checks
        /// that only one of them is.
        /// </summary>
        public ICommand ShowFireCardCommand
        {
            get
            {
                if (showFireCardCommand == null)
                {
                    showFireCardCommand = new RelayCommand(
                        this.ShowFireCard, this.ShowFireCardPredicate);
                }
                return showFireCardCommand;
            }
        }

        /// <summary>
        /// Refresh reruns UpdateData with the current BeginDate, EndDate and filter flags, and has
        /// no can-execute check.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                if (refreshCommand == null)
                {
                    refreshCommand = new RelayCommand(this.UpdateData);
                }
                return refreshCommand;
            }
        }

        /// <summary>
        /// Enabled with a selected fire row, and builds a route point from that fire.
        /// </summary>
        public ICommand AddInPPMCommand
        {
            get
            {
                if (addInPPMCommand == null)
                {
                    addInPPMCommand = new RelayCommand(this.AddInPPM, this.AddInPPMPredicate);
                }
                return addInPPMCommand;
            }
        }

        /// <summary>
        /// The command parameter is a report key string, and PrintFire maps it to a server report
        /// task.
        /// </summary>
        public ICommand PrintFireCommand
        {
            get
            {
                if (printFireCommand == null)
                {
                    printFireCommand = new RelayCommand<object>(
                        this.PrintFire, this.PrintFirePredicate);
                }
                return printFireCommand;
            }
        }

        /// <summary>
        /// The parameter goes to both ShowFireOnMapPredicate and ShowOnMap. A boolean true switches
        /// the predicate to the coordinate check, and a string names the target web map.
        /// </summary>
        public ICommand ShowOnMapCommand
        {
            get
            {
                if (showOnMapCommand == null)
                {
                    showOnMapCommand = new RelayCommand<object>(ShowOnMap, ShowFireOnMapPredicate);
                }
                return showOnMapCommand;
            }
        }

        /// <summary>
        /// Enabled with a selected fire row. Forecast itself also requires exactly one selected
        /// fire.
        /// </summary>
        public ICommand ForecastCommand
        {
            get
            {
                return forecastCommand ?? (forecastCommand = new RelayCommand(this.Forecast, this.ForecastPredicate));
            }
        }

        /// <summary>
        /// Exposes the concrete RelayCommand&lt;object&gt; type, unlike the other commands.
        /// SendCanExecute decides whether it can run.
        /// </summary>
        public RelayCommand<object> SendCommand
        {
            get
            {
                if (_sendCommand == null)
                {
                    _sendCommand = new RelayCommand<object>(Send, SendCanExecute);
                }

                return _sendCommand;
            }
        }

        #endregion

        #region Признак пересчета данных до НП

        /// <summary>
        /// Признак пересчета данных до НП
        /// </summary>
        public bool CalculateDataToNP { get; set; }

        #endregion

        #region Признак выделения крупных пожаров
        /// <summary>
        /// Признак выделения крупных пожаров
        /// </summary>
        public bool MarkBigFires
        {
            // Reads the adjustment loaded in the constructor. When an AdjustmentNotification
            // replaces currentTools, that handler raises a change for this property.
            get { return currentTools.MarkBigFire; }
        }

        #endregion

        #region Признак наличия признака крупных пожаров
        /// <summary>
        /// Признак наличия признака крупных пожаров
        /// </summary>
        public bool IsBigFiresOnly
        {
            get { return isBigFiresOnly; }
            set
            {
                // Each filter setter follows this pattern: an unchanged value is ignored, the view
                // is notified, then the list reloads unless a batch reset has isClearAll set.
                if (isBigFiresOnly != value)
                {
                    isBigFiresOnly = value;
                    RaisePropertyChanged("IsBigFiresOnly");
                    // During ClearAdditionalFilters and UncheckAllStateFilters this check skips
                    // the reload, so resetting three flags leads to one load, not three.
                    if (!isClearAll)
                    {
                        UpdateData();
                    }
                }
            }
        }
        #endregion

        #region Признак наличия у пожаров КЧС
        /// <summary>
        /// Признак наличия у пожаров КЧС
        /// </summary>
        public bool IsKHcSFiresOnly
        {
            get { return isKhcSFiresOnly; }
            set
            {
                if (isKhcSFiresOnly != value)
                {
                    isKhcSFiresOnly = value;
                    RaisePropertyChanged("IsKHcSFiresOnly");
                    if (!isClearAll)
                    {
                        UpdateData();
                    }
                }
            }
        }
        #endregion

        #region Признак ликвидации в день обнаружения
        /// <summary>
        /// Признак выделения ликвидированных и активных пожаров в день обнаружения
        /// </summary>
        public bool IsLiquidFirstDayOnly
        {
            get { return isLiquidFirstDayOnly; }
            set
            {
                if (isLiquidFirstDayOnly != value)
                {
                    isLiquidFirstDayOnly = value;
                    RaisePropertyChanged("IsLiquidFirstDayOnly");
                    if (!isClearAll)
                    {
                        UpdateData();
                    }
                }
            }
        }
        #endregion

        #region Выделение активных пожаров
        /// <summary>
        /// Выделение активных пожаров
        /// </summary>
        public bool IncludeActiveFires
        {
            get { return includeActiveFires; }
            set
            {
                if (includeActiveFires != value)
                {
                    includeActiveFires = value;
                    RaisePropertyChanged("IncludeActiveFires");
                    // When this change makes all three state flags true, UncheckAllStateFilters
                    // clears them and reloads once. For example, checking Active while Localize
                    // and Liquidate are already checked ends with all three false, the caption
                    // "Все" and a single reload.
                    if (value && IncludeLocalizeFires && IncludeLiquidateFires)
                    {
                        UncheckAllStateFilters();
                    }
                    else
                    {
                        if (!isClearAll)
                        {
                            UpdateData();
                        }
                    }
                }
            }
        }
        #endregion

        #region Выделение локализованных пожаров
        /// <summary>
        /// Выделение локализованных пожаров
        /// </summary>
        public bool IncludeLocalizeFires
        {
            get { return includeLocalizeFires; }
            set
            {
                if (includeLocalizeFires != value)
                {
                    includeLocalizeFires = value;
                    RaisePropertyChanged("IncludeLocalizeFires");
                    // Same rule as IncludeActiveFires: the third flag turned on resets the whole
                    // state group.
                    if (value && IncludeActiveFires && IncludeLiquidateFires)
                    {
                        UncheckAllStateFilters();
                    }
                    else
                    {
                        if (!isClearAll)
                        {
                            UpdateData();
                        }
                    }
                }
            }
        }
        #endregion

        #region Выделение ликвидированных пожаров
        /// <summary>
        /// Выделение ликвидированных пожаров
        /// </summary>
        public bool IncludeLiquidateFires
        {
            get { return includeLiquidateFires; }
            set
            {
                if (includeLiquidateFires != value)
                {
                    includeLiquidateFires = value;
                    RaisePropertyChanged("IncludeLiquidateFires");
                    // Same rule as the other two state flags.
                    if (value && IncludeActiveFires && IncludeLocalizeFires)
                    {
                        UncheckAllStateFilters();
                    }
                    else
                    {
                        if (!isClearAll)
                        {
                            UpdateData();
                        }
                    }
                }
            }
        }
        #endregion

        #region Заголовки колонок Аз. и дал.
        /// <summary>
        /// Заголовок колонки азимута до(от) НП
        /// </summary>
        public string AzimuthNPTitle
        {
            get { return azimuthNPTitle; }
            private set
            {
                // Setting a title raises its change only when the text differs.
                if (azimuthNPTitle != value)
                {
                    azimuthNPTitle = value;
                    RaisePropertyChanged("AzimuthNPTitle");
                }
            }
        }

        /// <summary>
        /// Заголовок колонки расстояния до(от) НП
        /// </summary>
        public string DistanceNPTitle
        {
            get { return distanceNPTitle; }
            private set
            {
                if (distanceNPTitle != value)
                {
                    distanceNPTitle = value;
                    RaisePropertyChanged("DistanceNPTitle");
                }
            }
        }
        #endregion

        /// <summary>
        /// Элементы меню отправки посылок
        /// </summary>
        public IList<Control> SendAbonentItems
        {
            get
            {
                // For non-Forestry branches the menu is rebuilt on every read. For Forestry the
                // stored field is returned as it is. SendCanExecute reads this field, so the send
                // command is enabled only after this getter has built a non-empty menu.
                if (this.priravoAssoc.BranchType != PriravoBranchType.Forestry)
                {
                    this.sendAbonentItems =
                    ReferenceCollector.RC.Get<AbonentMenuCreator>().
                    CreateAbonentMenuOrderedByGroups(typeof(Fires));
                }
                return this.sendAbonentItems;
            }
        }

        /// <summary>
        /// Текущая выбранная динамика пожара
        /// </summary>
        public DinamikaViewModel SelectedDinamika
        {
            get
            {
                return selectedDinamika;
            }
            set
            {
                selectedDinamika = value;
                this.RaisePropertyChanged("SelectedDinamika");
            }
        }

        /// <summary>
        /// Количество выбранных динамик пожара
        /// </summary>
        public int SelectedDinamikaCount
        {
            get
            {
                return selectedDinamikaCount;
            }
            set
            {
                selectedDinamikaCount = value;
                this.RaisePropertyChanged("SelectedDinamikaCount");
            }
        }

        /// <summary>
        /// Список выделеных пожаров
        /// </summary>
        public List<FireViewModel> SelectedFires
        {
            get
            {
                return selectedFires;
            }
            private set
            {
                selectedFires = value;
                this.RaisePropertyChanged("SelectedFires");
            }
        }

        public string ShowFireCardText
        {
            get
            {
                // Forestry users get the view wording and every other branch gets the edit
                // wording. ShowFireCardToolTip follows the same split.
                if (this.priravoAssoc.BranchType == PriravoBranchType.Forestry)
                {
                    return "Просмотр";
                }
                return "Редактировать";
            }
        }

        public string ShowFireCardToolTip
        {
            get
            {
                if (this.priravoAssoc.BranchType == PriravoBranchType.Forestry)
                {
                    return "Открыть карточку пожара для просмотра";
                }
                return "Открыть карточку пожара для редактирования";
            }
        }

        public bool IsMobile
        {
            get
            {
                // Mirrors the association's mobile flag.
                if (!this.priravoAssoc.IsMobile) return false;
                return true;
            }
        }

        /// <summary>
        /// Панель содержимого
        /// </summary>
        public FrameworkElement CardContainerContent
        {
            get
            {
                return cardContainerContent;
            }
            private set
            {
                cardContainerContent = value;
                this.RaisePropertyChanged("CardContainerContent");
            }
        }

        /// <summary>
        /// Видимость колонки субъекта
        /// </summary>
        public bool SubjectColumnVisible
        {
            get
            {
                // The subject column is shown for every branch type except Subject and Okrug.
                if (this.priravoAssoc.BranchType != PriravoBranchType.Subject
                    && this.priravoAssoc.BranchType != PriravoBranchType.Okrug)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Видимость кнопок редактирования
        /// </summary>
        public Visibility EditButtonsVisibility
        {
            get
            {
                // The buttons are collapsed only for a Forestry user whose role is not ReadOnly.
                // Every other combination sees them.
                if (this.priravoAssoc.BranchType == PriravoBranchType.Forestry
                    && ReferenceCollector.RC.GetUnsafe<IUser>().UserRole != UserRole.ReadOnly)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Видимость контейнера карточки
        /// </summary>
        public Visibility CardContainerVisibility
        {
            get
            {
                return cardContainerVisibility;
            }
            set
            {
                // Raises a change only on a real change. AddInPPM and Forecast set this to Visible
                // after they place a card in CardContainerContent.
                if (cardContainerVisibility != value)
                {
                    cardContainerVisibility = value;
                    RaisePropertyChanged("CardContainerVisibility");
                }
            }
        }

        /// <summary>
        /// Видимость контейнера ожидания
        /// </summary>
        private Visibility waitContainerVisibility = Visibility.Collapsed;

        public Visibility WaitContainerVisibility
        {
            get
            {
                return waitContainerVisibility;
            }
            private set
            {
                // Set to Visible by UpdateData, UpdateDataExp, DeleteFires and ExpandingItems. It
                // is collapsed in the finally blocks of LoadFires and DeleteFires.
                if (waitContainerVisibility != value)
                {
                    waitContainerVisibility = value;
                    RaisePropertyChanged("WaitContainerVisibility");
                }
            }
        }

        /// <summary>
        /// Развернуть дактивные поля
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                // ExpandingItems and UpdateData toggle this to make the view re-apply expansion.
                if (isExpanded != value)
                {
                    isExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Текущий выделенный пожар
        /// </summary>
        public FireViewModel SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                selectedItem = value;
                this.RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Lock that serialises LoadFires bodies when several background loads are started close
        /// together.
        /// </summary>
        private readonly object loadFiresLockObject = new object();

        /// <summary>
        /// Начало периода выборки
        /// </summary>
        public DateTime BeginDate
        {
            get
            {
                return beginDate;
            }
            set
            {
                if (beginDate != value)
                {
                    beginDate = value;
                    RaisePropertyChanged("BeginDate");
                }
            }
        }
        /// <summary>
        /// Окончание периода выборки
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                if (endDate != value)
                {
                    endDate = value;
                    RaisePropertyChanged("EndDate");
                }
            }
        }

        /// <summary>
        /// Period captured at the start of the last LoadFires. ExportToExcel uses it for the file
        /// name and title, so an export names the loaded period even if the pickers changed
        /// afterwards.
        /// </summary>
        private DateTime FireBeginDate { get; set; }

        private DateTime FireEndDate { get; set; }

        /// <summary>
        /// Список пожаров для отображения
        /// </summary>
        public NotifyPropertyChangedObservableCollection<FireViewModel> FiresList
        {
            get { return firesList; }
            private set
            {
                // Reference comparison, so assigning a new collection instance raises FiresList
                // and the grid rebinds.
                if (firesList != value)
                {
                    firesList = value;
                    RaisePropertyChanged("FiresList");
                }
            }
        }

        /// <summary>
        /// ExportToExcel and its predicate act only when the view has set this to an
        /// ItemCollection; any other value leaves export disabled.
        /// </summary>
        private IEnumerable showedFiresList = new NotifyPropertyChangedObservableCollection<Object>();

        /// <summary>
        /// Список раскрытых строк (DataGrid)
        /// </summary>
        public IEnumerable ShowedFiresList
        {
            get { return showedFiresList; }
            set
            {
                if (showedFiresList != value)
                {
                    showedFiresList = value;
                    RaisePropertyChanged("ShowedFiresList");
                }
            }
        }

        /// <summary>
        /// Выбранный id записи (DataGrid)
        /// </summary>
        public int SelectedIndex
        {
            // -1 means no row. UpdateRecords and UpdateFire read it to put a refreshed fire back
            // at the same position, and LoadFires sets it to 0 after a non-empty load.
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        public ObservableCollection<MenuItem> ShowMenuItems
        {
            get
            {
                // Builds a new GIS menu on every read. The NeedGisMenuUpdate event raises a change
                // for this property so the view fetches a fresh menu.
                return ReferenceCollector.RC.Get<GisMenuCreator>().CreateGisMenu(true);
            }
        }

        public bool IsCreatable
        {
            get
            {
                // False when no UIAccessManager is registered. The empty setter lets bindings
                // write without effect.
                return ReferenceCollector.RC.Get(typeof(UIAccessManager)) is UIAccessManager is_UIAccessManager && is_UIAccessManager.IsHasRight(entityTypeName, AccessActionType.Create);
            }
            set
            {
            }
        }

        public bool IsEditable
        {
            get
            {
                // Either Update or Read right counts, so a user who may only read can still open
                // the card.
                return ReferenceCollector.RC.Get(typeof(UIAccessManager)) is UIAccessManager is_UIAccessManager && (is_UIAccessManager.IsHasRight(entityTypeName, AccessActionType.Update) || is_UIAccessManager.IsHasRight(entityTypeName, AccessActionType.Read));
            }
            set
            {
            }
        }

        public bool IsDeletable
        {
            get
            {
                // Delete right only. DeleteFirePredicate itself checks just the selection.
                return ReferenceCollector.RC.Get(typeof(UIAccessManager)) is UIAccessManager is_UIAccessManager && is_UIAccessManager.IsHasRight(entityTypeName, AccessActionType.Delete);
            }
            set
            {
            }
        }

        /// <summary>
        /// Колонки Xceed.Wpf.DataGrid
        /// </summary>
        public Xceed.Wpf.DataGrid.ColumnCollection Columns { get; set; }

        public string SelectedFiltersText
        {
            get
            {
                return selectedFiltersText;
            }
            set
            {
                selectedFiltersText = value;
                this.RaisePropertyChanged("SelectedFiltersText");
            }
        }

        public string SelectedStateFiltersText
        {
            get
            {
                return selectedStateFiltersText;
            }
            set
            {
                selectedStateFiltersText = value;
                this.RaisePropertyChanged("SelectedStateFiltersText");
            }
        }

        /// <summary>
        /// Субъекта организации
        /// </summary>
        string subjectCode;

        /// <summary>
        /// Округ организации
        /// </summary>
        string okrugCode;

        #region Списки для выпадашек

        /// <summary>
        /// Формат координат для колонки в виде строки
        /// </summary>
        Torsalin.Enums.CoordinatesFormatEnum coordinateFormat;

        /// <summary>
        /// Пожары с измененными записями
        /// </summary>
        System.Collections.Generic.List<string> firesIdList;

        bool isExpanded = false;

        /// <summary>
        /// Индекс выбранного пожара
        /// </summary>
        private int selectedIndex = -1;

        //для хранения содержимого карточки
        private FrameworkElement cardContainerContent;

        FireAdjustmentModel currentTools;

        private ICommand dataGridSelectionChangedCommand;
        private ICommand dataGridDoubleClickCommand;
        private ICommand addFireCommand;

        private ICommand deleteFireCommand;

        private ICommand exportToExcelCommand;

        private ICommand showFireCardCommand;

        private ICommand refreshCommand;

        private ICommand addInPPMCommand;

        private ICommand printFireCommand;

        private ICommand showOnMapCommand;

        private ICommand expandingItemsCommand;

        private ICommand clearAdditionalFiltersCommand;

        private ICommand forecastCommand;

        #endregion

        #endregion

        #region Свойства

        private Visibility cardContainerVisibility = Visibility.Collapsed;

        private ObservableCollection<Control> sendAbonentItems;
        IPriravoAssociation priravoAssoc;

        #endregion

        #region Конструкторы и деструкторы

        /// <summary>
        /// Constructor: resolves the association and services, loads adjustments and subscribes to
        /// updates. The initial load depends on the Xceed adjustment.
        /// </summary>
        public FireXListViewModel()
        {
            // Этот код срабатывает в интерфейсе на этапе конструирования для отображения на визуальной форме
            // ни в коем случае не вниметься сюда инициализацию реальных данных
            if (base.IsInDesignMode)
            {
                // In design mode no services are resolved and nothing is subscribed.
                // AttachLinkingHandlers is skipped too because of this return.
                return;
            }

            try
            {
                priravoAssoc = ReferenceCollector.RC.Get<IPriravoAssociation>();
                okrugCode = priravoAssoc.OkrugCode;
                subjectCode = priravoAssoc.SubjectCode;

                // Default period is the current calendar day, from 00:00 to 23:59, whatever hour
                // the view opens.
                beginDate = DateTime.Now.Date;
                endDate = DateTime.Now.Date.AddDays(1).AddMinutes(-1);

                // The NeedGisMenuUpdate event reaches Notify(string, object), which refreshes
                // ShowMenuItems.
                ReferenceCollector.RC.Get<IEventDispatcher>().Subscribe("NeedGisMenuUpdate", this);

                //Загрузка формата координат для отображения в списке пожаров
                CoordinateFormatAdjustmentModel coordinateAdjustment = new CoordinateFormatAdjustmentModel();
                ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(coordinateAdjustment);
                // Coordinate format and FireAdjustmentModel are read before any load, because
                // every FireViewModel built in LoadFires and InsertUpdatedFire takes the format
                // and the fire number output type from them.
                coordinateFormat = coordinateAdjustment.CoordinateFormat;

                //Загрузка настройки выделения крупных пожаров
                currentTools = new FireAdjustmentModel();
                ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(currentTools);

                //Подписка на получение обновленных настроек после сохранения
                ReferenceCollector.RC.Get<IEntityMonitor>().
                    Subscribe<AdjustmentNotification>(this);

                //Подписка на сообщения об обновлении записей о пожарах
                ReferenceCollector.RC.Get<IEntityMonitor>().
                    Subscribe<Fires>(this);
                // Raid list notifications trigger a full reload. NaletWork and Nalet notifications
                // refresh only the fires they reference.
                ReferenceCollector.RC.Get<IEntityMonitor>().Subscribe<NaletListViewModel>(this);

                ReferenceCollector.RC.Get<IEntityMonitor>().Subscribe<NaletWork>(this);

                ReferenceCollector.RC.Get<IEntityMonitor>().Subscribe<Nalet>(this);

                CreateSendMessageSubscription();

                //Загрузка объектов
                XceedSettingsAdjustmentModel xceedAdjustment = new XceedSettingsAdjustmentModel();
                ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(xceedAdjustment);
                // When auto filters are saved, no load happens here. Loading then waits for
                // UpdateData, ExternalUpdateData or the refresh command.
                if (!xceedAdjustment.IsSaveAutoFilters)
                {
                    LoadData();
                }
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the constructor still goes on to attach the
                // send handlers below.
                ModalMessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }

            // Outside the try block, so the send-status handlers are attached even when loading
            // failed. Dispose detaches them.
            AttachLinkingHandlers();
        }

        public void CreateSendMessageSubscription()
        {
            // The null check makes repeated calls harmless. Update receives the entries that pass
            // the query and checks the same header values again.
            if (this.clientSubscribtion == null)
            {
                this.clientSubscribtion = new ClientSubscription(this);
                // Only data messages sent by ClientPriravoMessageProcess to this list are
                // delivered to Update.
                clientSubscribtion.SetQuery<Torsalin.Common.Querying.DataMessage>(q =>
                    q.Where(s => s.MessageHeader.MessageFrom == "ClientPriravoMessageProcess"
                        && s.MessageHeader.MessageTo == "FireXListViewModel"));
                ReferenceCollector.RC.
                   GetContext<YasenOldEntities>().Subscribe(clientSubscribtion);
            }
        }

        /// <summary>
        /// Обработка полученных настроек
        /// </summary>
        void SetTools()
        {
            // Called at the start of each reload, so a changed adjustment affects the rows of the
            // next load. TypeCalculation.From sets CalculateDataToNP, which every FireViewModel
            // built afterwards receives, and switches the column titles to the "до" wording.
            if (currentTools.TypeCalculationFireByNp == TypeCalculation.From)
            {
                CalculateDataToNP = true;
                azimuthNPTitle = "Аз. до н/п";
                distanceNPTitle = "Дал. до н/п";
            }
            else
            {
                CalculateDataToNP = false;
                azimuthNPTitle = "Аз. от н/п";
                distanceNPTitle = "Дал. от н/п";
            }
        }

        /// <summary>
        /// Экспорт в Excel
        /// </summary>
        private void ExportToExcel()
        {
            try
            {
                // Only the rows in the grid's item collection are exported. Any other type of
                // ShowedFiresList, or an empty collection, returns without creating a file.
                ItemCollection itemCollection = ShowedFiresList as ItemCollection;
                if (itemCollection == null)
                {
                    return;
                }

                IEnumerable<FireViewModel> colls = itemCollection.Cast<FireViewModel>();
                if (colls == null || colls.Count() == 0)
                {
                    return;
                }

                // The template and output folder come from the path manager, and the output is a
                // copy filled from the Empty.xlsx template.
                IPathManager pathMan = ReferenceCollector.RC.GetUnsafe<IPathManager>();

                //Шаблон для пожаров
                string templateName = Path.Combine(pathMan.Templates, "Empty.xlsx");

                var excelMgr = new ExcelManager();

                // The name uses the period of the last load in dd.MM.yyyy form on both sides, so
                // repeated exports of the same period produce the same name.
                string fileName = $"Пожары_{FireBeginDate.ToString("dd.MM.yyyy")}_{FireEndDate.ToString("dd.MM.yyyy")}.xlsx";

                using (var excelWriter = excelMgr.OpenTemplate(templateName, pathMan.ReportTempPath, fileName))
                {

                    //Стили для Excel
                    //Шрифт для заголовка
                    uint headerFont = excelWriter.CreateFontStyle("Arial", 12, true, false, false);
                    //Шрифт для заголовка столбцов
                    uint headerColumnFont = excelWriter.CreateFontStyle("Arial", 10, true, false, false);
                    //Шрифт для ячеек
                    uint headerColumnNamesFont = excelWriter.CreateFontStyle("Arial", 10, false, false, false);
                    //Цвет заголовка столбцов
                    uint headerColumnNamesFill = excelWriter.CreateFillStyle(Color.FromArgb(220, 255, 255));
                    //Границы для полей
                    uint allRectBorders = excelWriter.CreateBorderStyle(
                        BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin);

                    //Стиль для заголовка отчета
                    uint headerStyle = excelWriter.CreateStyle(headerFont, null, null, null,
                        horizontalAlignment: Torsalin.Common.Reporting.HorizontalAlignment.Left, verticalAlignment: Torsalin.Common.Reporting.VerticalAlignment.Center, wrapText: true);

                    //Стиль для заголовка столбцов
                    uint headerColumnStyle = excelWriter.CreateStyle(headerColumnFont,
                        fillStyleIndex: headerColumnNamesFill, borderStyleIndex: allRectBorders,
                        horizontalAlignment: Torsalin.Common.Reporting.HorizontalAlignment.Left,
                        verticalAlignment: Torsalin.Common.Reporting.VerticalAlignment.Center, wrapText: true);

                    //Стиль для заполнения ячейки
                    uint objectStringStyle = excelWriter.CreateStyle(headerColumnNamesFont,
                        borderStyleIndex: allRectBorders,
                        horizontalAlignment: Torsalin.Common.Reporting.HorizontalAlignment.Left,
                        verticalAlignment: Torsalin.Common.Reporting.VerticalAlignment.Center, wrapText: true);

                    // Row 1 holds the merged title, row 2 the column headers, and data starts at
                    // row 3.
                    int rowPointer = 1;

                    string reportMetaData = string.Format("Пожары с {0} по {1}",
                        FireBeginDate.ToString("dd.MM.yyyy"),
                        FireEndDate.ToString("dd.MM.yyyy"));

                    //Выводим заголовок отчета
                    excelWriter.SetCellValue("A", rowPointer, reportMetaData);
                    // The title is merged from column A across ten columns on the first row.
                    excelWriter.MergeCells("A", rowPointer, 10, rowPointer);
                    excelWriter.SetCellStyle("A", rowPointer, headerStyle);
                    rowPointer++;

                    if (Columns != null && Columns.Any())
                    {
                        foreach (var column in Columns)
                        {
                            // The Excel column comes from the grid column's VisiblePosition, so
                            // position 0 goes to A and the export keeps the column order the user
                            // arranged. Columns are written one at a time, top to bottom.
                            string currentColumnName = excelWriter.ColumnIndexToName(column.VisiblePosition + 1);

                            // Grid width divided by 9 gives the Excel width; for example, a
                            // 180-wide column becomes 20.
                            excelWriter.SetColumnWidth(currentColumnName, column.Width.Value / 9d);
                            excelWriter.SetCellValue(currentColumnName, rowPointer, column.Title.ToString());

                            excelWriter.SetCellStyle(currentColumnName, rowPointer, headerColumnStyle);

                            rowPointer++;

                            foreach (var cRow in colls)
                            {
                                // Values are read by reflection from the property named by the
                                // column's FieldName. When no such property exists, the cells stay
                                // empty and unstyled, but rowPointer still advances so rows stay
                                // aligned with other columns.
                                PropertyInfo pi = cRow.GetType().GetProperty(column.FieldName);
                                if (pi != null)
                                {
                                    object value = pi.GetValue(cRow, null);
                                    if (value != null)
                                    {
                                        // Decimal and int values go through NumToStr, so 12m is
                                        // written as "12" and 3.5m as "3.50".
                                        if (value is decimal)
                                        {
                                            decimal number = (value as decimal?) ?? 0;
                                            excelWriter.SetCellValue(currentColumnName, rowPointer, NumToStr(number));
                                        }
                                        else if (value is int)
                                        {
                                            int number = (value as int?) ?? 0;
                                            excelWriter.SetCellValue(currentColumnName, rowPointer, NumToStr(number));
                                        }
                                        else
                                        {
                                            string s1 = value.ToString();

                                            // A string ending in one of these icon file names is
                                            // replaced by the matching state text. Any other
                                            // string is written unchanged.
                                            if (s1.EndsWith("fire_black.ico"))
                                            {
                                                s1 = "Ликвидирован";
                                            }
                                            else if (s1.EndsWith("fire_green.ico"))
                                            {
                                                s1 = "Локализован";
                                            }
                                            else if (s1.EndsWith("fire_red.ico"))
                                            {
                                                s1 = "Действующий";
                                            }
                                            else if (s1.EndsWith("fire_red_nalet.ico"))
                                            {
                                                s1 = "Действующий, есть налёты";
                                            }
                                            else if (s1.EndsWith("fire_green_nalet.ico"))
                                            {
                                                s1 = "Локализованный, есть налёты";
                                            }
                                            else if (s1.EndsWith("fire_black_nalet.ico"))
                                            {
                                                s1 = "Ликвидированный, есть налёты";
                                            }

                                            excelWriter.SetCellValue(currentColumnName, rowPointer, s1);
                                        }
                                    }

                                    // Style is applied even when the value is null, so empty cells
                                    // still get borders.
                                    excelWriter.SetCellStyle(currentColumnName, rowPointer, objectStringStyle);
                                }

                                rowPointer++;
                            }
                            // After a column's data the pointer returns to the header row. With 5
                            // rows, the header goes to row 2, data to rows 3 to 7, and the pointer
                            // returns to 2 for the next column.
                            rowPointer = 2;

                        }
                    }

                    // Hands the workbook to the manager to show while the writer is still open
                    // inside the using block.
                    excelMgr.Show(excelWriter, null);
                }
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (TorsalinException incEx)
            {

                ModalMessageBox.Show(incEx.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Ошибка при экспорте данных в Excel. Подробности в логе.", "Ошибка",
                        MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Перевод числа в строку для выгрузки в Excel
        /// </summary>
        /// <param name="number">число</param>
        /// <returns>строка</returns>
        private static string NumToStr(decimal number)
        {
            // Whole numbers are written with no decimals and others with exactly two, always with
            // a dot: 40m gives "40", 2.5m gives "2.50" and 1.234m gives "1.23".
            return Math.Truncate(number) == number ? number.ToString("F0", CultureInfo.InvariantCulture) : number.ToString("F2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Печать пожара
        /// </summary>
        /// <param name="commandParameter">параметр</param>
        private void PrintFire(object commandParameter)
        {
            try
            {
                // Exactly one fire must be in SelectedFires. Zero or several show the same hint.
                if (SelectedFires == null || SelectedFires.Count == 0 || SelectedFires.Count > 1)
                {
                    ModalMessageBox.Show("Укажите один пожар в списке пожаров", "Печать", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                string typeReportProc = commandParameter as string;
                // The fire id sent to the server is taken from SelectedItem, the grid's current
                // row.
                Fires fire = SelectedItem.Fire;

                if (fire == null)
                {
                    return;
                }

                string cKeyId = fire.id;
                ActionUnit au;

                if (typeReportProc != null)
                {
                    // "form27", "cardfire" and "actfire" pick different server report tasks. Any
                    // other key, and a missing parameter, print the fire card.
                    switch (typeReportProc)
                    {
                        case "form27":
                            au = new ActionUnit("generateServerReport",
                                    "MessageDrivenProcessingCenter.Yasen;Form27Task")
                            {
                                Source = "Execute",
                                FriendlyName = "Форма 27 Сведения о ликвидации лесного пожара"
                            };
                            break;
                        case "cardfire":
                            au = new ActionUnit("generateServerReport",
                                    "MessageDrivenProcessingCenter.Yasen;FireCardReportTask")
                            {
                                Source = "Execute",
                                FriendlyName = "Карточка лесного пожара"
                            };
                            break;

                        case "actfire":
                            au = new ActionUnit("generateServerReport",
                                    "MessageDrivenProcessingCenter.Yasen;FireActReportTask")
                            {
                                Source = "Execute",
                                FriendlyName = "Акт о лесном пожаре"
                            };
                            break;
                        default:
                            // default - это карточка пожара

                            au = new ActionUnit("generateServerReport",
                                        "MessageDrivenProcessingCenter.Yasen;FireCardReportTask")
                            {
                                Source = "Execute",
                                FriendlyName = "Карточка лесного пожара"
                            };
                            break;
                    }
                }
                else
                {
                    // default - это карточка пожара

                    au = new ActionUnit("generateServerReport",
                                        "MessageDrivenProcessingCenter.Yasen;FireCardReportTask")
                    {
                        Source = "Execute",
                        FriendlyName = "Карточка лесного пожара"
                    };
                }

                // The server task receives only the fire id, under FireId in ExtraData.
                au.ExtraData.Add("FireId", cKeyId);

                // Execution is handed to the action manager, and no result is awaited here.
                ReferenceCollector.RC.Get<IActionManager>().Execute(au);
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (TorsalinException incEx)
            {
                ModalMessageBox.Show(incEx.Message, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (InvalidOperationException invOpEx)
            {
                ReferenceCollector.RC.Get<ILog>().Error(invOpEx, true);
                ModalMessageBox.Show(invOpEx.Message, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Ошибка при открытии карточки пожара. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Создание ППМ для пожара
        /// </summary>
        private void AddInPPM()
        {
            if (SelectedItem == null)
            {
                return;
            }

            Fires fire = SelectedItem.Fire;
            if (fire == null)
            {
                return;
            }

            try
            {
                // Builds a new route point with a fresh Guid and the fire's coordinates converted
                // to decimal. For forestry number 12 and fire number 345 the name starts "Пожар
                // №12(345), " followed by the trimmed forestry name, or nothing when there is
                // none.
                RoutePoint ppmForFire = new RoutePoint();

                ppmForFire.Id = Guid.NewGuid();

                ppmForFire.Name = "Пожар №" + fire.nNumberLes.ToString() + "(" + fire.nNumber.ToString() + "), "
                    + (fire.Leshoz != null && !string.IsNullOrEmpty(fire.Leshoz.name_lesh) ? fire.Leshoz.name_lesh.Trim() : string.Empty);

                ppmForFire.Longitude = (decimal)fire.nDolgota;
                ppmForFire.Latitude = (decimal)fire.nShirota;

                //Поиск открытого списка ППМ для обновления после сохранения
                IUIPage ppmPage = ReferenceCollector.RC.Get<IUIPageManager>().Find("ППМ", null);
                RoutePointListViewModel routePointListViewModel = null;
                if (ppmPage != null)
                {
                    routePointListViewModel = (ppmPage.PageContent as RoutePointList).dgwGrid.DataContext as RoutePointListViewModel;
                }

                RoutePointCard routePointCard = new RoutePointCard();
                if (routePointListViewModel != null)
                {
                    routePointCard.Initialize(new Tuple<RoutePoint, Action, CardEditMode>(
                        ppmForFire, routePointListViewModel.UpdateData, CardEditMode.Insert));
                }
                else
                {
                    routePointCard.Initialize(new Tuple<RoutePoint, Action, CardEditMode>(
                        ppmForFire, null, CardEditMode.Insert));
                }
                // The route point card is shown inside this view's card container, not as a
                // separate page.
                CardContainerContent = routePointCard;
                CardContainerVisibility = Visibility.Visible;
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
            }
        }

        private void ShowFireCard()
        {
            try
            {
                // Rejects a missing selection list, more than one fire, a fire together with a
                // dynamics row, or more than one dynamics row. Only a single fire or a single
                // dynamics row passes to EditItem.
                if (this.SelectedFires == null || this.SelectedFires.Count > 1
                      || (this.SelectedFires.Count > 0 && this.selectedDinamika != null) || this.SelectedDinamikaCount > 1)
                {
                    ModalMessageBox.Show("Укажите один пожар или одну динамику пожара.",
                        "Карточка пожара",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                this.EditItem();
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
            }
        }

        private bool ShowFireCardPredicate()
        {
            // Enabled for either a fire row or a dynamics row. The predicates below need a fire
            // row.
            if (this.SelectedItem != null || this.selectedDinamika != null)
            {
                return true;
            }
            return false;
        }

        private bool ShowFireCardWithoutDinamikaPredicate()
        {
            return this.SelectedItem != null;
        }

        private bool AddInPPMPredicate()
        {
            return this.ShowFireCardWithoutDinamikaPredicate();
        }

        private bool ShowFireCardPredicate(object obj)
        {
            return this.ShowFireCardWithoutDinamikaPredicate();
        }

        private bool PrintFirePredicate(object obj)
        {
            return this.ShowFireCardWithoutDinamikaPredicate();
        }

        private bool ForecastPredicate()
        {
            return this.ShowFireCardWithoutDinamikaPredicate();
        }

        private bool ShowFireOnMapPredicate(object obj)
        {
            bool result = false;
            // With a true boolean parameter, enabled only when the check reports fewer entries
            // than there are selected fires. With 3 fires selected, 2 entries enable it and 3
            // disable it. Any other parameter needs only a selected row.
            if (obj is bool && (bool)obj)
            {
                Tuple<int, string> chekO = Priravo.Client.Logic.GisQuickDataDrawer.CheckFiresCouldBeDrawed(SelectedFires);
                result = chekO != null && chekO.Item1 < SelectedFires.Count;
            }
            else
            {
                result = ShowFireCardWithoutDinamikaPredicate();
            }
            return result;
        }

        /// <summary>
        /// Редактирование записи
        /// </summary>
        private void EditItem()
        {
            if (SelectedItem == null && this.selectedDinamika == null)
            {
                return;
            }
            FireViewModel item = null;
            if (SelectedItem != null)
            {
                item = SelectedItem;
            }
            else if (this.selectedDinamika != null)
            {
                // With only a dynamics row chosen, the owning fire is looked up in FiresList by
                // the dynamics' id_fires.
                item = this.FiresList.FirstOrDefault(t => t.Fire.id == this.selectedDinamika.id_fires);
            }
            // An already open card for the fire is activated, and moved to the chosen dynamics if
            // there is one, instead of opening a second card.
            IUIPage card = ReferenceCollector.RC.Get<IUIPageManager>().Find(typeof(FireCard).FullName, item);
            if (card != null)
            {
                card.Activate();
                FireCard fireCard = card.PageContent as FireCard;
                if (fireCard != null && this.selectedDinamika != null)
                {
                    fireCard.SelectAppropriateDinamika(this.selectedDinamika.id);
                }
                return;
            }
            try
            {
                //Открытие карточки пожара

                FireCard fireCardFactory = new FireCard();

                // A new card gets the fire id and the dynamics id when a dynamics row is chosen.
                // Otherwise it gets the fire id alone and is positioned on the active dynamics.
                if (this.selectedDinamika != null)
                {
                    Tuple<string, string> newData = new Tuple<string, string>(item.Fire.id, this.selectedDinamika.id);
                    fireCardFactory.Initialize(newData);
                }
                else
                {
                    fireCardFactory.Initialize(item.Fire.id);
                    fireCardFactory.PositionedOnActiveDinamic();
                }
                ReferenceCollector.RC.Get<IUIPageManager>().Open(fireCardFactory);
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (TorsalinException incEx)
            {
                ModalMessageBox.Show(incEx.Message, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Ошибка при открытии карточки пожара. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Обновление записи об измененном пожаре
        /// </summary>
        /// <param name="fire">Измененный пожар</param>
        private void UpdateRecords(Fires fire)
        {
            //Индекс перезамещаемой ячейки
            int currentIndex = SelectedIndex;
            // The old row is removed by id. Then a row with the same LeshozId, nNumberLes, nYear
            // and pri_kpri is removed too, even under another id. The fresh record is then
            // inserted at the former selected index.
            DeleteByFireId(fire.id);

            FireViewModel fireVM =
                FiresList.FirstOrDefault(x =>
                    x.Fire.LeshozId == fire.LeshozId
                    && x.Fire.nNumberLes == fire.nNumberLes
                    && x.Fire.nYear == fire.nYear
                    && x.Fire.pri_kpri == fire.pri_kpri);

            if (fireVM != null)
            {
                FiresList.Remove(fireVM);
            }

            InsertUpdatedFire(fire.id, currentIndex);
        }

        /// <summary>
        /// Обновление записи об измененном пожаре
        /// </summary>
        /// <param name="fireId">Id измененного пожара</param>
        private void UpdateFire(string fireId)
        {
            //Индекс перезамещаемой ячейки
            int currentIndex = SelectedIndex;
            // Used for raid changes. Only the row with this id is removed before the fire is
            // queried again.
            DeleteByFireId(fireId);

            InsertUpdatedFire(fireId, currentIndex);
        }

        /// <summary>
        /// Удаление записи в ViewModels по id пожара
        /// </summary>
        /// <param name="fireId">id пожара</param>
        private void DeleteByFireId(string fireId)
        {
            FireViewModel fireVM =
                FiresList.FirstOrDefault(x =>
                    x.Fire.id == fireId);

            if (fireVM != null)
            {
                FiresList.Remove(fireVM);
            }
        }

        /// <summary>
        /// Вставка записи об измененном пожаре в список FiresList
        /// </summary>
        /// <param name="fireId">Id измененного пожара</param>
        /// <param name="itemIndex">индекс вставляемой записи</param>
        private void InsertUpdatedFire(string fireId, int itemIndex)
        {
            //запрос пожара по его id
            Fires fire = null;
            IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
            if (context != null)
            {
                // Re-reads the fire with all related data. The query is limited to 50 results and
                // the first one is taken.
                fire = context.PreQuery<Fires>().GetListExt<Fires>(f => f.IncludeAll().Where(ff => ff.id == fireId), 50).FirstOrDefault();
            }

            if (fire != null)
            {
                // The earliest dynamics and the latest dynamics with code 7 decide whether the
                // fire still belongs to the current period: it must start no later than endDate
                // and have no code 7 entry, or a latest one no earlier than beginDate.
                Dinamika dinamikaFirst = fire.Dinamika.OrderBy(y => (y).tDateTime).FirstOrDefault();
                Dinamika dinamikaDeleted = fire.Dinamika.OrderByDescending(y => (y).tDateTime).Where(d => d.kod == 7).FirstOrDefault();

                //проверка изменённого пожара на попадание в период выборки
                if (dinamikaFirst.tDateTime <= endDate && (dinamikaDeleted == null || dinamikaDeleted.tDateTime >= beginDate))
                {

                    // Example with today as the period: a fire first recorded yesterday whose
                    // latest code 7 entry is today reaches this line. If that entry was yesterday,
                    // the fire is not reinserted.
                    FireViewModel fireVM = new FireViewModel(fire, coordinateFormat, currentTools.FireNumberOutputType, CalculateDataToNP);
                    //замещаем запись с текущим индексом, если он больше/равен 0 и меньше кол-ва записей в FiresList
                    if (itemIndex != -1 && itemIndex < FiresList.Count)
                    {
                        FiresList.Insert(itemIndex, fireVM);
                    }
                    else //добавляем запись в конец FiresList
                    {
                        FiresList.Add(fireVM);
                    }
                }
            }
        }

        /// <summary>
        /// Добавление записи в БехСтат
        /// </summary>
        private void AddFire()
        {
            try
            {
                // A subject code is required before a new card opens. Its absence is reported
                // through the UIException handler below.
                if (string.IsNullOrEmpty(ReferenceCollector.RC.Get<IPriravoAssociation>().SubjectCode))
                {
                    throw new UIException("Ошибка получения кода субъекта.");
                }

                //Открытие карточки пожара
                FireCard fireCardFactory = new FireCard();
                // Initialising with null opens the card for a new fire.
                fireCardFactory.Initialize(null);
                ReferenceCollector.RC.Get<IUIPageManager>().Open(fireCardFactory);
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (TorsalinException incEx)
            {
               ModalMessageBox.Show(incEx.Message, "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Ошибка при открытии карточки пожара. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Может ли быть исполнена команда "Добавление записи" в БехСтат
        /// </summary>
        /// <returns></returns>
        private bool AddFirePredicate()
        {
            try
            {
                // The Forestry branch cannot create fires. An exception while reading the branch
                // disables the command.
                if (this.priravoAssoc.BranchType == PriravoBranchType.Forestry)
                {
                    return false;
                }
                return true;

            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Может ли быть исполнена команда "Удаление записи" в БехСтат
        /// </summary>
        private bool DeleteFirePredicate()
        {
            try
            {
                // Enabled whenever a row is selected.
                return (SelectedItem != null || SelectedItem != null) ? true : false;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Может ли быть исполнена команда "Экспорт в Excel"
        /// </summary>
        private bool ExportToExcelPredicate()
        {
            try
            {
                // Same conditions as the early returns in ExportToExcel, so the button is enabled
                // when an export would write rows.
                var itemCollection = ShowedFiresList as ItemCollection;
                if (itemCollection != null)
                {
                    IEnumerable<FireViewModel> colls = itemCollection.Cast<FireViewModel>();
                    if (colls != null && colls.Count() > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Удаление записи в БехСтат
        /// </summary>
        private void DeleteFires()
        {
            // Runs on a background task so the confirmation, the per-fire queries and the save do
            // not block the UI thread. Thread priority is lowered for the duration and restored in
            // finally.
            Task.Factory.StartNew(() =>
            {
                List<FireViewModel> deletedFires = new List<FireViewModel>();

                // декремент приоритета потока
                Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                try
                {
                    // Nothing is deleted unless the user answers Yes. An empty selection also ends
                    // here.
                    if (ViewModelHelper.
                        AskDeleteRecords() != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    if (SelectedFires == null || SelectedFires.Count == 0)
                    {
                        return;
                    }

                    IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();

                    if (context == null)
                    {
                        throw new UIException("Не удалось получить ClientContext");
                    }

                    WaitContainerVisibility = Visibility.Visible;

                    //сюда будут находит пожары для удаления
                    var lsFires = new List<Fires>();

                    var textBuilder = new StringBuilder();

                    foreach (var item in SelectedFires)
                    {
                        var tmpFireId = item.Fire.id;
                        // Fires referenced by any NaletWork are collected in deletedFires. That
                        // list is read only to name them when the server rejects the delete
                        // because of a relation.
                        bool isRelationsEmpty =
                            context.GetList<NaletWork>(p => p.Where(t => t.id_fires == tmpFireId)).FirstOrDefault() == null;

                        if (isRelationsEmpty == false)
                        {
                            deletedFires.Add(item); //добавляем пожар, который не будет удален
                        }
                        //проверяем, открыта ли карточка пожара
                        IUIPage page = ReferenceCollector.RC.Get<IUIPageManager>().Find(typeof(FireCard).FullName, item);
                        if (page != null)
                        {
                            Object header = null;
                            HeaderedContentControl headeredContentControl = page as HeaderedContentControl;
                            if (headeredContentControl != null)
                            {

                                headeredContentControl.Dispatcher.Invoke((Action)(() => header = headeredContentControl.Header));
                                if (header != null)
                                {
                                    textBuilder.Append(string.Format(textBuilder.Length != 0 ? ", {0}" : "{0}", header));
                                }
                            }
                        }
                        else
                        {
                            // A fire without an open card is reloaded and marked deleted. A fire
                            // already gone from the database is skipped.
                            Fires currentFires = context.GetList<Fires>(a => a.Where(q => q.id == tmpFireId)).
                                FirstOrDefault();
                            if (currentFires != null)
                            {
                                lsFires.Add(currentFires.MarkAsDeleted());
                            }
                            Thread.Sleep(1);
                        }
                    }
                    // One warning lists the headers of all open cards, joined by ", ".
                    if (textBuilder.Length > 0)
                    {
                        ModalMessageBox.Show(string.Format("Пожары {0} не будут удалены. Для выполнения операции должны быть закрыты карточки удаляемых пожаров.", textBuilder),
                            "Уведомление", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    // The begin, wait and end calls make the save synchronous on this worker
                    // thread. The notifications below are sent only after it completes.
                    IAsyncResult ia = ReferenceCollector.RC.GetContext<YasenOldEntities>().SaveObjectBegin(lsFires, null, null);
                    ia.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(ia);

                    // The context is told that each entity is Deleted, then the entity monitor
                    // broadcasts the delete to its subscribers.
                    lsFires.ForEach(x => context.Notify(new EntityStateEntry(x, EntityState.Deleted, null)));

                    ReferenceCollector.RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Delete, lsFires);
                }
                catch (ClientContextException ccEx)
                {

                    StringBuilder msg = new StringBuilder();
                    msg.Append(ccEx.UIMessage);
                    // For a relation error with several fires selected, the message is extended
                    // with Leshoz, nNumberLes and Prinad of each fire that has raid works, and
                    // quote-period pairs are shortened to quotes.
                    if (ccEx.UIMessage.Contains("Невозможно выполнить операцию. Есть связь с таблицей:")
                        && SelectedFires != null && SelectedFires.Count > 1)
                    {
                        msg.Append(" в пожарах:\n");
                        foreach (var fVm in deletedFires)
                        {
                            msg.AppendLine(string.Format("лесн-во {0}, № лесн. {1}, {2}", fVm.Leshoz, fVm.nNumberLes, fVm.Prinad));
                        }
                        msg.Replace("\".", "\"");

                    }
                    ModalMessageBox.Show(msg.ToString(), "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                catch (UIException uiEx)
                {
                    ModalMessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                catch (TorsalinException incEx)
                {
                    ModalMessageBox.Show(incEx.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                catch (Exception ex)
                {
                    ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                    ModalMessageBox.Show("Ошибка при удалении пожара. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                finally
                {
                    // The wait overlay is hidden on every path, including when the user cancelled.
                    WaitContainerVisibility = Visibility.Collapsed;

                    //возвращаем обычный приоритет потока
                    Thread.CurrentThread.Priority = ThreadPriority.Normal;
                }
            });
        }

        #region Методы

        /// <summary>
        /// Загрузка данных по пожарам
        /// </summary>
        private void LoadData()
        {
            try
            {
                // Refreshes the organisation codes and resets the period to today before loading.
                // Without a client context nothing is loaded.
                var priravoAssoc = ReferenceCollector.RC.Get<IPriravoAssociation>();
                okrugCode = priravoAssoc.OkrugCode;
                subjectCode = priravoAssoc.SubjectCode;

                beginDate = DateTime.Now.Date;
                endDate = DateTime.Now.Date.AddDays(1).AddMinutes(-1);

                var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    return;
                }

                UpdateData();
            }
            catch (UIException)
            {
                // Exceptions are rethrown to the constructor, which shows or logs them.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Обновление данных по Fires для вызова из других моделей
        /// </summary>
        internal void ExternalUpdateData()
        {
            // Entry point for other view models. Like the constructor, it reloads only when auto
            // filters are not saved.
            XceedSettingsAdjustmentModel xceedAdjustment = new XceedSettingsAdjustmentModel();
            ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(xceedAdjustment);
            if (!xceedAdjustment.IsSaveAutoFilters)
            {
                UpdateData();
            }
        }

        internal void UpdateData()
        {
            // IsExpanded is turned off during the call and restored afterwards, so an expanded
            // view receives a fresh true notification.
            bool oldIsExpanded = this.IsExpanded;
            this.IsExpanded = false;
            try
            {
                // SetTools runs first so the rows created by this load use the current calculation
                // mode.
                this.SetTools();
                this.WaitContainerVisibility = Visibility.Visible;
                // The load runs on a task and LoadFires handles its own exceptions. The catch
                // blocks here only see failures of SetTools or of starting the task.
                Task.Factory.StartNew(this.LoadFires);
            }
            catch (ClientContextException ccEx)
            {
                ModalMessageBox.Show(ccEx.UIMessage, "Ошибка получения списка пожаров");
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error("Ошибка получения списка пожаров", ex, true);
                throw new UIException("Ошибка получения списка пожаров. Подробности в логе");
            }
            if (oldIsExpanded)
            {
                this.IsExpanded = true;
            }
        }

        internal Task UpdateDataExp()
        {
            try
            {
                this.SetTools();
                this.WaitContainerVisibility = Visibility.Visible;
                // Returns the load task so callers can wait for the rows. Null is returned after a
                // ClientContextException has been shown.
                return Task.Factory.StartNew(this.LoadFires);
            }
            catch (ClientContextException ccEx)
            {
                ModalMessageBox.Show(ccEx.UIMessage, "Ошибка получения списка пожаров");
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error("Ошибка получения списка пожаров", ex, true);
                throw new UIException("Ошибка получения списка пожаров. Подробности в логе");
            }
            return null;
        }

        private void LoadFires()
        {
            // The lock serialises concurrent loads. beginLoadFires is set inside it and cleared in
            // the outer finally.
            lock (this.loadFiresLockObject)
            {
                if (!this.beginLoadFires)
                {
                    try
                    {
                        this.beginLoadFires = true;

                        try
                        {
                            if (this.FiresList == null)
                            {
                                this.FiresList = new NotifyPropertyChangedObservableCollection<FireViewModel>();
                            }

                            // firesIdList is rebuilt with the ids of the rows added below and read
                            // by UpdateSendMessageStatus.
                            this.firesIdList = new List<string>();

                            IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();

                            if (context == null)
                            {
                                return;
                            }

                            // The period is captured once, so the query, the KChS filter and later
                            // exports all use the same bounds.
                            this.FireBeginDate = BeginDate;
                            this.FireEndDate = EndDate;

                            // At most 400 fires are fetched, ordered by id, before any in-memory
                            // filter. The filters below can only shrink this set.
                            const int maxResults = 400;

                            // The server query selects fires of the period and keeps those whose
                            // forestry territory's trimmed ter1 equals the organisation's subject
                            // code.
                            System.Collections.Generic.IList<Data.Galretia.Model.Old.Fires> list = context.PreQuery<Data.Galretia.Model.Old.Fires>().GetListExt<Data.Galretia.Model.Old.Fires>(q =>
                                                 QueryExpressions.SelectFiresForPeriod(q.IncludeAllForGrid(), this.FireBeginDate, this.FireEndDate).Where(w => w.Leshoz.Ter.ter1.Trim() == subjectCode).OrderBy(o => o.id), maxResults);

                            if (this.FiresList != null)
                            {
                                // The old collection is cleared and a new one assigned, so the
                                // grid sees a new FiresList instance.
                                Torsalin.Common.Collections.NotifyPropertyChangedObservableCollection<Priravo.Common.ViewModel.FireViewModel> disposableFiresList = this.FiresList;
                                this.FiresList = null;
                                if (disposableFiresList != null)
                                {
                                    // перед этим не очищалась старая коллекция
                                    if (disposableFiresList.Count > 0)
                                    {
                                        disposableFiresList.Clear();
                                    }
                                }
                                this.FiresList = new Torsalin.Common.Collections.NotifyPropertyChangedObservableCollection<Priravo.Common.ViewModel.FireViewModel>();
                            }

                            IEnumerable<Data.Galretia.Model.Old.Fires> firesListEnm;
                            // State filter on the last dynamics. Code 7 passes with Liquidate set,
                            // code 5 with Localize set, and any other code with Active set. With
                            // no state flag set, all fires pass.
                            if (this.IncludeLiquidateFires || this.IncludeLocalizeFires || this.IncludeActiveFires)
                            {
                                firesListEnm = list.Where(o => (QueryExpressions.LastDinamic(o).Pstate.kod == 7 && this.IncludeLiquidateFires) || (QueryExpressions.LastDinamic(o).Pstate.kod == 5 && this.IncludeLocalizeFires) ||
                                         (QueryExpressions.LastDinamic(o).Pstate.kod != 5 && QueryExpressions.LastDinamic(o).Pstate.kod != 7 && this.IncludeActiveFires)).ToList();
                            }
                            else
                            {
                                firesListEnm = list;
                            }

                            // zon_kod values that qualify for the lower area threshold below.
                            List<decimal> groundAreaCodes = new List<decimal>()
                                                            {
                                                                2,// низовой
                                                                3 // низовой
                                                            };

                            if (this.IsBigFiresOnly)
                            {
                                // A fire passes when its zon_kod is in the list with area of at
                                // least 25, or with area of at least 200 whatever the zone.
                                // zon_kod 2 with 30 passes, zon_kod 1 with 30 does not, and any
                                // zone with 250 passes.
                                firesListEnm = firesListEnm.Where(f =>
                                    (groundAreaCodes.Contains(f.zon_kod) && QueryExpressions.SquareLes(QueryExpressions.LastDinamic(f)) >= 25) || //Площадь фактическая верхового низового >= 25 га
                                    QueryExpressions.SquareLes(QueryExpressions.LastDinamic(f)) >= 200).ToList(); // Площадь фактическая общая >= 200 га
                            }

                            if (this.IsKHcSFiresOnly)
                            {
                                // KChS filter per fire: it takes the last dynamics up to
                                // FireEndDate and the one before it in the period. A fire passes
                                // when the last has code 8, or when the last has code 7 and the
                                // previous one has code 8.
                                firesListEnm = firesListEnm.Where(w =>
                                {
                                    bool result = false;

                                    //находим последнюю дату в периоде выборки для пожара
                                    Dinamika last = QueryExpressions.LastDinamicToDate(w, FireEndDate);

                                    //находим предпоследнюю дату в периоде выборки для пожара
                                    Dinamika predlast = w.Dinamika.Where(ww => ww.tDateTime <= FireEndDate && ww.id != last.id).OrderByDescending(ob => ob.tDateTime).FirstOrDefault();

                                    if ((last != null && last.kod == 8) || //пожар находится на КЧС или
                                        (last != null && predlast != null && last.kod == 7 && predlast.kod == 8)) //пожар находится в последней дате или предпоследней дате находится statecode = 8
                                    {
                                        result = true;
                                    }

                                    return result;
                                }).ToList();
                            }

                            if (this.IsLiquidFirstDayOnly)
                            {
                                // Keeps fires whose last dynamics has code 7 on the same calendar
                                // date as the first dynamics. A first entry at 09:00 and a code 7
                                // entry at 18:00 the same day pass.
                                firesListEnm = firesListEnm.Where(f =>
                                    QueryExpressions.LastDinamic(f).Pstate != null
                                    && QueryExpressions.LastDinamic(f).Pstate.kod == 7
                                    && QueryExpressions.FirstDinamic(f).tDateTime.Date == QueryExpressions.LastDinamic(f).tDateTime.Date).ToList();
                            }

                            // Each fire that passes gets a view model built with the current
                            // coordinate format, number output type and CalculateDataToNP, and its
                            // id goes to firesIdList for the send-status lookup.
                            foreach (Data.Galretia.Model.Old.Fires fires in firesListEnm)
                            {
                                this.FiresList.Add(new FireViewModel(fires,
                                    coordinateFormat, currentTools.FireNumberOutputType, CalculateDataToNP));
                                this.firesIdList.Add(fires.id);
                            }

                            // Must follow the fill, because UpdateSendMessageStatus queries queues
                            // by firesIdList and sets the status on these rows.
                            this.UpdateSendMessageStatus();

                            if (FiresList != null && FiresList.Count > 0)
                            {
                                // The first row is selected after a non-empty load.
                                this.SelectedIndex = 0;
                            }
                        }
                        catch (UIException uiEx)
                        {
                            ModalMessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        catch (TorsalinException incEx)
                        {
                            ModalMessageBox.Show(incEx.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        catch (Exception ex)
                        {
                            ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                            ModalMessageBox.Show("Ошибка при отображении списка пожаров. Подробности в логе.", "Ошибка",
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        finally
                        {
                            // The wait overlay is hidden whether or not the load succeeded.
                            this.WaitContainerVisibility = Visibility.Collapsed;
                        }
                    }
                    finally
                    {
                        this.beginLoadFires = false;
                    }
                }
            }
        }

        private void UpdateSendMessageStatus()
        {
            IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
            if (context == null)
            {
                return;
            }

            // For each fire id, only the newest queue entry by dDateAdd is kept, together with its
            // channel records.
            var queues = context.GetList<C_Queue>(q => q.Include("C_QueueChannel").Where(r => firesIdList.Contains(r.cKeyID)))
                    .GroupBy(g => g.cKeyID)
                    .Select(x => x.OrderByDescending(o => o.dDateAdd).FirstOrDefault())
                    .Select(x => new { Queue = x, States = x.C_QueueChannel });

            foreach (var vm in this.FiresList)
            {
                var helper = queues.FirstOrDefault(x => x.Queue.cKeyID == vm.Fire.id);
                if (helper != null)
                {
                    // Order matters. An incoming entry wins, then any channel with status 1, then
                    // any channel with status 2, otherwise Fail. Channels with statuses 2 and 1
                    // give InProgress, and a fire without a queue entry gets None.
                    if (helper.Queue.bIncoming == true)
                    {
                        vm.SendStatus = SendStatus.Recieved;
                    }
                    else if (helper.States.Any(x => x.nStatus == 1))
                    {
                        vm.SendStatus = SendStatus.InProgress;
                    }
                    else if (helper.States.Any(x => x.nStatus == 2))
                    {
                        vm.SendStatus = SendStatus.Sent;
                    }
                    else
                    {
                        vm.SendStatus = SendStatus.Fail;
                    }
                }
                else
                {
                    vm.SendStatus = SendStatus.None;
                }
            }
        }

        private void ExpandingItems()
        {
            // Setting false then true raises two notifications, so the view re-expands rows even
            // if IsExpanded was already true.
            IsExpanded = false;
            WaitContainerVisibility = Visibility.Visible;
            IsExpanded = true;
            WaitContainerVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Set while several filter properties are reset together so their setters skip UpdateData,
        /// leaving one reload for the whole batch.
        /// </summary>
        bool isClearAll = false;

        private void ClearAdditionalFilters()
        {
            try
            {
                // Both filter groups are cleared and their captions refreshed before one
                // UpdateData. The flag is also reset in the catch so later filter changes reload
                // again.
                isClearAll = true;

                IsBigFiresOnly = false;
                IsKHcSFiresOnly = false;
                IsLiquidFirstDayOnly = false;
                UpdateCheckBoxFilters();

                IncludeActiveFires = false;
                IncludeLocalizeFires = false;
                IncludeLiquidateFires = false;
                UpdateCheckBoxStateFilters();

                UpdateData();
                isClearAll = false;
            }
            catch (Exception ex)
            {
                isClearAll = false;
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        private void DataGridSelectionChanged(object o)
        {
            try
            {
                // A parameter that is not an IList is ignored and leaves the selection as it was.
                IList itemCollection = o as IList;
                if (itemCollection == null)
                {
                    return;
                }

                if (SelectedFires == null)
                {
                    SelectedFires = new List<FireViewModel>();
                }

                SelectedFires.Clear();
                foreach (FireViewModel f in itemCollection.Cast<FireViewModel>())
                {
                    this.SelectedFires.Add(f);
                }
                IEventDispatcher dispatcher = ReferenceCollector.RC.Get<IEventDispatcher>();

                //отправка события выбора пожара в списке
                if (dispatcher != null && SelectedFires != null)
                {
                    // The selected Fires entities are broadcast as EntitiesSelectedInGrid to other
                    // event subscribers.
                    dispatcher.DispatchEvent("EntitiesSelectedInGrid", SelectedFires.Select(x => x.Fire).ToList());
                }
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Ошибка при отображении списка пожаров. Подробности в логе.", "Ошибка",
                        MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void DataGridDoubleClick()
        {
            // Same validation and behaviour as the card command.
            ShowFireCard();
        }

        private void ShowOnMap(object parameter)
        {
            try
            {
                // Nothing is drawn without a selected row, when the check reports as many entries
                // as there are selected fires, or when no parameter is given.
                if (SelectedItem == null)
                {
                    return;
                }
                Tuple<int, string> chekO = Priravo.Client.Logic.GisQuickDataDrawer.CheckFiresCouldBeDrawed(SelectedFires);
                if (chekO == null || chekO.Item1 == SelectedFires.Count || parameter == null)
                {
                    return;
                }

                // Resolves, or creates, the target web map named by the parameter.
                IMapController curr_controller = GetWebMapAsDefaultController(parameter);
                IMapDrawer mapDrawer = ReferenceCollector.RC.Get<IMapDrawer>();
                BoundingBox toBB = BoundingBox.Empty;
                int countIncorrect = 0;
                // Each fire is drawn with its dynamics. Empty bounding boxes are counted, and the
                // others are joined into one box that the map is centred on.
                foreach (FireViewModel f in SelectedFires)
                {
                    BoundingBox fBB = mapDrawer.DrawYasenFire(curr_controller, f.Fire, f.DinamikaList.Select(x => x.Dinamika).ToList());
                    if (fBB == BoundingBox.Empty)
                    {
                        countIncorrect++;
                    }
                    else
                    {
                        toBB = toBB.Join(fBB);
                    }
                }
                if (curr_controller != null)
                {
                    if (toBB != BoundingBox.Empty)
                    {
                        curr_controller.CenteringToObject(toBB);
                    }
                    // Local maps need an explicit refresh after drawing.
                    if (curr_controller.MapType == MapControllerType.Local)
                    {
                        curr_controller.Refresh();
                    }
                }

                string messageText = chekO.Item2;
                // When any fire could not be drawn, one notice lists the fires named by the check.
                if (countIncorrect != 0 || chekO.Item1 != 0)
                {
                    MessageBox.Show(string.Format("Не удалось отобразить пожар(ы):{0}{1}Причина: не указаны координаты.", messageText, Environment.NewLine),
                        "Уведомление", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("При отображении пожара произошла ошибка. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void Forecast()
        {
            // Exactly one fire must be selected. The forecast view model receives this list view
            // model, and the card is shown in this view's card container.
            if (SelectedFires == null || SelectedFires.Count == 0 || SelectedFires.Count > 1)
            {
                ModalMessageBox.Show("Укажите один пожар в списке пожаров", "Прогноз", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            FireForecastCardViewModel vm = new FireForecastCardViewModel(this);
            FireForecastCard card = new FireForecastCard();
            card.Initialize(vm);
            CardContainerContent = card;
            CardContainerVisibility = Visibility.Visible;
        }

        #endregion

        #region IEventSubscriber Members

        public void Notify(string eventType, object args)
        {
            // Only NeedGisMenuUpdate is handled, and it makes the view read ShowMenuItems again.
            if (eventType == "NeedGisMenuUpdate")
            {
                RaisePropertyChanged("ShowMenuItems");
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            // Reverses every subscription made in the constructor, in
            // CreateSendMessageSubscription and in AttachLinkingHandlers.
            DetachLinkingHandlers();

            IEventDispatcher eventDispatcher = ReferenceCollector.RC.Get<IEventDispatcher>();
            if (eventDispatcher != null)
            {
                eventDispatcher.Unsubscribe("NeedGisMenuUpdate", this);
            }

            IEntityMonitor entityMonitor = ReferenceCollector.RC.Get<IEntityMonitor>();
            if (entityMonitor != null)
            {
                // One Unsubscribe for each monitor type subscribed in the constructor.
                entityMonitor.Unsubscribe<AdjustmentNotification>(this);
                entityMonitor.Unsubscribe<Fires>(this);
                entityMonitor.Unsubscribe<NaletListViewModel>(this);
                entityMonitor.Unsubscribe<NaletWork>(this);
                entityMonitor.Unsubscribe<Nalet>(this);
            }

            if (this.clientSubscribtion != null)
            {
                ReferenceCollector.RC.
                     GetContext<YasenOldEntities>().Unsubscribe(this.clientSubscribtion);
                this.clientSubscribtion = null;
            }
        }

        #endregion

        #region IEntityMonitorSubscriber<AdjustmentNotification> Members

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                // Only the first notification in the batch is read. The new coordinate format
                // applies to rows created afterwards, and the new FireAdjustmentModel replaces
                // currentTools for MarkBigFires and SetTools.
                if (entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
                {
                    coordinateFormat =
                        ((CoordinateFormatAdjustmentModel)entities.First().Adjustments["CoordinateFormatAdjustment"]).CoordinateFormat;
                }

                if (entities.First().Adjustments.ContainsKey(typeof(FireAdjustmentModel).Name))
                {
                    currentTools = entities.First().Adjustments[typeof(FireAdjustmentModel).Name] as FireAdjustmentModel;
                }
                RaisePropertyChanged("MarkBigFires");
            }
        }

        #endregion

        #region IEntityMonitorSubscriber<Fires> Members

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Fires> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                // Each changed fire is refreshed in place through UpdateRecords, keeping the
                // selected position.
                foreach (Fires f in entities)
                {
                    UpdateRecords(f);
                }
            }
        }

        #endregion

        #region IEntityMonitorSubscriber<NaletListViewModel> Members

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<NaletListViewModel> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                // Any raid list notification triggers a full reload.
                UpdateData();
            }
        }

        #endregion

        /// <summary>
        /// Может ли быть исполнена команда "SendCommand" - вызывается при каждом нажатии клавиши или клике мышкой.
        /// </summary>
        private bool SendCanExecute(object tuple)
        {
            //если выделен хотя бы один пожар и есть абоненты для отправки
            bool selectedAnyFireAndAnySendingAbonent = false;
            // Needs at least one selected fire and a non-empty abonent menu in sendAbonentItems.
            if (SelectedFires != null && SelectedFires.Count > 0 &&
                sendAbonentItems != null && sendAbonentItems.Count > 0)
            {
                selectedAnyFireAndAnySendingAbonent = true;
            }

            return selectedAnyFireAndAnySendingAbonent;
        }

        /// <summary>
        /// Метод вызывает функцию отправки данных
        /// </summary>
        private void Send(object obj)
        {
            // Sending runs on a background task, so queue creation does not block the UI thread.
            Task.Factory.StartNew(() => SendInternal(obj));
        }

        private void SendInternal(object obj)
        {
            try
            {
                // Expects a tuple of the items to send and the chosen C_Abonent entries. Anything
                // else is only logged as a warning.
                Tuple<IList, IList> helperTuple = obj as Tuple<IList, IList>;

                if (helperTuple != null)
                {
                    IQueueMaker queueMaker = ReferenceCollector.RC.Get<IQueueMaker>();
                    List<String> queueList = new List<String>();

                    IList fireItemsList = helperTuple.Item1;
                    if (helperTuple.Item1 is List<FireViewModel>)
                    {
                        // Fire view models are sent in ascending nNumberLes order.
                        fireItemsList = (helperTuple.Item1 as List<FireViewModel>).OrderBy(o => o.nNumberLes).ToList();
                    }

                    foreach (var item in fireItemsList)
                    {
                        Fires fires = null;

                        FireViewModel fireModel = item as FireViewModel;
                        if (fireModel != null)
                        {
                            // Each row is marked Fail first, and cliProc_OnDataSent later moves it
                            // to InProgress for queued records.
                            fireModel.SendStatus = SendStatus.Fail;
                        }

                        IWrappedObject wrappedObject = item as IWrappedObject;
                        if (wrappedObject != null)
                        {
                            // The real Fires entity is unwrapped from the item. fires stays null
                            // for items that are not wrapped.
                            fires = (Fires)wrappedObject.GetRealObject();
                        }

                        foreach (C_Abonent abonent in helperTuple.Item2)
                        {
                            // An abonent whose lowercase cVip contains ".lvo" or ".alo" after its
                            // first character is resolved per fire through AbonentByOwner, and
                            // each resolved abonent gets its own queue records. For example,
                            // "fire.lvo" expands to the abonents found for the fire's cod_leshoz.
                            if (abonent.cVip.ToLower().IndexOf(".lvo", StringComparison.Ordinal) > 0 || abonent.cVip.ToLower().IndexOf(".alo", StringComparison.Ordinal) > 0)
                            {
                                List<C_Abonent> abonents = AbonentByOwner(abonent.cVip, fires);
                                if (abonents != null)
                                {
                                    foreach (C_Abonent ab in abonents)
                                    {
                                        queueList.AddRange(queueMaker.MakeQueueRecords(fires, ab.cVip.ToLower()));
                                    }
                                }
                            }
                            else
                            {
                                queueList.AddRange(queueMaker.MakeQueueRecords(fires, abonent.cVip));
                            }
                        }
                    }
                    // All queue ids collected over every fire and abonent are sent in a single
                    // call.
                    ReferenceCollector.RC.Get<ILinkingClient>().SendByQueueId(queueList.ToArray());
                }
                else
                {
                    ReferenceCollector.RC.Get<ILog>().
                            Warn("Ошибка при постановке посылки к отправке!", true);
                }
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("При отправке пожара произошла ошибка. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Получение абонентов по владельцу
        /// </summary>
        /// <param name="cVip">Владелец</param>
        /// <param name="objToSend">Отправляемый объект</param>
        public List<C_Abonent> AbonentByOwner(string cVip, object objToSend)
        {
            string code = null;
            string abonentCod = null;
            Fires fire = objToSend as Fires;
            // Only these two names set a lookup key. For any other name, code and abonentCod stay
            // null.
            switch (cVip.ToLower())
            {
                case "fire.lvo":
                    code = "cod_leshoz";
                    if (fire != null)
                    {
                        abonentCod = fire.Leshoz.cod_leshoz;
                    }
                    break;
                case "fire.alo":
                    code = "alo_bzo";
                    if (fire != null)
                    {
                        abonentCod = fire.ALO.alo_bzo;
                    }
                    break;
            }
            DataOwnerService ownerService = new DataOwnerService();
            if (fire != null)
            {
                // Owners are looked up in "fires" by key and value. Each owner maps to the first
                // C_Abonent with that cVip, so the list can hold null for an owner without an
                // abonent.
                var oId = ownerService.GetOwnerByCode("fires", code, abonentCod);
                if (oId != null)
                {
                    return oId.Select(owner => ReferenceCollector.RC.GetContext<YasenOldEntities>().
                    GetList<C_Abonent>(x => x.Where(w => w.cVip == owner)).
                    FirstOrDefault()).ToList();
                }
            }
            // Null when no fire was given or no owners were found.
            return null;
        }

        /// <summary>
        /// Навешивание обработчиков для работы с отправкой сообщений
        /// </summary>
        private void AttachLinkingHandlers()
        {
            // The handlers update the rows' send status when the message process reports a sent or
            // failed queue record.
            IClientPriravoMessageProcess curAction = ReferenceCollector.RC.GetUnsafe<IClientPriravoMessageProcess>();
            curAction.OnDataSent += cliProc_OnDataSent;
            curAction.OnDataFailSend += cliProc_OnDataFailSend;
        }

        /// <summary>
        /// Снятие обработчиков для работы с отправкой сообщений
        /// </summary>
        private void DetachLinkingHandlers()
        {
            // Returns quietly when the message process service is not registered.
            IClientPriravoMessageProcess curAction = ReferenceCollector.RC.Get<IClientPriravoMessageProcess>();
            if (curAction == null)
            {
                return;
            }
            curAction.OnDataSent -= cliProc_OnDataSent;
            curAction.OnDataFailSend -= cliProc_OnDataFailSend;
        }

        private void cliProc_OnDataFailSend(string qId)
        {
            IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
            // Maps the queue id to its fire through C_Queue.cKeyID and marks that row Fail.
            // Unknown queue ids are ignored.
            C_Queue queue = context.GetList<C_Queue>(x => x.Where(q => q.id == qId)).
                             FirstOrDefault();
            if (queue == null)
            {
                return;
            }
            readerWriterLockSlim.EnterReadLock();
            try
            {
                if (FiresList == null || FiresList.Count == 0)
                {
                    return;
                }

                FireViewModel vm = FiresList.FirstOrDefault(x => x.Fire.id == queue.cKeyID);
                if (vm != null)
                {
                    vm.SendStatus = SendStatus.Fail;
                }
            }
            finally
            {
                readerWriterLockSlim.ExitReadLock();
            }
        }

        private void cliProc_OnDataSent(string qId)
        {
            if (qId != null)
            {
                // A known queue id marks its fire's row InProgress. A null id shows the hint about
                // selecting a fire before sending.
                IClientContext context = ReferenceCollector.RC.GetContext<YasenOldEntities>();
                C_Queue queue = context.GetList<C_Queue>(x => x.Where(q => q.id == qId)).
                                 FirstOrDefault();
                if (queue == null)
                {
                    return;
                }

                FireViewModel vm = FiresList.FirstOrDefault(x => x.Fire.id == queue.cKeyID);
                if (vm != null)
                {
                    vm.SendStatus = SendStatus.InProgress;
                }
            }
            else
            {
                ModalMessageBox.Show("Для отправки выделите запись о пожаре и нажмите кнопку \"Отправить\".", "Предупреждение", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        #endregion

        /// <summary>
        /// Обновление пожаров по изменённым работам налётов
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<NaletWork> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                // Each work's fire is refreshed through HandleNaletWorks.
                HandleNaletWorks(entities);
            }
        }

        /// <summary>
        /// Обновление пожаров по изменённым налётам
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Nalet> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                foreach (Nalet item in entities)
                {
                    // Each raid's works are handled the same way as direct NaletWork
                    // notifications.
                    HandleNaletWorks(item.NaletWork);
                }
            }
        }

        private void HandleNaletWorks(ICollection<NaletWork> naletWorks)
        {
            foreach (NaletWork item in naletWorks)
            {
                // Works without a fire id are skipped. Every other work refreshes its fire, so a
                // fire with several works is queried once per work.
                if (!String.IsNullOrEmpty(item.id_fires))
                {
                    UpdateFire(item.id_fires);
                }
            }
        }

        public void Update(EntityStateEntry entry)
        {
            try
            {
                if (entry != null)
                {
                    DataMessage dataM = entry.Entity as DataMessage;

                    // Rechecks the header values of the subscription query. The status refresh is
                    // posted with BeginInvoke on the current thread's dispatcher, and errors are
                    // only logged.
                    if (dataM != null && dataM.MessageHeader.MessageFrom == "ClientPriravoMessageProcess"
                        && dataM.MessageHeader.MessageTo == "FireXListViewModel")
                    {
                        Dispatcher.CurrentDispatcher.BeginInvoke(
                            new Action(() =>
                                {
                                    UpdateSendMessageStatus();
                                })
                            );
                    }
                }
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        public void UpdateCheckBoxFilters()
        {
            try
            {
                List<string> filters = new List<string>();
                if (IsBigFiresOnly)
                {
                    filters.Add("Крупные");
                }
                if (IsKHcSFiresOnly)
                {
                    filters.Add("КЧС");
                }
                if (IsLiquidFirstDayOnly)
                {
                    filters.Add("Ликв. в день обнаружения");
                }
                string result = "";
                // Joins the captions with ", ". Big and KChS set give "Крупные, КЧС", and no flag
                // gives an empty caption.
                for (int i = 0; i < filters.Count - 1; i++)
                {
                    result += filters[i] + ", ";
                }
                if (filters.Count > 0)
                {
                    result += filters[filters.Count - 1];
                }
                SelectedFiltersText = result;
            }
            catch (Exception ex)
            {
                isClearAll = false;
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        public void UpdateCheckBoxStateFilters()
        {
            try
            {
                List<string> filters = new List<string>();
                if (IncludeActiveFires)
                {
                    filters.Add("Действующие");
                }
                if (IncludeLocalizeFires)
                {
                    filters.Add("Локализованные");
                }
                if (IncludeLiquidateFires)
                {
                    filters.Add("Ликвидированные");
                }
                string result = "";
                for (int i = 0; i < filters.Count - 1; i++)
                {
                    result += filters[i] + ", ";
                }
                if (filters.Count > 0)
                {
                    result += filters[filters.Count - 1];
                }
                else
                {
                    // No state flag gives "Все", which matches LoadFires keeping every state in
                    // that case.
                    result = "Все";
                }
                SelectedStateFiltersText = result;
            }
            catch (Exception ex)
            {
                isClearAll = false;
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        private void UncheckAllStateFilters()
        {
            try
            {
                // Called from a state setter right after it made all three flags true. isClearAll
                // keeps the nested setter calls from reloading, so only the UpdateData below runs.
                isClearAll = true;

                IncludeActiveFires = false;
                IncludeLocalizeFires = false;
                IncludeLiquidateFires = false;
                UpdateCheckBoxStateFilters();

                UpdateData();
                isClearAll = false;
            }
            catch (Exception ex)
            {
                isClearAll = false;
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }
            /// <summary>
        /// Takes the web map named by a string parameter, or the current web map; a map that is
        /// not open yet is created first (as the grid view models do).
        /// </summary>
        private IMapController GetWebMapAsDefaultController(object parameter)
        {
            // A boolean or other non-string parameter also ends up at "CurrentWebMap".
            var title = parameter as string ?? "CurrentWebMap";
            var resolver = ReferenceCollector.RC.Get<Torsalin.GisLogic.IMapResolver>();
            var controller = resolver.GetMapControllerByTitle(title);
            if (controller == null)
            {
                // The controller is looked up again after creation, and the returned value can
                // still be null.
                resolver.CreateWebMap(title);
                controller = resolver.GetMapControllerByTitle(title);
            }
            return controller;
        }
    }
}
