using System;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;

namespace Torsalin.Server.Services.Processing.Progress {
    /// <summary>
    /// This runs a progress task against the bound processing center.
    /// </summary>
    public interface IProgressTaskSender {
        void RunProgressTask(ProgressTask task);
        IProcessingCenter ProcessingCenter { get; }
        /// <summary>
        /// Passes the task's state, progress, message or result on to the requesting client.
        /// </summary>
        void SendToClient(TaskState state, int percent = -1, MessageDrivenDictionary taskInfo = null, bool allowDecrease = false,
            string subText = null, bool isCriticalSubText = false, bool isShowMsgBox = false, object response = null);
    }
}
