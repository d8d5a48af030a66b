/*
 * Configures how the server is registered as a Windows service when the installers in this
 * assembly run. The constructor reads optional settings from Torsalin.Server.config and falls back
 * to defaults. Before any install step it stops and deletes any service with the same name,
 * enables the NetTcpPortSharing service and recreates the event log, then adds the process,
 * service and, when needed, event log installers. OnAfterInstall sets the start mode and failure
 * actions, starts the service and sizes its log. Each external command runs through cmd.exe and is
 * awaited, and failures are swallowed.
 */
namespace Torsalin.Server.Starter
{    
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.ServiceProcess;
    using System.Xml;
    using System.Xml.Linq;

    using Microsoft.Win32;

    /// <summary>
    /// RunInstaller(true) lets InstallHelper and installutil find and construct this class.
    /// </summary>
    [RunInstaller(true)]
    public class TorsalinApplicationServerInstaller : Installer
    {
        /// <summary>
        /// These defaults apply when the config file gives no value; the default log name matches
        /// the log the service class writes to.
        /// </summary>
        private const string DefaultLogName = "TorsalinApplicationServerLog";
        private const string DefaultServiceName = "TorsalinApplicationServer";
        private const string DefaultDisplayServiceName = "Torsalin Application Server";
        private readonly string _logName;
        private readonly string _serviceName;
        private readonly string _displayServiceName;
        private readonly bool _delayedAutoStart;

