using Data.Galretia.Model.Old;

namespace Priravo.Common.Helpers
{
    /// <summary>
    /// Declared static, so it cannot be instantiated and holds only static members.
    /// </summary>
    public static class FireHazardHelper
    {
        /// <summary>
        /// Краткое имя ПОО для заголовков и уведомлений: внешний номер и населённый пункт (если
        /// загружен)
        /// </summary>
        public static string ToShortName(this FireHazard fh)
        {
            return fh.Okatok != null ? string.Format("{0}, {1}", fh.ExternalId, fh.Okatok.name) : fh.ExternalId;
        }
    }
}
