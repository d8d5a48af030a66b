using System.Collections.Generic;
using System.Linq;
using Priravo.Common.ViewModel;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Карточка лесного пожара: поля карточки пожара клиента (номер, лесничество, координаты, населенный
    /// пункт, КПО обнаружения, примечание), время обнаружения, текущее состояние и площадь, затем
    /// состояние по каждой записи динамики.
    /// </summary>
    internal class FireCardReportTask : FireReportTask
    {
        protected override IEnumerable<object[]> Rows(FireViewModel fire)
        {
            return new[]
            {
                new object[] { "Номер", fire.nNumber },
                new object[] { "Лесничество", fire.Leshoz },
                new object[] { "Широта", fire.nShirota },
                new object[] { "Долгота", fire.nDolgota },
                new object[] { "Населенный пункт", fire.Locality },
                new object[] { "КПО обнаружения", fire.nKPOob },
                new object[] { "Примечание", fire.cPrim },
                new object[] { "Время обнаружения пожара", fire.DetectTime },
                new object[] { "Состояние пожара", fire.Sost },
                new object[] { "Площадь, пройденная огнём, общая, га", fire.SquareCommon },
            }.Concat(fire.DinamikaList.Select(d => new object[] { "Динамика " + d.tDateTime.ToString("dd.MM.yyyy HH:mm"), d.Sost }));
        }
    }
}
