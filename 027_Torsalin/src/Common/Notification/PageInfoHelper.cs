using System;

namespace Torsalin.Common.Notification
{
    public static class PageInfoHelper
    {
        /// <summary>
        /// A new unique page key
        /// </summary>
        public static string NewPageKey()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Page description for a page of the given key, control type and data
        /// </summary>
        public static PageInfo Create(string key, Type pageType, object data)
        {
            return new PageInfo
            {
                Key = key,
                PageType = pageType,
                Type = pageType != null ? pageType.AssemblyQualifiedName : null,
                Data = data
            };
        }
    }
}
