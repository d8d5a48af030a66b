using System;
using System.Collections.Generic;
using System.Threading;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Basic
{
    /// <summary>
    /// Server-wide helpers: progress of the server state and the server's main thread, on which
    /// notifications run one after another in the order they were queued.
    /// </summary>
    public static class Helper
    {
        private static readonly Queue<Action> mainThreadActions = new Queue<Action>();
        private static Thread mainThread;

        /// <summary>
        /// Writes the server's state to the main log.
        /// </summary>
        public static void ReportProgress(ServerState state)
        {
            Logger.MainLog.Info("Состояние сервера: " + state);
        }

        /// <summary>
        /// Queues the action to the server's main thread; a failing action is logged.
        /// </summary>
        public static void CallInMainThread(Action action)
        {
            lock (mainThreadActions)
            {
                mainThreadActions.Enqueue(action);
                if (mainThread == null)
                {
                    mainThread = new Thread(RunMainThread) { IsBackground = true, Name = "Server main thread" };
                    mainThread.Start();
                }

                Monitor.Pulse(mainThreadActions);
            }
        }

        private static void RunMainThread()
        {
            while (true)
            {
                Action action;
                lock (mainThreadActions)
                {
                    while (mainThreadActions.Count == 0)
                    {
                        Monitor.Wait(mainThreadActions);
                    }

                    action = mainThreadActions.Dequeue();
                }

                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Logger.MainLog.Error("Ошибка в основном потоке сервера", e);
                }
            }
        }
    }
}
