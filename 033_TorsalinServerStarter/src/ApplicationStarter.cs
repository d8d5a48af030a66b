/*
 * Parses the command line into a ComandLineParameters object and then picks one way to run the
 * process: install or uninstall itself as a Windows service, apply an update from an archive, run
 * the server in the console, or hand control to the service control manager. Run first validates
 * the arguments, then applies the single-instance check for console runs, then sets the UI
 * culture, and only then branches, so the culture is already on the thread whose UI culture the
 * service object receives. Run's integer result becomes the process exit code.
 */
namespace Torsalin.Server.Starter
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.ServiceProcess;
    using System.Threading;

    using Torsalin.Server.Updater;

    public class ApplicationStarter
    {
        /// <summary>
        /// Most options have a long and a short spelling; the string switch in PrepareArgs matches
        /// them exactly and case-sensitively, so "-EXE" is rejected as an unknown argument.
        /// </summary>
        private const string exeArg = "-exe";
        private const string exeArg2 = "-e";

        private const string cultureArg = "-culture";
        private const string cultureArg2 = "-c";

        private const string installArg = "-install";
        private const string installArg2 = "-i";

        private const string uninstallArg = "-uninstall";
        private const string uninstallArg2 = "-u";

        private const string updateArg = "-update";
        private const string norestartArg = "-norestart";
        private const string configArg = "-config";
        private const string configArg2 = "-cfg";
        private const string enterArg = "-enter";
        private const string enterArg2 = "-ent";

        private const string oneArg = "-one";

        /// <summary>
        /// Held in a static field so the named mutex handle stays open, and the name stays claimed,
        /// for the rest of the process.
        /// </summary>
        private static Mutex mutex;
        [MTAThread]
        
        private static void Main(string[] args)
        {
            var starter = new ApplicationStarter();
            // Exit codes are 0 for normal completion, rejected arguments or a refused second
            // start, 1 when an update throws, and -1 for any other exception escaping Run.
            System.Environment.Exit(starter.Run(args));
        }

        #region Fields

        private ComandLineParameters parameters;

        #endregion
        #region Ctor

        private ApplicationStarter()
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// When the Mutex constructor reports createdNew as false, another process still holds a
        /// handle to the same name. The Global prefix puts the name in the machine-wide namespace,
        /// so runs from different sessions collide too. The name comes from the executable's file
        /// name, so a renamed copy gets its own mutex.
        /// </summary>
        private static bool IsAlreadyRunning()
        {
            FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
            string mutexName = "Global\\" + fi.Name;

            bool createdNew;
            mutex = new Mutex(true, mutexName, out createdNew);
            if (createdNew)
            {
                // Ownership is given up at once because the check relies only on the mutex
                // existing, not on it being owned.
                mutex.ReleaseMutex();
            }

            return !createdNew;
        }

        private int Run(string[] args)
        {
            try
            {
                if (!this.PrepareArgs(args))
                {
                    this.InvalidArguments();
                    return 0;
                }

                // The single-instance check applies only to console runs with -one; a service run,
                // or a console run without -one, never creates the mutex.
                if (this.parameters.IsExe && this.parameters.One)
                {
                    if (IsAlreadyRunning())
                    {
                        Console.WriteLine("Повторный запуск запрещен параметрами.");
                        return 0;
                    }
                }

                this.SetCulture();

                // Install wins over uninstall when both flags are given, and neither path runs the
                // server; the bool each returns is not used, so the exit code is 0 either way.
                if (this.parameters.InstallService)
                {
                    SelfInstaller.InstallMe();
                }
                else if (this.parameters.UninstallService)
                {
                    SelfInstaller.UninstallMe();
                }
                else
                {
                    // An update request ends the run once ServerUpdater returns, so -update
                    // together with -exe does not start the console server here; IsExe is only
                    // passed on to the updater.
                    if (this.parameters.UpdateServer)
                    {
                        try
                        {
                            ServerUpdater updater = new ServerUpdater();
                            updater.Update(
                                parameters.UpdateArchiveName, 
                                "Torsalin Application Server", 
                                this.parameters.RestartAfterUpdate,
                                this.parameters.IsExe);

                            return 0;
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            return 1;
                        }
                    }

                    if (this.parameters.IsExe)
                    {
                        using (var server = new ConsoleStarter(this.parameters))
                        {
                            server.Run();
                        }
                    }
                    else
                    {
                        // The UI culture set by SetCulture is captured here because the service
                        // switches its worker thread to it in StartServer.
                        ServiceBase.Run(new ServiceBase[] { new TorsalinApplicationServer(Thread.CurrentThread.CurrentUICulture) });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(ex.ToString());

                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Every argument must match a known option, and the first unknown one makes the method
        /// return false without looking further. With no arguments all flags keep their defaults
        /// and IsExe stays false, so Run takes the service branch.
        /// </summary>
        private bool PrepareArgs(string[] args)
        {
            this.parameters = new ComandLineParameters();

            if (args.Length != 0)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string arg = args[i];

                    switch (arg)
                    {
                        case installArg:
                        case installArg2:
                            this.parameters.InstallService = true;
                            continue;
                        case uninstallArg:
                        case uninstallArg2:
                            this.parameters.UninstallService = true;
                            continue;
                        case exeArg:
                        case exeArg2:
                            this.parameters.IsExe = true;
                            continue;
                        case configArg:
                        case configArg2:
                            this.parameters.IsExe = true;
                            this.parameters.TestConfig = true;
                            continue;
                        case enterArg:
                        case enterArg2:
                            this.parameters.PressEnter = true;
                            continue;
                        case cultureArg:
                        case cultureArg2:
                            // The value is the next argument. When -culture is the last argument,
                            // the break leaves the switch and reaches the return false below, so a
                            // missing value counts as invalid arguments.
                            i++;
                            if (i < args.Length)
                            {
                                parameters.Culture = args[i];
                                continue;
                            }

                            break;
                        case updateArg:
                            {
                                this.parameters.UpdateServer = true;

                                // The archive name is optional and is taken only when the next
                                // argument does not start with '-'. For "-update pkg.zip
                                // -norestart" the name becomes pkg.zip and i skips past it; for
                                // "-update -exe" the name is left unchanged and -exe is parsed
                                // normally.
                                if (i < args.Length-1)
                                {
                                    var nextArgument = args[i+1];
                                    if (nextArgument[0] != '-')
                                    {
                                        this.parameters.UpdateArchiveName = args[i + 1];
                                        i++;
                                    }
                                }

                                continue;
                            }
                        // The flags do not depend on order, so -norestart can come before or after
                        // -update.
                        case norestartArg:
                            {
                                this.parameters.RestartAfterUpdate = false;

                                continue;
                            }
                        case oneArg:
                            {
                                this.parameters.One = true;
                                continue;
                            }
                    }

                    // Reached only by an unknown argument or by -culture without a value, since
                    // every matched case continues the loop.
                    return false;
                }
            }

            // The Register call is skipped when IsRegistered reports true, so a parameters object
            // registered earlier is kept and this one is not.
            if (!Torsalin.ReferenceCollector.RC.IsRegistered<ComandLineParameters>())
            {
                Torsalin.ReferenceCollector.RC.Register<ComandLineParameters>(parameters);
            }

            return true;
        }

        private void SetCulture()
        {
            if (this.parameters.Culture != null)
            {
                try
                {
                    // Passing false ignores the user's overrides of the culture's settings. A name
                    // CultureInfo rejects throws, the empty catch swallows it, and the thread
                    // keeps its current UI culture. Only this thread's UI culture changes; its
                    // formatting culture is untouched.
                    var cultureInfo = new CultureInfo(this.parameters.Culture, false);
                    Thread.CurrentThread.CurrentUICulture = cultureInfo;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Prints the usage text; Run then returns 0.
        /// </summary>
        private void InvalidArguments()
        {
            string name = Process.GetCurrentProcess().ProcessName;

            Console.WriteLine("Invalid arguments.");

            Console.WriteLine("Usage:");
            Console.WriteLine("  {0}.exe [-exe | -culture <value>]", name);

            Console.WriteLine("Arguments:");
            Console.WriteLine("  -install | -i            - install as service;");
            Console.WriteLine("  -uninstall | -u          - uninstall service;");
            Console.WriteLine("  -exe | -e                - run as exe module;");
            Console.WriteLine("  -config | -cfg           - run as exe module, test configs.");
            Console.WriteLine("  -enter | -ent            - skeep 'Press <enter>' request.");
            Console.WriteLine("  -culture | -c <value>    - set culture equals to <value>.");
            Console.WriteLine("  -update [archive name]   - manual update from specified ZIP archive.");
            Console.WriteLine("  -norestart               - do not restart after update.");
            Console.WriteLine("Example:");
            Console.WriteLine("  {0}.exe -exe", name);
        }

        #endregion
    }
}
