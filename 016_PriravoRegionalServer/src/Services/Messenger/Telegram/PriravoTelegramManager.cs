/*
 * Wraps a Telegram manager bound to one chat. Configure stores the manager and chat id, and
 * SendTextMessage forwards text to that chat. Sending is skipped when the chat id is zero.
 */
using Torsalin.Interfaces.Messenger.Telegram;
using Torsalin.Common.Helpers;
using Torsalin.Common.Logging;
using Priravo.Common.Interfaces.Messenger.Telegram;

namespace Priravo.Regional.Server.Services.Messenger.Telegram
{
    public class PriravoTelegramManager : IPriravoTelegramManager
    {
        private readonly Logger log = Logger.GetLogger(typeof(PriravoTelegramManager));
        
        private long telegramChatId;
        private ITelegramManager telegramManager;

        public PriravoTelegramManager()
        {
        }

        public void Configure(PriravoTelegramManagerConfiguration configuration)
        {
            log.Info("Configuring");
            telegramManager = configuration.TelegramManager;
            telegramChatId = configuration.TelegramChatId;
        }

        public void SendTextMessage(string textMessage)
        {
            // A zero id, which is also the value before Configure runs, turns sending off.
            if (telegramChatId != 0)
                telegramManager.SendTextMessage(telegramChatId, textMessage);
        }
    }
}
