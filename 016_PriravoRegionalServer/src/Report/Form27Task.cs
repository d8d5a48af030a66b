using System.Collections.Generic;
using Priravo.Common.ViewModel;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Форма 27 "Сведения о ликвидации лесного пожара": номер, лесничество, времена обнаружения, начала
    /// тушения, локализации и ликвидации, площади на момент ликвидации, КПО, причина и затраты на тушение.
    /// </summary>
    internal class Form27Task : FireReportTask
    {
        protected override IEnumerable<object[]> Rows(FireViewModel fire)
        {
            return new[]
            {
                new object[] { "Номер пожара", fire.reportNumber },
                new object[] { "Лесничество", fire.Leshoz },
                new object[] { "Участковое лесничество", fire.Lesvo },
                new object[] { "Время обнаружения пожара", fire.DetectTime },
                new object[] { "Способ обнаружения", fire.DetectionMethod },
                new object[] { "Время начала тушения", fire.tTush },
                new object[] { "Время локализации пожара", fire.LocTime },
                new object[] { "Время ликвидации пожара", LiquidationTime(fire) },
                new object[] { "Площадь, пройденная огнём, общая, га", fire.SquareCommon },
                new object[] { "Площадь лесная, га", fire.SquareForest },
                new object[] { "Площадь, пройденная огнём, покрытая лесом, га", fire.SquareCovered },
                new object[] { "Площадь, пройденная огнём, нелесная, га", fire.SquareNotForest },
                new object[] { "КПО обнаружения", fire.nKPOob },
                new object[] { "КПО ликвидации", fire.nKPOlik },
                new object[] { "Причина пожара", fire.Reason },
                new object[] { "Затраты на тушение, руб.", fire.CostTotal },
            };
        }
    }
}
