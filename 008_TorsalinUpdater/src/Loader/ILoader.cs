/*
 * Declares the loader contract for update checks, downloads, archive variants and IAS updates.
 * Most operations return nothing and report their outcome through the delegates declared at the
 * end of the file. GetUpdaterState, GetLastIASUpdateResult and GetDownloadedVersion return their
 * answers directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Torsalin.Updater.Loader.UpdateSystem;

namespace Torsalin.Updater.Loader
{
    public interface ILoader
    {
        void CheckNeedUpdate(UpdateProgramInfo updateProgramInfo, UpdatesChecked callback);

        void CheckNeedIASUpdate(UpdateProgramInfo updateProgramInfo, UpdatesChecked callback);

        void UpdateIAS(UpdateProgramInfo updateProgramInfo, UpdatesChecked callback);

        IASUpdateResult GetLastIASUpdateResult();

        void CleanUpLastIASUpdateResult();

        void GetUpdates(UpdateProgramInfo updateProgramInfo, UpdatesDownloaded callback, UpdateProgress progressCallback);

        void Replace(bool startAfterReplace, RunningProcess runningProcessCallback);

        /// <summary>
        /// Overload of the check above that also takes an int period. The interface leaves the
        /// period's unit and use to the implementation.
        /// </summary>
        void CheckNeedUpdate(UpdateProgramInfo updateProgramInfo, int period, UpdatesChecked callback);

        LoaderState GetUpdaterState();

        void CheckNeedUpdateArchive(UpdateProgramInfo updateProgramInfo, UpdatesChecked callback);

        void GetUpdatesArchive(UpdateProgramInfo updateProgramInfo, UpdatesDownloaded callback, UpdateProgress progressCallback);

        /// <summary>
        /// progressAction is optional, and callers that omit it pass the null default.
        /// </summary>
        Version GetDownloadedVersion(Action<int> progressAction = null);
    }


    public enum LoaderState
    {
        Ready,
        Load
    }

    public delegate void UpdatesChecked(UpdateCheckResult updateCheckResult);

    public delegate void UpdatesDownloaded(bool success);

    public delegate void UpdateProgress(int downloaded);

    /// <summary>
    /// Receives the processes that Replace reports through its callback argument.
    /// </summary>
    public delegate void RunningProcess(IList<Process> processes);
}
