using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;
using System.Reflection;
using System.Windows.Threading;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;


namespace Torsalin.Gis.MapX
{
    /// <summary>
    /// Рабочий класс, вызывающий метод в одном потоке. 
    /// Сделан так для того, чтобы все лежащее на MapX вызывалось только в одном потоке,
    /// (дополнительные потоки тоже порождают исключения)
    /// </summary>
    public sealed class MapXMethodInvoker : IDisposable
    {
     

        private MapController mapController;
        private Thread workerThread = null;
        private bool workingFlag = false;
        private bool disposed = false;

        // Events used for notification and synchronization
        private ManualResetEvent stopEvent = new ManualResetEvent(false);
        private AutoResetEvent updateEvent = new AutoResetEvent(false);


        public MapXMethodInvoker(MapController mapController)
        {
            this.mapController = mapController;
            this.MethodsToInvoke = new Dictionary<MethodBase, object[]>();
        }

        #region Методы IDisposable

        ~MapXMethodInvoker()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }


        public void Dispose()
        {
            // Initiate dispose pattern
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Stop runs from both Dispose and the finalizer; it gives the worker 100 ms before
                // aborting it.
                Stop(100);

                if (stopEvent != null)
                {
                    stopEvent.Close();
                    stopEvent = null;
                }

                if (updateEvent != null)
                {
                    updateEvent.Close();
                    updateEvent = null;
                }

                disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Метод, используемый для запуска рабочего потока
        /// </summary>
        public void Start()
        {
            // A second Start while the worker thread exists does nothing.
            if (workerThread != null)
                return;

            // Создаем и запускаем рабочий поток
            workerThread = new Thread(WorkerThreadProc);
            // The worker copies the caller's UI culture so that messages and formatting match the
            // thread that started it.
            workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            try
            {
                workerThread.Start();

            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // If the thread cannot start, the field is cleared so that Start may be tried
                // again.
                workerThread = null;

                throw;
            }
            // Запускаем поток на выполнение
            workingFlag = true;
            stopEvent.Reset();

        }

        /// <summary>
        /// Метод, вызывающий остановку рабочего потока.
        /// После остановки, данный класс нельзя запустить занового. После вызова метода Stop класс должен уничтожиться.
        /// </summary>
        /// <param name="waitTimeout">Время ожидания после которого поток уничтожается </param>
        public void Stop(int waitTimeout)
        {
            // Завершаем worker поток
            // При остановке рабочего потока сбрасываем список методов
            workingFlag = false;
            // stopEvent makes WaitAny return 1 and end the loop; Join then gives the thread
            // waitTimeout milliseconds before it is aborted.
            stopEvent.Set();
            if (workerThread != null)
                if (!workerThread.Join(waitTimeout))
                    workerThread.Abort();
            workerThread = null;
            // Чистим таблицу и теперь класс готов к уничтожению ( диспоузу )..
            if (MethodsToInvoke != null)
                MethodsToInvoke.Clear();
            // After Stop the queue and controller are null, so Start cannot be used again and the
            // worker loop would fail on lock.
            MethodsToInvoke = null;
            mapController = null;
        }

        /// <summary>
        /// Функция, выполняемая в рабочем потоке
        /// </summary>
        private void WorkerThreadProc()
        {
            WaitHandle[] handles = { updateEvent, stopEvent };

            try
            {
                // WaitAny returns 1 only when stopEvent is signalled; a timeout (258) or
                // updateEvent (0) both run a pass, so queued methods are picked up within about
                // 500 ms even if updateEvent is never set.
                while (WaitHandle.WaitAny(handles, 500, false) != 1)
                {
                    try
                    {
                        List<KeyValuePair<MethodBase, object[]>> lst = null;
                        // The queue is copied and cleared under the lock so that methods are
                        // invoked outside it and callers can keep adding entries while a pass
                        // runs.
                        lock (MethodsToInvoke)
                        {
                            lst = MethodsToInvoke.ToList();
                            MethodsToInvoke.Clear();

                        }
                        foreach (var meth in lst)
                        {
                            // Calls are marshalled to whichever control already has a window
                            // handle; if neither has one, the entry is dropped, because the queue
                            // was already cleared.
                            var call = new Action(() =>
                            {
                                try
                                {
                                    meth.Key.Invoke(mapController, meth.Value);
                                }
                                catch (Exception ex)
                                {
                                    RC.Get<ILog>().Error("Ошибка в MapXMethodInvoker!!",true);
                                    RC.Get<ILog>().Error(ex,true);
                                }
                            });
                            // The invoker waits at most 10 seconds per call on the UI thread, then
                            // moves on to the next entry whether or not the call has finished.
                            if (mapController.MapControl.IsHandleCreated)
                                mapController.MapControl.BeginInvoke(call).AsyncWaitHandle.WaitOne(10000);
                            else if (mapController.Map.IsHandleCreated)
                                mapController.Map.BeginInvoke(call).AsyncWaitHandle.WaitOne(10000);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any failure is logged and the loop continues; a failure here
                        // abandons the rest of that batch but does not stop the worker thread.
                        RC.Get<ILog>().Error("Ошибка в MapXMethodInvoker!!",true);
                        RC.Get<ILog>().Error(ex,true);
                    }

                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        /// <summary>
        /// The key is the method to run on the map controller and the value is its arguments; being
        /// a dictionary, the same method queued twice before a pass keeps only one entry.
        /// </summary>
        public Dictionary<MethodBase, object[]> MethodsToInvoke
        {
            get;
            private set;
        }
            

    }
}
