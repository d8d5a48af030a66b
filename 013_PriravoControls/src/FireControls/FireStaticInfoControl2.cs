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
    }
}
