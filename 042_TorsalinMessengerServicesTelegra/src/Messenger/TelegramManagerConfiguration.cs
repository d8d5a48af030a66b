using System.Net;

namespace Torsalin.Messenger.Telegram
{
   /// <summary>
   /// Настройки менеджера Telegram.
   /// </summary>
   public class TelegramManagerConfiguration
   {
      /// <summary>
      /// Токен Telegram бота.
      /// </summary>
      public string TelegramBotToken { get; set; }
      /// <summary>
      /// Прокси для подключения к серверу Telegram; null - прямое подключение.
      /// </summary>
      public IWebProxy WebProxy { get; set; }
      /// <summary>
      /// Адрес сервера Bot API; null - сервер Telegram.
      /// </summary>
      public string BotApiUrl { get; set; }
   }
}
