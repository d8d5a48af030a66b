/*
 * Supplies per-program update settings keyed by program name. UpdaterTask lists programs with
 * GetAllUpdatingPrograms and then reads each one's SystemUpdateInfo.
 */
using System;
using System.Collections.Generic;

namespace Torsalin.Updater.Service
{
    internal interface IUpdaterConfigurator
    {
        SystemUpdateInfo GetProgramUpdateInfo(string programName, string login);
        SystemUpdateInfo GetProgramUpdateInfo(string programName, Version currentVersion, string login);
        List<string> GetAllUpdatingPrograms();
        string GetProgramDataSource(string programName);
        string NeedUserRole { get; set; }
        string[] GetIasAuthParametr();
    }
}
