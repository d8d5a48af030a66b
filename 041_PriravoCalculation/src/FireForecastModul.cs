/*
 * Forecasts how forest fire outlines spread over successive time steps and writes each
 * intermediate result to model storage. MakeAPrediction loads apportionment regions through
 * GetApportionments, whose results are kept in a static cache, and reads the starting fire
 * polygons lazily through GetFires from a shapefile or a database query. Each pass samples LCP
 * values from the weather provider and grows each polygon, either through
 * CalculationUtils.LimitPolygon or through CalculatePoligonPosition, OneIteration and the mutually
 * recursive OptimizePolygon and ChechForIntersection. The outcome is added to resultFireForecast
 * and written by SaveForecastLayer. MakeAPrediction resets the instance fields those helpers read,
 * so it must run before them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Priravo.Calculation.Model;
using Data.Gis.Model.GeoObject.Geometries;
using Priravo.Calculation.Services;
using Priravo.Gis;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using DotSpatial.Data;
using Torsalin.Common.Logging;
using ShapeFileHelper;

namespace Priravo.Calculation
{
    using FireForecast = Data.Galretia.Model.Old.FireForecast;


    public partial class FireForecastModul
    {
        /// <summary>
        /// Used only through a null-conditional call in MakeAPrediction, so a null logger there
        /// just skips the timing message; OneIteration passes it unchanged to Logging.LogForecast.
        /// </summary>
        private Logger log;

        /// <summary>
        /// Shared by all instances for the life of the process. A region list stored under a file
        /// name or a composite database key is returned on later calls with the same key, and the
        /// source is not read again. GetOrAdd stores nothing when the factory throws, so a missing
        /// file or an oversized query is retried on the next call. Under concurrent calls the
        /// factory can run more than once for a key, but only one list is kept.
        /// </summary>
        private static ConcurrentDictionary<string, List<ApportionmentClass>> _regionsCache =
            new ConcurrentDictionary<string, List<ApportionmentClass>>();

        /// <summary>
        /// Recreated at the start of each MakeAPrediction and grown through AddToRegion on every
        /// pass. SaveForecastLayer reads its feature list, and OneIteration hands it to the danger
        /// class calculation.
        /// </summary>
        private FireForecast resultFireForecast;
        private IWeatherDataProvider ep;
        private CalculationOfWeatherFireClassModul weatherFireClassModul;

        /// <summary>
        /// Measured in hours: MakeAPrediction multiplies it by 60 to advance the clock in minutes
        /// and by SecondsInHour to get the total horizon in seconds.
        /// </summary>
        private double MaxDt; //шаг вперед рассчета лесного пожара
        /// <summary>
        /// Set to the forecast start in MakeAPrediction and then moved forward by UpdateProcent.
        /// UpdateProcent derives the progress value from it, and moving it also shifts the end
        /// limit that the main loop compares against.
        /// </summary>
        private DateTime startPredictionDate;
        /// <summary>
        /// SaveForecastLayer writes nothing in SteamingMode while this is zero; MakeAPrediction
        /// sets it to zero at the start of each run.
        /// </summary>
        private int currentSaveCount;
        /// <summary>
        /// Progress callback: GetFires reports 20 when an enumeration ends, and UpdateProcent
        /// reports a time-of-day percentage.
        /// </summary>
        private Action<int> progressAction;
        /// <summary>
        /// Incremented by UpdateProcent when it is asked to move to the next stage.
        /// </summary>
        private int currentProcentStages;
        private List<int> procentStages;

        /// <summary>
        /// Keeps the provider both in ep, which the calculation methods read, and in the public
        /// WeatherDataProvider property.
        /// </summary>
        public FireForecastModul(IWeatherDataProvider weatherDataProvider, Action<int> progressAction)
        {
            this.progressAction = progressAction;
            ep = weatherDataProvider;
            weatherFireClassModul = new CalculationOfWeatherFireClassModul();

            WeatherDataProvider = weatherDataProvider;
        }

        /// <summary>
        /// Builds a region wrapper for one feature. The id is subId when given. Otherwise it is the
        /// ID and SUBID column values joined with an underscore, with absent or empty columns
        /// dropped, and the feature's Fid when both are missing. For example, ID 12 with SUBID 3
        /// gives "12_3", ID 12 alone gives "12", and neither gives the Fid as text. UnitNumber is
        /// read from SUBID whether or not subId was passed.
        /// </summary>
        private ApportionmentClass CreateApportionment(Polygon polyg, FireForecastParameters parameters,
            DefaultTaxationDescription defTaxation, IFeature feat, string subId = null)
        {
            string ftId = subId ??
                          string.Join("_",
                              new[]
                              {
                                  feat.DataRow.Table.Columns.Contains("ID") ? feat.DataRow["ID"].ToString() : null,
                                  feat.DataRow.Table.Columns.Contains("SUBID") ? feat.DataRow["SUBID"].ToString() : null
                              }.Where(p => !string.IsNullOrEmpty(p)));

            if (string.IsNullOrEmpty(ftId))
            {
                ftId = feat.Fid.ToString();
            }

            ApportionmentClass ac = new ApportionmentClass();
            ac.Parameters = parameters;
            ac.defaultTaxationDesctiption = defTaxation;
            ac.Geometry = polyg;
            ac.FeatureId = ftId;
            ac.UnitNumber = feat.DataRow.Table.Columns.Contains("SUBID") ? feat.DataRow["SUBID"].ToString() : null;
            return ac;
        }


        /// <summary>
        /// Resolves the apportionment regions for a forecast. It returns null when no apportionment
        /// parameters are set, and MakeAPrediction then works without regions. Typed storage
        /// parameters are tried first, as File or Database. An unmatched storage type, or no typed
        /// parameters at all, falls through to the plain Filename, and an exception is thrown when
        /// that is missing too.
        /// </summary>
        private List<ApportionmentClass> GetApportionments(FireForecastParameters parameters,
            DefaultTaxationDescription defTaxation)
        {
            if (parameters.ApportionmentParameters == null)
            {
                return null;
            }

            // Each region is created from the forecast's inner Parameters and the default
            // taxation, then opens its layer from the given file path.
            Func<string, ApportionmentClass> createApportionment = (fileName) =>
            {
                var ap = new ApportionmentClass(parameters.Parameters, defTaxation);

                ap.OpenApportionmentLayer(new FileInfo(fileName));

                return ap;
            };

            if (parameters.ApportionmentParameters.DataVectorStorage.Parameters != null)
            {
                switch (parameters.ApportionmentParameters.DataVectorStorage.Parameters.StorageType)
                {
                    case VectorDataStorageType.File:
                        // Keyed by the raw file name, the same key the plain Filename branch below
                        // uses, so both paths share one cache entry for the same string.
                        return _regionsCache.GetOrAdd(
                            parameters.ApportionmentParameters.DataVectorStorage.Parameters.FileName, fileName =>
                            {
                                var fi = new FileInfo(fileName);

                                // Throwing inside the factory leaves the cache without an entry
                                // for this name.
                                if (!fi.Exists)
                                {
                                    throw new ApportionmentException(
                                        "Файл с выделами не существует: " + fi.FullName);
                                }

                                var d = createApportionment(fi.FullName);
                                return new List<ApportionmentClass> {d};
                            });

                    case VectorDataStorageType.Database:
                    {
                        var connectionString = ((VectorDataStorageMsSqlServerParameters) parameters
                            .ApportionmentParameters.DataVectorStorage.Parameters).GetConnectionString();

                        // The key joins connection string, layer name, work sector and intersect
                        // zone with NUL separators so neighbouring parts cannot run together.
                        // string.Join writes a null work sector as an empty part. Changing any of
                        // these inputs leads to a fresh query instead of the cached list.
                        var regioncacheKey = string.Join("\0", connectionString,
                            parameters.ApportionmentParameters.DataVectorStorage.Parameters.FileName,
                            parameters.ApportionmentParameters.WorkSectorId,
                            parameters.ApportionmentParameters.IntercectDirectZone.ToString("F")
                        );

                        return
                            _regionsCache.GetOrAdd(
                                regioncacheKey,
                                cacheKey =>
                                {
                                    var storageParameters = parameters.ApportionmentParameters.DataVectorStorage.Parameters;
                                    // A new Gis connection and layer source are created only when
                                    // the key is not cached yet.
                                    Gis gis = new Gis(storageParameters.ServerUrl, storageParameters.Client,
                                        storageParameters.Schema);
                                    var featureSource = new GisFeatureLayerSource(gis, storageParameters.FileName);

                                    // Extent conditions on the SHAPE column, derived from the
                                    // intersect zone and joined with OR; the result may be empty.
                                    var extentsSql = string.Join(" OR ", featureSource.AddExtentsSql("SHAPE",
                                        parameters.ApportionmentParameters.IntercectDirectZone));

                                    // Empty pieces are dropped before joining. With
                                    // DistanceOperation ">=" and two extent conditions e1 and e2,
                                    // the filter reads "int.SHAP_AREA_BL >= CAST(@0 AS FLOAT) AND
                                    // (e1 OR e2)". With no extents only the area comparison
                                    // remains.
                                    var sql = string.Join(" ", new[]
                                    {
                                        "int.SHAP_AREA_BL " + parameters.ApportionmentParameters.DistanceOperation +
                                        " CAST(@0 AS FLOAT)",
                                        !string.IsNullOrEmpty(extentsSql) ? "AND (" + extentsSql + ")" : "",
                                    }.Where(s => !string.IsNullOrEmpty(s)));

                                    // @0 receives DistanceFilter, or 0.0 when it is unset, and a
                                    // missing OverlapTimeout is passed as 0. The result is a list
                                    // of temporary feature files.
                                    var templ = CreateFilteredFeatureLayerSource(featureSource, sql,
                                        parameters.ApportionmentParameters.MaxIntersectFeatures,
                                        new GisFeatureLayerSourceExecuteParameters(0,
                                            parameters.ApportionmentParameters.OverlapTimeout ?? 0)
                                        {
                                            SqlParameters =
                                            {
                                                parameters.ApportionmentParameters.DistanceFilter ?? 0.0
                                            }
                                        });

                                    // A result larger than MaxIntersectFeatures aborts the whole
                                    // region load, and nothing is cached for the key.
                                    if (templ.Count >
                                        parameters.ApportionmentParameters.MaxIntersectFeatures
                                    )
                                    {
                                        throw new ApportionmentException("Слишком много выделов");
                                    }

                                    // Each temporary file becomes a region in parallel, opened
                                    // while holding the lock created from Constants.ShapeLockName.
                                    // Any failure yields null, so one bad file does not fail the
                                    // load. The query runs only when the loop below enumerates it,
                                    // and because it is not ordered, the resulting list may differ
                                    // in order from templ.
                                    var tasks = templ.AsParallel().Select(featInfo =>
                                    {
                                        try
                                        {
                                            using (var shareLock = gis.CreateGlobalNamedLock(Constants.ShapeLockName))
                                            {
                                                using (var shp = new ShapeFileRow(featInfo.FileName))
                                                {
                                                    // The region is created from the row's file name
                                                    // while the row is still open and the lock is held.
                                                    var t = createApportionment(shp.FileName);
                                                    return t;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            return null;
                                        }
                                    });

                                    var results = new List<ApportionmentClass>();
                                    foreach (var task in tasks)
                                    {
                                        ApportionmentClass r = task;
                                        // Null entries from failed files are dropped, so the list
                                        // can be shorter than templ or even empty.
                                        if (r != null)
                                        {
                                            results.Add(r);
                                        }
                                    }

                                    return results;
                                });
                    }
                }
            }

            // Fallback for a bare file name when no typed storage parameters matched; it is cached
            // under that name like the File branch.
            if (parameters.ApportionmentParameters.DataVectorStorage.Filename != null)
            {
                return _regionsCache.GetOrAdd(
                    parameters.ApportionmentParameters.DataVectorStorage.Filename,
                    fileName =>
                    {
                        var fi = new FileInfo(fileName);
                        if (!fi.Exists)
                        {
                            throw new ApportionmentException("Файл с выделами не существует: " + fi.FullName);
                        }
                        return new[] { createApportionment(fi.FullName) }.ToList();
                    });
            }

            // Reached when neither typed storage parameters nor a file name lead to a result.
            throw new ApportionmentException("Неверные аргументы выделов");
        }

        /// <summary>
        /// Iterator: no file or query is touched until the result is enumerated, and each new
        /// enumeration repeats the whole read. MakeAPrediction enumerates the sequence more than
        /// once, so the source is read again each time. Exceptions surface during enumeration
        /// rather than at the call.
        /// </summary>
        private IEnumerable<Polygon> GetFires(FireForecastParameters parameters, IList<ApportionmentClass> regions)
        {
            try
            {
                switch (parameters.FireFeatureSourceParameters.DataVectorStorage.Parameters.StorageType)
                {
                    case VectorDataStorageType.File:
                        var fi =
                            new FileInfo(parameters.FireFeatureSourceParameters.DataVectorStorage.Parameters.FileName);
                        // When clipping is requested, the file is reopened for each region, and
                        // every feature passing the region's filter is intersected with that
                        // region. A fire crossing two regions is therefore yielded as two pieces.
                        if (parameters.RegionCalculationParameters.ExecuteOverwayOnGetFiresPolygon)
                        {
                            foreach (var pair in regions)
                            {
                                using (var shp = new ShapeFileRow(fi.FullName))
                                {
                                    shp.Filter = pair.Geometry;
                                    while (shp.GetNextFeature())
                                    {
                                        yield return CalculationUtils.ConvertPolygonToDotspatial(shp.Feature.MbrIntersection(pair.Geometry));
                                    }
                                }
                            } 
                        }
                        else
                        {
                            // Without clipping, each feature contributes only its first polygon.
                            using (var shp = new ShapeFileRow(fi.FullName))
                            {
                                while (shp.GetNextFeature())
                                {
                                    yield return CalculationUtils.ConvertPolygonToDotspatial(shp.Feature.GetFirstPolygon());
                                }
                            } 
                        }
                       
                        break;

                    case VectorDataStorageType.Database:
                    {
                        // The database query is limited by the region geometries; with no regions
                        // the list is empty and no extent condition is added.
                        var enumerable = regions?.AsEnumerable() ?? Enumerable.Empty<ApportionmentClass>();
                        // This checks the top-level ExecuteOverwayOnGetFiresPolygon flag, which is
                        // separate from the one on RegionCalculationParameters used for files.
                        // When it is set, the region list is replaced by one ApportionmentClass
                        // built from the whole list, so the query and the per-file filter use that
                        // single object's geometry.
                        if (parameters.ExecuteOverwayOnGetFiresPolygon && regions != null)
                        {
                            enumerable = new[] {new ApportionmentClass(regions)};
                        }

                        var fireStorageParameters =
                            (VectorDataStorageMsSqlServerParameters)
                                parameters.FireFeatureSourceParameters.DataVectorStorage.Parameters;

                        Gis gis = new Gis(fireStorageParameters.ServerUrl, fireStorageParameters.Client,
                            fireStorageParameters.Schema);

                        var featureSource = new GisFeatureLayerSource(gis, fireStorageParameters.FileName);

                        // Empty region geometries are skipped. The call also returns parameter
                        // values for its conditions through addExtentSqlParams, and these are
                        // appended after the three fixed parameters below.
                        var extentsSql = string.Join(" OR ", featureSource.AddExtentsSql(
                            enumerable.Select(s => s.Geometry).Where(s => !s.IsEmpty),
                            fireStorageParameters.GeometryColumnName, 0, out dynamic addExtentSqlParams));

                        // The pieces are: an area comparison on @0, the project on @1, the storage
                        // FilterSql prefixed by AND when present, the work sector on @2 only when
                        // WorkSectorId is set, and the extents in parentheses. Empty pieces are
                        // removed so no stray AND appears.
                        var sql = string.Join(" ", new[]
                        {
                            "int.SHAP_AREA_BL " + parameters.DistanceOperation + " @0",
                            "AND int.PROJECTID=@1",
                            string.IsNullOrEmpty(fireStorageParameters.FilterSql) ? string.Empty : "AND",
                            fireStorageParameters.FilterSql,
                            (parameters.WorkSectorId != null) ? " AND forestryworksectorid_bl = @2" : "",
                            !string.IsNullOrEmpty(extentsSql) ? $"AND ({extentsSql})" : "",
                        }.Where(s => !string.IsNullOrEmpty(s)));

                        var fireId = parameters.FireFeatureSourceParameters.FireId;
                        if (!string.IsNullOrEmpty(fireStorageParameters.FilterSql) && !fireId.HasValue &&
                            string.IsNullOrEmpty(fireStorageParameters.FilterSql.Trim()))
                        {
                            fireId = Convert.ToInt64(fireStorageParameters.FilterSql);
                        }

                        // The list always holds three leading values, even when WorkSectorId is
                        // null and @2 is not referenced. This keeps @0 to @2 and the appended
                        // extent values at fixed positions.
                        var executeParameters = new GisFeatureLayerSourceExecuteParameters(0,
                            parameters.ForestryWorksOverlapTimeout ?? 0)
                        {
                            SqlParameters =
                            {
                                parameters.DistanceFilter ?? 0,
                                fireStorageParameters.ProjectId,
                                parameters.WorkSectorId,
                            }
                        };
                        foreach (var extentSqlParameter in addExtentSqlParams)
                        {
                            executeParameters.SqlParameters.Add(extentSqlParameter);
                        }

                        var tempFile = CreateFilteredFeatureLayerSource(featureSource, sql,
                            parameters.FireFeatureSourceParameters.MaxIntersectGeometryCount,
                            executeParameters);

                        // Each temporary file is probed first. The filter is the file's own extent
                        // widened by the bounding boxes of all region geometries, and when no
                        // feature passes, the file is skipped without entering the read loop.
                        foreach (var f in tempFile)
                        {
                            using (var shp = new ShapeFileRow(f.FileName))
                            {
                                bool isEmpty;
                                using (var shareLock = gis.CreateGlobalNamedLock(Constants.ShapeLockName))
                                {
                                    shp.Filter = enumerable.Select(s => s.Geometry)
                                        .Aggregate(shp.IntersectExtent, (ex, g) => ex.MbrUnion(g));
                                    isEmpty = shp.GetNextFeature() == false;
                                }

                                if (!isEmpty)
                                {
                                    shp.Filter = enumerable.Select(s => s.Geometry)
                                        .Aggregate(shp.IntersectExtent, (ex, g) => ex.MbrUnion(g));

                                    // Each read takes and releases the lock on its own, rather
                                    // than holding it for the whole file.
                                    while (true)
                                    {
                                        bool x;
                                        using (var shareLock = gis.CreateGlobalNamedLock(Constants.ShapeLockName))
                                        {
                                            x = shp.GetNextFeature();   
                                        }
                                        if (!x)
                                            break;

                                        // When a fire id is given, only features whose
                                        // FireIdFieldName attribute equals it are yielded; a null
                                        // attribute never matches a set id.
                                        if (string.IsNullOrEmpty(fireId.ToStringValue()) == false)
                                        {
                                            long? v;
                                            using (var shareLock = gis.CreateGlobalNamedLock(Constants.ShapeLockName))
                                            {
                                                v = shp.Feature.GetAttributeAsLongNull(fireStorageParameters.FireIdFieldName);
                                            }
                                            if (v != fireId)
                                            {
                                                continue;
                                            }
                                        }
                                        // The yield happens inside the using block. The lock
                                        // therefore stays held while the caller works on this
                                        // polygon, and it is released only when the caller asks
                                        // for the next one or disposes the enumerator.
                                        using (var shareLock = gis.CreateGlobalNamedLock(Constants.ShapeLockName))
                                        {
                                            yield return CalculationUtils.ConvertPolygonToDotspatial(shp.Feature.GetFirstPolygon());   
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }
            finally
            {
                // Runs when an enumeration finishes, throws or is disposed early, so 20 is
                // reported once per enumeration, not once per call.
                progressAction(20);
            }
        }

        /// <summary>
        /// Runs the forecast loop and returns the accumulated result. Regions and the lazy fire
        /// sequence are prepared once. Each pass updates region edges from the current LCP sample,
        /// grows each polygon, adds it to resultFireForecast and saves the layer. It then advances
        /// the clock by MaxDt and makes the forecast layer the next pass's input. The stop test
        /// comes after the work, so at least one pass runs.
        /// </summary>
        public FireForecast MakeAPrediction(FireForecastParameters fireForecastParameters,
            DefaultTaxationDescription defaultTaxation)
        {
            var timein = DateTime.Now;

            var parameters = fireForecastParameters.Parameters;

            //параметры по умолчаию  
            MaxDt = parameters.MaxDt ??
                    LesnojConstants.MaxDT;

            // A new result object per call, so nothing from an earlier forecast on this instance
            // is carried over.
            resultFireForecast = new FireForecast();
            resultFireForecast.PARAMETERS = parameters;

            currentSaveCount = 0; // save file number counter

            // Total horizon in seconds: TotalPrognosisSteps steps of MaxDt hours each.
            // SaveForecastLayer turns it back into whole hours with Convert.ToInt32(totalDt /
            // 3600), which rounds halves to even: 5400 s gives 1.5 and becomes 2, and 9000 s gives
            // 2.5 and also becomes 2.
            var totalDt = parameters.TotalPrognosisSteps*MaxDt*CalculationUtils.SecondsInHour;

            List<ApportionmentClass> regions = GetApportionments(fireForecastParameters, defaultTaxation);

            // Not evaluated here; the first read happens at fire.Union() below.
            IEnumerable<Polygon> fire = GetFires(fireForecastParameters, regions);

            startPredictionDate = parameters.StartPredictStartDateTime_;
            var dts = parameters.StartPredictStartDateTime_;

            while (true)
            {
                // LCP values are sampled at a point of the union of all current fires, and that
                // sample is reused for every polygon in this pass.
                var lcp = ep.GetLcp(CalculationUtils.GetPointFromPolygon(fire.Union()), parameters.StartPredictStartDateTime_);

                // Every region gets the largest sampled value as its Edge, floored at 0 so that
                // all-negative samples give 0.
                if (regions != null)
                {
                    foreach (var apportionmentClass in regions)
                    {
                        var maxLcp = lcp.Max();
                        apportionmentClass.Edge = maxLcp > 0 ? maxLcp : 0;
                    }
                }
                // With regions present, the polygons to grow are the region geometries, and this
                // replaces fire on every pass, including the value assigned at the end of the
                // previous pass. The polygons read by GetFires then only serve the first pass's
                // sample point.
                if (regions != null)
                    fire = regions.Select(r => r.Geometry);
                foreach (Polygon f in fire)
                {
                    // mpLcp is the largest positive sample, or 5 when no sample is positive; it
                    // feeds only the LimitPolygon branch.
                    var query = from v in lcp
                        where v > 0
                        select v;

                    double mpLcp = 5;
                    if (query.Any())
                    {
                        mpLcp = query.Max();
                    }

                    // A positive pixel-count limit switches to LimitPolygon, which is taken only
                    // when f.Geometry is an IPolygon. Otherwise the polygon grows through
                    // CalculatePoligonPosition, and a null result from it is not added. Both
                    // branches save the whole forecast layer after each polygon, so a pass over
                    // several polygons writes several times.
                    if (parameters.ExecuteRemainderRestrictedAreaInPixelCount > 0)
                    {
                        if (f.Geometry is IPolygon)
                        {
                            var resultExec = CalculationUtils.LimitPolygon(f, parameters, mpLcp, regions);
                            resultFireForecast.AddToRegion(resultExec);

                            SaveForecastLayer(resultFireForecast.ForecastLayer.Select(g => (Polygon) g),
                                fireForecastParameters, totalDt);
                        }
                    }
                    else
                    {
                        var calculatePoligonPosition = CalculatePoligonPosition(f, fireForecastParameters, regions);
                        if (calculatePoligonPosition != null)
                        {
                            resultFireForecast.AddToRegion(calculatePoligonPosition);
                        }

                        SaveForecastLayer(resultFireForecast.ForecastLayer.Select(g => (Polygon) g), fireForecastParameters,
                            totalDt);
                    }
                }

                // When only the LimitPolygon branch runs, startPredictionDate stays fixed. With
                // TimeToPrediction 1 and MaxDt 1, passes then run at offsets 0 through 25 hours,
                // 26 in all, because the test is strict and comes before the clock advances.
                // CalculatePoligonPosition moves startPredictionDate through UpdateProcent, and
                // this limit moves with it.
                if (dts > startPredictionDate.AddDays(parameters.TimeToPrediction))
                    break;
                // MaxDt is in hours, so 0.5 advances the clock by 30 minutes.
                dts = dts.AddMinutes((MaxDt*60));
                // The inputs of this pass are added as well, and the next pass then reads the
                // forecast layer. The Select is lazy, so it reflects later additions whenever it
                // is enumerated.
                foreach (Polygon f1 in fire)
                {
                    resultFireForecast.AddToRegion(f1);
                }
                fire = resultFireForecast.ForecastLayer.Select(g => (Polygon) g);
            }

            // Elapsed wall time of the whole forecast in milliseconds.
            log?.Info("время работы прогноза {0}", (DateTime.Now - timein).TotalMilliseconds);

            return resultFireForecast;
        }

        /// <summary>
        /// Writes the current forecast into a storage created by CreatefullSchemeStorage. One
        /// feature is added per input polygon, using the envelope of the polygon's MBR intersection
        /// with its first polygon. Each feature receives rows for several model layers, built by
        /// the lambdas below. Nothing is written when there are no polygons, or in streaming mode
        /// while currentSaveCount is zero.
        /// </summary>
        private void SaveForecastLayer(IEnumerable<Polygon> forecastfires, FireForecastParameters parameters, double totalDt,
            string dopFileNametext = "")
        {
            // Lazy; it is enumerated once by Any and again by the loop.
            var pointfire = forecastfires.Select(f => f.MbrIntersection((Polygon)f.GetFirstPolygon()).Envelope);
            if (!pointfire.Any() || (parameters.SteamingMode && currentSaveCount == 0))
                return;

            // Missing projection offsets default to 0 and are applied to every geometry written
            // below.
            var filterOffsetX = parameters.FeatureStorageParameters.FilterProjectionOffsetXCoordinate ?? 0.0;
            var filterOffsetZ = parameters.FeatureStorageParameters.FilterProjectionOffsetZCoordinate ?? 0.0;

            var astorage = new AstorageAddinService();
            // When the storage addin has no additional parameter keys, it is assembled directly;
            // otherwise AddinBuilder.MakeWithServices wraps it first.
            var storage = (ModelStorageAddinDescription)
                AddinBuilder.Assemble(
                    (astorage.GetAdditionalFeatureStorageParametersKeys()?.Length ?? 0) == 0
                        ? astorage
                        : AddinBuilder.MakeWithServices(astorage));

            var workspace = storage.GetFireForecastTempSavePath(parameters);

            FireForecastStatus status;
            // Vectors layers are written as an ongoing calculation and Result layers as completed.
            // Any other role is rejected before anything is written.
            switch (parameters.FeatureStorageParameters.LayerRole)
            {
                case ModelLayerRole.Vectors:
                    status = FireForecastStatus.Calculation;
                    break;
                case ModelLayerRole.Result:
                    status = FireForecastStatus.Completed;
                    break;
                default:
                    throw new NotSupportedException(
                        "Неподдерживаемый формат атуала: " + parameters.FeatureStorageParameters.LayerRole.GetSignForValue()
                        );
            }

            string filename = null;

            using (var feature = CreatefullSchemeStorage(workspace, status))
            {
                var featureIndex = 0;
                foreach (var g in pointfire)
                {
                    // In Completed mode every envelope is paired with the first fire feature. In
                    // Calculation mode the n-th envelope takes the n-th fire feature, so
                    // FireFeatures needs at least as many entries as there are envelopes.
                    var fire = resultFireForecast.FireList.FireFeatures[status == FireForecastStatus.Completed ? 0 : featureIndex++];
                    // Only the first lambda uses the fire picked above, for the region geometries
                    // of its first parameter part. The others emit rows for all fire features:
                    // outlines, outlines clipped with their danger class, attributes with
                    // crown-fire parts, region geometry, and the heat wave front, backing fire,
                    // flank and rear of each part. Clipping uses the envelope of the first
                    // forecast polygon, which re-enumerates forecastfires each time. A missing
                    // crown part becomes a row holding only PROGNOZID.
                    feature.AddFeature(((Polygon)g).ToFillValues(filterOffsetX, filterOffsetZ),
                        fid =>
                            (from fillValues in fire.PolyParameterList[0].RegionList.Select(s => s.Geometry)
                             select
                             fillValues.Geometry.ToIGeometry33D().ToFillValues<ModelLayer7_18_n11Description>(filterOffsetX,
                                 filterOffsetZ).ToRow(resultFireForecast.FireList.ObjectRefno,
                                 resultFireForecast.FireList.ExportDate, parameters.FireForecastId, (ushort)2)
                            ).ToArray(),
                        fid =>
                            (from o in resultFireForecast.FireList.FireFeatures

                             select
                             (o.Geometry.ToIGeometry33D().ToFillValues<ModelLayer11_12_19_21_20Description>(filterOffsetX,
                                 filterOffsetZ).ToRow(resultFireForecast.FireList.ObjectRefno,
                                 resultFireForecast.FireList.ExportDate, parameters.FireForecastId), o)
                            ).ToArray(),
                        fid =>
                            (from o in resultFireForecast.FireList.FireFeatures

                             select
                             (o.Geometry.ToIGeometry33D()
                                 .IntersectExtent(forecastfires.FirstOrDefault()?.GetFirstPolygon().Envelope)
                                 .ToFillValues<ModelLayer8_16_13Description>(filterOffsetX, filterOffsetZ)
                                 .ToRow(resultFireForecast.FireList.ObjectRefno,
                                     resultFireForecast.FireList.ExportDate, parameters.FireForecastId,
                                     (ushort)o.FireParam.ClassDanger.ID)
                                 , o, o.Geometry.ToIGeometry33D())
                            ).ToArray(),
                        fid =>
                            (from o in resultFireForecast.FireList.FireFeatures

                             select
                             (o.Geometry.ToIGeometry33D().ToFillValues<ModelLayer9_17_14Description>(filterOffsetX, filterOffsetZ)
                                 .ToRow(parameters.FireForecastId, Convert.ToInt32(totalDt / 3600),
                                     o.ApportionmentClass.FeatureId, (o.ApportionmentClass.Id ?? 0).ToUnsignedInt16(),
                                     o.ApportionmentClass.UnitNumber,
                                     o.ApportionmentClass.defaultTaxationDesctiption.Description, o.ApportionmentClass.authCode,
                                     (ushort)(resultFireForecast.Point?.AreaCode ?? 0),
                                     o.FireParam.Hv?.FuelTypeNumber ?? (ushort) 0, resultFireForecast.FireList.ObjectRefno,
                                     resultFireForecast.FireList.ExportDate, 1),
                                 (o.FireParam.FireCrownPart?.ToFillValues<ModelLayer10Description>(filterOffsetX,
                                     filterOffsetZ).ToRow(parameters.FireForecastId) ??
                                  (new ModelLayer10Description() {PROGNOZID = parameters.FireForecastId}).ToRow()),
                                 (o.FireParam.HumanFireCrown?.ToFillValues<ModelLayer10Description>(filterOffsetX,
                                     filterOffsetZ).ToRow(parameters.FireForecastId) ??
                                  (new ModelLayer10Description() {PROGNOZID = parameters.FireForecastId}).ToRow()))
                            ).ToArray(),
                        fid =>
                            (from o in resultFireForecast.FireList.FireFeatures
                             select
                             (
                                 (o.ApportionmentClass.Geometry.ToIGeometry33D())
                                 .IntersectExtent(forecastfires.FirstOrDefault()?.GetFirstPolygon().Envelope)
                                 .ToFillValues<ModelLayer4_n12Description>(filterOffsetX, filterOffsetZ).ToRow(
                                     resultFireForecast.FireList.ObjectRefno, resultFireForecast.FireList.ExportDate,
                                     parameters.FireForecastId, (o.ApportionmentClass.Id ?? 0).ToUnsignedInt16(),
                                     o.ApportionmentClass.UnitNumber, o.ApportionmentClass.defaultTaxationDesctiption.Description,
                                     o.ApportionmentClass.authCode, (ushort) (resultFireForecast.Point?.AreaCode ?? 0),
                                     o.FireParam.Hv?.FuelTypeNumber ?? (ushort) 0, o.FireParam.ClassDanger.ID, (ushort) 1),
                                 o)
                            ).ToArray(),
                        fid =>
                            (from o in resultFireForecast.FireList.FireFeatures
                             from heatWaveFrontPart in o.PolyParameterList
                             select
                             (
                                 ((heatWaveFrontPart.HeatWaveFront.Geometry.ToIGeometry33D()).IntersectExtent(
                                     forecastfires.FirstOrDefault()?.GetFirstPolygon().Envelope)
                                     .ToFillValues<ModelLayer5Description>(filterOffsetX, filterOffsetZ)
                                     .ToRow(resultFireForecast.FireList.ObjectRefno,
                                         resultFireForecast.FireList.ExportDate,
                                         o.ApportionmentClass.Id ?? 0, parameters.FireForecastId))
                                 , heatWaveFrontPart.HeatWaveFront)
                            ).ToArray(),
                        fid =>
                            (from o in resultFireForecast.FireList.FireFeatures
                             from heatWaveFrontPart in o.PolyParameterList
                             select
                             (
                                 ((heatWaveFrontPart.BackingFire.Geometry.ToIGeometry33D()).IntersectExtent(
                                     forecastfires.FirstOrDefault()?.GetFirstPolygon().Envelope)
                                     .ToFillValues<ModelLayer6_n15Description>(filterOffsetX, filterOffsetZ)
                                     .ToRow(resultFireForecast.FireList.ObjectRefno,
                                         resultFireForecast.FireList.ExportDate,
                                         o.ApportionmentClass.Id ?? 0, parameters.FireForecastId))
                                 , heatWaveFrontPart.BackingFire)
                            ).ToArray(),
                        fid =>
                            (from o in resultFireForecast.FireList.FireFeatures
                             from heatWaveFrontPart in o.PolyParameterList
                             select
                             (
                                 ((heatWaveFrontPart.FireFlank.Geometry.ToIGeometry33D()).IntersectExtent(
                                     forecastfires.FirstOrDefault()?.GetFirstPolygon().Envelope)
                                     .ToFillValues<ModelLayer6_n15Description>(filterOffsetX, filterOffsetZ)
                                     .ToRow(resultFireForecast.FireList.ObjectRefno,
                                         resultFireForecast.FireList.ExportDate,
                                         o.ApportionmentClass.Id ?? 0, parameters.FireForecastId))
                                 , heatWaveFrontPart.FireFlank)
                            ).ToArray(),
                        fid =>
                            (from o in resultFireForecast.FireList.FireFeatures
                             from heatWaveFrontPart in o.PolyParameterList
                             select
                             (
                                 ((heatWaveFrontPart.FireRear.Geometry.ToIGeometry33D()).IntersectExtent(
                                     forecastfires.FirstOrDefault()?.GetFirstPolygon().Envelope)
                                     .ToFillValues<ModelLayer6_n15Description>(filterOffsetX, filterOffsetZ)
                                     .ToRow(resultFireForecast.FireList.ObjectRefno,
                                         resultFireForecast.FireList.ExportDate,
                                         o.ApportionmentClass.Id ?? 0, parameters.FireForecastId))
                                 , heatWaveFrontPart.FireRear)
                            ).ToArray(),
                        fid =>
                            new ModelLayer10Description() {PROGNOZID = parameters.FireForecastId}.ToRow());

                    // Only the file name of the last added feature survives the loop, and that is
                    // the name the union save below registers.
                    filename = feature.FileName;
                }
                // With total save enabled, FeatureStorageContext.SaveChanges runs first, and then
                // the file is added to the union storage. This happens inside the using block,
                // before the temporary storage is disposed.
                if (parameters.SteamizationTotalSave)
                {
                    FeatureStorageContext.SaveChanges();
                    var con = storage.GetFireForecastUnionSavePath(parameters);
                    using (var featur = CreatefullSchemeStorage(con))
                    {
                        featur.Add(filename);
                    }
                }
            }
        }

        /// <summary>
        /// Moves startPredictionDate forward by curDt seconds, counts a stage when asked, and
        /// reports the share of the day elapsed at that moment. A day has 86,400,000 ms, so
        /// dividing by 864,000 gives 0 to 100; for example, 06:00 gives 25. curDt must not be null
        /// because of the cast.
        /// </summary>
        private void UpdateProcent(double? curDt, double? totalDt, bool doNextStage)
        {
            startPredictionDate = startPredictionDate.AddSeconds((double) curDt);
            if (doNextStage)
            {
                currentProcentStages++;
            }

            progressAction((int)(startPredictionDate.Subtract(startPredictionDate.Date).TotalMilliseconds / 864000)); // Работает только при прогнозе на сутки!
        }


        /// <summary>
        /// Grows one fire polygon by one step and advances progress. curDt is CurrentIteration
        /// steps of MaxDt, but at least one step: with MaxDt 0.5, iteration 0 or 1 gives 0.5 and
        /// iteration 3 gives 1.5. A LimitIteration of 0 or a null converted polygon returns null
        /// before the try block, so no progress is reported in that case.
        /// </summary>
        private Polygon CalculatePoligonPosition(Polygon srcPolygFire, FireForecastParameters parameters,
            IList<ApportionmentClass> regions)
        {
            var polygFire = (Polygon) CalculationUtils.ConvertPolygonToDotspatial(srcPolygFire);

            var lcp = ep.GetLcp(CalculationUtils.GetPointFromPolygon(polygFire), parameters.StartPredictStartDateTime_);

            // edgeDTPredict
            var curDt = Math.Max(parameters.CurrentIteration*MaxDt, MaxDt);

            // условия остановки прогноза:
            // или лесного пожара не существует (fire==null)
            if ((parameters.LimitIteration == 0) || (polygFire == null))
                return null;

            try
            {
                // Orientation of the input decides which rings OptimizePolygon later treats as
                // holes.
                var isClockwisePolygon = CalculationUtils.IsClockwise(CalculationUtils.ConvertPolygonToDotspatial(polygFire));

                // Only element [0, 2] of the sampled values is passed on as the scalar LCP.
                var resultModel = OneIteration(parameters, polygFire, lcp[0, 2], regions, curDt, isClockwisePolygon);

                return resultModel;
            }
            catch (Exception)
            {
                // Any failure while growing keeps the fire unchanged for this step instead of
                // aborting the forecast; the finally block still reports progress.
                return (Polygon) polygFire;
            }
            finally
            {
                UpdateProcent(curDt, parameters.TotalPrognosisSteps*MaxDt*CalculationUtils.SecondsInHour, true);
            }
        }

        /// <summary>
        /// Computes the grown outline for one step, or null when the fire does not spread.
        /// scandbscr samples element [0, 2] of the provider's values at a point for the start date
        /// and is handed to BuildForgotAPolygon, so spread can vary along the outline. The raw
        /// result goes through OptimizePolygon, is re-checked when holes remain, and is finally
        /// dropped when intensity exceeds the danger class computed for the first region.
        /// </summary>
        private Polygon OneIteration(FireForecastParameters parameters, Polygon polygFire, double lcp,
            IList<ApportionmentClass> regions, double curDt, bool isClockwisePolygon)
        {
            Func<Point, double> scandbscr = point =>
            {
                var tingl = ep.GetLcp(point, parameters.StartPredictStartDateTime_);

                return tingl[0, 2];
            };

            // A non-positive LCP means no spread in this step.
            if (lcp <= 0)
                return null;

            // Because * binds tighter than ??, the doubling applies only to the fallback: a
            // BypassRange of 40 is used as 40, while a missing value uses twice
            // LesnojConstants.BypassRange.
            var currentLcp = scandbscr(GetBoundaryPoint(polygFire, 270, parameters.BypassRange ?? LesnojConstants.BypassRange*2));

            var polyg = CalculationUtils.BuildForgotAPolygon(polygFire, curDt, scandbscr, regions, parameters, null, 10);

            Logging.LogForecast(log, "Model_curPoint_polyg_Error__", parameters.StartPredictStartDateTime_, new IGeometry[] { polygFire }, new IGeometry[] { polyg });

            // currentLcp, sampled at the 270-degree boundary point, is the constant rate for every
            // re-growth inside OptimizePolygon and ChechForIntersection.
            Polygon optimizePolygon = OptimizePolygon(polyg, isClockwisePolygon, currentLcp, regions);

            if (optimizePolygon != null)
            {
                // A result that still has interior rings is grown once more with the hole check
                // skipped, and a failed re-growth drops the result.
                var hasHoles = optimizePolygon.NumInteriorRings > 0;
                if (hasHoles)
                {
                    Polygon polygon = ChechForIntersection(optimizePolygon, isClockwisePolygon, currentLcp, regions,
                        true);

                    if (polygon == null)
                    {
                        optimizePolygon = null;
                    }
                    else
                    {
                        optimizePolygon = (Polygon) polygon;
                    }
                }
            }

            if (optimizePolygon != null)
            {

                // lastObj ends as the last coordinate of the exterior ring, or of the last
                // interior ring when any exist; it is the sample point for the region check below.
                var retarray = (IPolygon) optimizePolygon.Normalized;
                var newCoords = retarray.ExteriorRing.Coordinates;
                var lastObj = newCoords.Last();

                if (retarray.NumInteriorRings > 0)
                {
                    for (int i = 0; i < retarray.NumInteriorRings; i++)
                    {
                        lastObj = retarray.InteriorRings[i].Coordinates.Last();
                    }
                }

                var angl = scandbscr(CalculationUtils.GetPointFromPolygon(polygFire));

                var currentIntensity = CalculationUtils.CalculateIntensity(angl, parameters);

                // The break makes only the first region count; with an empty list the body is
                // skipped and the polygon is kept.
                foreach (var region in regions)
                {
                    var pointLcp = scandbscr(new Point(lastObj.X, lastObj.Y));
                    // Negative samples are turned into their absolute value before intensity is
                    // computed.
                    if (pointLcp < 0)
                    {

                        pointLcp = pointLcp * -1;
                    }
                    var result = CalculationUtils.CalculateIntensity(pointLcp, parameters);

                    // Prognosis type 5 is passed as 4; other types pass unchanged.
                    var g = CalculationOfWeatherFireClassModul.CalculateFire(new WeatherFireDangerParameters
                    {
                        Time = parameters.StartPredictStartDateTime_,
                        Intensity = result,
                        Height = region.Height,
                        Density = region.Density,
                        Species = region.PlantSpecies,
                        TYPE_PROGN = region.forestVsl.TYPE_PROGN == 5 ? (byte) 4 : region.forestVsl.TYPE_PROGN,
                        GROUND_COVER_LAYER = region.forestVsl.GROUND_COVER_LAYER
                    }, resultFireForecast);

                    // When the intensity at the original fire point exceeds the danger class ID
                    // derived at lastObj, the grown outline is dropped and the step yields null.
                    if (currentIntensity > g.ClassDanger.ID)
                    {
                        optimizePolygon = null;
                    }
                    break;
                }
            }

            return optimizePolygon;
        }

        /// <summary>
        /// Checks a grown outline and rebuilds it as its outer ring minus re-grown holes. Null
        /// input gives null, and an invalid polygon is returned with reduced accuracy without
        /// further steps. Unless skipHoleCheck is set, a polygon for which no hole is collected
        /// yields null. It calls ChechForIntersection, which calls back here; with skipHoleCheck
        /// false each level ends at null once no hole is found, and hole re-growth passes true.
        /// </summary>
        private Polygon OptimizePolygon(Polygon mpolyg, bool isClockwise, double lcp, IList<ApportionmentClass> regions,
            bool skipHoleCheck = false)
        {
            if (mpolyg == null)
            {
                return null;
            }
            if (mpolyg.IsValid == false)
            {
                return mpolyg.ReducePolygonAccurancy();
            }

            List<Polygon> holes = new List<Polygon>();
            if (skipHoleCheck == false)
            {
                // Rings that pass GetRings' check of more than three vertices and hold more than
                // one point are examined; each is converted to a DotSpatial polygon so its
                // orientation can be compared.
                foreach (var irpoligon in CalculationUtils.GetRings(mpolyg, r => r.Vertices.Count > 3)
                    .Where(g => g.Count > 1))
                {
                    if (irpoligon.Count > 1)
                    {
                        var poligon = new DotSpatial.Topology.Polygon(new DotSpatial.Topology.LinearRing(
                            irpoligon.Select(p => new DotSpatial.Topology.Coordinate(p.X, p.Y))));

                        Polygon retArr;
                        if (isClockwise ==
                            CalculationUtils.IsClockwise(poligon))
                        {
                            // A ring with the same orientation as the outer outline is not treated
                            // as a hole.
                            continue;
                        }
                        else
                        {
                            // For an opposite-orientation ring the whole polygon, not just the
                            // ring, is re-grown to obtain the hole shape.
                            retArr = mpolyg;
                        }

                        Polygon second = ChechForIntersection(retArr, isClockwise, lcp, regions, true);
                        if (second != null)
                        {
                            // A valid re-grown hole is kept. An invalid one discards all holes
                            // found so far and stops the search. A null result stops the search
                            // but keeps the holes already collected.
                            if (second.IsValid)
                            {
                                holes.Add(second);
                            }
                            else
                            {
                                holes.Clear();
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            // The external ring is re-grown with the hole check active, and then each collected
            // hole is subtracted from it.
            if (skipHoleCheck || holes.Count != 0)
            {
                Polygon firstGetted = CalculationUtils.GetExternalRing(mpolyg);

                Polygon firstSecondGetted = ChechForIntersection(firstGetted, isClockwise, lcp, regions);

                foreach (var hole in holes)
                {
                    firstSecondGetted = firstSecondGetted.Difference(hole);
                }

                return firstSecondGetted;
            }

            return null;
        }

        /// <summary>
        /// Re-grows the polygon by the fixed LesnojConstants.MaxDT step, not the instance MaxDt,
        /// with every sample returning the given lcp. The outcome is passed to OptimizePolygon with
        /// the same skipHoleCheck.
        /// </summary>
        private Polygon ChechForIntersection(Polygon polyg, bool isClockwise, double lcp, IList<ApportionmentClass> regions,
            bool skipHoleCheck = false)
        {
            return OptimizePolygon(CalculationUtils.BuildForgotAPolygon(polyg, LesnojConstants.MaxDT, h => {
                return lcp;
            }, regions: regions, IsClockwiseForLCPDirection:isClockwise), isClockwise, lcp,
                regions, skipHoleCheck);
        }

        private void SetPointRegion(Point newPnt, Point oldPnt, Point oldLeftWithRegion, Point oldRightWithRegion,
            IEnumerable<ApportionmentClass> regions, double angleGr, double angleBt, double intensity, double oldDist = 0)
        {
        }

        /// <summary>
        /// Same provider as ep; set only in the constructor.
        /// </summary>
        public IWeatherDataProvider WeatherDataProvider { get; private set; }
    }
}
