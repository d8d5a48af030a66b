using System;
using System.Linq;

namespace Priravo.Common.Helpers
{
    /// <summary>
    /// Ключи и коды справочников по годам и территориям (как PriravoDictionaryHelper обновления
    /// базы данных UpdateDb.Galretia, которым создаются ключи справочников при переходе на год).
    /// </summary>
    public static class PriravoDictionaryHelper
    {
        /// <summary>
        /// Builds a GUID whose first 8 hex digits encode year and territory and whose remaining
        /// groups come from oldGuid, so the same inputs always give the same id. For example, year
        /// 2013 and ter "01" give 201301 = 0x031255, so the id starts "00031255".
        /// </summary>
        public static Guid GetGuidForYearAndTer(this Guid oldGuid, Int16 year, string ter)
        {
            // An empty or null territory is mapped to a fixed code so a numeric value can still be
            // formed.
            if (string.IsNullOrEmpty(ter))
                ter = "99999";
            return new Guid((VarBinToHexString(year + ter).Substring(2)).PadLeft(8, '0') + oldGuid.ToString().Substring(8));
        }

        /// <summary>
        /// The id for the year with no territory (the fixed code used for an empty one).
        /// </summary>
        public static Guid GetGuidForYearAndTer(this Guid oldGuid, int year)
        {
            return GetGuidForYearAndTer(oldGuid, (Int16)year, null);
        }

        /// <summary>
        /// Returns the non-zero bytes of the Int64 value, most significant first, as "0x" and
        /// upper-case hex. Input must parse as a whole number, or Convert throws.
        /// </summary>
        public static string VarBinToHexString(string value)
        {
            var reverse = BitConverter.GetBytes(Convert.ToInt64(value.Trim())).Reverse().Where(x => x != 0);
            var s = "";
            foreach (var b in reverse)
            {
                s += b.ToString("X2");
            };
            var result = "0x" + s;
            return result;
        }

        public static Guid GetGuidForCodeOkatoAndTer(Guid oldGuid, string code)
        {
            // Spaces after the first character become '0' so the code parses as a number.
            while (code.IndexOf(" ") > 0)
            {
                code = code.Remove(code.IndexOf(" "), 1).Insert(code.IndexOf(" "), "0");
            }
            string s = VarBinToHexString(code);
            // The first 25 characters of the GUID string run through the first digit of the last
            // group, so 11 more hex digits complete the 12-digit group.
            string t = s.Substring(2).PadLeft(11, '0');
            return new Guid(oldGuid.ToString().Substring(0, 25) + t);
        }

        /// <summary>
        /// Буквенный код по номеру, как столбцы таблицы: 1 - "A", 26 - "Z", 27 - "AA", 28 - "AB";
        /// так коды с 27 двухбуквенные и не совпадают с цифровыми кодами лесничеств.
        /// </summary>
        public static string IntToChar(int number)
        {
            var result = "";
            while (number > 0)
            {
                number--;
                result = (char)('A' + number % 26) + result;
                number /= 26;
            }
            return result;
        }
    }
}
