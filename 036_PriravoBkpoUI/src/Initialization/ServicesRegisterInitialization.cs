/*
 * Holds two start-up stages for the start form. ServicesRegisterInitialization fills the static
 * Args objects of many contracts from RegistryDir and ContractOptionsServices and then refreshes
 * the subclient list. Its TryRepair copies the first chosen data source into bkpo.config in the
 * work directory. WaitForStartSpecialServices polls for up to ten seconds for a special service
 * connection and reports success either way.
 */
using Priravo.Common.ConfigSettings;
using Priravo.Common.Options;
using Priravo.Common.Querying;
using Priravo.Report.SubClientReportRegister;
using Microsoft.Win32;
using System;
using System.IO;
using Torsalin.Common.Querying;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using Priravo.Common.Options.Shared;
using Priravo.Client.Contracts.Hello;
using Priravo.Client.BLL.NetPanelInitialize;
using Priravo.Client.Contracts.PrintShablone;
using Priravo.Client.Contracts.Shared;
using Priravo.Client.Contracts.GetOther;
using Priravo.Client.Contracts.Inits;
using Priravo.Client.Contracts.Main;
using Priravo.Client.Contracts.ModalFormManager;
using Priravo.Client.Contracts.SelectDataForDataGrid;
using Priravo.Client.Contracts.Loader;
using Priravo.Client.Contracts.FormReadAction;
using Priravo.Client.Contracts.Yasen;
using Priravo.Client.Contracts.MultiTypeBox;
using Priravo.Client.Contracts.Maintenance;
using Priravo.Common.Logging;
using Priravo.Client.Contracts.WorkReportBKPO;
using Priravo.Client.Contracts.PramoyPotok;
using Priravo.Client.Contracts.RVS;
using Priravo.Client.Contracts.ReportCommon;
using Priravo.Client.Contracts.Лоток;
using Priravo.Client.Contracts.Реагенты;
using Priravo.Client.Contracts.Отстойник.Options;
using Priravo.Client.BLL.FullDateCalculations.Взвешивающейся_реагента;
using Torsalin.UI.Interactivity;
using System.Windows;
using System.Windows.Forms;
using System.Threading;
using Torsalin.Gis.MapX;
using Torsalin.Common.Helpers;
using Priravo.Report.Workers;
using Priravo.Controls.Tooltips.Help;
using Priravo.Client;
using Priravo.Bkpo.UI.Options.Shared;
using Data.Galretia.Model.DataObjects;
using Data.Galretia.Model.Old;
using Priravo.Client.Contracts.Реплика;
using Priravo.Client.Contracts.СИЗ;
using Priravo.Client.Contracts.Navigate.Options;
using Ionic.Zip;
using Priravo.Client.Contracts.Документ;
using Priravo.Client.Contracts.DataLink;
using Priravo.Client.Contracts.Дельта;
using Priravo.Client.Contracts.История_рвс;

namespace Priravo.Bkpo.UI.Initialization
{
    public class ServicesRegisterInitialization : IScreenInitialization
    {
        public string Name
        {
            get { return "Службы и объекты приложения"; }
        }

