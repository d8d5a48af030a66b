using System;
using System.Text;

namespace Data.Gis.Model.Utility
{
    public static class IdExtensions
    {
        /// <summary>
        /// Идентификатор из байтов строки (UTF-8) в шестнадцатеричном виде с буквенным префиксом,
        /// пригодный как XML id (например, в KML); null остаётся null
        /// </summary>
        public static string GetByteId(this string id)
        {
            if (id == null) return null;
            return "id" + BitConverter.ToString(Encoding.UTF8.GetBytes(id)).Replace("-", "");
        }
    }
}