        public TorsalinApplicationServerInstaller()
        {
            this.InitializeComponent();

            // Read config

            var dictionary = this.ReadStarterConfig();

            // ServiceName

            this._serviceName = "";
            if (dictionary.ContainsKey("ServiceName")) { this._serviceName = dictionary["ServiceName"]; }

            // The name is embedded in double-quoted cmd.exe arguments below, where cmd treats a
            // quote as quoting and a percent sign as variable expansion. A name containing either
            // character is replaced by the default name.
            if (string.IsNullOrEmpty(this._serviceName) || this._serviceName.IndexOfAny(new[] { '"', '%' }) >= 0)
            {
                this._serviceName = DefaultServiceName;
            }

            // LogName

            this._logName = "";
            if (dictionary.ContainsKey("Log")) { this._logName = dictionary["Log"]; }

            if (string.IsNullOrEmpty(this._logName))
            {
                this._logName = DefaultLogName;
            }

            // DisplayName

            this._displayServiceName = "";
            if (dictionary.ContainsKey("DisplayName")) { this._displayServiceName = dictionary["DisplayName"]; }

            if (string.IsNullOrEmpty(this._displayServiceName))
            {
                this._displayServiceName = DefaultDisplayServiceName;
            }

            // Auto start

            this._delayedAutoStart = false;
            // "true" in any casing enables delayed start; any other value, or a missing one,
            // leaves it off.
            if (dictionary.ContainsKey("DelayedAutoStart") && dictionary["DelayedAutoStart"].ToUpper().Equals("TRUE")) { this._delayedAutoStart = true; }

            // Old Service Remove

            try
            {
                // Runs whenever the installer is constructed, for install and uninstall alike, so
                // an existing service with this name is stopped and deleted first. Exit codes are
                // not read, so a service that does not exist just makes the commands fail quietly.
                var pstop = new Process { StartInfo = { FileName = "cmd.exe", WorkingDirectory = @"C:\", Arguments = "/c net stop \"" + this._serviceName + "\"", UseShellExecute = false, CreateNoWindow = true } };
                pstop.Start();
                pstop.WaitForExit();
                var premove = new Process { StartInfo = { FileName = "cmd.exe", WorkingDirectory = @"C:\", Arguments = "/c sc delete \"" + this._serviceName + "\"", UseShellExecute = false, CreateNoWindow = true } };
                premove.Start();
                premove.WaitForExit();
            }
            catch { }

            // Net.Tcp port sharing service

            try
            {
                // sc requires the space after "start="; the port sharing service is set to start
                // automatically and is started now.
                var penablesscoord = new Process { StartInfo = { FileName = "cmd.exe", WorkingDirectory = @"C:\", Arguments = "/c sc config \"NetTcpPortSharing\" start= auto", UseShellExecute = false, CreateNoWindow = true } };
                penablesscoord.Start();
                penablesscoord.WaitForExit();
                var pstartsscoord = new Process { StartInfo = { FileName = "cmd.exe", WorkingDirectory = @"C:\", Arguments = "/c net start \"NetTcpPortSharing\"", UseShellExecute = false, CreateNoWindow = true } };
                pstartsscoord.Start();
                pstartsscoord.WaitForExit();
            }
            catch
            {
                
            }
            // Server
            // Attach a ServiceProcessInstaller

            this._serviceProcessInstaller = new ServiceProcessInstaller
                                    {
                                        Account = ServiceAccount.LocalSystem
                                    };
            // The service runs under the LocalSystem account.
            this.Installers.Add(this._serviceProcessInstaller);

            this._serviceInstaller = new ServiceInstaller();
            this._serviceInstaller.ServiceName = this._serviceName;
            // The display name also serves as the service description.
            this._serviceInstaller.Description = this._displayServiceName;
            this._serviceInstaller.DisplayName = this._displayServiceName;
            this._serviceInstaller.DelayedAutoStart = this._delayedAutoStart;

            this.Installers.Add(this._serviceInstaller);

            // Log

            try
            {
                // Existing sources named after the service, with and without the Logger suffix,
                // are deleted, along with the log itself and its entries, so the EventLogInstaller
                // below can create the log afresh.
                if (EventLog.SourceExists(this._serviceName))
                {
                    EventLog.DeleteEventSource(this._serviceName);
                }

                if (EventLog.SourceExists(this._serviceName + "Logger"))
                {
                    EventLog.DeleteEventSource(this._serviceName + "Logger");
                }

                if (EventLog.Exists(this._logName))
                {
                    EventLog.Delete(this._logName);
                }

                // The event log installer is added only when no source carries the log's name. If
                // any step in this block throws, the remaining steps are skipped and no log
                // installer is added.
                if (!EventLog.SourceExists(this._logName))
                {
                    this._eventLogInstaller = new EventLogInstaller();
                    this._eventLogInstaller.Source = this._serviceName + "Logger";
                    this._eventLogInstaller.Log = this._logName;
                    this.Installers.Add(this._eventLogInstaller);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks for Torsalin.Server.config first in the working directory, then in the application
        /// directory. It returns an empty dictionary when the file is missing or cannot be read.
        /// </summary>
        private Dictionary<string, string> ReadStarterConfig()
        {
            var result = new Dictionary<string, string>();

            try
            {
                var paths = new List<string>();

                paths.Add(Directory.GetCurrentDirectory());
                paths.Add(AppDomain.CurrentDomain.BaseDirectory);

                string path = "";

                // The first directory that contains the file wins, so a file in the working
                // directory overrides one beside the executable. When neither has it, path is left
                // at the last candidate and the checks below find it missing.
                foreach (string presentPath in paths)
                {
                    path = Path.Combine(presentPath, "Torsalin.Server.config");

                    Console.WriteLine("Ищем файл {0}", path);

                    if (File.Exists(path))
                    {
                        Console.WriteLine("Файл найден, работаем со службой IAS с параметрами из файла.");
                        break;
                    }

                    Console.WriteLine("Файл не найден.");
                }

                if (!File.Exists(path))
                {
                    Console.WriteLine("Файл для коннфигурации установки службы IAS не найден, работаем со службой с параметрами по умолчанию.");
                }

                if (File.Exists(path))
                {
                    // DTD processing is prohibited and no resolver is set, so the file cannot pull
                    // in external content.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    XDocument doc;
                    using (var reader = XmlReader.Create(path, settings))
                    {
                        doc = XDocument.Load(reader);
                    }

                    var cfg = doc.Element("configuration");
                    if (cfg != null)
                    {
                        // The expected shape is a configuration root with a server element whose
                        // name attribute gives the service name, and parameter children with name
                        // and value attributes for DisplayName, LogName and DelayedAutoStart. Only
                        // the first server element is read.
                        var server = cfg.Elements("server").FirstOrDefault();
                        if (server != null)
                        {
                            if (server.Attribute("name") != null)
                            {
                                result["ServiceName"] = server.Attribute("name").Value;
                            }

                            var process = server.Elements("parameter").Where(x => x.Attribute("name").Value == "DisplayName").FirstOrDefault();
                            if (process != null)
                            {
                                result["DisplayName"] = process.Attribute("value").Value;
                            }

                            // The LogName parameter is stored under the key Log, which is the key
                            // the constructor reads.
                            var log = server.Elements("parameter").Where(x => x.Attribute("name").Value == "LogName").FirstOrDefault();
                            if (log != null)
                            {
                                result["Log"] = log.Attribute("value").Value;
                            }

                            var auto = server.Elements("parameter").Where(x => x.Attribute("name") != null && x.Attribute("name").Value == "DelayedAutoStart").FirstOrDefault();
                            if (auto != null)
                            {
                                var auto_value = auto.Attribute("value");
                                if (auto_value != null)
                                {
                                    result["DelayedAutoStart"] = auto_value.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // An exception during reading keeps any entries already added, so the result can be
            // partial rather than empty.
            return result;
        }

        /// <summary>
        /// Reads ProductName from the registry. Returns false when the key is missing, when the
        /// name is blank or contains Microsoft Windows XP, or when reading fails, for example when
        /// the value is absent and ToString is called on null.
        /// </summary>
        public bool CanIUseADelayedStart()
        {
            bool answer = true;

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                if (key != null)
                {
                    try
                    {
                        var productName = key.GetValue("ProductName").ToString();
                        if (string.IsNullOrEmpty(productName.Trim()) || productName.Contains("Microsoft Windows XP"))
                        {
                            answer = false;
                        }
                    }
                    catch (Exception)
                    {
                        answer = false;
                    }
                }
                else
                {
                    answer = false;
                }
            }

            return answer;
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            base.OnAfterInstall(savedState);

            try
            {
                var p = new Process { StartInfo = { FileName = "cmd.exe", WorkingDirectory = @"C:\" } };
                // The start type is auto when DelayedAutoStart is off, delayed-auto when it is on
                // and CanIUseADelayedStart agrees, and plain auto when it is on but the system
                // reports XP.
                p.StartInfo.Arguments = this._delayedAutoStart == false ? "/c sc config \"" + this._serviceName + "\"  start= auto" : this.CanIUseADelayedStart() == true ? "/c sc config \"" + this._serviceName + "\"  start= delayed-auto" : "/c sc config \"" + this._serviceName + "\"  start= auto";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.WaitForExit();

                // For sc, reset is given in seconds and each restart delay in milliseconds. The
                // failure count resets after 6000 s (100 minutes), and because all three actions
                // are restart, each failure restarts the service after 50 s.
                var pfailures = new Process { StartInfo = { FileName = "cmd.exe", WorkingDirectory = @"C:\", Arguments = "/c sc failure \"" + this._serviceName + "\" reset= 6000 actions= restart/50000/restart/50000/restart/50000", UseShellExecute = false, CreateNoWindow = true } };
                pfailures.Start();
                pfailures.WaitForExit();

                var pstart = new Process { StartInfo = { FileName = "cmd.exe", WorkingDirectory = @"C:\", Arguments = "/c net start \"" + this._serviceName + "\"", UseShellExecute = false, CreateNoWindow = true } };
                pstart.Start();
                pstart.WaitForExit();

                // Finds the log by name among all event logs. With OverwriteAsNeeded the
                // retention-days argument is not used; 0x6800 KB is 26624 KB.
                var log = EventLog.GetEventLogs().Where(x => x.Log == this._logName).FirstOrDefault();
                if (log != null)
                {
                    log.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 1);
                    log.MaximumKilobytes = 0x6800; // 26 MB
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes the container created in InitializeComponent, then the base installer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// These fields hold the installers that the constructor adds to Installers; the event log
        /// installer stays null when none is added.
        /// </summary>
        private ServiceProcessInstaller _serviceProcessInstaller;
        private ServiceInstaller _serviceInstaller;
        private EventLogInstaller _eventLogInstaller;

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
