using Torsalin.Server;
using Torsalin.Interfaces.Messenger.Telegram;
using Torsalin.Common.Logging;
using Priravo.Common.Interfaces.Messenger.Telegram;
using System.Threading;
using System.Threading.Tasks;
using Torsalin.ReferenceCollector;

namespace Priravo.Regional.Server.Services.Messenger.Telegram
{
    public class PriravoTelegramManagerService: ServiceBasis
    {
        private readonly Logger log = Logger.GetLogger(typeof(PriravoTelegramManagerService));
        private PriravoTelegramManager priravoTelegramManager;
        
        public PriravoTelegramManagerService()
        {

        }

        public System.Int64 TelegramChatId { get; set; }
        public string TelegramManagerServiceName { get; set; }
        public bool SendStartMessage { get; set; } = true;
        public string StartMessage { get; set; }

        protected override void InitializeService()
        {
            log.Info("Initializing");
            priravoTelegramManager = new PriravoTelegramManager();
            Configure();
        }

        /// <summary>
        /// The Telegram manager service registers its manager under its own name when it starts, so the
        /// lookup yields null while it has not started yet; the failure then shows up only when a message is sent.
        /// </summary>
        private void Configure()
        {
            PriravoTelegramManagerConfiguration configuration = new PriravoTelegramManagerConfiguration();

            ITelegramManager telegramManager = RC.GetUnsafe<ITelegramManager>(TelegramManagerServiceName);
            configuration.TelegramManager = telegramManager;
            configuration.TelegramChatId = TelegramChatId;

            priravoTelegramManager.Configure(configuration);
        }

        protected override void StartService()
        {
            log.Info("Staring");
            // The 20-second delay runs on a pool thread so start-up is not blocked; by then the server has started
            // the Telegram manager service, so the manager is looked up again. A send failure
            // is only logged, and the message may still be sent after the service has stopped.
            if (SendStartMessage) Task.Run(() => { Thread.Sleep(20000); Configure(); priravoTelegramManager.SendTextMessage(StartMessage); }).ContinueWith(
                t => { if (t.IsFaulted) log.Error("t", t.Exception); });
        }

        protected override void StopService()
        {
            log.Info("Stopping");
        }

        protected override void UnInitializeService()
        {
            log.Info("UnInitializying");
        }
    }
}
