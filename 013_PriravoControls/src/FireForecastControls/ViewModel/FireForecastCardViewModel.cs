/*
 * Builds a fire-spread forecast request for the fire selected in a FireXListViewModel, validates
 * it and sends it to a processing service. The constructor fills the request with the fire's id,
 * number, area and start time, prepares default weather and taxation descriptions, fills the
 * forest-type and species lists, and reads the taxation layers that can be checked from
 * configuration. DoForecast reads the manual-data switches and the checked layers, checks
 * coordinates and taxation, and for manual taxation picks the nearest weather station. When no
 * error is set, it sends the request through a listener shared in the RC registry and then hides
 * the card through Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Priravo.Client.Logic;
using Priravo.Common;
using Priravo.Common.Interfaces;
using Priravo.Calculation.Model;
using Priravo.Calculation.Services;
using Priravo.Controls.FireControls;
using Priravo.Controls.FireControls.ViewModels;
using Priravo.Controls.FireForecastControls.Logic;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Converters.WellKnownText;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.Utility;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Common.Security;
using Torsalin.Exceptions;

using Torsalin.Gis.MapX;



using Torsalin.UI.MVVM;
using Microsoft.Windows.Controls;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;

using System.Linq.Expressions;
using System.Data.Objects;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.FireForecastControls.ViewModel
{
    /// <summary>
    /// ViewModel для формирования запроса на прогноз.
    /// </summary>
    public class FireForecastCardViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Source of the fire data and owner of the card's visibility. When null, no fire fields
        /// are filled, no coordinate check runs and Cancel does nothing.
        /// </summary>
        private FireXListViewModel fireXViewModel;

        /// <summary>
        /// GetTaxationList writes this field directly during construction, so that message raises
        /// no PropertyChanged.
        /// </summary>
        private string errorText;

        private bool manualTaxtionChecked;

        private bool manualMeteoChecked;

        /// <summary>
        /// Координаты очага.
        /// </summary>
        GPSPoint gpsPoint;

        #region Commands
        /// <summary>
        /// Команда для рассчета прогноза.
        /// </summary>
        private RelayCommand doForecastCommand;

        /// <summary>
        /// Команда для отмены формы.
        /// </summary>
        private RelayCommand cancelCommand;
        #endregion


        #endregion

        #region Properties
        /// <summary>
        /// Погоды по умолчанию.
        /// </summary>
        public DefaultWhetherDataProvider DefaultWhether { get; private set; }

        /// <summary>
        /// Таксационные данные по умолчанию.
        /// </summary>
        public DefaultTaxationDescription DefaultTaxation { get; private set; }

        /// <summary>
        /// Перечень выделов по умолчанию
        /// </summary>
        public IList<CheckListBoxItem> AllTaxationLayers { get; private set; }

        public List<string> SelectedTaxationLayers { get; private set; }

        /// <summary>
        /// Тип леса для прогноза.
        /// </summary>
        public IList<TipLesa> TipLesaList { get; private set; }

        /// <summary>
        /// Преобладающая порода растительности на данном участке лесов..
        /// </summary>
        public IList<TipLesa> DrevesnayaPororda { get; private set; }

        /// <summary>
        /// Created once in the constructor and changed in place on each DoForecast call, so
        /// repeated runs send the same instance with refreshed fields.
        /// </summary>
        public FireForecastRequest ForecastRequest { get; private set; }

        /// <summary>
        /// Принимая значение true пользователь сможет задать метеоданные для прогноза вручную.
        /// </summary>
        public bool ManualMeteoChecked
        {
            get
            {
                return manualMeteoChecked;
            }
            set
            {
                manualMeteoChecked = value;
                // The string must match the property name exactly, or bindings to the checkbox
                // will not refresh.
                RaisePropertyChanged("ManualMeteoChecked");
            }
        }

        /// <summary>
        /// Принимая значение true пользователь сможет задать таксационную дату для прогноза вручную.
        /// </summary>
        public bool ManualTaxtionChecked
        {
            get
            {
                return manualTaxtionChecked;
            }
            set
            {
                manualTaxtionChecked = value;
                RaisePropertyChanged("ManualTaxtionChecked");
            }
        }

        /// <summary>
        /// Текст последней ошибки.
        /// </summary>
        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// Координаты объекта в строковом виде 
        /// </summary>
        public string Coordinates { get; set; }

        #region Commands
        /// <summary>
        /// Команда для передачи запроса в службу расчета прогноза.
        /// </summary>
        public RelayCommand DoForecastCommand
        {
            get
            {
                // Created lazily on first access and then reused, so every binding gets the same
                // command instance.
                if (doForecastCommand == null)
                    doForecastCommand = new RelayCommand(DoForecast);
                return doForecastCommand;
            }
        }

        /// <summary>
        /// Команда для отмены прогноза.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(Cancel);
                return cancelCommand;
            }
        }
        #endregion

        #endregion
        #region Constructors
        /// <summary>
        /// ViewModel для формирования запроса на прогноз.
        /// </summary>
        /// <param name="fireXViewModel">ViewModel объекта для прогнозирования (пожар/НП).</param>
        public FireForecastCardViewModel(FireXListViewModel fireXViewModel)
        {
            this.fireXViewModel = fireXViewModel;
            #region Defaults settings
            //// Инициализация погоды по умолчанию.
            DefaultWhether = new DefaultWhetherDataProvider();

            //// Инициализация таксационных данных по умолчанию.
            DefaultTaxation = new DefaultTaxationDescription(true);
            // DoForecast later overwrites this with the trimmed subject code before the station
            // lookup.
            DefaultTaxation.WeatherTerritoryId =
                RC.Get<IPriravoAssociation>().SubjectCode;
            #endregion

            //// Инициализация запроса на прогноз.
            ForecastRequest = new FireForecastRequest
            {
                ForecastHourCount = 1,
                ForecastStartDate = DateTime.Now
            };

            // SelectedItem and its Fire are dereferenced below without checks, so a non-null list
            // view model must have a selected fire.
            if (this.fireXViewModel != null)
            {
                ForecastRequest.FireId =
                    this.fireXViewModel.SelectedItem.Fire.id.GetByteId();
                ForecastRequest.FireNumber =
                    this.fireXViewModel.SelectedItem.nNumberLes.ToString();
                // The area comes from the fire's latest dynamics record, converted to double.
                ForecastRequest.FireArea =
                    Convert.ToDouble(this.fireXViewModel.SelectedItem.Fire.LastDinamic().SquareTotal());

                // Coordinates are accepted only when both values are present and strictly
                // positive. For example, a latitude of 0 or a missing longitude leaves gpsPoint
                // null, and DoForecast then reports the coordinate error.
                if (this.fireXViewModel.SelectedItem.Fire.nShirota != null &&
                    this.fireXViewModel.SelectedItem.Fire.nShirota > 0 &&
                    this.fireXViewModel.SelectedItem.Fire.nDolgota != null &&
                    this.fireXViewModel.SelectedItem.Fire.nDolgota > 0)
                {
                    gpsPoint =
                        new GPSPoint((double)this.fireXViewModel.SelectedItem.Fire.nShirota,
                            (double)this.fireXViewModel.SelectedItem.Fire.nDolgota);

                    Coordinates = gpsPoint.ToString("DMS");
                }
                else
                {
                    // Display text only; gpsPoint stays null in this branch.
                    Coordinates = "не указаны";
                }
            }

            //// Лесорастительные параметры. !!!
            TipLesaList = CreateTipLesaList();

            DrevesnayaPororda = CreateDrevesnayaPorordaList();

            ////Инициализация доступных Выделов для прогноза.
            AllTaxationLayers = GetTaxationList();
            SelectedTaxationLayers=new List<string>();
            manualMeteoChecked = false;
            // If configuration supplied no layers, manual taxation starts switched on, so the
            // default taxation can still satisfy the taxation check in DoForecast.
            manualTaxtionChecked = AllTaxationLayers.Count > 0 ? false : true;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Передача запроса на прогноз.
        /// </summary>
        private void DoForecast()
        {
            // Cleared first because each later check only overwrites ErrorText. The last failing
            // check decides the message, and any message stops the send.
            ErrorText = "";

            #region Проверки и установки

            ////Погоды.
            ForecastRequest.DefaultWhether =
                ManualMeteoChecked
                    ? DefaultWhether
                    : null;

            ////Таксационные данные.
            ForecastRequest.DefaultTaxation =
                ManualTaxtionChecked
                    ? DefaultTaxation
                    : null;

            //Очищаем список выделов
            ForecastRequest.SrcTaxationLayer.Clear();
            // The layer list is rebuilt from the checkboxes on every run, so unchecking a layer
            // between runs removes it from the next request.
            foreach (var chIt in AllTaxationLayers.Where(chIt => chIt.IsChecked))
            {
                // Items whose Content is not a string add null here.
                ForecastRequest.SrcTaxationLayer.Add(chIt.Content as string);
            }

            ////Координаты объекта прогноза
            if (fireXViewModel != null)
            {
                // gpsPoint is null only when the constructor rejected the fire's coordinates.
                if (gpsPoint != null)
                {
                    ForecastRequest.WktFireGeometry =
                        GeometryToWKT.Write(
                            new Data.Gis.Model.GeoObject.Geometries.Point(gpsPoint.X, gpsPoint.Y));
                }
                else
                {
                    ErrorText = "Координаты пожара должны быть отличны от 0.";
                }
            }

           
            // For example, no checked layers with manual taxation off gives this error. Either one
            // checked layer or the manual switch is enough to pass.
            if (ForecastRequest.SrcTaxationLayer.Count==0&&ForecastRequest.DefaultTaxation == null )
            {
                ErrorText = "Таксационные данные не указаны.";
            }
            // The station lookup runs only for manual taxation and only when no earlier error is
            // set; the nearest station is chosen only when gpsPoint is set.
            if (ForecastRequest.DefaultTaxation != null&&string.IsNullOrEmpty(ErrorText))
            {
                ForecastRequest.DefaultTaxation.WeatherTerritoryId =
                    RC.Get<IPriravoAssociation>().SubjectCode.Trim();

                var contextMeteo = RC.GetContext<YasenOldEntities>();

                // Loads the station links for the current territory and the current calendar year,
                // with their Meteostation included, then keeps only the stations.
                var Meteolist = contextMeteo.GetList<MeteostationTer>(q => q.Include("Meteostation").Where(m=>m.Ter.ter1==DefaultTaxation.WeatherTerritoryId&&m.Ter.Year==DateTime.Now.Year)).Select(t => t.Meteostation).ToList();
                
                // An empty station list is tolerated only when weather is entered manually; in
                // that case the nearest-station step is skipped because the list is empty.
                if (!Meteolist.Any() && !ManualMeteoChecked)
                {
                    ErrorText =
                        "Справочник метеостанций не заполнен. " +
                        "Выполните закачку метеоинфрмации из ИСДМ-Рослесхоз.";
                }
                else if (gpsPoint != null)
                {
                    // Keyed by station code. Dictionary.Add throws if two stations share a code.
                    var dictDist = new Dictionary<string, double>();
                    //получаем список метеостанций с актуальными координатами
                    foreach (var s in Meteolist.Where(x=>x.Latitude > 0 && x.Longitude > 0))
                    {
                        // The filter above also rules out null coordinates, because lifted
                        // comparisons with null are false, so .Value cannot fail here.
                        dictDist.Add(s.Code.ToString(),
                            GeoMath.Distance2(gpsPoint,
                                new GPSPoint(s.Latitude.Value, s.Longitude.Value)));
                    }

                    //Выбираем ближайшую метеостанцию
                    if (dictDist.Count > 0)
                    {
                        // Returns the first entry whose distance equals the minimum; the minimum
                        // is recomputed for each entry tested. For example, distances {A: 5, B: 3}
                        // give B. If no station has positive coordinates, WeatherMeteostationId
                        // keeps its previous value.
                        ForecastRequest.DefaultTaxation.WeatherMeteostationId =
                                   dictDist
                                       .First(
                                           x =>
                                               x.Value ==
                                               dictDist.Min(
                                                   y => y.Value))
                                       .Key;
                    }
                }
            }

            // Any message from the checks above stops the send, and the card stays open.
            if (!string.IsNullOrEmpty(ErrorText))
                return;

            #endregion

            //Запускаем клиента прослушки
            FireForecastClientListner fireForecastClientListner =
                RC.Get<FireForecastClientListner>();

            // The listener is created and started only when the registry has none. It is then
            // registered, so later forecasts in the process reuse it and its id.
            if (fireForecastClientListner == null)
            {
                // The identity combines the computer and the process, giving the listener an id
                // distinct per running process.
                string processIdentity = ComputerIdentity.GetComputerIdentityWithPtocess();
                fireForecastClientListner =
                    new FireForecastClientListner(
                        RC.GetContext<YasenOldEntities>(), processIdentity);
                fireForecastClientListner.Start();
                RC.Register(fireForecastClientListner);
            }

            //Отправка запроса в службу
            RC.GetContext<YasenOldEntities>()
                .SendMessage("MessageDrivenProcessingCenter.Yasen",
                    fireForecastClientListner.UniqFireForecastClientListnerId,
                    "FireForecastRequest",
                    ForecastRequest,
                    fireForecastClientListner.UniqFireForecastClientListnerId);

            // Closing the card after a successful send reuses the cancel path.
            Cancel();
        }

        /// <summary>
        /// Отмена прогноза.
        /// </summary>
        private void Cancel()
        {
            if (fireXViewModel != null)
            {
                // Only the card container is collapsed; this view model and its request stay in
                // memory.
                fireXViewModel.CardContainerVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Возвращает список типов лесов для расчета распространения, упорядоченный по полному наименованию.
        /// </summary>
        private IList<TipLesa> CreateTipLesaList()
        {
            var tipLesaList = new List<TipLesa>();
            {
                // Each row of the two-dimensional table becomes one item, with column 0 as the
                // full name and column 1 as the short name.
                for (int i = 0; i < FireForecastHelper.ProvodnikiGorenMapDefault.GetLength(0); i++)
                {
                    tipLesaList.Add(new TipLesa()
                    {
                        FullName = FireForecastHelper.ProvodnikiGorenMapDefault[i, 0],
                        ShortName = FireForecastHelper.ProvodnikiGorenMapDefault[i, 1]
                    });
                }
            }
            // Sorted by full name regardless of the table's row order.
            return tipLesaList.OrderBy(x => x.FullName).ToList();
        }

        /// <summary>
        /// Возвращает список пород растительности в квартале (участке), упорядоченный по полному наименованию.
        /// </summary>
        private IList<TipLesa> CreateDrevesnayaPorordaList()
        {
            var drevesnayaPorodaList = new List<TipLesa>();
            {
                for (int i = 0; i < FireForecastHelper.DrevesnayaPorodaNasagdeniy.GetLength(0); i++)
                {
                    // This table has the opposite column order to the forest-type table: column 0
                    // holds the short name and column 1 the full name.
                    drevesnayaPorodaList.Add(new TipLesa()
                    {
                        ShortName = FireForecastHelper.DrevesnayaPorodaNasagdeniy[i, 0],
                        FullName = FireForecastHelper.DrevesnayaPorodaNasagdeniy[i, 1]
                    });
                }
            }
            return drevesnayaPorodaList.OrderBy(x => x.FullName).ToList();
        }

        /// <summary>
        /// Получить список выделов доступных для расчетов
        /// </summary>
        private IList<CheckListBoxItem> GetTaxationList()
        {
            List<CheckListBoxItem> result = new List<CheckListBoxItem>();

            try
            {
                //Подключение таксации через конфиг
                List<string> taxationList =
                    RC.Get<PriravoIASConfigurer>()
                        .GetManagementProperty("FireForecastService", "ApportionmentLayers")
                    as List<string>;
                // A missing property, or one that is not a List<string>, gives null here and
                // leaves the result empty.
                if (taxationList != null)
                {
                    result.AddRange(taxationList.Select(p => new CheckListBoxItem()
                    {
                        Content = p,
                        IsChecked = false
                    }));
                }
            }
            catch (TorsalinException inex)
            {
                // Configuration failures only set the error text. The constructor then sees an
                // empty list and switches manual taxation on.
                errorText = inex.Message;
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are also written to the log before their message is shown.
                RC.Get<ILog>().Error(ex, true);
                errorText = ex.Message;
            }
            // Every item starts unchecked, so the user must choose layers explicitly.
            return result;
        }
        #endregion
    }
}
