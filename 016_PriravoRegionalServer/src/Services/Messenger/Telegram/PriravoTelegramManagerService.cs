using Torsalin.Server;
using Torsalin.Interfaces.Messenger.Telegram;
using Torsalin.Common.Logging;
using Priravo.Common.Interfaces.Messenger.Telegram;
using System.Threading;
using System.Threading.Tasks;

namespace Priravo.Regional.Server.Services.Messenger.Telegram
{
    public class PriravoTelegramManagerService: ServiceBasis
    {
        private readonly Logger log = LogManager.GetLogger(typeof(PriravoTelegramManagerService));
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
            log.ForInfoEvent().Message("Initializing").Write();
            PriravoTelegramManagerConfiguration configuration = new PriravoTelegramManagerConfiguration();

            // The "as" cast yields null if the named service is missing or of another type; the
            // failure then shows up only when a message is sent.
            ITelegramManager telegramManager = ServiceLocator.Instance.GetService(TelegramManagerServiceName) as ITelegramManager;
            configuration.TelegramManager = telegramManager;
            configuration.TelegramChatId = TelegramChatId;

            priravoTelegramManager = new PriravoTelegramManager();
            priravoTelegramManager.Configure(configuration);
        }

        protected override void StartService()
        {
            log.ForInfoEvent().Message("Staring").Write();
            // The 20-second delay runs on a pool thread so start-up is not blocked. A send failure
            // is only logged, and the message may still be sent after the service has stopped.
            if (SendStartMessage) Task.Run(() => { Thread.Sleep(20000); priravoTelegramManager.SendTextMessage(StartMessage); }).ContinueWith(
                t => { if (t.IsFaulted) it_os.tasks.Server.Utils.Logs.Log("t", t); });
        }

        protected override void StopService()
        {
            log.ForInfoEvent().Message("Stopping").Write();
        }

        protected override void UnInitializeService()
        {
            log.ForInfoEvent().Message("UnInitializying").Write();
        }
    }
}
