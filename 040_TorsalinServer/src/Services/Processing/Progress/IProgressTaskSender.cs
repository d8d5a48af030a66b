using System;

namespace Torsalin.Server.Services.Processing.Progress {
    /// <summary>
    /// This runs a progress task against the bound processing center.
    /// </summary>
    public interface IProgressTaskSender {
        void RunProgressTask(ProgressTask task);
        IProcessingCenter ProcessingCenter { get; }
    }
}
