using System;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Helpers for client contexts: service addresses.
    /// </summary>
    public static class CCHelper
    {
        /// <summary>
        /// Joins the service root and a service path with exactly one slash between them.
        /// </summary>
        public static string CombineUri(string root, string path)
        {
            if (String.IsNullOrEmpty(root))
                return path;
            if (String.IsNullOrEmpty(path))
                return root;
            return root.TrimEnd('/') + "/" + path.TrimStart('/');
        }
    }
}
