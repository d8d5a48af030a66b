/*
 * Lists running processes whose main executable is one of the .exe files in the current working
 * directory. Every process started from the same file as the caller is left out. Processes whose
 * main module cannot be read are skipped.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Torsalin.Updater.Loader
{
    public class RunningProcessChecker
    {
        public static List<Process> Check()
        {
            var checkResult = new List<Process>();
            var executableFiles = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.exe");
            foreach (Process process in Process.GetProcesses())
            {
                foreach (var fileLocation in executableFiles)
                {
                    try
                    {
                        // Paths are compared with exact, case-sensitive string equality.
                        if (process.MainModule.FileName == fileLocation && process.MainModule.FileName !=
                            Process.GetCurrentProcess().MainModule.FileName)
                        {
                            checkResult.Add(process);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return checkResult;
        }
    }
}
