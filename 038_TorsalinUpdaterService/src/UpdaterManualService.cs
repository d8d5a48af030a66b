using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.WCF;
using Torsalin.Server;
using Torsalin.Server.Exceptions;
using System;
using System.Xml;
using Torsalin.Updater.Service.Interfaces;

namespace Torsalin.Updater.Service
{
    /// <summary>
    /// Сервис ручного обновления
    /// </summary>
    public class UpdaterManualService : ServiceBasis, IDisposable
    {
        #region Поля..
        private Logger _log;
        private ServiceHostManager _hostManager;
        #endregion

        #region Свойства..
        /// <summary>
        /// Наименование хоста обслуживающего взаимодействие с WCF БД.
        /// </summary>
        public string ServiceHostName { get; set; }

        /// <summary>
        /// Наименование привязки создаваемого сервиса
        /// </summary>
        public string BindingName { get; set; }

        /// <summary>
        /// Наименование поведения создаваемого сервиса 
        /// </summary>
        public string BehaviorName { get; set; }

        /// <summary>
        /// Имя пути. Адрес сетевой точки доступа к сервису.
        /// </summary>
        public string AddressName { get; set; }

        /// <summary>
        /// DOM-дерево XML для конфигурации. Данные о конфигурируемых элементах идут в параметры.
        /// </summary>
        public XmlElement Configuration { get; set; }
        #endregion

        #region Конструкторы..
        /// <summary>
        /// Инициализация экземпляра класса. Конструктор для создания экземпляра сервиса "Ручное обновление"
        /// </summary>
        public UpdaterManualService()
            : base()
        {
            Description = "Сервиc ручного обновления";
        }
        #endregion

        #region Переопределённые методы..
        /// <summary>
        /// Инициализация сервиса
        /// </summary>
        protected override void InitializeService()
        {
            _log = new Logger(GetType().Name);

            // регистрация интерфейсов службы
            ReferenceCollector.RC.Register<UpdaterManualService>(this);
        }

        /// <summary>
        /// Запуск сервиса
        /// </summary>
        protected override void StartService()
        {
            try
            {
                // The cast to ServiceHostManager is needed because the endpoint methods are called
                // on the concrete type; if the registered object is of another type, an
                // InvalidCastException is thrown and logged below.
                _hostManager = (ServiceHostManager)ReferenceCollector.RC.Get<IServiceHostManager>(ServiceHostName);
                // A missing host is a configuration error, so start fails here before any endpoint
                // is published and StopService later has nothing to close.
                if (_hostManager == null)
                    throw new ArgumentNullException(string.Format("Менеджер подключений '{0}' не найден.", ServiceHostName));    // ошибка конфигурации

                // регистрация конечных точек
                var impl = new UpdaterManual();
                // The endpoint is published under AddressName, and StopService closes it by that
                // same name, so AddressName must not change while the service is running.
                _hostManager.PublishEndpoint(typeof(IUpdaterManual), impl, BindingName, BehaviorName,
                                            AddressName);
            }                
            catch (Exception ex)
            {
                // The error is logged and then rethrown with its original stack trace, so the
                // caller still sees that start failed.
                _log.Error(ex.Message, safe: true);
                throw;
            }
        }

        /// <summary>
        /// Остановка сервиса
        /// </summary>
        protected override void StopService()
        {
            try
            {
                // A null manager means start failed or never ran, and stopping then does nothing.
                if (_hostManager != null)
                    _hostManager.CloseEndpoint(AddressName);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, safe: true);
                throw;
            }
        }

        /// <summary>
        /// Освобождение ресурсов экземпляра
        /// </summary>
        protected override void UnInitializeService()
        {
            // This disposes _log without clearing the field, so a later Dispose(true) disposes the
            // same logger a second time.
            _log.Dispose();
        }
        #endregion

        #region Реализация IDisposable..
        /// <summary>
        /// Уничтожение объекта
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Уничтожение объекта
        /// </summary>
        ~UpdaterManualService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Очищает ресурсы, занятые объектом. Если disposing равен true, то метод был вызван пользователем 
        /// и нужно освободить управляемые и неуправляемые ресурсы. Если disposing равен false, то метод был 
        /// вызван исполняющей средой из деструктора, и поэтому следует освобождать только неуправляемые ресурсы.
        /// </summary>
        /// <param name="disposing">Индикатор вызова метода</param>
        protected virtual void Dispose(bool disposing)
        {
            // The logger is disposed only on an explicit Dispose, never from the finalizer,
            // because it is a managed object that may already have been finalized.
            if (disposing && _log != null)
            {
                _log.Dispose();
                // Clearing the field makes a repeated Dispose call do nothing.
                _log = null;
            }
        }
        #endregion
    }
}
