using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Torsalin.ReferenceCollector;
using Torsalin.Server;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Starter;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The server's start from ApplicationStarter and ApplicationServer, with the
    /// configuration shipped beside the exe (the TCP echo channel on 127.0.0.1:17007).
    /// </summary>
    [Collection("Server")]
    public class ServerStartTests
    {
        private const int EchoPort = 17007;

        /// <summary>
        /// Runs ApplicationStarter.Run (private) as Main does and returns its exit code and output.
        /// </summary>
        private static int RunStarter(out string output, params string[] args)
        {
            Type starterType = typeof(ConsoleStarter).Assembly.GetType("Torsalin.Server.Starter.ApplicationStarter");
            object starter = Activator.CreateInstance(starterType, nonPublic: true);
            MethodInfo run = starterType.GetMethod("Run", BindingFlags.Instance | BindingFlags.NonPublic);

            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                return (int)run.Invoke(starter, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
                output = writer.ToString();
            }
        }

        [Fact]
        public void ExeEnter_StartsEchoServiceStopsAndReturns()
        {
            string output;
            int code = RunStarter(out output, "-exe", "-enter");

            Assert.Equal(0, code);
            Assert.Contains("Service instances found: 1", output);
            Assert.Contains("Сервис 'EchoTcpChannel' запущен: Started", output);
            Assert.Contains("Server started.", output);
            Assert.Contains("Остановка канала связи <ECHO>", output);
            Assert.Contains("Server stopped.", output);
        }

        [Fact]
        public void UnknownSwitch_PrintsUsageAndStartsNothing()
        {
            string output;
            int code = RunStarter(out output, "-bogus");

            Assert.Equal(0, code);
            Assert.Contains("Invalid arguments.", output);
            Assert.Contains("-culture | -c <value>", output);
            Assert.DoesNotContain("Server started.", output);
        }

        [Fact]
        public void Culture_SetsUiCultureOfTheRun()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                string output;
                RunStarter(out output, "-exe", "-enter", "-culture", "de-DE");

                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Contains("Server started.", output);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }

        [Fact]
        public void One_RefusesSecondInstance()
        {
            // Another instance holds the single-instance mutex of the exe.
            string mutexName = "Global\\" + new FileInfo(typeof(ConsoleStarter).Assembly.Location).Name;
            bool createdNew;
            using (Mutex running = new Mutex(true, mutexName, out createdNew))
            {
                string output;
                int code = RunStarter(out output, "-exe", "-one", "-enter");

                Assert.Equal(0, code);
                Assert.Contains("Повторный запуск запрещен параметрами.", output);
                Assert.DoesNotContain("Server started.", output);
                running.ReleaseMutex();
            }
        }

        [Fact]
        public void Config_RunsAsExeWithConfigTestRegistered()
        {
            RC.Unregister<ComandLineParameters>();

            string output;
            RunStarter(out output, "-config", "-enter");

            ComandLineParameters parameters = RC.Get<ComandLineParameters>();
            Assert.True(parameters.IsExe);
            Assert.True(parameters.TestConfig);
            Assert.Contains("Server started.", output);
            RC.Unregister<ComandLineParameters>();
        }

        private class Listener : IApplicationServerListener
        {
            public readonly ManualResetEvent Started = new ManualResetEvent(false);
            public readonly ManualResetEvent Stopped = new ManualResetEvent(false);

            public void CriticalServerError(CriticalServerException exception)
            {
            }

            public void ServerStart()
            {
                Started.Set();
            }

            public void ServerStop()
            {
                Stopped.Set();
            }
        }

        [Fact]
        public void ApplicationServer_EchoChannelAnswersOnLoopbackUntilStopped()
        {
            Listener listener = new Listener();
            ApplicationServer server = new ApplicationServer(listener);
            server.Start();
            try
            {
                Assert.True(server.IsStarted);
                Assert.True(listener.Started.WaitOne(5000));

                byte[] sent = { 1, 2, 3, 4, 5, 6, 7, 8 };
                byte[] received = new byte[sent.Length];
                using (TcpClient client = ConnectWithRetry())
                {
                    client.GetStream().Write(sent, 0, sent.Length);
                    client.ReceiveTimeout = 5000;
                    int read = 0;
                    while (read < received.Length)
                    {
                        read += client.GetStream().Read(received, read, received.Length - read);
                    }
                }

                Assert.Equal(sent, received);
            }
            finally
            {
                server.Stop();
            }

            Assert.Equal(ServerState.Stopped, server.ServerState);
            Assert.True(listener.Stopped.WaitOne(5000));
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", EchoPort));
        }

        private static TcpClient ConnectWithRetry()
        {
            // The channel opens its listener on its own thread just after the service starts.
            for (int i = 0; ; i++)
            {
                try
                {
                    return new TcpClient("127.0.0.1", EchoPort);
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
