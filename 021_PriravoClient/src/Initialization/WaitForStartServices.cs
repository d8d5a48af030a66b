/*
 * Blocks the startup sequence until the PriravoIASConfigurer registered by
 * ManagementContextInitialization reports no stopped services, polling every 300 ms for up to 30
 * seconds. Progress reflects the elapsed share of that limit; a timeout is reported with its own
 * message, while other errors are logged and reported generically.
 */
using System;
using System.Threading;
using Priravo.Client.Logic;
using Torsalin.Environment;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;

namespace Priravo.Client.Initialization
{
    /// <summary> Ожидание запуска службы </summary>
    public class WaitForStartServices : IScreenInitialization
    {
        /// <summary> Максимальное время ожидания, после которого выбрасывается исключение (30 секунд) </summary>
        TimeSpan maxWaitTime = new TimeSpan(0, 0, 30);

        /// <summary> Получает название экрана инициализации </summary>
        public string Name { get { return "Ожидание запуска сервера..."; } }

        /// <summary> Выполняет инициализацию </summary>
        /// <param name="form"> Основная форма, ассоциированная с экраном инициализации</param>
        /// <returns>После выполнения возвращает результат выполнения</returns>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            try
            {
                Progress = 20;
                var timeClock = DateTime.Now;
                var configurer = RC.Get<PriravoIASConfigurer>();
                // The count is asked again on each pass; the loop ends as soon as it returns zero
                // or less, so services already running skip the wait entirely.
                while (configurer.GetStoppedServiceCount() > 0)
                {
                    var waitingtime = DateTime.Now.Subtract(timeClock);
                    if (waitingtime < maxWaitTime)
                    {
                        // Elapsed share of the limit, e.g. 12 s of 30 gives 12*100/30 = 40; the
                        // first pass overwrites the initial 20 with a value near 0.
                        Progress = Math.Min(100, Convert.ToInt32(waitingtime.TotalSeconds * 100 / maxWaitTime.TotalSeconds));
                        Thread.Sleep(300);
                    }
                    else
                        throw new UIException("Превышено время ожидания настройки сервера");
                }
                Progress = 100;
            }
            catch (UIException ex)
            {                
                // The timeout's text reaches the form unchanged as the error message.
                return new ScreenInitStruct { Result = false, ErrorMessage = ex.UIMessage};
            }
            catch (Exception ex)
            { 
                RC.Get<ILog>().Error(ex, true);
                return new ScreenInitStruct { Result = false, ErrorMessage = "Ошибка при ожидании запуска сервера."};
            }            
            return new ScreenInitStruct { Result = true };
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        public int Progress { get; private set; }

        public bool IsPostAuthentication { get { return false; } }

        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }
    }
}
