/*
 * Checks the database connection and waits out any migration run before the client goes on, and
 * lets the user change the connection from the start-up form. Execute can first fail on purpose to
 * open the settings. It then reads database information through PriravoIASConfigurer and, while
 * the configurer reports a current update operation, polls the migration counters to drive
 * Progress. SettingsLinkClick shows the settings dialog on the UI thread, stores changed
 * connection values for the current subsystem and asks the form to rerun the current stage.
 */
using Priravo.Client.Interfaces;
using Priravo.Client.Logic;
using Priravo.Common.Interfaces;
using Torsalin.Common.Data;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Windows;

namespace Priravo.Client.Initialization
{
    public class DbUpdateInitialization : IScreenInitialization
    {
        /// <summary>
        /// One-shot: when set, the first Execute returns the settings request and clears the flag,
        /// so the next Execute goes on to check the database.
        /// </summary>
        private bool showDbSettings;
        private bool withoutDbSettings;
        private int progress;

        public string Name
        {
            get
            {
                return "Обновление базы данных...";
            }
        }

        public DbUpdateInitialization(bool showDbSettings = false, bool withoutDbSettings = false)
        {
            this.showDbSettings = showDbSettings;
            this.withoutDbSettings = withoutDbSettings;
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            try
            {
                progress = 0;

                // Вылезать, даже если сервер недоступен.
                if (showDbSettings)
                {
                    showDbSettings = false;
                    return new ScreenInitStruct
                    {
                        Result = false,
                        ErrorMessage = "Начинается смена используемой базы данных...",
                        ShowSettingsLink = !withoutDbSettings,
                        AutoShowSettings = true
                    };
                }

                PriravoIASConfigurer configurer = RC.Get<PriravoIASConfigurer>();

                // Only a failure to read database information gets the connection-string advice
                // and the settings link. Errors later in Execute fall to the outer catch and its
                // generic message.
                try
                {
                    configurer.GetDBInformation();
                }
                catch (Exception exc)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc,true);

                    return new ScreenInitStruct
                    {
                        Result = false,
                        ErrorMessage = "Не удалось подключиться к базе данных.",
                        DescriptionMessage = "Скорее всего указана неправильная строка подключения к базе данных. " +
                            "Нажмите 'Настроить' и укажите правильные параметры.",
                        ShowSettingsLink = !withoutDbSettings
                    };
                }

                int migrationCount = (int)configurer.GetManagementProperty("DataBaseManager", "AllMigrationCount");

                // With zero migrations the progress loop is skipped, which also keeps the division
                // below from dividing by zero.
                if (migrationCount != 0)
                {
                    // Whole percent per migration: 20 migrations give 5, 7 give 14, and 100 or
                    // more give 1.
                    int stageCountOnePercent = migrationCount < 100 ? (100 / migrationCount) : 1;

                    // Если есть какое-то рабочее значение, значит, проводится обновление другим запущенными приложением 
                    // или другим пользователем. Отследить это самим не получится, т.к. изменения базы данных 
                    // Публикуются только по окончании обновления.

                    while (!string.IsNullOrEmpty(configurer.GetCurrentDbUpdateOperation()))
                    {
                        int executedMigrationCount = (int)configurer.GetManagementProperty("DataBaseManager", "CurrentExecutingMigrationNumber");
                        // Capped at 95 so the bar never reads complete during an update. For
                        // example, 7 migrations with 7 executed give 98, shown as 95, and 250
                        // migrations with 120 executed give 120, also shown as 95.
                        progress = Math.Min(95, stageCountOnePercent * executedMigrationCount);
                        Thread.Sleep(300);
                    }
                }

                progress = 100;
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e,true);

                return new ScreenInitStruct { Result = false, ErrorMessage = "Ошибка при запуске приложения." };
            }
            return new ScreenInitStruct { Result = true };
        }
        
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        public int Progress { get { return progress; } }

        public bool IsPostAuthentication { get { return false; } }

        public void SettingsLinkClick(IAuthenticationForm form)
        {
            Window wnd = form as Window;
            string sub = "Yasen";
            // The subsystem name defaults to "Yasen" and is taken from the association when RC.Get
            // returns one.
            if (RC.Get<IPriravoAssociation>() != null)
                sub = RC.Get<IPriravoAssociation>().SubSystemName;
            // A static connection-string manager, built from the stored settings of that
            // subsystem, is registered only when none is registered yet.
            if (!RC.IsRegistered<IConnectionStringsManager>())
                RC.Register<IConnectionStringsManager>(new Torsalin.Environment.StaticConnectionStringManager(RC.Get<PriravoIASConfigurer>().GetDataSourceSettings(sub).ToString()));
            form.SetBorderEnabled(true);
            // Dispatcher.Invoke runs the dialog on the UI thread and blocks until it closes; a
            // null result means there is no new connection string.
            string connStr = Application.Current.Dispatcher.Invoke(() => {
                IAppManager am = RC.Get<IAppManager>();
                return am.ShowDbSettings(wnd);
            });
            if (connStr != null)
            {
                PriravoIASConfigurer configurer = RC.Get<PriravoIASConfigurer>();
                DataSourceSetting setting = configurer.GetDataSourceSettings(sub);
                SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder(connStr);
                // Проверим, может, после "обработки" по сравнению с даже пустыми строчками настройки "тоже" такие же...
                if (setting.DataSource.ToLower() != sqlConnection.DataSource.ToLower() ||
                    setting.InitialCatalog.ToLower() != sqlConnection.InitialCatalog.ToLower() ||
                    setting.IntegratedSecurity.ToLower() != sqlConnection.IntegratedSecurity.ToString().ToLower() ||
                    (setting.Password ?? "") != (sqlConnection.Password ?? "") ||
                    (setting.UserID ?? "").ToLower() != (sqlConnection.UserID ?? "").ToLower())
                {
                    configurer.SetDataSourceSetting(new DataSourceSetting
                    {
                        DataSource = sqlConnection.DataSource,
                        InitialCatalog = sqlConnection.InitialCatalog,
                        IntegratedSecurity = sqlConnection.IntegratedSecurity.ToString(),
                        Password = sqlConnection.Password,
                        UserID = sqlConnection.UserID
                    }, sub);
                }
                form.TryExecuteFromCurrentStage();
            }
            // Runs after the dialog whether or not a connection string came back, undoing the
            // SetBorderEnabled(true) above.
            form.SetBorderEnabled(false);
        }
    }
}
