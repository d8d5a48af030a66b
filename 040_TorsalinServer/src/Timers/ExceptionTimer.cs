using System;
using System.Threading;

namespace Torsalin.Server.Timers
{
    /// <summary>
    /// The server's timer for delayed work after errors (a retry after a pause); stopped and
    /// destroyed when the server stops.
    /// </summary>
    public static class ExceptionTimer
    {
        private static Timer timer;
        private static readonly object lockObject = new object();

        /// <summary>
        /// Runs the action once after the delay, replacing an action still waiting.
        /// </summary>
        public static void Start(Action action, TimeSpan delay)
        {
            lock (lockObject)
            {
                ShutDown();
                timer = new Timer(state => action(), null, delay, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Keeps a waiting action from running.
        /// </summary>
        public static void Stop()
        {
            lock (lockObject)
            {
                if (timer != null)
                {
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Destroys the timer.
        /// </summary>
        public static void ShutDown()
        {
            lock (lockObject)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }
    }
}