        /// <summary>
        /// Each Execute call adds 5 and nothing resets the value, so one run reports 5 and a second
        /// run reports 10.
        /// </summary>
        private int _progress;

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            // All assignments share one try block, so the first exception skips the remaining
            // settings and makes the stage fail with text that asks for a check of the settings
            // file. RegistryDir.Init comes first because later lines read RegistryDir.Global.
            ScreenInitStruct toret = new ScreenInitStruct { InitResult = true, InitFault = null };
            try
            {
                // теперь доступ к REGISTRY.DIR через класс в Priravo.Common/ConfigSettings/Registry.cs
                RegistryDir.Init();
                // шаблоны доступны перез веб клиенту
                PrintShablone.Args.UrlTemplate = RegistryDir.Global.UrlTamplate;

                SubClientReportRegister.Workers += ReportCreater.TEST();

                _progress += 5;

                // These lines copy members of ContractOptionsServices.Args as they stand at the
                // moment this stage runs.
                FormReadActionAnser.Args.FormattableString = ContractOptionsServices.Args.FormattableString;
                FormReadActionAnser.Args.GetSchemaColumnNames = ContractOptionsServices.Args.GetSchemaColumnNames;
                FormReadActionAnser.Args.GetV_KalendarCollections = ContractOptionsServices.Args.GetV_KalendarCollections;
                SelectDataForDataGrid.Args.FormatStringSelection = ContractOptionsServices.Args.DefaultFormatStringSelection;

                Torsalin.Common.Querying.ActiveAction.Args.OnMainExe = "Новейшая версия 3.5";

                GetConfigFilename.Args.ProjectName = "БКПО.Панель";
                GetConfigFilename.Args.CurentConfigName = "";

                Torsalin.Common.Querying.DataComparerResult.Args.EqualsObject = ContractOptionsServices.Args.CurrentUserClient;

                Navigate.Args.GoToPageFile = StartPathExeProgram.ExePathByNavigate().AddPathProject();

                /// Включение ссылок
                LinkWrapper.Args.TabPortfolian = Navigate.Wraper.DifferentNavigate.TabPortfolian;
                // Each link root starts from the navigation exe path, goes through ZipParather,
                // DirectoryName and Parent to a base folder, and combines Application, Data or the
                // documentation subfolder under that base.
                LinkWrapper.Args.StartPath = StartPathExeProgram.ExePathByNavigate().ZipParather().DirectoryName().Parent()
                                                                                        .Combine(@"Application");
                /// файлы данных (доков)
                LinkWrapper.Args.NavigationData = StartPathExeProgram.ExePathByNavigate().ZipParather().DirectoryName().Parent()
                                                                                        .Combine(@"Data");
                /// файлы данных (доков)
                LinkWrapper.Args.DataForLink = StartPathExeProgram.ExePathByNavigate().ZipParather().DirectoryName().Parent()
                                                                                        .Combine(@"Data/СОПРОВОДИТЕЛЬНАЯ ДОКУМЕНТАЦИЯ");
                // The instruction link stops at DirectoryName without Parent, so it sits one level
                // below the base folder used above.
                LinkWrapper.Args.InstructionLink = StartPathExeProgram.ExePathByNavigate().ZipParather().DirectoryName();
                LinkWrapper.Args.HeplDocsPath = SitFilesWork.instructionPath;
                LinkWrapper.Args.ProgramDataPath = SitFilesWork.programDataPath;
                // The four batch links are relative paths under Data, each wrapped by
                // LinkClientStartTirng.Wrap.
                LinkWrapper.Args.RvsTringLink = LinkClientStartTirng.Wrap(@"Data/main_doc.bat");
                LinkWrapper.Args.DeltaTringLink = LinkClientStartTirng.Wrap(@"Data/delta_and_calc.bat");
                LinkWrapper.Args.RSysDocTringLink = LinkClientStartTirng.Wrap(@"Data/sys_doc_and_r_doc.bat");
                LinkWrapper.Args.PromPotokTirngLink = LinkClientStartTirng.Wrap(@"Data/prom-potok_bat.bat");

                LayouEditor.Args.ImportantLayouts = ContractOptionsServices.Args.ImportantLayouts;
            }
            catch (Exception exc)
            {
                // On failure the settings assigned before the exception stay in place; only the
                // result and the message change.
                toret.InitResult = false;
                toret.InitFault = string.Format("Ошибка: {0}\nСверьте конфинурационный файл настроек.", exc.Message);
            }

            // проинициализируем список рабочих подотчетов
            try { ContractOptionsServices.Args.RefreshSubclients(); } catch { }

            // The result reflects only the settings block: the subclient refresh above runs even
            // after a failure, and any exception it throws is dropped.
            return toret;
        }

        /// <summary>
        /// Fails with a message when no data sources exist and fails silently when bkpo.config is
        /// missing from the work directory. Otherwise it writes the connection fields of the first
        /// data source into that file and reports success; any other data sources are not used.
        /// </summary>
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            ScreenInitStruct toret = new ScreenInitStruct { InitResult = false, InitFault = null };

            if (StartClient.DataSources.Count == 0)
            {
                toret.InitFault = "Источники данных не выбраны.";
                return toret;
            }

