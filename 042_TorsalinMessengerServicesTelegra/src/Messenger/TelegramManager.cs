using System;
using System.Net.Http;
using Telegram.Bot;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Messenger.Telegram;

namespace Torsalin.Messenger.Telegram
{
   /// <summary>
   /// Менеджер Telegram: отправка сообщений от имени бота через Bot API.
   /// </summary>
   public class TelegramManager : ITelegramManager, IDisposable
   {
      private HttpClient httpClient;
      private TelegramBotClient botClient;

      /// <summary>
      /// Создает клиента Bot API по настройкам; предыдущий клиент освобождается.
      /// </summary>
      public void Configure(TelegramManagerConfiguration configuration)
      {
         var handler = new HttpClientHandler();
         if (configuration.WebProxy != null)
         {
            handler.Proxy = configuration.WebProxy;
            handler.UseProxy = true;
         }
         var client = new HttpClient(handler);
         var bot = new TelegramBotClient(new TelegramBotClientOptions(configuration.TelegramBotToken, configuration.BotApiUrl), client);
         Dispose();
         httpClient = client;
         botClient = bot;
      }

      /// <summary>
      /// Отправляет текстовое сообщение в чат.
      /// </summary>
      public void SendTextMessage(long chatId, string textMessage)
      {
         var bot = botClient;
         if (bot == null)
            throw new TorsalinException("Менеджер Telegram не сконфигурирован.");
         bot.SendMessage(chatId, textMessage).GetAwaiter().GetResult();
      }

      public void Dispose()
      {
         botClient = null;
         if (httpClient != null)
            httpClient.Dispose();
         httpClient = null;
      }
   }
}
