using System.Diagnostics;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Threading
{
    /// <summary>
    /// Hosted service carrying the file name, arguments and working directory of an external
    /// program; its lifecycle methods do nothing here.
    /// </summary>
    public class ExeService : ServiceBasis
    {
        private string exeFileName;
        private string exeArguments;
        private string workingDirectory;

        private Logger log = Logger.GetLogger(typeof (ExeService));

        /// <summary>
        /// Holds the process handle for the external program; nothing shown assigns it.
        /// </summary>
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
        }

        protected override void StopService()
        {
            
        }

        protected override void UnInitializeService()
        {
        }
    }
}
