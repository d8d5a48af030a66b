using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Priravo.Client.Initialization;
using Priravo.Client.Logic;
using Torsalin.Common.Notification;
using Torsalin.Environment;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.Logging.Nlog;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.Notification;
using Torsalin.UI.StartClient;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// C1: the client's start steps (Selmenia.StartSteps, as StartClientForm runs them) against the
    /// server started on 127.0.0.1 from 033's build output.
    /// </summary>
    public class StartStepsTests : IDisposable
    {
        /// <summary>
        /// The start form as the steps see it: a typed login, nothing else.
        /// </summary>
        class Form : IAuthenticationForm, ILoginPassword
        {
            public bool AllowSavePassword { set { } }
            public bool ResetPassword { set { } }
            public string ApplicationName { set { } }
            public void AddCombo(string label, Dictionary<object, string> list) { }
            public void SetUsersComboBox(IList<IUser> usersList) { }
            public void TryExecuteFromCurrentStage() { }
            public void SetBorderEnabled(bool enabled) { }
            public void SetProductName(string productName) { }
            public void SetErrorMessage(string message) { }
            public string Server { get { return "net.tcp://127.0.0.1:17010/"; } }
            public IUser User { get { return null; } }
            public ILoginPassword LoginPassword { get { return this; } }
            public string Login { get { return "admin"; } }
            public string Password { get { return "admin"; } }
        }

        readonly string serverDir;
        readonly Process server;

        public StartStepsTests()
        {
            // 033's output, copied so the run's saved service state stays out of the build tree.
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !Directory.Exists(Path.Combine(dir, "033_TorsalinServerStarter")))
                dir = Path.GetDirectoryName(dir);
            var built = Path.Combine(dir, "033_TorsalinServerStarter", "bin", "Debug", "net48");
            serverDir = Path.Combine(Path.GetTempPath(), "selmenia-start-" + Guid.NewGuid().ToString("N"));
            CopyDir(built, serverDir);
            // Only the services the start steps talk to: the WCF host, management (and its
            // authentication) and the database service that reports the update progress.
            foreach (var service in Directory.GetDirectories(Path.Combine(serverDir, "Services")))
            {
                var name = Path.GetFileName(service);
                if (name != "ServiceHost" && name != "DataBase" && !name.Contains("Management") && !name.Contains("Authentication"))
                    Directory.Delete(service, true);
            }
            File.Delete(Path.Combine(serverDir, "Services", "_service.state"));
            var exe = Path.Combine(serverDir, "Torsalin.Server.Application.exe");
            var mono = Type.GetType("Mono.Runtime") != null;
            var info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "-exe")
            {
                WorkingDirectory = serverDir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            server = Process.Start(info);
            server.OutputDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            try
            {
                WaitForPort(17010, TimeSpan.FromSeconds(60));
            }
            catch
            {
                // xunit calls no Dispose when the constructor fails: the server started here ends here.
                StopServer();
                throw;
            }

            RC.Register<ILog>(new Nlogger());
            RC.Register<IPathManager>(new PathManager());
            RC.Register<IEntityMonitor>(new EntityMonitor());
        }

        public void Dispose()
        {
            RC.Unregister<IEntityMonitor>();
            StopServer();
        }

        void StopServer()
        {
            if (!server.HasExited)
            {
                server.StandardInput.WriteLine();
                if (!server.WaitForExit(15000))
                    server.Kill();
            }
            try { Directory.Delete(serverDir, true); } catch (IOException) { }
        }

        /// <summary>
        /// The steps run in their order until one fails; the start stops there with the step's
        /// message and nothing after it runs (no login, no licence check). Against the server
        /// started here the first step that can't go on is the database update (no SQL Server) -
        /// or the management login, while the server does not publish the management login
        /// service (WcfAuthenticationManagement) next to the management server (see
        /// requests/040.txt).
        /// </summary>
        [Fact]
        public void StartSteps_RunInOrder_StopAtTheFirstStepTheServerCannotServe()
        {
            var steps = Selmenia.StartSteps.Create(false, System.Windows.Threading.Dispatcher.CurrentDispatcher);
            Assert.Equal(new[] { "UriInitialization", "ManagementContextInitialization", "WaitForStartServices",
                "DbUpdateInitialization", "DbConnect", "DbDisconnect", "ClientContextInitialization",
                "CheckSubsytemRightsInitialization", "LinkingInitialization", "RegionalServicesConfigureInitialization",
                "ReportRegistrationInitialization", "MainWindowInitialization", "MainWindowRibbonInitialization" },
                steps.ConvertAll(x => x.GetType().Name));
            var form = new Form();
            var done = new List<string>();
            ScreenInitStruct result = null;
            foreach (var step in steps)
            {
                result = step.Execute(form);
                if (!result.Result)
                    break;
                done.Add(step.GetType().Name);
            }

            Assert.Equal("UriInitialization", done[0]);
            Assert.Equal("net.tcp://127.0.0.1:17054/Yasen", ((PathManager)RC.Get<IPathManager>()).GetPath("uriDataYasen"));
            Assert.False(result.Result);
            var stop = steps[done.Count];
            if (stop is ManagementContextInitialization)
            {
                Assert.Equal(1, done.Count);
                Assert.Equal("Ошибка соединения с сервером", result.ErrorMessage);
            }
            else
            {
                Assert.Equal(new[] { "UriInitialization", "ManagementContextInitialization", "WaitForStartServices" }, done);
                Assert.IsType<DbUpdateInitialization>(stop);
                Assert.Equal("Не удалось подключиться к базе данных.", result.ErrorMessage);
                Assert.True(result.ShowSettingsLink);
                Assert.NotNull(RC.Get<PriravoIASConfigurer>());
            }
            Assert.False(RC.IsRegistered<IUser>());
            Assert.False(RC.IsRegistered<Priravo.Common.Interfaces.IPriravoAssociation>());
        }

        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (var d in Directory.GetDirectories(from))
                CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }

        static void WaitForPort(int port, TimeSpan timeout)
        {
            var until = DateTime.Now + timeout;
            while (true)
            {
                try
                {
                    using (var c = new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    if (DateTime.Now > until)
                        throw;
                    Thread.Sleep(300);
                }
            }
        }
    }
}
