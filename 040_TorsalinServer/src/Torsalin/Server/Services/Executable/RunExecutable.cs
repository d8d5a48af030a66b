using System;
using Torsalin.Common.Threading;
using Torsalin.Common.Logging;
using System.IO;
using Torsalin.Common.Logging.Exceptions;
using Torsalin.Server.Management;
using Ionic.Zip;

namespace Torsalin.Server.Services.Executable
{
    /// <summary>
    /// A runnable entry for an external program: Run starts the program at Path and waits for it;
    /// State ends Completed on a zero exit code, else Failed.
    /// </summary>
    public class RunExecutable : IRunnable
    {
        string _name;

        TaskState _state;
        DateTime _pooledTime;

        public string Path { get; set; }

        /// <summary>
        /// Name is set once here; its setter is private.
        /// </summary>
        public RunExecutable(string name)
        {
            Name = name;
        }

        public void Run()
        {
            State = TaskState.Started;
            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Path) { UseShellExecute = false }))
            {
                process.WaitForExit();
                State = process.ExitCode == 0 ? TaskState.Completed : TaskState.Failed;
            }
        }

        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        public TaskState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public DateTime PooledTime
        {
            get { return _pooledTime; }
            set { _pooledTime = value; }
        }
    }
}
