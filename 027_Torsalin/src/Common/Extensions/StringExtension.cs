/*
 * String helpers for formatting, length cutting, regex search, digit extraction and identifier
 * case conversion. The regex methods all get their pattern object from GetRegex, and Extract also
 * uses ExtractDigit to group captures that share a numeric value. The grammatical-case methods
 * strip spaces and hand the text to GetPadejConverter, passing null through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows;


namespace Torsalin.Common.Extensions
{
    public static class StringExtension
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string f(this string source, params object[] args)
        {
            // Shorthand for string.Format, so a mismatched placeholder throws FormatException.
            return string.Format(source, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CutToLength(this string source, int maxLen)
        {
            // Example: "abcdef" with maxLen 3 gives "abc"; null or shorter strings come back
            // unchanged.
            return ((source != null)&&(source.Length > maxLen)) ? source.Substring(0, maxLen) : source;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HtmlEncode(this string source)
        {
            return WebUtility.HtmlEncode(source);
        }   

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string InPossessiveCase(this string value)
        {
            // All spaces are removed first, so a multi-word value reaches the converter as one
            // word.
            return value != null ? value.Replace(" ", "").GetPadejConverter().FirstName.In(Padej.Rodit) : value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string InInstrumentalCase(this string value)
        {
            return value != null ? value.Replace(" ", "").GetPadejConverter().FirstName.In(Padej.Tvorit) : value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string InPrepositionalCase(this string value)
        {
            return value != null ? value.Replace(" ", "").GetPadejConverter().FirstName.In(Padej.Predlozhit) : value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FirstWord(this string value)
        {
            // Returns the text before the first space: "Ivan Petrov" gives "Ivan", a string with
            // no space comes back whole, and a leading space gives "".
            return value != null ? value.Split(' ')[0] : value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNull()
        {
            return (string)null;
        }

        #region RegEx

        /// <summary>
        /// Determines whether a String instance matches a specified filter pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Like(this string item, string searchPattern)
        {
            // An empty item is rejected with ArgumentNullException as well, not only null.
            if(string.IsNullOrEmpty(item))
                throw new ArgumentNullException("item");
            if(searchPattern == null)
                throw new ArgumentNullException("searchPattern");


            Regex regex = GetRegex(searchPattern);
            MatchCollection mc = regex.Matches(item);


            return mc.Count > 0;
        }

        /// <summary>
        /// Returns first occurance of the pattern found in the item string. 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Search(this string item, string searchPattern)
        {
            Regex regex = GetRegex(searchPattern);
            Match m = regex.Match(item);

            // Match always returns a Match object, but a failed match has no captures, so null is
            // returned when the pattern is not found.
            return m.Success ? m.Captures[0].Value : null;
        }

        /// <summary>
        /// Returns all occurances of the pattern found in the item string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> SearchAll(this string item, string searchPattern)
        {
            Regex regex = GetRegex(searchPattern);
            List<string> final = new List<string>();

            // Collects the value of every match in order; no match gives an empty list rather than
            // null.
            foreach(Match m in regex.Matches(item))
                final.AddRange(m.Captures.Cast<Capture>().Select(x => x.Value));

            return final;
        }   /// <summary>
        /// Returns regular expression match containg supplied Regex Pattern
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> Extract(this string item, string searchPattern)
        {
            Regex regex = GetRegex(searchPattern);
            string temp = "";
            List<string> final = new List<string>();
            // Consecutive captures whose ExtractDigit values are equal form one run, and only the
            // longest capture of a run is kept.
            foreach(Match m in regex.Matches(item))
            {
                foreach(Capture capture in m.Captures)
                {
                    try
                    {
                        // Example: captures "12", "1.2", "34" give 12, 12, 34; the first change
                        // adds the initial "" to final, "1.2" replaces "12" as longer, and the
                        // change to 34 adds "1.2".
                        if(capture.Value.ExtractDigit() != temp.ExtractDigit())
                        {
                            final.Add(temp);
                            temp = capture.Value;
                        }
                        else
                        {
                            temp = (temp.Length < capture.Value.Length) ? capture.Value : temp;
                        }
                    }
                    catch(Exception e)
                    {
                        // A capture whose conversion throws is skipped and leaves temp as it was.
                        continue;
                    }
                }
            }
            // Drops the first entry added, which in the example above is the initial empty temp.
            if(final.Count != 0)
                final.RemoveAt(0);
            // The last run is still held in temp, so it is appended here, which finishes the
            // example as ["1.2", "34"].
            if(!string.IsNullOrEmpty(temp))
                final.Add(temp);

            return final;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Regex GetRegex(object searchPattern)
        {
            // A Regex passed in is reused as is; a string pattern is compiled anew on each call,
            // and Singleline lets "." match newlines.
            return (searchPattern is Regex)
                ? (Regex)searchPattern
                : new Regex(searchPattern.ToString(),
                RegexOptions.Compiled |
                RegexOptions.CultureInvariant |
                RegexOptions.Singleline);
        }
        #endregion

        #region Converting
        /// <summary>
        /// Учитывает 10 разрядов
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ExtractDigit(this string numstr)
        {
            // Dots and commas are removed, then each character's code minus 48 is weighted by its
            // power of ten from the right: "1.25" becomes "125", giving 5 + 20 + 100 = 125.
            string tmp = numstr.Replace(".", "").Replace(",", "");
            int temp = 0;
            for(int i = 0, k = tmp.Length - 1; i < tmp.Length; i++, k--)
                temp += ((int)tmp[k] - 48) * (int)Math.Pow(10, i);
            return temp;
        }

        /// <summary>
        /// Учитывает 10 разрядов
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Nullable<int> TryExtractDigit(this string numstr)
        {
            int temp = 0;
            // Null or empty input gives null; unlike ExtractDigit, dots and commas are not removed
            // here.
            if(string.IsNullOrEmpty(numstr)) return null;
            try
            {
                for(int i = 0, k = numstr.Length - 1; i < numstr.Length; i++, k--)
                    temp += ((int)numstr[k] - 48) * (int)Math.Pow(10, i);
            }
            catch(Exception e)
            {
                return null;
            }
            return temp;
        }


        /// <summary>
        /// Сложные формулы
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double CalculateExpressoin(this string command)
        {
            switch(command)
            {
                default:
                    double res;
                    // Parses with en-US rules and NumberStyles.Number, so "1,234.5" gives 1234.5;
                    // any text that does not parse gives 0.
                    if(double.TryParse(command, NumberStyles.Number, new CultureInfo("en-US"), out res))
                        return res;
                    break;
            }
            return 0;
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string JoinStrings(string separator, params string[] strings)
        {
            return string.Join(separator, strings);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string JoinStrings(this string str, string separator, params string[] strings)
        {
            // The receiver str is not used; only separator and strings are joined.
            return JoinStrings(separator, strings);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToPsString(this string str, string prefix)
        {
            return prefix + str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToPsString(this string str, string prefix, string suffix)
        {
            // String concatenation treats a null part as empty, so a null str yields prefix +
            // suffix.
            return prefix + str + suffix;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToLowerFirstChar(this string str)
        {
            // A non-empty string is required, since index 0 is read directly.
            var resultArray = str.ToCharArray();
            resultArray[0] = Char.ToLower(resultArray[0]);

            return new string(resultArray);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveLast(this string str, string character)
        {
            if(!str.EndsWith(character))
                return str;

            // Because str ends with character, its last occurrence is that suffix: "a,b," with ","
            // gives "a,b".
            return str.Substring(0, str.LastIndexOf(character));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToSnakeCase(this string str)
        {
            // Each capital-led word or single digit gets a trailing underscore, and an underscore
            // already following it is absorbed: "UserName" and "User_Name" both give "user_name".
            return Regex.Replace(str, @"(?<s>([A-Z]+[0-9]?[a-z]*|[0-9]))[_]?", m => m.Groups["s"] + "_").TrimEnd('_').ToLower();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToLowerCamelCase(this string str)
        {
            // A lowercase letter after an underscore is upper-cased and the underscores dropped:
            // "user_name" gives "userName".
            return Regex.Replace(str, @"(^[a-z])|_([a-z])", m => m.Groups[1].Value + m.Groups[2].Value.ToUpper()).Replace("_", "");
        }
    }
}
