/*
 * Builds, once when the class is first used, the assembly version text and two HTML fragments that
 * wrap it between localized resource strings; the static constructor sets the version first
 * because both fragments are concatenated from it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Torsalin.Server.Services.WebServer
{
    internal class Messages
    {
        public static object VersionString;

        static object _httpErrorFormat2;
        static object _dirListingTail;

        private Messages()
        {
        }

        /// <summary>
        /// Initializes the <see cref="Messages"/> class.
        /// </summary>
        static Messages()
        {
            VersionString = typeof(Messages).Assembly.GetName().Version.ToString();

            // Both fragments end with the same closing resource string and differ only in their
            // opening string.
            _httpErrorFormat2 = String.Concat(ResourceLocalizer.Instance.GetString("ASPHTML_SErrorFormat"),
                VersionString,
                ResourceLocalizer.Instance.GetString("ASPHTML_SErrorTail"));

            _dirListingTail = String.Concat(ResourceLocalizer.Instance.GetString("MISCHTML_DirTail"),
                VersionString,
                ResourceLocalizer.Instance.GetString("ASPHTML_SErrorTail"));
        }
    }
}
