namespace Torsalin.Server
{
    using System;
    using System.Threading;
    using Torsalin.Common.Management;
    using Torsalin.Server.Configuration;
    using NLog;

    /// <summary>
    /// Базовый класс для асинхронных сервисов приложения.
    /// </summary>
    [Manageable]
    public abstract partial class AsynchronousServiceBasis : ServiceBasis, IDisposable
    {
        private Thread thread;
        private bool disposed;

        // Объект, для синхронизации обращений к объекту состояния сервиса
        private volatile object stateLockObject = new object();

        public AsynchronousServiceBasis()
        {
        }

        /// <summary>
        /// Вызывается для освобождения ресурсов
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Освобождает ресурсы
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are no-ops. This method only records that disposal happened.
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
        }

        /// <summary>
        /// Инициализация и выгрузка по умолчанию ничего не делают; наследники вызывают их из своих.
        /// </summary>
        protected override void InitializeService()
        {
        }

        protected override void UnInitializeService()
        {
        }

        /// <summary>
        /// Перевод сервиса в режим работы.
        /// </summary>
        public override void Start()
        {
            // The base sets Started only after StartService returns, so the worker thread begins
            // in that state. If StartService throws, the exception leaves before any thread is
            // created.
            base.Start();

            // Перевод сервиса в состояние работы
            // После перехода потокабудет запущен метод AsynchronousStart
            this.thread = new Thread(this.AsynchronousStart) { IsBackground = true };
            this.thread.Start();
        }

        /// <summary>
        /// Остановка работы службы
        /// </summary>
        public override void Stop()
        {
            // ServiceState has no Stopping: base.Stop marks the service Stopped when its stop
            // begins, so a repeated call returns at once instead of stopping twice.
            lock (this.stateLockObject)
            {
                if (this.State == ServiceState.Stopped)
                {
                    return;
                }

                base.Stop();
                // This runs after base.Stop, so StopService has finished before the worker thread
                // is told to end. With 1000 here, the wait before Abort can reach about 2 seconds.
                this.StopInternalThread(1000);
            }
        }

        /// <summary>
        /// Используется для асинхронного запуска сервиса.
        /// </summary>
        private void AsynchronousStart()
        {
            this.StartInternalThread(0);
        }

        // Останавливает поток, в котором выполняется основной процесс сервиса
        internal void StopInternalThread(int waitTimeout)
        {
            // This does nothing when the thread is not marked as running. A second call after the
            // flag is cleared is therefore a no-op.
            if (this.IsInternalThreadRunning)
            {
                // Clearing the flag first gives the worker a chance to end on its own before any
                // forced step.
                this.IsInternalThreadRunning = false;

                // Ожидаем завершения потока
                if (!this.thread.Join(waitTimeout))
                {
                    // Прерываем поток, если он не завершился сам
                    logger.Warn("Ход выполнения основного процесса не прерван по явной команде завершения сервиса");
                    // Interrupt only takes effect when the thread is blocked in a wait, sleep or
                    // join. This is why a second timed join follows.
                    this.thread.Interrupt();

                    if (!this.thread.Join(waitTimeout))
                    {
                        logger.Error("Невозможно завершить обработку основного процесса по явной команде ОСТАНОВ");
                        // Abort is the last stage and is reached only after two joins of
                        // waitTimeout each have failed.
                        this.thread.Abort();
                    }
                }
            }
        }
    }
}
