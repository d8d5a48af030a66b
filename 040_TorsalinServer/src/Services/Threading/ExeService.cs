/*
 * Runs an external program for the life of a service. StartService builds a ProcessStartInfo from
 * the configured file name, arguments and optional working directory, launches it and keeps the
 * Process in myProc. StopService kills that process if it is still running and clears the
 * reference. Initialization and uninitialization do nothing.
 */
using System.Diagnostics;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Threading
{
    public class ExeService : ServiceBasis
    {
        private string exeFileName;
        private string exeArguments;
        private string workingDirectory;

        private Logger log = Logger.GetLogger(typeof (ExeService));

        private Process myProc;

        public ExeService()
        {
        }
    
        public string ExeFileName
        {
            get { return exeFileName; }
            set { exeFileName = value; }
        }
    
        public string WorkingDirectory
        {
            get { return workingDirectory; }
            set { workingDirectory = value; }
        }
    
        public string ExeArguments
        {
            get { return exeArguments; }
            set { exeArguments = value; }
        }

        protected override void InitializeService()
        {
        }

        protected override void StartService()
        {
            // Запускает внешнюю программу на время работы сервиса
            ProcessStartInfo startInfo = new ProcessStartInfo(exeFileName, exeArguments ?? string.Empty);
            // With UseShellExecute false, Process.Start runs the file directly instead of through
            // the shell, so ExeFileName must name an executable.
            startInfo.UseShellExecute = false;
            // A null or empty working directory leaves ProcessStartInfo's default, the server
            // process's current directory.
            if (!string.IsNullOrEmpty(workingDirectory))
                startInfo.WorkingDirectory = workingDirectory;
            myProc = Process.Start(startInfo);
            log.Info("Запущен процесс " + exeFileName);
        }

        protected override void StopService()
        {
            // The HasExited check skips Kill for a process that has already ended; myProc is
            // cleared either way, so a second stop does nothing.
            if (myProc != null && !myProc.HasExited)
                myProc.Kill();
            myProc = null;
        }

        protected override void UnInitializeService()
        {
        }
    }
}
