/*
 * Runs a fire forecast over forest-stand layers as a service. Initialization wires up the
 * calculation, layer and logging subsystems, and starting does the whole job in one pass. It
 * copies the currently selected fields and coordinates into a temporary point layer, then walks
 * the layer tree to find stand layers under a dynamic-layers root and a forest-stands group. Each
 * qualifying stand layer is duplicated, paired with the temporary layer in a task and passed to
 * the cover calculation. The temporary layer is dropped after all layers are processed, and
 * stopping or uninitializing does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Priravo.Calculation;
using Torsalin.Common.Logging;
using Torsalin.Server;
using Torsalin.Server.Management;
using Priravo.Server;
using Torsalin.Server.ItkOs.Bridge.System;

namespace Priravo.Regional.Server.Services.FireForecast
{
    ///<summary>
    /// Сервис авиалесоохраны
    ///</summary>
    public class FireForecastService : ServiceBasis, IDisposable
    {
        /// <summary>
        /// The logger is created only in StartService, so it stays null until the service has
        /// started; the Fatal call there depends on that order.
        /// </summary>
        private Logger log;

        /// <summary>
        /// Disposal flag, read and written only by Dispose(bool).
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Название свойства идентификатора участка лесничества
        /// </summary>
        public string ApportionmentIdPropertyName { get; set; }

        /// <summary>
        /// Название свойства наименования участка лесничества
        /// </summary>
        public string ApportionmentNamePropertyName { get; set; }

        /// <summary>
        /// Название свойства полноты участка лесничества
        /// </summary>
        public string ApportionmentCompletenessPropertyName { get; set; }

        /// <summary>
        /// Название свойства состава пол/кл участка лесничества
        /// </summary>
        public string ApportionmentKfCompositionPropertyName { get; set; }

        /// <summary>
        /// Название свойства состава пор/кл участка лесничества
        /// </summary>
        public string ApportionmentMrCompositionPropertyName { get; set; }

        /// <summary>
        /// Название свойства состава возраст участка лесничества
        /// </summary>
        public string ApportionmentAgePropertyName { get; set; }

        /// <summary>
        /// Название свойства состава средней высоты участка лесничества
        /// </summary>
        public string ApportionmentAverageHeightPropertyName { get; set; }

        /// <summary>
        /// Название свойства состава высоты участка лесничества
        /// </summary>
        public string ApportionmentTiplesaPropertyName { get; set; }

        /// <summary>
        /// Название свойства идентификатора колонки участка лесничества
        /// </summary>
        public string WeatherTerritoryIdPropertyName { get; set; }

        /// <summary>
        /// Название свойства идентификатора метеостанции участка лесничества
        /// </summary>
        public string WeatherMeteostationIdPropertyName { get; set; }

        /// <summary>
        /// Русское наименование для слоя лесопожарного прогноза
        /// </summary>
        public string ForecastLayerRusname { get; set; }

        /// <summary>
        /// Сохранять ли промежуточные шейпы
        /// </summary>
        public bool SaveResultInShape { get; set; } = true;

        /// <summary>
        /// Сохранять все итерации
        /// </summary>
        public bool SaveAllIteration { get; set; } = true;

        /// <summary>
        /// Минимальная длинна расчетного фронта в метрах
        /// </summary>
        public int ArcMinimumLength { get; set; }

        /// <summary>
        /// Путь к директории, в которую необходимо выгружать результаты расчетов
        /// </summary>
        public String OutputShapeFileDirectory { get; set; }

        /// <summary>
        /// Путь к директории, в которой лежат файлы моделирования прогноза
        /// </summary>
        public String SourceFileDirectory { get; set; }

        /// <summary>
        /// Слои, соответствующие участкам лесничества
        /// </summary>
        public List<String> ApportionmentLayers { get; set; }

        /// <summary>
        /// Инициализация сервиса
        /// </summary>
        protected override void InitializeService()
        {
            // The arc, layer and proxy subsystems are initialized here, once, before StartService
            // uses Calc.Current and ItkO.Current.
            Arc.Initialize();
            ItkO.Initialize();
            Torsalin.Server.Yasen.Client.Proxy.V15.InitializeComponent();
            // Log rows print only the format arguments with indexes 1 and 3; any other arguments
            // are left out of the row text.
            LogRow.RowFormat = "{1} {3}";
            // This must follow ItkO.Initialize, because the listener is handed ItkO.Current.
            LogItkOsListener.Initialize(ItkO.Current);
        }

        /// <summary>
        /// Старт сервиса
        /// </summary>
        protected override void StartService()
        {
            // The logger is assigned here rather than at initialization, so any logging before
            // start has no logger to use.
            this.log = Logger.GetLogger("FireForecastService");
            this.log.Info("Start forecast module");

            ElementField[] selectedFields;
            Coordinate[] selectedCoordinates;
            long templayerId;
            // The caption includes the current local time formatted by the current culture, so
            // each run gets a different caption text.
            var templayerCaption = String.Format("Temporary data by calculation forest forecast {0}", DateTime.Now.ToString());
            List<ElementField> cloneFields = new List<ElementField>();

            #region Блок получения списка полей и координат для моделирования
            selectedFields = ItkO.Current.SelectedFields;
            selectedCoordinates = ItkO.Current.SelectedCoordinates;
            // Field 0 is always kept, and later system fields are skipped. Position and FieldId
            // take the original index, so fields A, system S, B become clones A with id 0 and B
            // with id 2.
            for (Int32 i = 0; i < selectedFields.Length; i++)
            {
                if (i >= 1 && selectedFields[i].System) continue;
                selectedFields[i].Position = i;
                selectedFields[i].FieldId = i;
                cloneFields.Add(selectedFields[i]);
            }
            templayerId = ItkO.Current.CreateTemporaryVectorLayer(cloneFields.ToArray(), TypeItem.Point, templayerCaption);
            // A return of -1 means the layer was not created. The message is logged as fatal and
            // the exception rethrown, so start aborts before any stand layer is searched.
            if (templayerId == -1)
            {
                Exception ex = new Exception("Не удалось создать временный векторный слой для построения моделей");
                log.Fatal(ex.Message);
                throw ex;
            }
            //Заполняем временный слой
            for (Int32 i = 0; i < selectedCoordinates.Length; i++)
            {
                // Each point row starts with a null value for every cloned field. Positions 0 and
                // 1 are then overwritten with X and Y converted to double, so at least two cloned
                // fields are needed or the index assignment throws.
                var itemField = new List<ItemField>();
                for (Int32 j = 0; j < cloneFields.Count; j++) itemField.Add(new ItemField { Value = null, FieldId = cloneFields[j].FieldId });
                itemField[0] = new ItemField { Value = PackageExchange.ConversionTo(selectedCoordinates[i].X, typeof(double)), FieldId = 0 };
                itemField[1] = new ItemField { Value = PackageExchange.ConversionTo(selectedCoordinates[i].Y, typeof(double)), FieldId = 1 };

                ItkO.Current.CreateVectorItem(templayerId, itemField.ToArray());
            }

            // A stand layer qualifies only if its fields carry the codes in both of these lists.
            List<String> apportionmentLaTypers = new List<string> { "IidUser", "NameUser" };
            List<String> weatherLaTypers = new List<string> { "TerritoryId", "WeatherMeteostationId" };

            Element[] rootelements = ItkO.Current.EnumerateRootElements(0);
            for (Int32 i = 0; i < rootelements.Length; i++)
            {
                // Both sides are lower-cased, so the match ignores case. The root caption must
                // equal the group name exactly, while a sub-group caption only needs to contain
                // the phrase.
                if (rootelements[i].Caption.ToLower().Equals("динамические слои".ToLower()) == true)
                {
                    Element[] dynamicLayers = ItkO.Current.EnumerateSubElements(rootelements[i].Id);
                    for (Int32 j = 0; j < dynamicLayers.Length; j++)
                    {
                        if (dynamicLayers[j].Caption.ToLower().Contains("лесные насаждения") == true)
                        {
                            Element[] apportionmentLayers = ItkO.Current.EnumerateSubElements(dynamicLayers[j].Id);
                            for (Int32 k = 0; k < apportionmentLayers.Length; k++)
                            {
                                var apportionmentFields = ItkO.Current.EnumerateFields(apportionmentLayers[k].Id);

                                // This counts matching fields and compares the count with the list
                                // size, so each check needs two matching fields.
                                Boolean isAlExist = apportionmentFields.Where(x => apportionmentLaTypers.Contains(x.Code)).Count() == apportionmentLaTypers.Count;
                                Boolean isWeatherExist = apportionmentFields.Where(x => weatherLaTypers.Contains(x.Code)).Count() == weatherLaTypers.Count;
                                // False by default, so a layer without any TYPEID field is
                                // skipped.
                                Boolean isAp = false;

                                // Only TYPEID fields are read and the last one wins. A value
                                // containing LESOSECA in any letter case excludes the layer.
                                foreach (var field in apportionmentFields)
                                {
                                    if (field.Code.ToUpper().Equals("TYPEID") == false) continue;

                                    isAp = !field.Value.ToUpper().Contains("LESOSECA");
                                }

                                if (isAlExist == true && isWeatherExist == true && isAp == true)
                                {
                                    // The calculation works on a duplicate, so the task never
                                    // holds the source stand layer itself.
                                    long apportionmentRelativeLayerId = ItkO.Current.DuplicateSpatialLayer(apportionmentLayers[k].Id, -1, apportionmentLayers[k].Id);

                                    Torsalin.Server.ItkOs.Bridge.System.Task task = ItkO.Current.CreateTask("FIRE FORECAST");

                                    // The task receives the duplicate stand layer first and the
                                    // temporary point layer second, both as layer items.
                                    ItkO.Current.CreateTaskItem(task.Id, TypeItem.Layer, apportionmentRelativeLayerId);
                                    ItkO.Current.CreateTaskItem(task.Id, TypeItem.Layer, templayerId);

                                    // On a reported failure the loop moves on, so the duplicate is
                                    // dropped only after a successful calculation.
                                    Boolean isCalculated = Calc.Current.FireForecastCover(task);
                                    if (isCalculated == false) continue;

                                    ItkO.Current.DropLayer(apportionmentRelativeLayerId, true);
                                }
                                else continue;
                            }
                        }
                    }
                }
            }
            // The temporary layer is dropped only after every root element has been walked. There
            // is no try/finally, so an exception thrown inside the loops skips this drop.
            ItkO.Current.DropLayer(templayerId, false);
            #endregion
        }

        /// <summary>
        /// Остановка сервиса
        /// </summary>
        protected override void StopService()
        {

        }

        #region Освобождение ресурсов

        ///<summary>
        /// Освобождение ресурсов
        ///</summary>
        public void Dispose() { this.Dispose(disposing: true); GC.SuppressFinalize(this); }

        protected virtual void Dispose(bool disposing) { if (this._disposed) { this._disposed = true; } }

        ///<summary>
        /// Сбросить сервис
        ///</summary>
        protected override void UnInitializeService() { }

        #endregion
    }
}
