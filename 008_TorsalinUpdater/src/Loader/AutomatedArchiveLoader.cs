/*
 * Periodically asks a registered ILoader whether a newer archive exists for the entry assembly,
 * downloads it, and arranges for the files to be replaced when the WPF application exits. The
 * constructor starts a timer. Each tick resolves a session id and sends the program name and
 * version through CheckNeedUpdateArchive. The reply in afterCheckUpdates either starts
 * GetUpdatesArchive or reports an error once. updatesDownloaded then stops further checks, may ask
 * the user to restart, and hooks Replace onto Application.Exit. Services are looked up through RC,
 * and exceptions are logged only when an ILog is registered.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Linq;
using System.Threading;
using Torsalin.Updater;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Updater.Loader.UpdateSystem;

namespace Torsalin.Updater.Loader
{
    /// <summary>
    /// Класс позволяющий проверять наличие обновлений
    /// и производить их установку.
    /// </summary>
    public class AutomatedArchiveLoader : IAutomatedLoader, IDisposable
    {
        #region Поля

        /// <summary>
        /// Set after a successful download; once true, every later timer tick returns without
        /// checking, and nothing here resets it.
        /// </summary>
        private bool isUpdateRequired;
        /// <summary>
        /// Keeps the error box in afterCheckUpdates to at most one showing for the life of this
        /// instance.
        /// </summary>
        private bool isUpdateErrored;
        private Timer _tmrCheckUpdate;
        /// <summary>
        /// Set by ForceUpdateDownload; when true, updatesDownloaded skips the restart question.
        /// </summary>
        private bool isUpdateForced;
        /// <summary>
        /// The Exit handler reads this field when it runs, not when it is attached, so a later
        /// change still reaches Replace.
        /// </summary>
        private bool restartAfterUpdate;

        #endregion

        /// <summary>
        /// Конструктор класса AutomatedLoader.
        /// </summary>
        public AutomatedArchiveLoader()
        {
            // Every tick needs a loader, so construction fails at once when none is registered.
            if (!RC.IsRegistered<ILoader>())
            {
                throw new ArgumentException("Не зарегестрирован загрузчик обновлений!");
            }
            // Checking is scheduled as soon as the object is built, with the first tick two
            // minutes later.
            Start();
        }

        /// <summary>
        /// Действия выполняющиеся при срабатывании таймера
        /// проверки обновлений.
        /// </summary>
        /// <param name="state">Состояние таймера.</param>
        private void timerTickUpdateCheck(object state)
        {
            // After a download nothing more is checked, so a second archive is not fetched while
            // one waits to be applied.
            if (isUpdateRequired)
            {
                return;
            }

            launchUpdate();
        }

        /// <summary>
        /// Runs on a thread-pool thread from the timer. The session id comes from the
        /// authenticator's current user first and falls back to a directly registered IUser. With
        /// neither, or with an empty id, the check is skipped silently until the next tick.
        /// </summary>
        private void launchUpdate()
        {
            try
            {
                Guid sessionId = Guid.Empty;

                if (RC.IsRegistered<IAuthenticator>())
                {
                    IUser user = RC.Get<IAuthenticator>().GetUser();

                    if (user != null)
                    {
                        sessionId = user.SessionId;
                    }
                }

                if (sessionId == Guid.Empty && RC.IsRegistered<IUser>())
                {
                    sessionId = RC.Get<IUser>().SessionId;
                }

                if (sessionId == Guid.Empty)
                {
                    return;
                }

                string version;
                string programName;
                // The entry assembly's name and version identify the running program to the
                // loader; IsServer is always false here.
                AssemblyName assembly = Assembly.GetEntryAssembly().GetName();
                version = assembly.Version.ToString();
                programName = assembly.Name;
                UpdateProgramInfo progInfo = new UpdateProgramInfo
                {
                    ProgramName = programName,
                    Version = version,
                    IsServer = false,
                    Guid = sessionId
                };
                // afterCheckUpdates is passed as the callback that receives the check result.
                RC.Get<ILoader>().CheckNeedUpdateArchive(progInfo, afterCheckUpdates);
            }
            catch (Exception ex)
            {
                if (RC.IsRegistered<ILog>())
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
        }

        /// <summary>
        /// Resolves the session again instead of reusing the one from launchUpdate, so if no
        /// session exists when the reply arrives, no download starts.
        /// </summary>
        private void afterCheckUpdates(UpdateCheckResult e)
        {
            try
            {
                Guid sessionId = Guid.Empty;

                if (RC.IsRegistered<IAuthenticator>())
                {
                    IUser user = RC.Get<IAuthenticator>().GetUser();

                    if (user != null)
                    {
                        sessionId = user.SessionId;
                    }
                }

                if (sessionId == Guid.Empty && RC.IsRegistered<IUser>())
                {
                    sessionId = RC.Get<IUser>().SessionId;
                }

                if (sessionId == Guid.Empty)
                {
                    return;
                }

                // A positive size means an archive is available; for example Size 0 with
                // ErrorState false is treated as up to date and nothing is shown.
                if (e.Size > 0)
                {
                    string version;
                    string programName;
                    AssemblyName assembly = Assembly.GetEntryAssembly().GetName();
                    version = assembly.Version.ToString();
                    programName = assembly.Name;
                    UpdateProgramInfo progInfo = new UpdateProgramInfo
                                                     {
                                                         ProgramName = programName,
                                                         Version = version,
                                                         IsServer = false,
                                                         Guid = sessionId
                                                     };
                    // updatesDownloaded receives the success flag, and Console.WriteLine is handed
                    // over as the other callback.
                    RC.Get<ILoader>().GetUpdatesArchive(progInfo, updatesDownloaded, Console.WriteLine);
                }
                else if (e.ErrorState && !isUpdateErrored)
                {
                    isUpdateErrored = true;
                    // Falls back to a fixed text when the server message is null, empty or
                    // whitespace.
                    MessageBox.Show(!string.IsNullOrWhiteSpace(e.ErrorMessage) ? e.ErrorMessage : "Ошибка получения обновлений",
                                  "Ошибка обновлений",
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                if (RC.IsRegistered<ILog>())
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
        }

        private void updatesDownloaded(bool succes)
        {
            if (succes)
            {
                // Setting this before the prompt means a tick that fires while the box is open
                // returns early instead of starting another download.
                isUpdateRequired = true;

                // A forced update skips the question and keeps the restart choice passed to
                // ForceUpdateDownload.
                if (!isUpdateForced)
                {
                    if (MessageBox.Show("Загружена новая версия программы, для того чтобы изменния вступили в силу, необходимо перезапустить программу. Перезапустить программу?",
                        "Уведомление", MessageBoxButton.YesNo, MessageBoxImage.Information) ==
                        MessageBoxResult.Yes)
                    {
                        restartAfterUpdate = true;
                    }
                }

                // WPF's Application must be used from its dispatcher thread, so the Exit
                // subscription and Shutdown are queued there.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                                      {
                                                                          // Replace runs when the application exits, whether
                                                                          // through the Shutdown below or when the user closes
                                                                          // it later; killApplicationProcesses is passed for
                                                                          // Replace to call with processes to end.
                                                                          Application.Current.Exit +=
                                                                              (sender, e) =>
                                                                              RC.Get<ILoader>().Replace(restartAfterUpdate, killApplicationProcesses);
                                                                          if (restartAfterUpdate)
                                                                          {
                                                                              // Shutdown raises Exit, so the handler above runs
                                                                              // Replace with restart true straight away.
                                                                              Application.Current.Shutdown();
                                                                          }
                                                                      }));
            }
            else
            {
                // isUpdateRequired stays false here, so the next tick checks and downloads again.
                MessageBox.Show("Ошибка обновления, подробности в логе",
                    "Ошибка обновления", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
        }

        /// <summary>
        /// Each kill has its own try, so one process that cannot be ended does not stop the rest.
        /// </summary>
        private void killApplicationProcesses(System.Collections.Generic.IList<Process> processes)
        {
            foreach (Process process in processes)
            {
                try
                {
                    process.Kill();
                }
                catch (Exception ex)
                {
                    if (RC.IsRegistered<ILog>())
                    {
                        RC.Get<ILog>().Error(ex, true);
                    }
                }
            }
        }

        #region IAutomatedLoader

        /// <summary>
        /// Запустить проверку обновлений.
        /// </summary>
        public void Start()
        {
            try
            {
                // Interval in minutes. A missing key or an unparsable value gives 5, because
                // TryParse leaves 0 on failure and that is reset. Zero or a negative value creates
                // no timer. With 5 the period is 5 * 60 * 1000 = 300000 ms.
                int UpdateCheckTime = 5;
                if (System.Configuration.ConfigurationManager.AppSettings.AllKeys.Contains("UpdateCheckTime"))
                    if (!Int32.TryParse(System.Configuration.ConfigurationManager.AppSettings["UpdateCheckTime"], out UpdateCheckTime))
                        UpdateCheckTime = 5;

                if (UpdateCheckTime > 0)
                {
                    // The first tick fires after 120000 ms (two minutes), then once per interval;
                    // the callback runs on a thread-pool thread.
                    _tmrCheckUpdate = new Timer(timerTickUpdateCheck, // Метод обратного вызова
                                                null, // Аргументы отсутствуют
                                                120000, // начальный интервал
                                                UpdateCheckTime * 60 * 1000); // интервал в минутах из настроек (по умолчанию 5)
                }
            }
            catch (Exception ex)
            {
                if (RC.IsRegistered<ILog>())
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
        }

        /// <summary>
        /// Остановить проверку обновлений.
        /// </summary>
        public void Stop()
        {
            try
            {
                // Clearing the field after disposal makes a repeated Stop harmless and leaves room
                // for Start to create a new timer.
                if (_tmrCheckUpdate != null)
                {
                    _tmrCheckUpdate.Dispose();
                    _tmrCheckUpdate = null;
                }
            }
            catch (Exception ex)
            {
                if (RC.IsRegistered<ILog>())
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
        }

        /// <summary>
        /// Only sets flags; it starts no check and takes effect when a later download completes.
        /// </summary>
        public void ForceUpdateDownload(bool restart)
        {
            isUpdateForced = true;
            restartAfterUpdate = restart;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением
        ///               или сбросом неуправляемых ресурсов.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением 
        /// или сбросом неуправляемых ресурсов.
        /// </summary>
        protected virtual void Dispose(bool dispose)
        {
            // The class has no finalizer, so this is reached only through Dispose(), with true.
            if (dispose)
            {
                if (this._tmrCheckUpdate != null)
                {
                    this._tmrCheckUpdate.Dispose();
                    this._tmrCheckUpdate = null;
                }
            }
        }
        #endregion
    }


}
