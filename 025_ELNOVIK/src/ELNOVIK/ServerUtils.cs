/*
 * String helpers for putting text into HTML and JavaScript, plus a converter for virtual paths.
 * Input that IsNullOrEmpty flags comes back as an empty string rather than being encoded.
 * JsFormatWith runs every format argument through ToQuoteJsString before passing it to FormatWith.
 * Url.ConvertVirtualPath holds the query string aside while VirtualPathUtility makes the path part
 * absolute.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using Environment = System.Environment;

namespace ELNOVIK
{
    public static class ServerUtils
    {
        public static string HtmlEncode(this string text)
        {
            // Encoding runs first so the inserted <br /> tags are not escaped; only the exact
            // Environment.NewLine sequence is replaced, so a lone \n stays put where NewLine is
            // \r\n.
            return text.IsNullOrEmpty(false) ? string.Empty : HttpUtility.HtmlEncode(text).Replace(Environment.NewLine, "<br />");
        }

        public static string ToQuoteJsString(this string value)
        {
            return value.ToQuoteJsString(false);
        }

        /// <summary>
        /// Backslash-escapes quotes, backslash, tab, \n and \r for a JavaScript string literal;
        /// with forUrl, % also becomes %25. Example: a'b becomes a\'b.
        /// </summary>
        public static string ToQuoteJsString(this string value, bool forUrl)
        {
            if (value.IsNullOrEmpty(false))
            {
                return string.Empty;
            }

            // The builder is created only at the first character that needs escaping, so text with
            // nothing to escape is returned unchanged as the same instance.
            StringBuilder stringBuilder = null;

            // startIndex and count mark the pending run of unchanged characters since the last
            // escape, copied with one Append.
            int startIndex = 0;
            int count = 0;

            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];

                string to;

                switch (c)
                {
                    case '"':
                        to = "\\\"";
                        break;
                    case '%':
                        if (forUrl)
                        {
                            to = "%25";
                            break;
                        }

                        // Without forUrl, % is an ordinary character and joins the pending run.
                        count++;
                        continue;
                    case '\'':
                        to = "\\'";
                        break;
                    case '\\':
                        to = "\\\\";
                        break;
                    case '\t':
                        to = "\\t";
                        break;
                    case '\n':
                        to = "\\n";
                        break;
                    case '\r':
                        to = "\\r";
                        break;
                    default:
                        count++;
                        continue;
                }

                if (stringBuilder == null)
                {
                    stringBuilder = new StringBuilder(value.Length);
                }

                if (count > 0)
                {
                    stringBuilder.Append(value, startIndex, count);
                }

                stringBuilder.Append(to);

                // The next run starts just after the replaced character.
                startIndex = i + 1;
                count = 0;
            }

            if (stringBuilder == null)
            {
                return value;
            }

            // Flushes the trailing run. Example: for ab"c the loop appends ab and \" at index 2,
            // leaving count 1, so c is appended here to give ab\"c.
            if (count > 0)
            {
                stringBuilder.Append(value, startIndex, count);
            }

            return stringBuilder.ToString();
        }

        public static string JsFormatWith(this string value, params object[] args)
        {
            // Null arguments become empty strings before escaping; the format string itself is not
            // escaped.
            return value.FormatWith(args.Select(str => (str ?? string.Empty).ToString().ToQuoteJsString()).ToArray());
        }

        public static class Url
        {
            public static string ConvertVirtualPath(string virtualPath)
            {
                return ConvertVirtualPath(virtualPath, null);
            }

            public static string ConvertVirtualPath(string virtualPath, string applicationPath)
            {
                if (virtualPath.IsNullOrEmpty(true))
                {
                    return string.Empty;
                }

                string[] splitedVirtualPath = virtualPath.Split('?');

                // A path with more than one '?' splits into three or more parts and fails this
                // check.
                Require.That(splitedVirtualPath.Length.In(1, 2), "Некорректный формат виртуального пути");

                var stringBuilder = new StringBuilder();

                // Only the path part is made absolute, using applicationPath when given. Example:
                // ~/page.aspx?id=5 with /app gives /app/page.aspx, then ?id=5 is added below.
                stringBuilder.Append(!applicationPath.IsNullOrEmpty(true) ? VirtualPathUtility.ToAbsolute(splitedVirtualPath[0], applicationPath) : VirtualPathUtility.ToAbsolute(splitedVirtualPath[0]));
                if (splitedVirtualPath.Length == 2)
                {
                    // The query string is appended verbatim, without encoding.
                    stringBuilder.Append("?");
                    stringBuilder.Append(splitedVirtualPath[1]);
                }

                return stringBuilder.ToString();
            }
        }
    }
}