            if (!System.IO.File.Exists(StartClient.WorkDirectory + @"\" + "bkpo.config"))
            {
                return toret;
            }

            // HasUleted becomes "1" or "0", and TimeOut is written in its ToString form.
            string
                srv = StartClient.DataSources[0].DataSource,
                abn = StartClient.DataSources[0].InitialCatalog,
                flp = StartClient.DataSources[0].FailoverPartner,
                tou = StartClient.DataSources[0].TimeOut.ToString(),
                lgn = StartClient.DataSources[0].Login,
                psw = StartClient.DataSources[0].Password,
                utp = StartClient.DataSources[0].HasUleted ? "1" : "0",

                host = StartClient.DataSources[0].HostName;

            var cnfg = StartClient.WorkDirectory + @"\" + "bkpo.config";

            // Each key is overwritten in a separate call with no try block, so an exception leaves
            // the earlier keys already changed and propagates out of TryRepair. HasUleted is
            // stored under UseLoopback and HostName under CentralServer.
            UtilityXML.OverwriteValue(cnfg, "DataSource", srv);
            UtilityXML.OverwriteValue(cnfg, "InitialCatalog", abn);
            UtilityXML.OverwriteValue(cnfg, "FailoverPartner", flp);
            UtilityXML.OverwriteValue(cnfg, "TimeOut", tou);
            UtilityXML.OverwriteValue(cnfg, "Login", lgn);
            UtilityXML.OverwriteValue(cnfg, "Password", psw);
            UtilityXML.OverwriteValue(cnfg, "UseLoopback", utp);


            UtilityXML.OverwriteValue(cnfg, "CentralServer", host);

            toret.InitResult = true;

            return toret;
        }

        public int Progress
        {
            get { return _progress; }
        }

        public bool IsPostAuthentication
        {
            get { return true; }
        }

        /// <summary>
        /// For example, ("srv", "db", "", 30, "u", "p", 0) gives "Data Source=srv;Initial
        /// Catalog=db;Connect Timeout=30;User ID=u;Password=p;Integrated
        /// Security=False;Enlist=True". Any nonzero pUselp drops the User ID and Password and sets
        /// Integrated Security=True, and a non-empty failover partner adds "Failover Partner=...;"
        /// after the catalog.
        /// </summary>
        private string GetConnString(string pDataSource, string pInitialCatalog, string pFailoverPartner, int pTimeOut,
                            string pLogin, string pPass, int pUselp)
        {
            string failPartLine = string.IsNullOrEmpty(pFailoverPartner) ? string.Empty : ("Failover Partner=" + pFailoverPartner + ";");
            return "Data Source=" + pDataSource + ";" +
                    "Initial Catalog=" + pInitialCatalog + ";" +
                    failPartLine +
                    "Connect Timeout=" + pTimeOut.ToString() + ";" +
                    (pUselp == 0 ? ("User ID=" + pLogin + ";" + "Password=" + pPass + ";") : string.Empty) +
                    "Integrated Security=" + (pUselp == 0 ? false : true).ToString() + ";" + "Enlist=True";
        }

        /// <summary>
        /// Reloads the subclients only when the form holds a server; otherwise it only shows a
        /// message explaining that nothing was loaded.
        /// </summary>
        public void SettingsLinkClick(IAuthenticationForm form)
        {
            if (form.Server != null)
            {
                ContractOptionsServices.Args.RefreshSubclients();
                MessageBoxResultWrapper.Show("Пояснение", "С сервера загружены данные о номерах и названиях подотчетов, установленных в настройках приложения.");
            }
            else
                MessageBoxResultWrapper.Show("Пояснение", "Информация о номерах и названиях подотчетов не обнаружена, т. к. не осуществлено подключение к серверу данных.");
        }
    }

    public class WaitForStartSpecialServices : IScreenInitialization
    {
        private int progress;
        /// <summary>
        /// Set again to ten seconds on every Execute call.
        /// </summary>
        TimeSpan maxWaitTime;

        public string Name
        {
            get { return "Дождись спец. служб..."; }
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            var start = DateTime.Now; maxWaitTime = new TimeSpan(0, 0, 10); progress = 0;

            // The loop ends early only when SpecialMainVlc is true and VlcManager reports a COM
            // connection. Otherwise it runs the full ten seconds, polling every 100 ms.
            while (DateTime.Now.Subtract(start) < maxWaitTime
                && (!RegistryDir.Global.SpecialMainVlc || !VlcManager.IsConnectServiceCOM))
            {
                // Elapsed time as a percent of the limit: after 2.5 s of 10 s the value is 25. It
                // is set before each sleep, so it stays below 100.
                progress = ((int)(100 * DateTime.Now.Subtract(start).TotalSeconds / maxWaitTime.TotalSeconds));
                Thread.Sleep(new TimeSpan(0, 0, 0, 0, 100));
            }
            // A timeout is not treated as failure: the stage succeeds whether or not the service
            // connected, and TryRepair below also returns success.
            return new ScreenInitStruct { InitResult = true, InitFault = null };
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return new ScreenInitStruct { InitResult = true, InitFault = null };
        }

        public int Progress
        {
            get { return progress; }
        }

        public bool IsPostAuthentication
        {
            get { return true; }
        }

        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }
    }

}
