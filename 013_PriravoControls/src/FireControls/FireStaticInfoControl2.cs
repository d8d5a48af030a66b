using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Data.Gis.Model;
using Priravo.Controls.FireControls.Model;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Расчеты статической информации о пожаре.
    /// </summary>
    public static partial class FireStaticInfoControl2
    {
        /// <summary>
        /// Поиск населенного пункта ОКАТО, ближайшего к точке (lat, lon), среди data.DataOkatok.
        /// Пункты без координат пропускаются; при пустом списке возвращается null.
        /// </summary>
        public static Okatok CalculationCodeOkatok(double lat, double lon, DataForFire data)
        {
            if (data == null || data.DataOkatok == null)
                return null;
            return data.DataOkatok
                .Where(x => x.lat.HasValue && x.lon.HasValue)
                .OrderBy(x => GeoMath.Distance3(lat, lon, x.lat.Value, x.lon.Value))
                .FirstOrDefault();
        }

        /// <summary>
        /// Находит ближайший населенный пункт, записывает его в пожар карточки и перепроверяет
        /// статические поля вкладки «Пожар».
        /// </summary>
        public static Okatok CalculationCodeOkatok(double lat, double lon, DataForFire data, FireStaticInfoControl control)
        {
            var okatok = CalculationCodeOkatok(lat, lon, data);
            if (okatok != null && data.DataFires != null)
                data.DataFires.OkatokId = okatok.OkatokId;
            if (control != null)
                control.Revalidate();
            return okatok;
        }

        /// <summary>
        /// Ошибки обязательных статических полей пожара: лесничество и координаты в пределах
        /// -90..90 и -180..180. Элемент: (поле, текст ошибки, имя элемента вкладки).
        /// </summary>
        public static List<Tuple<string, string, string>> CheckStaticFields(Fires fire)
        {
            var wrong = new List<Tuple<string, string, string>>();
            if (fire == null)
                return wrong;
            if (fire.LeshozId == Guid.Empty)
                wrong.Add(Tuple.Create("LeshozId", "Не указано лесничество.", "ctrLeshoz"));
            if (fire.nShirota == null || fire.nShirota < -90 || fire.nShirota > 90)
                wrong.Add(Tuple.Create("nShirota", "Широта не указана или вне диапазона -90..90.", "ctrShirota"));
            if (fire.nDolgota == null || fire.nDolgota < -180 || fire.nDolgota > 180)
                wrong.Add(Tuple.Create("nDolgota", "Долгота не указана или вне диапазона -180..180.", "ctrDolgota"));
            return wrong;
        }
    }
}
