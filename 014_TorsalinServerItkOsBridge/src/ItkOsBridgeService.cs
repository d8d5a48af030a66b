/*
 * Runs a TCP channel to the ITK OS system as a hosted asynchronous service and passes the
 * channel's notifications on to a named processing center. On start it resolves the scenarios
 * folder from the entry assembly's directory, then builds and starts the channel. It subscribes
 * itself as an observer and registers the channel under the service name. Update turns each
 * notification into a DataMessage and hands it to the processing center as an added entity. Stop
 * undoes these steps in reverse order. The logger is created in InitializeService and used by the
 * later methods' catch blocks, so initialization must run first.
 */
using System;
using System.Data;
using System.Data.EntityClient;
using System.Globalization;
using System.IO;
using System.Reflection;

using Torsalin.Common.Logging;
using Torsalin.Common.Observer;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.ItkOs;

namespace Torsalin.Server.ItkOs.Bridge
{
    /// <summary>
    /// Сервис взаимодействия c системой ИТК ОС.
    /// </summary>
    public class ItkOsBridgeService : AsynchronousServiceBasis, IObserver
    {
        #region Поля

        /// <summary>
        /// Created in StartService and set back to null in StopService, so null means no live
        /// channel.
        /// </summary>
        private ItkOsTcpChannel itkOsTcpChannel;
        private Logger log = null;

        #endregion


        #region Конструктор

		/// <summary>
		/// Конструктор.
		/// </summary>
        public ItkOsBridgeService()
        {
            this.Description = "Сервис взаимодействия c ИТК ОС.";
        }
        #endregion

        #region Параметры сервиса

        /// <summary>
        /// Дополнительный префикс, указывающий для какого процессингового центра работает сервис.
        /// </summary>
        public string ProcessingCenterName { get; set; }

        /// <summary>
        /// Порт. 
        /// </summary>
        public Int32 Port { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        public String Address { get; set; }

        /// <summary>
        /// Путь до сценариев.
        /// </summary>
        public String ScenariosFolder { get; set; }

        /// <summary>
        /// Типы абонентов для подключения.
        /// </summary>
        public ItkOsBridgeSourceType BridgeAbonentType { get; set; }

        /// <summary>
        /// Код абонента. 
        /// </summary>
        public int? BridgeAbonent { get; set; }

        #endregion


        #region Методы


        #region  Методы перегрузки сервиса

        protected override void InitializeService()
        {
            // Named after the runtime type, so a subclass logs under its own name.
            this.log = new Logger(this.GetType().Name);
        }

        protected override void UnInitializeService()
        {
            this.log.Dispose();
        }

        protected override void StartService()
        {
            try
            {
                string basepath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                if (string.IsNullOrWhiteSpace(basepath)) { throw new InvalidOperationException("Невозможно определить путь к исполняемому файлу"); }

                // Path.Combine returns ScenariosFolder unchanged when it is an absolute path, so
                // both relative and absolute settings work.
                basepath = Path.Combine(basepath, this.ScenariosFolder);

                this.itkOsTcpChannel = new ItkOsTcpChannel(this.Address, this.Port, basepath,
                    BridgeAbonentType, this.BridgeAbonent, this.ProcessingCenterName);

                this.itkOsTcpChannel.Start();
                // The observer is added only after the channel has started.
                this.StartObserve();

                // Keyed by the service name; if something is already registered under that name,
                // it is kept and this channel is not registered.
                if (!RC.IsRegistered<IItkOsTcpChannel>(this.Name))
                    RC.Register<IItkOsTcpChannel>(this.itkOsTcpChannel, this.Name);
                
            }
            catch (Exception ex)
            {
                log.Error(ex);
                // Logged and rethrown so the host still sees the start failure.
                throw;
            }
        }

        protected override void StopService()
        {
            try
            {
                // Unregistered before disposal so other components can no longer look up a channel
                // that is about to be closed.
                if (RC.IsRegistered<IItkOsTcpChannel>(Name))
                    RC.Unregister<IItkOsTcpChannel>(Name);
                // The null check lets Stop run after a start that failed before the channel was
                // created, or run twice.
                if (this.itkOsTcpChannel != null)
                {
                    this.StopObserve();
                    this.itkOsTcpChannel.Dispose();
                    this.itkOsTcpChannel = null;
                } 
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw;
            }
        }
                        
        #endregion

        #region IObserver

        /// <summary>
        /// Команда абоненту от ИТК ОС (ItkOsTcpChannel.SendToObservers: команда, абонент, пакет)
        /// передается в центр обработки ProcessingCenterName.
        /// </summary>
        public void Update(object obj)
        {
            try
            {
                // Any other payload shape throws an InvalidCastException, which the catch below
                // logs.
                var notification = (Tuple<string, int, SnapDataGotEventArgs>)((DisposableUpdateObject)obj).SourceData;
                // If no center is registered under ProcessingCenterName, the notification is
                // dropped without a log entry.
                IProcessingCenter center = RC.Get<IProcessingCenter>(ProcessingCenterName);
                if (center != null)
                {
                    // The integer item becomes the recipient in invariant culture, so 42 becomes
                    // "42" in every locale. The string item becomes the message body.
                    var messageHeader = new DataMessageHeader { MessageFrom = Name, MessageTo = notification.Item2.ToString(CultureInfo.InvariantCulture), MessageSubject = "ItkOsMessage" };
                    center.Update(new EntityStateEntry(new DataMessage { MessageHeader = messageHeader, MessageBody = notification.Item1 }, EntityState.Added));
                }
            }
            catch (Exception ex)
            {
                // Not rethrown, so one bad notification does not escape into the code that raised
                // it.
                log.Error(ex);
            }
        }

        public void StartObserve()
        {
            this.itkOsTcpChannel.AddObserver(this);
        }

        public void StopObserve()
        {
            this.itkOsTcpChannel.RemoveObserver(this);
        }

        #endregion

        #endregion
    }
}
