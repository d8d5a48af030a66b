using Torsalin.Messenger.Telegram;
using Torsalin.Server;
using System;
using System.Net;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Logging;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Messenger.Telegram;

namespace Torsalin.MessengerServices.Telegram
{
   /// <summary>
   /// Класс сервиса менеджера Telegram.
   /// </summary>
   public class TelegramManagerService : ServiceBasis, IDisposable
   {
      #region Конструктор, переменные

      private bool disposed = false;
      private readonly Logger log = null;
      private TelegramManager telegramManager = null;

      /// <summary>
      /// Создает экземпляр класса менеджера Telegram.
      /// </summary>
      public TelegramManagerService()
         : base()
      {
         Description = "Сервис менеджера Telegram";

         log = new Logger(this.GetType().Name);
      }

      #endregion

      #region Реализация IDisposable

      /// <summary>
      /// Освобождает ресурсы перед уничтожением текущего экземпляра.
      /// </summary> 
      public void Dispose()
      {
         Dispose(disposing: true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Освобождает ресурсы перед уничтожением текущего экземпляра.
      /// </summary>
      private void Dispose(bool disposing)
      {
         if (disposed)
         {
            return;
         }
         try
         {
            // The manager is released only on an explicit Dispose call, since this class declares
            // no finalizer.
            if (disposing && telegramManager != null)
            {
               telegramManager.Dispose();
               telegramManager = null;
            }
         }
         finally
         {
            // The flag is set in finally, so even if the manager's Dispose throws, later calls
            // return at once and never retry.
            disposed = true;
         }
      }
      #endregion

      #region Свойства

      /// <summary>
      /// Токен Telegram бота для работы по протоколу HTTP.
      /// </summary>
      public string TelegramBotToken { get; set; } = null;
      /// <summary>
      /// Использовать прокси. Иначе - прямое подключение к серверу Telegram.
      /// </summary>
      public bool UseProxy { get; set; } = false;
      /// <summary>
      /// Адрес прокси.
      /// </summary>
      public string ProxyAddress { get; set; } = null;
      /// <summary>
      /// Использовать для подключения через прокси указанные имя пользователя и пароль.
      /// </summary>
      public bool UseProxyCredentials { get; set; } = false;
      /// <summary>
      /// Имя пользователя для подключения через прокси.
      /// </summary>
      public string ProxyUserName { get; set; } = null;
      /// <summary>
      /// Пароль пользователя для подключения через прокси.
      /// </summary>
      public string ProxyPassword { get; set; } = null;
      /// <summary>
      /// Адрес сервера Bot API. Если не задан - сервер Telegram.
      /// </summary>
      public string TelegramBotApiUrl { get; set; } = null;

      #endregion

      #region ServiceBasis

      /// <summary>
      /// Выполняет действия по инициализации службы перед ее запуском и выполняются только один раз при запуске системы.
      /// </summary>
      protected override void InitializeService()
      {
         // Runs once at system start, so StartService relies on this field not being null.
         telegramManager = new TelegramManager();
      }
      /// <summary>
      /// Выполняет действия по запуску службы.
      /// </summary>
      protected override void StartService()
      {
         try
         {
            // A new configuration is built on every start, so property changes made between a stop
            // and a start take effect.
            TelegramManagerConfiguration configuration = new TelegramManagerConfiguration
            {
               TelegramBotToken = TelegramBotToken,
               BotApiUrl = TelegramBotApiUrl
            };

            if (UseProxy)
            {
               // Without credentials the proxy gets only an address; ProxyUserName and
               // ProxyPassword are read only when UseProxyCredentials is true.
               WebProxy webProxy = new WebProxy(ProxyAddress);
               if (UseProxyCredentials)
               {
                  webProxy.Credentials = new NetworkCredential(ProxyUserName, ProxyPassword);
               }

               configuration.WebProxy = webProxy;
            }
            telegramManager.Configure(configuration);
         }
         catch (TorsalinException)
         {
            // TorsalinException is rethrown as is, so only other exceptions are logged and
            // wrapped; this keeps an error that is already typed from being wrapped twice.
            throw;
         }
         catch (Exception ex)
         {
            log.Error("Возникла ошибка конфигурирования при запуске службы менеджера Telegram.", ex, safe: true);
            throw new TorsalinException("Возникла ошибка конфигурирования при запуске службы менеджера Telegram.", ex);
         }

         // Регистраиця менеджера Telegram.
         if (!RC.IsRegistered<ITelegramManager>(Name))
         {
            // The check above means a second start under the same Name keeps the first
            // registration. The manager instance itself stays the same between starts, because it
            // is created only in InitializeService.
            RC.Register(telegramManager as ITelegramManager, Name);
         }
      }
      /// <summary>
      /// Выполняет действия по останову службы.
      /// </summary>
      protected override void StopService()
      {
         // Снятие регистраиции менеджера Telegram.
         if (RC.IsRegistered<ITelegramManager>(Name))
         {
            // Unregistering does not dispose the manager, so StartService can configure and
            // register it again after a stop.
            RC.Unregister<ITelegramManager>(Name);
         }
      }
      /// <summary>
      /// Выполняет действия по деинициализации службы.
      /// </summary>
      protected override void UnInitializeService()
      {
         if (telegramManager != null)
         {
            // Setting the field to null after disposing lets a later Dispose() skip it, so the
            // manager is disposed only once.
            telegramManager.Dispose();
            telegramManager = null;
         }
      }

      #endregion
   }
}
