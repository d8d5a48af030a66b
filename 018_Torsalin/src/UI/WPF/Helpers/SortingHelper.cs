/*
 * Compares strings for table sorting so that a trailing number is ordered by value rather than
 * character by character. Null or empty strings sort first, and strings without digits use
 * current-culture comparison. The rest compare their trailing numbers, falling back to the text
 * before them on a tie.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Torsalin.UI.WPF.Helpers
{
    /// <summary>
    /// Вспомогательные методы для переопределения сравнения при сортировке таблиц
    /// </summary>
    public static class SortingHelper
    {
        /// <summary>
        /// Сравнить строки, в которых цифры сравнивать по числу
        /// </summary>
        /// <param name="str1">Первая строка</param>
        /// <param name="str2">Вторая строка</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int StringDigitCompare(string str1, string str2)
        {
            if (string.IsNullOrEmpty(str1) && string.IsNullOrEmpty(str2))
            {
                return 0;
            }

            if (string.IsNullOrEmpty(str1))
            {
                return -1;
            }

            if (string.IsNullOrEmpty(str2))
            {
                return 1;
            }

            // If either string has no digit at all, the numeric rule is skipped.
            if (!str1.Any(char.IsDigit) || !str2.Any(char.IsDigit))
            {
                return string.Compare(str1, str2, StringComparison.CurrentCulture);
            }

            // Scans back from the end to the start of the trailing digit run; with no trailing
            // digit, as in "a1b", the position stays at Length and the parsed number is 0.
            int str1NumPos = str1.Length;
            for (int j = str1.Length - 1; j >= 0; j--)
            {
                if (char.IsDigit(str1[j]))
                {
                    str1NumPos = j;
                }
                else
                {
                    break;
                }
            }

            // A failed parse, from an empty run or one too large for int, leaves 0.
            int.TryParse(str1.Substring(str1NumPos), out int f1Num);

            int str2NumPos = str2.Length;
            for (int j = str2.Length - 1; j >= 0; j--)
            {
                if (char.IsDigit(str2[j]))
                {
                    str2NumPos = j;
                }
                else
                {
                    break;
                }
            }

            int.TryParse(str2.Substring(str2NumPos), out int f2Num);

            // For "Item9" and "Item10", 9 < 10 gives -1, although text order would put "Item10"
            // first.
            if (f1Num < f2Num)
            {
                return -1;
            }

            // Equal numbers compare only the prefixes: "A2" and "B2" compare "A" with "B", while
            // "x01" and "x1" give 0.
            return f1Num > f2Num
                ? 1
                : string.Compare(str1.Substring(0, str1NumPos), str2.Substring(0, str2NumPos),
                    StringComparison.CurrentCulture);
        }
    }
}
