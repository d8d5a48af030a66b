using System.Collections.Generic;
using Priravo.Common.ViewModel;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Акт о лесном пожаре: номер, лесничество, время обнаружения и ликвидации, площадь, причина, протокол
    /// (номер, дата, составитель), потери и ущерб от пожара, затраты на тушение.
    /// </summary>
    internal class FireActReportTask : FireReportTask
    {
        protected override IEnumerable<object[]> Rows(FireViewModel fire)
        {
            return new[]
            {
                new object[] { "Номер пожара", fire.reportNumber },
                new object[] { "Лесничество", fire.Leshoz },
                new object[] { "Участковое лесничество", fire.Lesvo },
                new object[] { "Время обнаружения пожара", fire.DetectTime },
                new object[] { "Время ликвидации пожара", LiquidationTime(fire) },
                new object[] { "Площадь, пройденная огнём, общая, га", fire.SquareCommon },
                new object[] { "Причина пожара", fire.Reason },
                new object[] { "Номер протокола", fire.cNumProtocol },
                new object[] { "Дата протокола", fire.dDateProtocol },
                new object[] { "Составитель протокола", fire.ProtocolCreator },
                new object[] { "Потери древесины, куб. м", fire.LossOfWoodM3 },
                new object[] { "Потери древесины, руб.", fire.LossOfWoodRub },
                new object[] { "Погибло молодняков, га", fire.YoungForestLossHa },
                new object[] { "Погибло молодняков, руб.", fire.YoungForestLossRub },
                new object[] { "Потери продукции леса, руб.", fire.ProductsLossRub },
                new object[] { "Ущерб, руб.", fire.CostDamage },
                new object[] { "Затраты на тушение, руб.", fire.CostTotal },
            };
        }
    }
}
