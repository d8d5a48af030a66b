using System;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Helpers for client contexts: service addresses.
    /// </summary>
    public static class CCHelper
    {
        /// <summary>
        /// Joins the service root and a service path with exactly one slash between them; a path that is a
        /// whole address (a service on a host of its own) stands as it is.
        /// </summary>
        public static string CombineUri(string root, string path)
        {
            if (String.IsNullOrEmpty(root) || Uri.IsWellFormedUriString(path, UriKind.Absolute))
                return path;
            if (String.IsNullOrEmpty(path))
                return root;
            return root.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        /// <summary>
        /// Creates the client context of a data service: TClient is the generated duplex service
        /// client, callbackInstance receives the server's notices, and the signed-in user
        /// registered in RC is the context's user.
        /// </summary>
        public static IClientContext CreateContext<TClient>(string uri, object callbackInstance)
        {
            return new ClientContext(typeof(TClient), uri, Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IUser>(), callbackInstance);
        }
    }
}
