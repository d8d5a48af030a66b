using System.Collections.Generic;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Client
{
    /// <summary>
    /// The log that passes server messages on to connected clients through the listeners they add.
    /// </summary>
    public static class ClientLogger
    {
        private static readonly List<ILogListener> listeners = new List<ILogListener>();

        public static void AddListener(ILogListener listener)
        {
            lock (listeners)
            {
                listeners.Add(listener);
            }
        }

        public static void Log(string sourceName, LoggingLevel level, object message)
        {
            lock (listeners)
            {
                foreach (ILogListener listener in listeners)
                {
                    listener.NewMessage(sourceName, level, message);
                }
            }
        }

        /// <summary>
        /// Drops every client listener.
        /// </summary>
        public static void ShutDown()
        {
            lock (listeners)
            {
                listeners.Clear();
            }
        }
    }
}
