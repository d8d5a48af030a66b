using System;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Logging;
using Data.Gis.Model.Gps;
using System.Xml;
using System.Collections.Generic;
using Torsalin.Server.Configuration;
using Torsalin.Common.Management;
using Torsalin.Server;

namespace Priravo.Bkpo.Tracking.Bpla
{
    /// <summary>
    /// Сервис для работы с БПЛА
    /// </summary>
    public class BplaService : ServiceBasis, IDisposable
    {
        #region Variables

        /// <summary>
        /// Конфигурация
        /// </summary>
        public XmlElement Configuration { get; set; }

        /// <summary>
        /// Логирование
        /// </summary>
        Logger log;

        /// <summary>
        /// Менеджер
        /// </summary>
        public BplaManager BplaManager { get; private set; }
        #endregion

        #region Override

        /// <summary>
        /// Инициализация
        /// </summary>
        protected override void InitializeService()
        {
            log = new Logger(Name);
        }

        /// <summary>
        /// Запуск
        /// </summary>
        protected override void StartService()
        {
            try
            {

                // Restores the last unclosed drone flight into the active trackings so it resumes
                // after a restart; TryAdd leaves an existing entry for that abonent untouched.
                var lastFlight = RC.Get<TrackingHelper>().AnalyzeTrackingToClose(null, "BPLALastFlight");
                if (lastFlight != null && lastFlight.Track != null && !string.IsNullOrEmpty(lastFlight.AbonentId))
                {
                    RC.Get<TrackingManager>().Trackings.TryAdd(lastFlight.AbonentId, lastFlight);
                }


                // The manager must be registered with RC before StartAll, since readers and other
                // components look it up through RC.
                BplaManager = new BplaManager(new BplaServiceConfigurator().ParseConfiguration(Configuration));
                RC.Get<IManagementServer>().RegisterManageableObject("BplaManagerInstance", BplaManager);
                RC.Register<BplaManager>(BplaManager);
                BplaManager.StartAll();
            }
            catch (Exception ex)
            {
                // Startup errors are only logged, so the service can run with BplaManager null or
                // not started.
                log.Error(ex);
            }
        }

        /// <summary>
        /// Разинициализация
        /// </summary>
        protected override void UnInitializeService()
        {
            log.Dispose();
        }

        /// <summary>
        /// Останов
        /// </summary>
        protected override void StopService()
        {
            // StartService may have failed before BplaManager was created and registered (it only
            // logs), so there is then nothing to stop.
            if (BplaManager != null)
            {
                BplaManager.StopAll();
                RC.Get<IManagementServer>().UnregisterManageableObject("BplaManagerInstance");
            }
        }
        #endregion


        #region IDisposable Support

        /// <summary>
        /// Флаг происходит ли выполнение в методе Dispose
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Освобождение объекта
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Метод освобождения памяти
        /// </summary>
        /// <param name="disposing">TRUE - освобождаем ресурсы (вызов из метода Dispose).
        /// FALSE (вызов из деструктора)</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (BplaManager != null)
                        BplaManager.Dispose();
                }
                BplaManager = null;
                //Пометим тот факт, что освобождение ресурсов - выполнено
                _disposed = true;
            }
        }

        #endregion
    }
}
