using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Priravo.Server.Interfaces;
using Torsalin.Common.Reporting;
using Data.Galretia.Model.Old;
using System.Data.Entity;
using Priravo.Server;
using Torsalin.Common.Helpers;
using System.Data.SqlClient;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Отчет «Распределение показателей о лесных пожарах по подразделениям организацией»
    /// </summary>   
    class DistributionIndicatorsOnDivisionsTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Конструктор для загрузки
        /// </summary>
        public DistributionIndicatorsOnDivisionsTask() : base() { }

        /// <summary>
        /// Arguments are read by position: 1 is the period start, 2 the period end, 3 the optional
        /// forestry id.
        /// </summary>
        public override void GenerateReport()
        {
            //Заполним данные для отчета
            {
                #region Заполним показатели
                //заполненит отчет по показателям
                Guid? terIdParam;
                //общая площадь территории
                decimal areaTerritory;
                //площадь покрытя землями лесного фонда
                decimal forestArea;
                //площадь покрытия землями лесного фонда
                decimal notForestArea;
                //период отчета
                DateTime reportDateBegin;
                DateTime reportDateEnd;
                //просто список идентификаторов
                List<Guid> terIdSet;

                ///возможно это отчет по определнному лесничеству
                terIdParam = ObjectHelper.StringToNullableGuid(Task.ExtractArgument(3));
                ///все лесничества
                terIdSet = Leshoz.SelectAllId();
                //проверяем есть ли такой идентификатор в списке
                if (terIdParam != null && !terIdSet.Contains(terIdParam.Value))
                {
                    Task.Message.AddFatal(DAL_LM.Factory.Common.ErrorCode.LM011, 
                        "В базе отсутствует лесничество с идентификатором {0}", 
                        terIdParam.Value);

                    throw new FaultException(Task);
                }

                ///получаем дату старта отчета
                reportDateBegin = ObjectHelper.StringToDateTime(Task.ExtractArgument(1));
                ///получаем дату завершения отчета
                reportDateEnd = ObjectHelper.StringToDateTime(Task.ExtractArgument(2));
 
                ///объявляем переменную в которую поместим шаблон отчета
                byte[] template;
                ///получим шаблон отчета
                template = Task.GetJobTemplate(TerReportType.ZOZ, 22);
                ///если true получаем отчет по определенному лесу "ЛЕСНИЧЕСТВО"
                if (terIdParam != null)
                {
                    // A specific forestry needs a different layout, so template 26 replaces
                    // template 22; template 22 stays only when argument 3 is empty or unparsable
                    // to a Guid.
                    template = Task.GetJobTemplate(TerReportType.ZOZ, 26);
                }

                //объявляем DataReport
                var finalReport = new ReportIndexForPrint(template) { IsManual = true };
                ///получаем фильтр
                var data = FilterData(Task.GetRule("parameterk9"));
                //получаем ссылку на объект TerritoryProtectionForest
                TerritoryProtectionForest forestTer = Territory.GetProtectionForest(Task.Terid);
                //заполняем общую площадь
                areaTerritory = forestTer.SelectAreaTerritory();
                //Проверим с какой таблице будем брать данные
                if (Task.Terid != new Guid("ffffffff-ffff-ffff-ffff-ffffffffffff"))
                {
                    decimal? forArea;
                    decimal? notForArea;
                    // Regional areas may come back null when the region has no rows; null is
                    // counted as zero so the report shows 0 instead of failing on .Value.
                    forArea = forestTer.SelectForestAreaByRegion(Task.Terid);
                    if (forArea == null)
                        forestArea = 0;
                    else
                        forestArea = forArea.Value;

                    // Same null-to-zero rule as the forest area above.
                    notForArea = forestTer.SelectNotForestAreaByRegion(Task.Terid);
                    if (notForArea == null)
                        notForestArea = 0;
                    else
                        notForestArea = notForArea.Value;

                    //заполним регион, который проверяем
                    finalReport.ExtractedReport.Language.Data.leshepFilter =
                        forestTer.SelectGrounpLeshozRegionByTerId(Task.Terid);
                }
                else
                {
                    forestArea = forestTer.SelectForestAreaRF();
                    notForestArea = forestTer.SelectNotForestAreaRF();

                    //заполним регион, который проверяем
                    finalReport.ExtractedReport.Language.Data.leshepFilter.leshText = "Федеральное";
                } 

                // The region title is upper-cased for the report header; a null Name here would
                // throw.
                Data.Galretia.Model.Old.Ter ter = Task.GetTer();
                finalReport.ExtractedReport.Language.Data.regionName = ter.Name.ToUpper();
                #endregion
            } 
        }

        /// <summary>
        /// One report row per forestry: fire count, forest, non-forest and total areas, plus the
        /// Kpo and Kpp values.
        /// </summary>
        public class DataReportDistributionIndicatorsOnDivisions
        {
            /// <summary>
            /// Имя лесничества
            /// </summary>
            public String Leshoz { get; set; }
            public Int32 FiresCount { get; set; }
            public Decimal ForestArea { get; set; }
            public Decimal NotForestArea { get; set; }
            public Decimal TotalArea { get; set; }
            public Decimal Kpo { get; set; }
            public Decimal Kpp { get; set; }
        }
    }
}
