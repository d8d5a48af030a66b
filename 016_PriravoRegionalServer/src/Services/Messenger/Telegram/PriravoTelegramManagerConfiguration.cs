/*
 * Carries the manager and chat id for PriravoTelegramManager.Configure; a zero chat id disables
 * sending.
 */
using Torsalin.Interfaces.Messenger.Telegram;
using System;

namespace Priravo.Regional.Server.Services.Messenger.Telegram
{
    public struct PriravoTelegramManagerConfiguration
    {
        public ITelegramManager TelegramManager { get; set; }
        public Int64 TelegramChatId { get; set; }
    }
}
