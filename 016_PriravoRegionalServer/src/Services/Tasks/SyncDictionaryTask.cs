/*
 * Copies dictionary tables from a source repository, reached through GalnoLin2Client, to a target
 * repository reached through YasenClient, when a SyncData request arrives. ProcessRequest picks
 * groups by GroupNumber and creates one ObjectSynchronizer with this task as its data provider.
 * For each entity type it loads both sides ordered by RecordGuid and passes them to Synchronize,
 * and SyncDictionary adds blocks gated by year. GetDataFromTargetRepository stores the target
 * context in the clientContext field, and Save and OkatokActionForExcess write through that field,
 * so a target load must come before any save. Okatok rows skip the synchronizer and are reconciled
 * by OkatokActionForExcess, which ends with SaveChanges.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Server.Services.Processing;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Hlp = Priravo.Common.Utility.DataHelper;
using Torsalin.Server.Services.Processing.MessageDriven;
using Priravo.Server.Logic;
using System.Data.Objects;
using System.Collections.Generic;

namespace Priravo.Regional.Server.Services.Tasks
{
    
    /// <summary>
    /// The GuidAttribute fixes the value that Type.GUID returns for this class, so editing it
    /// changes the identity the type reports.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("4029ED5E-4BB4-4584-90CB-AE1E2FE6CD10")]    //Регион    
    public class SyncDictionaryTask : MessageDrivenTask, IObjectSynchronizerDataProvider
    {
        private readonly Logger log;
        
        private IProcessingCenter processingCenter;

        /// <summary>
        /// Context of the most recent target load. It stays null until GetDataFromTargetRepository
        /// first runs, so calling Save earlier throws NullReferenceException. Each later target
        /// load replaces it, so saves and the Okatok lookups go to whichever context was fetched
        /// last.
        /// </summary>
        private IClientContext clientContext;

        public SyncDictionaryTask()
        {
            // The logger is requested for the ProcessingTask type rather than for
            // SyncDictionaryTask, and it is the only logger this task writes to.
            log = UseCase.GetLogger<Torsalin.Server.Services.Processing.ProcessingTask>();
        }

        
        /// <summary>
        /// <para>Обрабатывает запрос от клиента на обслуживание. Должен быть предоставлен в классе-наследнике.</para>            
        /// <para>Здесь вся логика, как по расчету, так и по использованию внешних ресурсов. При этом обязательно наличие try/catch конструкций.</para>            
        /// <para>Можно использовать объекты прокси-классы, которые доступны как через публичные методы объекта данного класса</para>
        /// <para>,так и через поле <see cref="IProcessingCenter"/> ProcessingCenter.</para>            
        /// </summary>
        /// <param name="request">Объект запроса</param>
        /// <returns>Объект ответа на запрос</returns>
        protected override object ProcessRequest(object request)
        {
            // The cast is direct: a request of another type throws InvalidCastException, and a
            // null request passes the cast but throws NullReferenceException when GroupNumber is
            // read below.
            var req = (SyncData)request;

            log.Debug("INN: Синхронизация справочников");
            
            // A single synchronizer serves every block in both groups; this task is handed to it
            // as its IObjectSynchronizerDataProvider, the interface this class implements
            // alongside MessageDrivenTask.
            var synchronizer = new ObjectSynchronizer(this);
            //Выполняем полную синхронизацию всех объектов
            //Сначала обрабатываем справочники                                                
            if (req.GroupNumber == 0 || req.GroupNumber == 1)
            {
                // GroupNumber 0 runs the Sezon block and the whole dictionary group, 1 runs only
                // Sezon, and 2 runs only the dictionaries; any other value runs nothing and the
                // method still returns null. Each block is passed to Hlp.TimedHlp as a delegate
                // together with a text label.
                Hlp.TimedHlp("INN: Сезон", 
                    () =>
                        {
                            //Определенная особенность запросов с фильтром по дате. 
                            //При синхронизации между двумя разными схемами выполнялась фильтрация в пользу схемы в месте с бд, тоесть с рабочей
                            //Сейчас диапазон около 1-2 года(высчитывыется как даты последних событий), поэтому имеет смысл - через определенные интервалы проверять все записи в региональном регионе 
                            //Чтобы отловить новые записи и записи,данные в которых были удалены на стороне АИСУ
                            if (new Random().Next(0, 30) == 0)
                            {
                                // Random.Next(0, 30) returns a value from 0 to 29, so the check
                                // above holds on about one call in 30; on the other calls the
                                // Sezon block loads and compares nothing.
                                var sources = GetDataFromSourceRepository<Sezon>(x => x.OrderBy(z => z.RecordGuid));
                                var targets = GetDataFromTargetRepository<Sezon>(x => x.OrderBy(z => z.RecordGuid));
                                // Both lists are in RecordGuid order, the same ordering that every
                                // block in this class requests from both sides.
                                synchronizer.Synchronize(sources, targets);
                            }
                        });
            }
            // Group 2 runs SyncDictionary first and then the fixed dictionaries below, one after
            // another in the order written.
            if (req.GroupNumber == 0 || req.GroupNumber == 2)
            {
                // The year is the current calendar year and terCode is null. Each gate in
                // SyncDictionary compares this year with a threshold; a year of 2010, for
                // instance, would pass the 2002, 2008 and 199 gates but skip the 2011 and 2015
                // blocks.
                SyncDictionary(synchronizer, DateTime.Now.Year, null);
                //Типы мобильных ресурсов
                Hlp.TimedHlp("INN: Типы мобильных ресурсов", ()=>
                        { 
                            // Every block follows the same order: the source is loaded first and
                            // its context is dropped, then the target load replaces clientContext.
                            // When Synchronize runs, clientContext therefore refers to the target
                            // context fetched for this same entity type.
                            var sources = 
                                GetDataFromSourceRepository<Tip>(x => x.OrderBy(z => z.RecordGuid));
                            var targets = 
                                GetDataFromTargetRepository<Tip>(x => x.OrderBy(z => z.RecordGuid));

                            // The two-argument Synchronize overload takes no comparer, as in most
                            // blocks; only FireFightingResource for year 209 and Meteoscale pass a
                            // flag and a comparer.
                            synchronizer.Synchronize(sources, targets);
                          });
                //Спис ВВТ с характеристиками
                Hlp.TimedHlp("INN: Список ВВТ с характеристиками", 
                    () =>
                        {
                            // These group-2 dictionaries are loaded whole, with no SPRAV_YEAR
                            // filter, on each request that selects group 2.
                            var sources =
                                GetDataFromSourceRepository<TechnicType>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<TechnicType>(x => x.OrderBy(z => z.RecordGuid));

                            synchronizer.Synchronize(sources, targets);
                        });
                //Связь списка ВВТ с лесничествами                           

                Hlp.TimedHlp("INN: Связь списка ВВТ с лесничествами", 
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Sr>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Sr>(x => x.OrderBy(z => z.RecordGuid));

                            synchronizer.Synchronize(sources, targets);
                        });
                //Персонал лесничеств.
                Hlp.TimedHlp("INN: Персонал лесничеств", 
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<PeopleType>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<PeopleType>(x => x.OrderBy(z => z.RecordGuid));

                            synchronizer.Synchronize(sources, targets);
                        });
                //Округа
                Hlp.TimedHlp("INN: Округа", 
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Okrug>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Okrug>(x => x.OrderBy(z => z.RecordGuid));

                            synchronizer.Synchronize(sources, targets);
                        });
                //Районы (объекты)
                Hlp.TimedHlp("INN: Районы (объекты)", 
                    () => 
                        {
                            var sources =
                                GetDataFromSourceRepository<Ter>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Ter>(x => x.OrderBy(z => z.RecordGuid));

                            synchronizer.Synchronize(sources, targets);
                        });
                //Участковые лесничества
                Hlp.TimedHlp("INN: Участковые лесничества", 
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Les>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Les>(x => x.OrderBy(z => z.RecordGuid));

                            synchronizer.Synchronize(sources, targets);
                        });
                //Филиалы
                Hlp.TimedHlp("INN: Филиалы", 
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Leshoz>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Leshoz>(x => x.OrderBy(z => z.RecordGuid));

                            synchronizer.Synchronize(sources, targets);
                        });
                //Зоны пожарной опасности
                Hlp.TimedHlp("INN: Зоны пожарной опасности", 
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Zona>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Zona>(x => x.OrderBy(z => z.RecordGuid));

                            synchronizer.Synchronize(sources, targets);
                        });
            }           
            // The task returns null for every group number, so callers get no result data from the
            // synchronization.
            return null;
        }

        /// <summary>
        /// Runs year-gated blocks in a fixed order, with thresholds 2015, 2002, 2008, 199, 2002 and
        /// 2011 in turn. Year and terCode are forwarded to every Hlp.TimedHlp call and captured by
        /// the lambdas. Inside the delegates, year filters only some of the queries and terCode
        /// filters only the MeteostationALO block.
        /// </summary>
        private void SyncDictionary(ObjectSynchronizer synchronizer, int year, string terCode)
        {
            //Группа 2            
            if (year >= 2015)
            {
                //Сведения о земельных участках пожарной техники
                Hlp.TimedHlp("INN: Сведения о земельных участках пожарной техники", 
                    year,
                    terCode,
                    () => 
                        {
                            // Although the block is gated by year, Zem and Pvid load every row on
                            // both sides; year decides only whether the block runs.
                            var sources =
                                GetDataFromSourceRepository<Zem>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Zem>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Пункты ПВиД
                Hlp.TimedHlp("INN: Пункты ПВиД", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Pvid>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Pvid>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
            }
            //Группа 3.5
            if (year >= 2002)
            {
                //Поправочные коэффициенты
                Hlp.TimedHlp("INN: Поправочные коэффициенты", 
                    year,
                    terCode,
                    () =>
                        {
                            // Blocks in this group load whole tables. The exception is Okatok,
                            // which is reconciled through OkatokActionForExcess instead of the
                            // synchronizer.
                            var sources =
                                GetDataFromSourceRepository<Prinad>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Prinad>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Породы лесные
                Hlp.TimedHlp("INN: Породы лесные", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Poroda>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Poroda>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Классификация пожароопасных условий в лесу
                Hlp.TimedHlp("INN: Классификация пожароопасных условий в лесу", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Nevisad>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Nevisad>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //РНК
                Hlp.TimedHlp("INN: РНК", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<RNK>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<RNK>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Сельские округи
                Hlp.TimedHlp("INN: Сельские округи", 
                    year,
                    terCode,
                    () =>
                        {
                            // Okatok targets are loaded after the sources, so clientContext refers
                            // to the Okatok target context when OkatokActionForExcess queries and
                            // saves through it below.
                            var sources =
                                GetDataFromSourceRepository<Okatok>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Okatok>(x => x.OrderBy(z => z.RecordGuid));

                            // The lists are renamed to the parameter names of
                            // OkatokActionForExcess: the sources become the downloaded list and
                            // the targets the existing list.
                            var downloadSaveList = sources;
                            var existList = targets;                            
                            // Two Okatok records count as the same only when all five fields are
                            // equal. RecordGuid is not compared, so rows with identical data under
                            // different RecordGuids still match.
                            Func<Okatok, Okatok, bool> comparer =
                                (x, y) =>
                                x.CSS_0316_CODE == y.CSS_0316_CODE &&
                                x.TER_CODE == y.TER_CODE &&
                                x.OKATO_CODE == y.OKATO_CODE &&
                                x.SPRAV_NAME == y.SPRAV_NAME &&
                                x.SPRAV_YEAR == y.SPRAV_YEAR;
                            // No Synchronize call is made for Okatok; all of its writes go through
                            // Save and SaveChanges inside OkatokActionForExcess.
                            OkatokActionForExcess(downloadSaveList, existList, comparer);
                        });
                //Автолесоохранные пункты
                Hlp.TimedHlp("INN: Автолесоохранные пункты", 
                    year,
                    terCode,
                    () =>
                        {
                            // ALO is loaded whole; the year-filtered ALO link is MeteostationALO
                            // in group 3.10.
                            var sources =
                                GetDataFromSourceRepository<ALO>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<ALO>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
            }
            //Группа 3.10-----------------------------------------------------------------------------------------!
            //Нормативные объемы туления лесных пожаров
            if (year >= 2008)
            {
                // Every block in group 3.10 except Meteoscale restricts both sides to rows whose
                // SPRAV_YEAR equals the passed year.
                Hlp.TimedHlp("INN: Нормативные объемы тушения лесных пожаров", 
                    year,
                    terCode,
                    () =>
                        { 
                            // Only a year equal to 209 takes the comparer branch. For a year of
                            // 2010, Contains returns false and the else branch below runs.
                            var interpretive = new[] { 209 };
                            if (interpretive.Contains(year))
                            {
                                // The year parameter is captured, so the query compares SPRAV_YEAR
                                // with the value given to SyncDictionary.
                                var sources =
                                    GetDataFromSourceRepository<FireFightingResource>(
                                        x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                                var targets =
                                    GetDataFromTargetRepository<FireFightingResource>(
                                        x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));

                                // The comparer checks fourteen fields and ends with && true, which
                                // leaves the result unchanged. SPRAV_YEAR is not compared because
                                // both lists already hold only rows of that year.
                                Func<FireFightingResource, FireFightingResource, bool> comparer =
                                    (x, y) =>
                                    x.FFR_STOIMOST == y.FFR_STOIMOST &&
                                    x.FFR_CMDAY == y.FFR_CMDAY &&
                                    x.FFR_COEFFIC == y.FFR_COEFFIC &&
                                    x.FFR_HRECTIME == y.FFR_HRECTIME &&
                                    x.FFR_HSPEED == y.FFR_HSPEED &&
                                    x.FFR_OPERREV == y.FFR_OPERREV &&
                                    x.FFR_PROC == y.FFR_PROC &&
                                    x.FFR_VRECTIME == y.FFR_VRECTIME &&
                                    x.FFR_VSPEED == y.FFR_VSPEED &&
                                    x.FFR_WATFIRE == y.FFR_WATFIRE &&
                                    x.FFR_WATTIME == y.FFR_WATTIME &&
                                    x.FIR_MATE_CODE == y.FIR_MATE_CODE &&
                                    x.SPRAV_NAME == y.SPRAV_NAME &&
                                    x.TER_CODE == y.TER_CODE &&
                                    true;
                                // The four-argument overload takes a flag and the comparer. False
                                // is passed here and true for Meteoscale; what the flag selects is
                                // defined inside ObjectSynchronizer.
                                synchronizer.Synchronize(sources, targets, false, comparer);
                            }
                            else
                            {
                                // Same year-filtered loads as in the branch above, synchronized
                                // without a comparer.
                                var sources =
                                    GetDataFromSourceRepository<FireFightingResource>(
                                        x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                                var targets =
                                    GetDataFromTargetRepository<FireFightingResource>(
                                        x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                                synchronizer.Synchronize(sources, targets);
                            }
                        });
                //Состав формирований пожарной охраны
                Hlp.TimedHlp("INN: Состав формирований пожарной охраны", 
                    year,
                    terCode,
                    () =>
                        {
                            // FireFightingFormation and the link tables below apply the same year
                            // filter on both sides, so rows of other years are neither loaded nor
                            // compared.
                            var sources =
                                GetDataFromSourceRepository<FireFightingFormation>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<FireFightingFormation>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Связь персонала пожарных формирований и группы пожарной техники
                Hlp.TimedHlp("INN: Связь персонала пожарных формирований и группы пожарной техники", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<FireFightingFormationToPeopleType>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<FireFightingFormationToPeopleType>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Метеостанции
                Hlp.TimedHlp("INN: Метеостанции", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<Meteostation>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Meteostation>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Шкала опасности
                Hlp.TimedHlp("INN: Шкала опасности", 
                    year,
                    terCode,
                    () =>
                        {
                            // Meteoscale is loaded without a year filter, unlike its neighbours in
                            // this group.
                            var sources =
                                GetDataFromSourceRepository<Meteoscale>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Meteoscale>(x => x.OrderBy(z => z.RecordGuid));

                            // Only the class and danger fields decide whether two Meteoscale rows
                            // match.
                            Func<Meteoscale, Meteoscale, bool> comparer =
                                (x, y) =>
                                x.MTSCALE_CLASS == y.MTSCALE_CLASS &&
                                x.MTSCALE_DANGER == y.MTSCALE_DANGER;
                            synchronizer.Synchronize(sources, targets, true, comparer);
                        });
                //Связь метеопоста с учреждением
                Hlp.TimedHlp("INN: Связь метеопоста с учреждением", 
                    year,
                    terCode,
                    () =>
                        {
                            // The MeteostationTer, MeteostationLeshoz and MeteostationDistrict
                            // link tables are filtered by year only.
                            var sources =
                                GetDataFromSourceRepository<MeteostationTer>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<MeteostationTer>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Связь метеопоста с участковым лесничеством
                Hlp.TimedHlp("INN: Связь метеопоста с участковым лесничеством", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<MeteostationLeshoz>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<MeteostationLeshoz>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Связь метеопоста с районом
                Hlp.TimedHlp("INN: Связь метеопоста с районом", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<MeteostationDistrict>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<MeteostationDistrict>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Связь метеопоста с АЛО
                Hlp.TimedHlp("INN: Связь метеопоста с АЛО", 
                    year,
                    terCode,
                    () =>
                        {
                            // This is the only query that also filters on terCode. When called
                            // from ProcessRequest, terCode is null, so the condition compares
                            // TER_CODE with a null parameter.
                            var sources =
                                GetDataFromSourceRepository<MeteostationALO>(
                                    x => x.Where(c => c.SPRAV_YEAR == year && c.TER_CODE == terCode).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<MeteostationALO>(
                                    x => x.Where(c => c.SPRAV_YEAR == year && c.TER_CODE == terCode).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
            }
            //Группа 3.11
            if (year >= 199)
            {
                //Арендаторы лесничеств
                Hlp.TimedHlp("INN: Арендаторы лесничеств", 
                    year,
                    terCode,
                    () =>
                        {
                            // The 199 threshold is met by any year from 199 upward, so this group
                            // runs for every four-digit year.
                            var sources =
                                GetDataFromSourceRepository<Leaseholder>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<Leaseholder>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Части арендованного леса 
                Hlp.TimedHlp("INN: Части арендованного леса", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<LeshozPart>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<LeshozPart>(
                                    x => x.Where(c => c.SPRAV_YEAR == year).OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
                //Леса, не сданные в аредну (условие по дате датрить не будем в связи с особенностью этой таблицы)
                Hlp.TimedHlp("INN: Леса, не сданные в аредну", 
                    year,
                    terCode,
                    () =>
                        {
                            var sources =
                                GetDataFromSourceRepository<StavkaNalet>(
                                    x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<StavkaNalet>(
                                    x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
            }
            //Группа 3.12
            if (year >= 2002)
            {
                //Виды обращений населения
                Hlp.TimedHlp("INN: Виды обращений населения", 
                    year,
                    terCode,
                    () =>
                        {
                            // Group 3.12 holds one dictionary, loaded whole on both sides.
                            var sources =
                                GetDataFromSourceRepository<IncomingMessageType>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<IncomingMessageType>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
            }
            //Группа 3.13
            if (year >= 2011)
            {
                //Эталонные автомобили
                Hlp.TimedHlp("INN: Эталонные автомобили",
                    year,
                    terCode,
                    () =>
                        {
                            // AircraftKind is synced only for years from 2011 on, loaded whole on
                            // both sides.
                            var sources =
                                GetDataFromSourceRepository<AircraftKind>(x => x.OrderBy(z => z.RecordGuid));
                            var targets =
                                GetDataFromTargetRepository<AircraftKind>(x => x.OrderBy(z => z.RecordGuid));
                            synchronizer.Synchronize(sources, targets);
                        });
            }
        }

        /// <summary>
        /// Returns the first public property that carries EdmScalarPropertyAttribute, found by
        /// reflection. The attribute's EntityKeyProperty flag is not checked, so the result depends
        /// on property order. First throws InvalidOperationException when no property has the
        /// attribute.
        /// </summary>
        private PropertyInfo GetPrimaryKey(object obj)
        {
            return obj.GetType().GetProperties().First(x => x.GetCustomAttributes(true).OfType<System.Data.Objects.DataClasses.EdmScalarPropertyAttribute>().FirstOrDefault() != null);
        }    

        /// <summary>
        /// Загружает данные из локальной базы данных
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        public IList<T> GetDataFromSourceRepository<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class, IObjectWithChangeTracker
        {
            // A new GalnoLin2Client is created on each call. Its connected client is held only in
            // a local variable that shadows the field, so source loads never change clientContext.
            var proxy = new GalnoLin2Client();
            var clientContext = proxy.GetConnectedClient();
            // The query expression receives the ObjectQuery of T and returns the IQueryable to
            // run. Callers pass ordering and filters such as OrderBy on RecordGuid and Where on
            // SPRAV_YEAR.
            var items = clientContext.ObjectQuery<T>().Query(query);
            return items;
        }

        /// <summary>
        /// Загружает данные из базы данных на сервере
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        public IList<T> GetDataFromTargetRepository<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class, IObjectWithChangeTracker
        {
            // A new YasenClient is created on each call as well.
            var proxy = new YasenClient();
            // Unlike the source load, the connected client is stored in the field, replacing any
            // earlier target context; Save and OkatokActionForExcess use it from this point on.
            clientContext = proxy.GetConnectedClient();
            var items = clientContext.ObjectQuery<T>().Query(query);
            return items;
        }

        /// <summary>
        /// Сохраняем (добавляем или обновляем в базе) объект на стороне сервера
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objForSave"></param>
        public void Save<T>(T objForSave) where T : class, IObjectWithChangeTracker
        {
            // Writes through the context of the last target load, so the object goes to the target
            // repository that was loaded last; with clientContext still null this throws
            // NullReferenceException.
            clientContext.ObjectQuery<T>().Save(objForSave);
        }

        /// <summary>
        /// Метод убираем из списка дубликаты 
        /// А также из этого списка ищем сел. поселения, которые есть в регионе, но не в Центре
        /// их обновленные объекты отправляем на Сервер.Центра
        /// </summary>
        /// <param name="downloadSaveList">Полный список Об, загруженный из ЦПС</param>
        /// <param name="existList">Т.Д. список с Об, загруженных из ЦПС, но без уже существующиъ</param>
        /// <param name="comparer"></param>
        public void OkatokActionForExcess(IList<Okatok> downloadSaveList, IList<Okatok> existList, Func<Okatok, Okatok, bool> comparer)
        {
            //Дополнительные Об, которые отсутствуют на Сервере, но есть в списке загруженный из ЦПС            
            var excesses = (from x in downloadSaveList
                            where !(existList.Any(y => comparer(x, y)))
                            select x).ToList();

            //Существующие Об которые отсутствуют в списке загруженном из ЦПС // Повторы
            var duplicates = (from y in existList
                              where !(downloadSaveList.Any(x => comparer(x, y)))
                              select y).ToList();

            //Избранные Об из данного дубликата, которые уже существуют в базе Сервера
            var existsDuplicates = (from x in duplicates
                                    where clientContext.ObjectQuery<Okatok>()
                                                       .Where(y => y.OKATO_CODE == x.OKATO_CODE)
                                                       .Any()
                                    select x).ToList();

            //excess не должны быть дубликатами(не должны присутствовать в Об с ЦПС и не должны существовать на Сервере)
            var filtedExcesses = (from x in excesses
                                  where !(clientContext.ObjectQuery<Okatok>()
                                                       .Where(y => y.OKATO_CODE == x.OKATO_CODE)
                                                       .Any())
                                  select x);            

            //Сохраняем отфильтрованные дополнительные Об
            foreach(var item in filtedExcesses)
            {
                // Before this loop, excesses holds source rows with no comparer match among the
                // targets, and duplicates holds target rows with no match among the sources. Both
                // scans compare every pair, so cost grows with the product of the two list sizes.
                // existsDuplicates keeps the duplicates whose OKATO_CODE is found in the target
                // context. filtedExcesses is deferred, so each lookup runs when this loop reaches
                // that item, and only excesses whose OKATO_CODE is absent from the target are
                // saved.
                Save(item);
            }

            //Дополнительные Об -- не существующие в регионе
            var notExistExcessesList = (from x in duplicates
                                        where !(existsDuplicates.Contains(x))
                                        select x);

            //Дополнительные Об не существующие в регионе       
            var notExistExcessesFinList = (from x in notExistExcessesList
                                           where !(clientContext.ObjectQuery<Okatok>()
                                                        .Where(y => y.OKATO_CODE == x.OKATO_CODE && y.SPRAV_YEAR == StaticData.CurYear)
                                                        .Any())
                                           select x);

            // Worked case: sources {A, B}, targets {B2, C}, with B and B2 equal on all five
            // fields. Then excesses is {A} and duplicates is {C}. A is saved above if no target
            // row has its OKATO_CODE. C reaches this loop only if it is not in existsDuplicates
            // and no row has its code with SPRAV_YEAR equal to StaticData.CurYear. That final
            // query is also deferred and runs per item.
            foreach (var obj in notExistExcessesFinList)
            {
                // The year is overwritten on the loaded object itself, and that same instance is
                // also held in the targets list passed in, so the change shows there too.
                obj.SPRAV_YEAR = StaticData.CurYear;
                // Save goes through clientContext, the target context loaded for Okatok.
                Save(obj);
            }
            // Commits the target context once, after both save loops have run.
            clientContext.SaveChanges();
                            
        }
    }  
}
