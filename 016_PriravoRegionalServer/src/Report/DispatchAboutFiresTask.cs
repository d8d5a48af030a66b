/*
 * Builds the dispatch summary about forest fires. It reads the period, territory and leshoz
 * parameters, loads the active fires of the chosen leshozes in one contour from the Yasen context,
 * and turns each fire into a view model with summed areas and work totals. From those models it
 * fills the tables of a RepReportDataContext: per-leshoz totals, totals by ownership, machinery
 * and forces, and fire numbers. Only after all tables are filled does it start, compile and
 * register data on the Stimulsoft report. The Yasen option picks which end of the period is the
 * report day and which date goes to the day-based fire queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Priravo.Common;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;

using Stimulsoft.Report;

namespace Priravo.Regional.Server.Report
{
  /// <summary>
  /// Отчет "Диспетчерская сводка об ЛП".
  /// </summary>
  class DispatchAboutFiresTask : MessageDrivenBaseReport
  {
    public override void GenerateReport()
    {
      DateTime beginDate = GetData<DateTime>( EInputReportParameterType.BeginDate ),
               endDate = GetData<DateTime>( EInputReportParameterType.EndDate );

      Guid ter = GetData<Guid>( EInputReportParameterType.Territory );
      Guid district = GetData<Guid>( EInputReportParameterType.LeshozTerritory );
      // The array is read with Length below, so it must be non-null here; an empty array matches
      // no fire, because the Contains filters find nothing.
      Guid[] leshoz = GetData<Guid[]>( EInputReportParameterType.Leshoz );

      // True makes the begin date the report day and passes it to the day queries at the end;
      // false uses the end date.
      bool flag = GetOptionResult( Common.Model.EInputReportOptionType.Yasen );

      using ( YasenModelContext yasen = new YasenModelContext() )
      using ( RepReportDataContext data = new RepReportDataContext() )
      {
        // The contour stays Own unless exactly one leshoz is chosen, in which case that leshoz's
        // contour is used; Single throws if its Guid has no entry or more than one. Fires are
        // filtered by contour too, so with several leshozes only fires in the Own contour are
        // counted.
        Kontur kontur = Kontur.Own;
        if( leshoz.Length == 1 )
        {
          kontur = yasen.Sprav.OfType<Leshoz>().Single( x => x.Guid == leshoz[0] ).Kontur;
        }

        // Example: a 01.06 to 03.06 period with the flag set gives 01.06, so FindCount and
        // ReachCount below count fires declared or located on 01.06.
        DateTime reportDate = flag ? beginDate : endDate;
        // Left as a query; each fire's number record is picked from it with Single, and the query
        // itself is also registered on the report.
        var reportFireNumber = yasen.Sprav.OfType<FireNumberOutput>();

        // AsEnumerable makes later operators run in memory but does not buffer, so the grouping
        // below and the projection into reportFires each evaluate the source again.
        var fires = yasen.Fires.Where( f => f.IsActive && leshoz.Contains( f.Skoroes.Leshoz.Guid ) && f.Skoroes.Leshoz.Kontur == kontur ).AsEnumerable();

        List<Prinad> prinads = yasen.Sprav.OfType<Prinad>().Where( x => x.Active ).OrderBy( y => y.Name ).ToList();

        //фиксация информации о пожаре на предыдущую дату
        var prevFireState = fires.Where( f => f.Operativ.HasValue )
            .GroupBy( f => f.Operativ.Value )
            .ToDictionary( x => x.Key, x =>
            {
              // Per Operativ key, items 1–3 sum the small, stubble and reserve areas and items 5–6
              // sum the two PirLo areas. Item 4 counts the distinct fires that have any positive
              // increment or PirLo value. Concat can list one fire several times, and GroupBy
              // folds the repeats, so a fire with both AreaSmallInc and AreaPirLo above zero
              // counts once. Null values compare as not greater than zero.
              Tuple<Decimal, Decimal, Decimal, Decimal, Decimal, Decimal> value = new Tuple<Decimal, Decimal, Decimal, Decimal, Decimal, Decimal>(
                                                                                      x.Sum( f => f.AreaSmall.GetValueOrDefault() ),
                                                                                      x.Sum( f => f.AreaStubble.GetValueOrDefault() ),
                                                                                      x.Sum( f => f.AreaReserve.GetValueOrDefault() ),
                                                                                      x.Where( f => f.AreaSmallInc > 0 )
                                                                                          .Concat( x.Where( f => f.AreaStubbleInc > 0 ) )
                                                                                          .Concat( x.Where( f => f.AreaReserveInc > 0 ) )
                                                                                          .Concat( x.Where( f => f.AreaPirLo > 0 ) )
                                                                                          .Concat( x.Where( f => f.AreaPirLoInc > 0 ) )
                                                                                          .GroupBy( f => f )
                                                                                          .Count(),
                                                                                      x.Sum( f => f.AreaPirLo.GetValueOrDefault() ),
                                                                                      x.Sum( f => f.AreaPirLoInc.GetValueOrDefault() )
                                                                                  );
              return value;
            } );

        // Keyed by prinad Kod; Add throws if two active prinads share a Kod.
        var incidentFires = new Dictionary<Decimal, List<Fires>>();
        // Each list holds inactive fires whose Prinad equals the prinad's ParentKod rather than
        // its Kod, with the same leshoz and contour filter; one query is run per prinad.
        prinads.ForEach( x => incidentFires.Add( x.Kod, yasen.Fires.Where( f => !f.IsActive && f.Prinad == x.ParentKod && leshoz.Contains( f.Skoroes.Leshoz.Guid ) && f.Skoroes.Leshoz.Kontur == kontur )
            .AsEnumerable().ToList() ) );
        List<FireRegistryTask.ReportFireViewModel> reportFires = fires.Select( x =>
        {
          // The fire number is matched on the Skoroes Guid, or on the fire's own Guid when Skoroes
          // is missing or empty; Single throws unless exactly one number record matches.
          Guid id = ( x.Skoroes == null || x.Skoroes.Guid == Guid.Empty ) ? x.Guid : x.Skoroes.Guid;
          // RNK is found by the fire's Lesnich code and Leshoz by the code of the Skoroes leshoz,
          // and each Name/Code line repeats that lookup, so a code with no entry stops the report
          // with an exception. FireSquare adds three areas and PreparationSquare adds PirLo and
          // its increment, e.g. 2.5 + 1.5 = 4.
          FireRegistryTask.ReportFireViewModel ret = new FireRegistryTask.ReportFireViewModel
          {
            FireNumber = reportFireNumber.Single( f => f.FireGuid == id ),
            Fire = x,
            Skoroes = x.Skoroes,
            RNK = yasen.Sprav.OfType<RNK>().SingleOrDefault( y => y.Kod == x.Lesnich ),
            RNKName = yasen.Sprav.OfType<RNK>().SingleOrDefault( y => y.Kod == x.Lesnich ).Name,
            RNKCode = yasen.Sprav.OfType<RNK>().SingleOrDefault( y => y.Kod == x.Lesnich ).Code,
            Leshoz = yasen.Sprav.OfType<Leshoz>().SingleOrDefault( y => y.Kod == x.Skoroes.Leshoz.Kod ),
            LeshozName = yasen.Sprav.OfType<Leshoz>().SingleOrDefault( y => y.Kod == x.Skoroes.Leshoz.Kod ).Name,
            LeshozCode = yasen.Sprav.OfType<Leshoz>().SingleOrDefault( y => y.Kod == x.Skoroes.Leshoz.Kod ).Code,
            FireSquare = x.AreaSmall.GetValueOrDefault() + x.AreaStubble.GetValueOrDefault() + x.AreaReserve.GetValueOrDefault(),
            DateDeclar = x.DateDeclar.GetValueOrDefault(),
            DateLocation = x.Skoroes.DateLocation.GetValueOrDefault(),
            PreparationSquare = x.AreaPirLo.GetValueOrDefault() + x.AreaPirLoInc.GetValueOrDefault(),
            TotalWorkMachine = x.AreaSmallTechnic.GetValueOrDefault( 0m ) + x.AreaReserveTechnic.GetValueOrDefault( 0m ) + x.AreaStubbleTechnic.GetValueOrDefault( 0m ),
            TotalWorkManual = x.AreaSmallManual.GetValueOrDefault( 0m ) + x.AreaReserveManual.GetValueOrDefault( 0m ) + x.AreaStubbleManual.GetValueOrDefault( 0m ),
            TotalWorkMachineInc = x.AreaReserveTechInc.GetValueOrDefault( 0m ) + x.AreaSmallTechInc.GetValueOrDefault( 0m ) + x.AreaStubbleTechInc.GetValueOrDefault( 0m ),
            TotalWorkManualInc = x.AreaReserveManualInc.GetValueOrDefault( 0m ) + x.AreaSmallManualInc.GetValueOrDefault( 0m ) + x.AreaStubbleManualInc.GetValueOrDefault( 0m ),
            AreaStubbleTechInc = x.AreaStubbleTechInc.GetValueOrDefault()
          };
          return ret;
        } ).ToList();

        // PreparationSquare is part of the key, so fires of one RNK and leshoz with different
        // preparation areas give separate rows. Rows are ordered by RNK name, then leshoz name.
        var grouped = reportFires.GroupBy( g => new { g.RNK, g.Leshoz, g.PreparationSquare } ).Select( x => x ).OrderBy(x => x.Key.RNK.Name).ThenBy(x => x.Key.Leshoz.Name);
        // FireCount and GroupDestroyed are both the group size. FindCount and ReachCount compare
        // only the calendar day of the declaration and location dates with the report day.
        data.Table1.Merge( grouped.Select( x => new Table1()
        {
          RNKCode = x.Key.RNK.Code,
          RNKName = x.Key.RNK.Name,
          LeshozCode = x.Key.Leshoz.Code,
          LeshozName = x.Key.Leshoz.Name,
          PreparationSquare = x.Key.PreparationSquare,
          FireCount = x.Count(),
          FireSquare = x.Sum( f => f.FireSquare ),
          FindCount = x.Where( f => f.DateDeclar.Date == reportDate.Date ).Count(),
          PreparationDestroyed = x.Sum( f => f.PreparationSquare ),
          ReachCount = x.Where( f => f.DateLocation.Date == reportDate.Date ).Count(),
          GroupDestroyed = x.Count(),
          WorkMachine = x.Sum( f => f.TotalWorkMachine ),
          WorkManual = x.Sum( f => f.TotalWorkManual ),
          TotalWorkMachineInc = x.Sum( f => f.TotalWorkMachineInc ),
          TotalWorkManualInc = x.Sum( f => f.TotalWorkManualInc ),
        } ) );

        //сведения о пожарах с разбивкой по принадлежности
        var grouped2 = reportFires.Where( i => !i.NotEmergency ).GroupBy( f => new { f.RNK, f.Leshoz, f.Fire.Prinad } ).Select( x => x ).OrderBy(x => x.Key.RNK.Name).ThenBy(x => x.Key.Leshoz.Name);
        // Only fires whose NotEmergency flag is false are used. The prinad name and code are
        // looked up by Kod among active prinads and come out null when none matches;
        // FireCountEmerg counts fires with IsStatus set.
        data.Table2.Merge( grouped2.Select( x => new Table2()
        {
          RNKCode = x.Key.RNK.Code,
          RNKName = x.Key.RNK.Name,
          LeshozCode = x.Key.Leshoz.Code,
          LeshozName = x.Key.Leshoz.Name,
          Prinad = prinads.Where( y => y.Kod == x.Key.Prinad ).Select( y => y.Name ).FirstOrDefault(),
          PrinadCode = prinads.Where( y => y.Kod == x.Key.Prinad ).Select( y => y.Code ).FirstOrDefault(),
          FireCount = x.Count(),
          FireCountEmerg = x.Count( y => y.Fire.IsStatus ),
          FireSquare = x.Sum( y => y.FireSquare )
        } ) );

        // пожары, которые отменены.
        grouped2 = reportFires.Where( i => i.NotEmergency ).GroupBy( f => new { f.RNK, f.Leshoz, f.Fire.Prinad } ).Select( x => x ).OrderBy(x => x.Key.RNK.Name).ThenBy(x => x.Key.Leshoz.Name);
        // Same grouping as Table2, but for the fires flagged NotEmergency, and without a total
        // count.
        data.Table2_1.Merge( grouped2.Select( x => new Table2_1()
        {
          RNKCode = x.Key.RNK.Code,
          RNKName = x.Key.RNK.Name,
          LeshozCode = x.Key.Leshoz.Code,
          LeshozName = x.Key.Leshoz.Name,
          Prinad = prinads.Where( y => y.Kod == x.Key.Prinad ).Select( y => y.Name ).FirstOrDefault(),
          PrinadCode = prinads.Where( y => y.Kod == x.Key.Prinad ).Select( y => y.Code ).FirstOrDefault(),
          FireCountEmerg = x.Count( y => y.Fire.IsStatus ),
          FireSquare = x.Sum( y => y.FireSquare )
        } ) );
        //сведение по техники и силам
        //Техника
        var machies = reportFires.Select( x => x.Fire ).SelectMany( fire => ( fire.Starter ?? System.String.Empty ).Split( ',' ).Select( s => s ).Select( st => new { fire, st, SpeedUp = 0m } ) )
            .Concat( reportFires.Select( x => x.Fire ).SelectMany( fire => ( fire.SpeedUpTechnic ?? System.String.Empty ).Split( ',' ).Select( s => s ).Select( st => new { fire, st, SpeedUp = 1m } ) ) )
            .GroupBy( x => x.st ).Select( m => new { m.Key, Count = m.Count( f => f.fire.AreaSmallTechnic > 0 || f.fire.AreaReserveTechnic > 0 || f.fire.AreaStubbleTechnic > 0 ) } );
        // The machinery lists split Starter and SpeedUpTechnic on commas, and a null list yields
        // one empty token. Tokens are grouped as written, with no trimming, and counted only for
        // fires with positive technic area; a fire naming a code in both lists counts twice.
        // Models of the one category get the count whose token equals Code.ToString(), or 0;
        // Model_ is null when ModelCode is 0.
        var result = yasen.Sprav.OfType<Data.Galretia.Model.Old.Model>().Where( m => m.CategoryGuid == Guid.Parse( "BCDC60FF-C85E-48F4-B4E4-8021F0B93A53" ) )
            .Select( x => new Table3Part1() { Model = x, Count = machies.Where( m => m.Key == x.Code.ToString() ).Select( m => m.Count ).SingleOrDefault(), Model_ = x.ModelCode == 0 ? null : x.ModelCode.ToString(), Name = x.Name, Speed = x.Speed, Tech = x.ToString() } );
        // The result is lazy, so the machinery grouping is evaluated here, during Merge.
        data.Table3Part1.Merge( result );

        // Each fire adds its own RNK and its leshoz's Lesnich; repeats are not removed here.
        data.RNK.Merge( reportFires.Select( f => f.RNK ).Concat( reportFires.Select( f => f.Skoroes.Leshoz.Lesnich ) ).ToList() );

        // Leshozes are deduplicated by name, keeping the first seen.
        data.Leshoz.Merge( reportFires.Select( f => f.Leshoz ).GroupBy( f => f.Name ).Select( f => f.First() ).ToList() );

        // Lazy, so the staff info is rebuilt for every forces unit scanned in the next statement.
        IEnumerable<FireStuffView> fss = reportFires.SelectMany( f => FireStuffViewHelper.GetfireStuffInfo( f.Fire ) );
        // Each staff Name is parsed as a Guid, which throws if it is not one, and matched to the
        // unit's Guid. CountTypes sums Count + ModelCount × CounV, e.g. 3 + 2 × 4 = 11. VMName
        // joins the group and unit names with no separator, or is null when the group name is
        // null.
        IEnumerable<Table3Part2> result2 = yasen.Sprav.OfType<InvolvedForcesUnit>().Where( m => m.CategoryGuid == Guid.Parse( "3F11656E-F669-4D7E-BC56-C6AAD1B7A206" ) ).ToList().Select( x => new Table3Part2()
        {
          Model = x,
          CountTypes = fss.Where( y => Guid.Parse( y.Name ) == x.Guid ).Select( f => f.Count + f.ModelCount * f.CounV ).Sum(),
          VMName = x.Group.Name == null ? null : x.Group.Name + x.Name

        } );
        data.Table3Part2.Merge( result2 );

        // One group per distinct fire number record, giving one TableMain row each.
        var group1 = reportFires.GroupBy( g => new { g.FireNumber } ).Select( x => x );

        foreach( var group in group1 )
        {
          // FireNumber repeats Num1.
          data.TableMain.Merge( new TableMain()
          {
            RNK1Code = group.Key.FireNumber.RNKCode1,
            LeshozCode1 = group.Key.FireNumber.LeshozCode1,
            Num1 = group.Key.FireNumber.Num1,
            YearBegin = group.Key.FireNumber.YearBegin,
            RNK2Code = group.Key.FireNumber.RNKCode2,
            LeshozCode2 = group.Key.FireNumber.LeshozCode2,
            Num2 = group.Key.FireNumber.Num2,
            YearEnd = group.Key.FireNumber.YearFinish,
            FireNumber = group.Key.FireNumber.Num1
          } );
        }

        // Runs only after every table above is filled.
        BeginReport();

        // The report is compiled before any data is registered on it.
        Report.Compile();
        Report.RegData( GetDataResult( EReportDataType.Database, true ) );
        Report.RegData( GetDataResult( EReportDataType.Database, true, DataSource.AdoSource ) );
        Report.RegData( GetDataResult( EReportDataType.FirstLines ) );
        Report.RegData( GetDataResult( EReportDataType.ReportKey ) );
        // The two Yasen sources depend on the contour chosen above.
        Report.RegData( GetDataResult( EReportDataType.YasenDataDirect, kontur ) );
        Report.RegData( GetDataResult( EReportDataType.YasenData, kontur ) );
        // TerritoryName looks for the territory Guid among RNK names, then leshoz names, and First
        // throws if neither matches. An empty Guid gives "Без учета". Chosen leshoz names are
        // joined with ", ".
        Report.RegData("Parameters",
          GetDataResult(EReportDataType.Database)
          .SelectRaw(context => new {
            BeginDate = beginDate,
            EndDate = endDate,
            BeginDateT = $"{beginDate:dd/MM/yyyy HH:mm}",
            EndDateT = $"{endDate:dd/MM/yyyy HH:mm}",
            TerritoryName = (ter != Guid.Empty ?
                (from r in context.Sprav.OfType<RNK>() where r.Guid == ter select r.Name).Union(from l in context.Sprav.OfType<Leshoz>() where l.Guid == ter select l.Name).First():
                "Без учета"),
            LeshozTerritoryName = (district != Guid.Empty ? (from r in context.Sprav.OfType<RNK>() where r.Guid == district select r.Name).First() : "Без учета"),
            LeshozName = (leshoz != null && leshoz.Length > 0 ? (from l in context.Sprav.OfType<Leshoz>() where leshoz.Contains(l.Guid) select l.Name).ToArray().Aggregate((x1, x2) => (x1 + ", " + x2)) : "Без учета"),
            Flag = flag,
            DateNow = DateTime.Now.ToShortDateString()
          })
          .GetSingle()
        );
        // Registered as the dictionary keyed by Operativ, holding the six tuple values built
        // above.
        Report.RegData( "PrevFireState", prevFireState );
        Report.RegData( "ReportFireNumber", reportFireNumber );

        // The branches differ only in the date passed to the four day queries; PastFires receives
        // both dates either way.
        if( flag )
        {
          Report.RegData( "IncidentFires", incidentFires );
          Report.RegData( "PrevReportFires", yasen.PrevFires( beginDate ) );
          Report.RegData( "CurrentReportFires", yasen.CurrDayFires( beginDate ) );
          Report.RegData( "CurrentMachineFires", yasen.PrevDayFireMachine( beginDate ) );
          Report.RegData( "CurrentManMachineFires", yasen.PrevDayFireManMachine( beginDate ) );
          Report.RegData( "CurrentReportFires2", yasen.PastFires( endDate, beginDate ) );
        }
        else
        {
          Report.RegData( "IncidentFires", incidentFires );
          Report.RegData( "PrevReportFires", yasen.PrevFires( endDate ) );
          Report.RegData( "CurrentReportFires", yasen.CurrDayFires( endDate ) );
          Report.RegData( "CurrentMachineFires", yasen.PrevDayFireMachine( endDate ) );
          Report.RegData( "CurrentManMachineFires", yasen.PrevDayFireManMachine( endDate ) );
          Report.RegData( "CurrentReportFires2", yasen.PastFires( endDate, beginDate ) );
        }
        // Drops the template's own database definitions, leaving only the data registered above.
        Report.Dictionary.Databases.Clear();
      }
    }
    /// <summary>
    /// Passes the numeric id, the two template file names and the report title to the base class.
    /// </summary>
    public DispatchAboutFiresTask():
      base( 15051, "diatch_h.mrt", "DispatchAboutFiresTask.mrt", "Диспетчерская сводка об ЛП" ) {}
  }
}
