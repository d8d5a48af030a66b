namespace Torsalin.Server
{
    using System.Threading;
    using NLog;

    /// <summary>
    /// The service's own thread: it reports the asynchronous start to the service manager and
    /// lives until StopInternalThread clears its flag.
    /// </summary>
    public abstract partial class AsynchronousServiceBasis
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private volatile bool isInternalThreadRunning;

        // Поток основного процесса сервиса работает
        internal bool IsInternalThreadRunning
        {
            get { return this.isInternalThreadRunning; }
            set { this.isInternalThreadRunning = value; }
        }

        // Основной процесс сервиса в его потоке; waitTimeout - пауза между проверками флага (0 - 100 мс)
        internal void StartInternalThread(int waitTimeout)
        {
            this.IsInternalThreadRunning = true;

            if (this.ServiceManager != null)
            {
                this.ServiceManager.EndStartAsynchronousService(this.Name, this.State == ServiceState.Started);
            }

            while (this.IsInternalThreadRunning)
            {
                Thread.Sleep(waitTimeout > 0 ? waitTimeout : 100);
            }
        }
    }
}
